/*
 * Draws a number as a row of sprites, one per character, each named headstr plus the character, so
 * "25" with headstr "n_" uses the sprites "n_2" and "n_5". Each method builds a new inactive child
 * panel, places the sprites, positions the panel and then activates it. The variants place the row
 * centered about x = 0, centered with a trailing extra sprite, starting at pos.x, or ending at
 * pos.x. A single shared object is reached through instance.
 */
using UnityEngine;

public class ShowNumResult
{
    public ShowNumResult()
    {
    }
    /// <summary>
    /// Sprites sit at i * numberScale.x with a left pivot, and the panel is shifted left by half
    /// the total width; pos.x is ignored. "123" at width 20 puts sprites at 0, 20 and 40 and the
    /// panel at x = -30. An empty string places the empty panel at 0.
    /// </summary>
    public void createNumSprite(GameObject parent, UIAtlas Atlas, string strNumber, Vector3 pos, Vector3 numberScale, string headstr = "")
    {
        // A new panel is made on each call and no reference is returned, so callers cannot reach
        // it afterwards.
        GameObject obj_panel = NGUIComponentFactory.createPanel(parent, "Number(panel)", new Vector3(0, 0, -1), false);
        obj_panel.SetActive(false);
        int nLength = strNumber.Length;
        for (int i = 0; i < nLength; i++)
        {
            string num = strNumber[i].ToString();
            num = headstr + num;
            NGUIComponentFactory.createSprite<UISprite>(obj_panel, num, Atlas, num, numberScale,
           new Vector3(0f + i * numberScale.x, 0, 0), UIWidget.Pivot.Left, false);
        }
        float f = nLength * numberScale.x;
        obj_panel.transform.localPosition = new Vector3(-(f / 2f), pos.y, pos.z);
        obj_panel.SetActive(true);
    }

    /// <summary>
    /// After the loop, i equals nLength, so the extra sprite goes right after the last digit. The
    /// width comes from that sprite's localScale.x: "45" at width 20 with a sprite of scale 30 puts
    /// it at 40 and gives a total of 70, so the panel sits at -35.
    /// </summary>
    public void createNumSprite(GameObject parent, UIAtlas Atlas, string strNumber, string spriteName, Vector3 pos, Vector3 numberScale, string headstr = "")
    {
        GameObject obj_panel = NGUIComponentFactory.createPanel(parent, "Number(panel)", new Vector3(0, 0, -1), false);
        obj_panel.SetActive(false);
        int nLength = strNumber.Length;
        int i = 0;
        for (; i < nLength; i++)
        {
            string num = strNumber[i].ToString();
            num = headstr + num;
            NGUIComponentFactory.createSprite<UISprite>(obj_panel, num, Atlas, num, numberScale,
                new Vector3(0f + i * numberScale.x, 0, 0), UIWidget.Pivot.Left, false);
        }

        UISprite spr = NGUIComponentFactory.createSprite<UISprite>(obj_panel, spriteName, Atlas, spriteName,
            new Vector3(0f + i * numberScale.x, -0, 0), UIWidget.Pivot.Left, true).GetComponent<UISprite>();
        float f = spr.transform.localScale.x + nLength * numberScale.x;
        obj_panel.transform.localPosition = new Vector3(-(f / 2f), pos.y, pos.z);
        obj_panel.SetActive(true);
    }

    /// <summary>
    /// The row starts at pos.x and grows to the right.
    /// </summary>
    public void createNumSpriteLeft(GameObject parent, UIAtlas Atlas, string strNumber, Vector3 pos, Vector3 numberScale, string headstr = "")
    {
        GameObject obj_panel = NGUIComponentFactory.createPanel(parent, "Number(panel)", new Vector3(0, 0, -1), false);
        obj_panel.SetActive(false);
        int nLength = strNumber.Length;
        for (int i = 0; i < nLength; i++)
        {
            string num = strNumber[i].ToString();
            num = headstr + num;
            NGUIComponentFactory.createSprite<UISprite>(obj_panel, num, Atlas, num, numberScale,
            new Vector3(0f + i * numberScale.x, 0, 0), UIWidget.Pivot.Left, false);
        }
        obj_panel.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
        obj_panel.SetActive(true);
    }
    /// <summary>
    /// Walks the string from its last character, placing each right-pivoted sprite at -j * width.
    /// The last character therefore ends at the panel origin: "123" at width 20 puts '3' at 0, '2'
    /// at -20 and '1' at -40.
    /// </summary>
    public void createNumSpriteRight(GameObject parent, UIAtlas Atlas, string strNumber, Vector3 pos, Vector3 numberScale, string headstr = "")
    {
        GameObject obj_panel = NGUIComponentFactory.createPanel(parent, "Number(panel)", new Vector3(0, 0, -1), false);
        obj_panel.SetActive(false);
        int nLength = strNumber.Length;
        int j = 0;
        for (int i = nLength - 1; i >= 0; i--)
        {
            string num = strNumber[i].ToString();
            num = headstr + num;
            NGUIComponentFactory.createSprite<UISprite>(obj_panel, num, Atlas, num, numberScale,
            new Vector3(-numberScale.x * j, 0, 0), UIWidget.Pivot.Right, false);
            j++;
        }
        obj_panel.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
        obj_panel.SetActive(true);
    }
    private static readonly ShowNumResult c_instance;
    /// <summary>
    /// An empty array used only as the lock object.
    /// </summary>
    private static readonly byte[] c_staticLocker;
    public static ShowNumResult instance { get { return c_instance; } }
    /// <summary>
    /// The runtime runs a static constructor once, before first use, so instance is set before any
    /// caller reads it.
    /// </summary>
    static ShowNumResult()
    {
        c_staticLocker = new byte[0];
        if (c_instance == null)
        {
            lock (c_staticLocker)
            {
                if (c_instance == null)
                {
                    c_instance = new ShowNumResult();
                }
            }
        }
    }
}
