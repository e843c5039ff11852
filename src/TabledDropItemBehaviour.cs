/*
 * Drives one dropped item lying on the table. An item that falls below y = -1 is reported to the
 * local player as dropped and destroyed. An item that enters a trigger on the bullet_return layer
 * is collected: it shows a hint chosen by its model ID and client-item ID, calls GotByClient and
 * is destroyed. Each FixedUpdate raycasts from the mouse to track hover, adding an outline
 * material on enter and removing it on exit, while OnGUI draws the item's hover tip. The first
 * collision, or first pusher-body trigger, plays a landing particle, and a collision can also play
 * a sound chosen by item kind.
 */
using UnityEngine;

public class TabledDropItemBehaviour : GameBehaviour
{

    DropItem m_targetItem;
    Material matOutline;
    /// <summary>
    /// Whether the cursor is over this item; set in FixedUpdate and read by OnGUI.
    /// </summary>
    bool m_ownMouse = false;
    /// <summary>
    /// Shared by OnTriggerEnter and OnCollisionEnter so the landing particle plays once, whichever
    /// contact comes first.
    /// </summary>
    bool m_firstHitRig = true;
    Rect m_hoverTipRect;
    /// <summary>
    /// Set by whichever comes first, falling off or being collected, so the item is reported only
    /// one way.
    /// </summary>
    bool m_isDestroy = false;
    /// <summary>
    /// Static, so every item shares one style, built on the first OnGUI call that draws a tip.
    /// </summary>
    static GUIStyle m_hoverTipStyle;

    public DropItem targetItem
    {
        get { return m_targetItem; }
        set { m_targetItem = value; }
    }

    protected override void Awake()
    {
        base.Awake();

    }

    void Update()
    {
        // Falling below y = -1 is treated as leaving the table.
        if (m_transform.position.y < -1f && m_isDestroy == false)
        {
            m_isDestroy = true;
            m_gameStatistic.getLocalPlayer().addDroppedClientItem(targetItem, false);
            Destroy(this.gameObject);
        }
    }

    void FixedUpdate()
    {
        if (LoadHandselGame.s_IsEnable) return;

        if (GameKernalObjects.s_mainCamera.enabled)
        {
            RaycastHit hitInfo;
            Ray ray = GameKernalObjects.s_mainCamera.ScreenPointToRay(Input.mousePosition);
            // The raycast finds the nearest collider on the client-items layer within 30 units;
            // the item counts as hovered only when that collider is its own, so an item hidden
            // behind another is not hovered.
            bool hit = Physics.Raycast(ray, out hitInfo, 30f, 1 << GameResourceDef.Layer_clientItems) &&
                hitInfo.collider.gameObject == gameObject;
            // Enter and exit fire only when the hover flag changes, not on every physics step.
            if (m_ownMouse && !hit)
            {
                m_ownMouse = false;
                _OnMouseExit();
            }
            else if (!m_ownMouse && hit)
            {
                m_ownMouse = true;
                _OnMouseEnter();
            }
        }
    }

    void OnGUI()
    {
        if (LoadHandselGame.s_IsEnable) return;

        // The tip is drawn only while hovered and while GameLogicUtil.IsMouseFree() returns true.
        if (m_ownMouse && GameLogicUtil.IsMouseFree())
        {
            if (m_hoverTipStyle == null)
            {
                m_hoverTipStyle = new GUIStyle(GUI.skin.textArea);
                m_hoverTipStyle.font = GameKernalObjects.dynamicTextStyle.font;
                m_hoverTipStyle.fontSize = 12;
                m_hoverTipStyle.normal.textColor = Color.yellow;
                m_hoverTipStyle.alignment = TextAnchor.MiddleLeft;
                m_hoverTipStyle.padding = new RectOffset(10, 0, 0, 0);
            }

            // The rect was fixed in _OnMouseEnter, so the tip stays where the cursor entered
            // rather than following it.
            GUI.Label(m_hoverTipRect,
                      m_targetItem.mouseHoverTip,
                      m_hoverTipStyle
                      );
        }
    }

