/*
 * A popup tip with a sliced background, a title and a description, built in Awake from the
 * cornucopia atlas; setMaterialInfo fills it from a SyntheMaterial, and setText widens the
 * background for longer descriptions.
 */
using UnityEngine;

public class ItemPopupTip : GameBehaviour
{

    private UISlicedSprite m_bg;
    private UILabel m_lbTitle;
    private UILabel m_lbDescription;

    /// <summary>
    /// Types above DropItemSubType_BeforeClientItem are client items whose description comes from
    /// their ClientItem, with "--" for both texts if none is found. Other types get a description
    /// of the count followed by the name; for example, count 3 with name N gives "3N".
    /// </summary>
    public void setMaterialInfo(SyntheMaterial material) 
    {
        string materialName = DropItem.getItemName(material.itemType);
        if (material.itemType > (uint)DropItemSubType.DropItemSubType_BeforeClientItem)
        {
            //读取道具信息
            ClientItem clientItem = DropItem.getClientItem(material.itemType);
            if (clientItem != null)
            {
                setText(materialName, clientItem.description);
            }
            else
            {
                setText("--", "--");
            }

        } else {
            setText(materialName, string.Format("{0}{1}", material.itemCount, materialName));
        }
        
    }

    protected override void Awake()
    {
        base.Awake();
        _Awake();
    }

    private void _Awake()
    {
        UIAtlas atlas = m_atlasManager.getAtlas(GameResourceDef.ID_Atlas_Cornucopia);

        m_bg = NGUIComponentFactory.createSprite<UISlicedSprite>(gameObject, "bg", atlas, "itemPopupBg", new Vector3(110f, 90f, 0f), Vector3.zero, UIWidget.Pivot.BottomLeft,false).GetComponent<UISlicedSprite>();

        m_lbTitle = NGUIComponentFactory.createLabel(gameObject, "lbTitle", GlobalFont.font, new Vector3(10f, 83f, -2), 0, UIWidget.Pivot.TopLeft, 12).GetComponent<UILabel>();

        m_lbDescription = NGUIComponentFactory.createLabel(gameObject, "lbDescription", GlobalFont.font, new Vector3(10f, 60f, -2), 170, UIWidget.Pivot.TopLeft, 12).GetComponent<UILabel>();
        m_lbDescription.maxLineCount = 3;
    }

    /// <summary>
    /// Width is estimated as the printed size times 12, the same value the labels are created with.
    /// For example, a printed width of 8 gives 96, which is above 90, so the background widens from
    /// 110 to 190.
    /// </summary>
    private void setText(string title, string description)
    {
        m_lbTitle.text = title;
        m_lbDescription.text = description;

        Vector2 v2 = GlobalFont.font.CalculatePrintedSize(description,false, UIFont.SymbolStyle.None);

        float desLength = v2.x * 12f;
        if (desLength > 90f)
        {
            m_bg.transform.localScale = new Vector3(190f, 90f, 0f);
        }
        else
        {
            m_bg.transform.localScale = new Vector3(110f, 90f, 0f);
        }
    }
}