    void OnTriggerEnter(Collider targetCollider)
    {
        if (targetCollider.gameObject.layer == GameResourceDef.Layer_bullet_return && m_isDestroy == false)
        {
            m_isDestroy = true;
            // Model IDs with no case here get no hint; the gold box shows its own panel instead.
            switch (targetItem.ModelID)
            {

                case GameResourceDef.ID_Resource_GiftBox1:
                    GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.GiftBox1, (int)m_targetItem.realCount);
                    break;
                case GameResourceDef.ID_Resource_GiftBox2:
                    GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.GiftBox2, (int)m_targetItem.realCount);
                    break;
                case GameResourceDef.ID_Resource_GiftBox3:
                    GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.GiftBox3, (int)m_targetItem.realCount);
                    break;
                case GameResourceDef.ID_Resource_GiftBox4:
                    GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.GiftBox4, (int)m_targetItem.realCount);
                    break;
                case GameResourceDef.ID_Resource_GiftBox5:
                    GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.GiftBox5, (int)m_targetItem.realCount);
                    break;
                case GameResourceDef.ID_Resource_GiftBox6:
                    GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.GiftBox6, (int)m_targetItem.realCount);
                    break;
                case GameResourceDef.ID_Resource_GiftBox8:
                    GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.GiftBox8, (int)m_targetItem.realCount);
                    break;
                case GameResourceDef.ID_Resource_GiftBox10:
                    GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.GiftBox10, (int)m_targetItem.realCount);
                    break;
                case GameResourceDef.ID_Resource_SilverBox:
                    GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.SilverBox, (int)m_targetItem.realCount);
                    break;
                case GameResourceDef.ID_Resource_GoldBox:
                    createGetGoldBoxAni();
                    break;
            }

            if (m_targetItem.subType == DropItemSubType.DropItemSubType_ClientItem)
            {
                  // A client item can add a second hint on top of any model-ID hint above.
                  switch ((ClientItem_E)m_targetItem.clientItemId)
                {
                    case ClientItem_E.RedDiamond:
                        GameKernalObjects.s_guiImplMgr.m_quickColWindow.ShowAddOneDid(0);
                        break;
                    case ClientItem_E.GreenDiamond:
                        GameKernalObjects.s_guiImplMgr.m_quickColWindow.ShowAddOneDid(1);
                        break;
                    case ClientItem_E.BlueDiamond:
                        GameKernalObjects.s_guiImplMgr.m_quickColWindow.ShowAddOneDid(2);
                        break;
                    case ClientItem_E.NewYearKCoin:
                        GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.NewYearKCoin, (int)m_targetItem.realCount);
                        break;
                    case ClientItem_E.GreenStone:
                        // Each stone raises the local player's matching counter; the stone's enum
                        // value goes in the count argument of the hint.
                        GameStatics.instance.getLocalPlayer().CurSyntheElementsData.GreenStoneNum++;
                        GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.Gemstone, (int)ClientItem_E.GreenStone);
                        break;
                    case ClientItem_E.RedStone:
                        GameStatics.instance.getLocalPlayer().CurSyntheElementsData.RedStoneNum++;
                        GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.Gemstone, (int)ClientItem_E.RedStone);
                        break;
                    case ClientItem_E.YellowStone:
                        GameStatics.instance.getLocalPlayer().CurSyntheElementsData.YellowStoneNum++;
                        GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.Gemstone, (int)ClientItem_E.YellowStone);
                        break;
                }
            }

            // Reported as collected before the object is destroyed at the end of the frame.
            m_targetItem.GotByClient();
            Destroy(this.gameObject);
        }

        // A pusher-body trigger plays the landing particle only if no earlier contact has already
        // played it.
        if (targetCollider.gameObject.layer == GameResourceDef.Layer_pusherBody && m_firstHitRig)
        {
            m_firstHitRig = false;

            ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_ITEM_DROP, this.gameObject.transform.position, -1.0f);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (m_firstHitRig)
        {

            // Client items get a sound chosen by id; any other id plays no sound but still marks
            // the first hit.
            if (targetItem.subType == DropItemSubType.DropItemSubType_ClientItem)
            {
                switch ((ClientItem_E)targetItem.clientItemId)
                {
                    case ClientItem_E.NewYearKCoin:
                         AudioManager.instance.PlayAudio("drop03.wav");
                        break;
                    case ClientItem_E.RedDiamond:
                    case ClientItem_E.GreenDiamond:
                    case ClientItem_E.BlueDiamond:
                        AudioManager.instance.PlayAudio("gem1.ogg");
                        break;
                    case ClientItem_E.GreenStone:
                    case ClientItem_E.YellowStone:
                    case ClientItem_E.RedStone:
                        AudioManager.instance.PlayAudio("hecheng1.ogg");
                        break;
                }
            }

            else if (targetItem.ModelID == GameResourceDef.ID_Resource_GoldBox)
            {
                AudioManager.instance.PlayAudio("baoxiangdiaoluoC.ogg");
            }
            else if(targetItem.ModelID == GameResourceDef.ID_Resource_SilverBox) {
                AudioManager.instance.PlayAudio("baoxiangdiaoluoB.ogg");
            }
             else
            {
                AudioManager.instance.PlayAudio("baoxiangdiaoluoA.ogg");
            }
            m_firstHitRig = false;

            ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_ITEM_DROP, this.gameObject.transform.position, -1.0f);
        }
    }

    private void _OnMouseEnter()
    {

        GUIStyle style = new GUIStyle(GameKernalObjects.dynamicTextStyle);
        style.wordWrap = true;
        style.padding = new RectOffset(10, 0, 0, 0);
        // Tip height for the text wrapped at 200 px; the rect adds 20 to it.
        float height = style.CalcHeight(new GUIContent(m_targetItem.mouseHoverTip), 200.0f);
        // Input.mousePosition counts y from the bottom and GUI counts from the top, so y is
        // flipped: mouse y 100 on a 768-high screen puts the tip's top at 668.
        m_hoverTipRect.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 200.0f, height + 20.0f);



        if (renderer.material.HasProperty("_MainTex"))
        {

            // The outline material is made once per item and reuses the main texture and color.
            if (matOutline == null)
            {
                matOutline = new Material(Shader.Find("Toon/Basic Outline"));
                if (gameObject.renderer != null)
                {
                    matOutline.SetTexture("_MainTex", gameObject.renderer.material.mainTexture);
                    matOutline.SetColor("_Color", gameObject.renderer.material.color);
                }
            }


            Renderer[] rens = gameObject.GetComponentsInChildren<Renderer>();

            foreach (Renderer ren in rens)
            {
                // Only renderers on the client-items layer get the outline.
                if (ren.gameObject.layer != GameResourceDef.Layer_clientItems)
                {
                    continue;
                }
                Material[] currentMaterials = ren.materials;
                // Appended only if absent, so a renderer with one material ends up with two, and a
                // repeated enter adds nothing.
                if (System.Array.IndexOf(currentMaterials, matOutline) == -1)
                {
                    Material[] temp = new Material[currentMaterials.Length + 1];
                    System.Array.Copy(currentMaterials, temp, currentMaterials.Length);
                    temp.SetValue(matOutline, currentMaterials.Length);
                    ren.materials = temp;
                }
            }

        }
    }

    private void _OnMouseExit()
    {
        if (renderer.material.HasProperty("_MainTex") == true)
        {

            Renderer[] rens = gameObject.GetComponentsInChildren<Renderer>();

            foreach (Renderer ren in rens)
            {
                if (ren.gameObject.layer != GameResourceDef.Layer_clientItems)
                {
                    continue;
                }
                Material[] currentMaterials = ren.materials;
                // Drops the last slot, where _OnMouseEnter appended the outline; a renderer with a
                // single material is left alone.
                if (currentMaterials.Length > 1)
                {////此处条件不能为物体材质存在outline则进行if里，暂时不知道原因
                    Material[] temp = new Material[currentMaterials.Length - 1];
                    System.Array.Copy(currentMaterials, temp, temp.Length);
                    ren.materials = temp;
                }
            }
        }
    }

    private void createGetGoldBoxAni()
    {
        // Builds a center-panel hint, hands it this behaviour and plays it.
        GameObject root = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_centerPanel, "getGoldBoxPanel", new Vector3(0.0f, 0.0f, 0.0f), false);
        GetGoldBoxHint getGoldBoxhint = root.AddComponent<GetGoldBoxHint>();
        getGoldBoxhint.SetTableDropBehaviour(this);
        getGoldBoxhint.Play();
    }
}
