/*
 * Builds a handsel prize board from a flat table of triples, each holding a percent flag, a prize
 * kind and a value, and then drives the board's lights and its current-jackpot marker. Init must
 * run first. It creates the panels animalPanel0, animalPanel1 and so on, and a hidden blinking
 * marker on the plate whose index equals LoadHandselGame.s_curID. It also creates one light
 * animation per plate, and some of those arrive later through LightAniResourceSubscriber.
 * HighLightCurJackpot and the two frame-rate setters then reach those objects by panel name or
 * through the shared light list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HandselAnimalGUI
{
    /// <summary>
    /// The number of plate panels that HighLightCurJackpot and SetLightAniFpsZeroByCellScore10 look
    /// up by name, matching the twelve triples of the default table.
    /// </summary>
    private const int MAX_ANIMAL = 12;

    /// <summary>
    /// Prize kinds are stored in the middle entry of each triple, and Init picks the plate sprite
    /// from them.
    /// </summary>
    public enum Handsel_E
    {
        GoldCoin = 1,
        Lottery = 2,
        Jackpot = 3,
    }

    private HandselGUIImpl_mono m_guiImpl;
   
    /// <summary>
    /// Default table used when Init gets null: twelve triples of flag 0 (no "%"), kind 3 (Jackpot,
    /// red plate) and the shown value. Init reads three entries per plate, so any table passed in
    /// needs a length that is a multiple of three.
    /// </summary>
    int[] m_animalArray = { 0, 3, 10000,
                            0, 3, 20000,
                            0, 3, 30000,
                            0, 3, 40000,
                            0, 3, 50000,
                            0, 3, 60000,
                            0, 3, 70000,
                            0, 3, 80000,
                            0, 3, 90000,
                            0, 3, 100000,
                            0, 3, 110000,
                            0, 3, 120000
    };

    /// <summary>
    /// Created on the plate matching LoadHandselGame.s_curID. It stays null if no plate index
    /// matches, and HighLightCurJackpot asserts on that.
    /// </summary>
    private GameObject m_highLightJackpot;      
    /// <summary>
    /// Holds only the lights whose atlas was already available or has finished loading, so
    /// frame-rate changes reach just those.
    /// </summary>
    private List<UISpriteAnimation> m_lightAnisList;                            //亮灯动画 

    /// <summary>
    /// Lays out one plate per triple under a new bottom-left anchored panel. The body advances i
    /// itself, so each pass reads the flag at i, the kind at i+1 and the value at i+2, and the loop
    /// step then lands on the next triple.
    /// </summary>
    public void Init(HandselGUIImpl_mono guiImpl,int[] array)
    {
        m_guiImpl = guiImpl; 
        if (array == null)
        {
            array = m_animalArray;
        }

      
        m_lightAnisList = new List<UISpriteAnimation>();
        UIAtlas handselAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_HandselUI);
        Com.Assert(handselAtlas != null, " handselAtlas == null");

        //2012/9/15 自动适应大小屏幕分辨率16：9或者16：10地下数字实现跟随 
        GameObject panel = GameObject.Find("handselPanel");
        // Plates run leftwards from the right screen edge. With the default 36-entry table, plate
        // k has i = 3k+1 at layout time and gets x = panelposx - (k % 6) * 171 and y = 35 + (k /
        // 6) * 74, so plate 7 (i 22, 22 % 18 = 4) lands at panelposx - 171, y 109.
        float panelposx = Screen.width - 85.5f;
        float animalPosy = 35f;

        GameObject animalPanel = NGUIComponentFactory.createPanel(panel, "handselAnimPanel", Vector3.zero, false);
        animalPanel.AddComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;

        for (int i = 0; i < array.Length; i++)
        {
            // Any non-zero flag makes the value a percentage, and a "%" is appended to its label
            // further down.
            bool isPercent = array[i] == 0 ? false : true;
            i++;    //跳过第一个索引 
            //金币奖励    彩金   水晶
            string spriteName = "";
            // A kind other than 1, 2 or 3 leaves spriteName empty.
            if (array[i] == (int)Handsel_E.GoldCoin)
            {
                spriteName = "greenplate";
            }
            else if (array[i] == (int)Handsel_E.Lottery)
            {
                // Lottery plates compare their value with 80 times the stake. With cellScore 10
                // the threshold is 800, so a value of 1000 gets yellowCrystal and 500 gets
                // greenCrystal.
                spriteName = array[i + 1] >= 80*GameStatics.instance.cellScore ? "yellowCrystal" : "greenCrystal";
            }else if (array[i] == (int)Handsel_E.Jackpot)
            {
                spriteName = "redplate";
            }
            //实现根据不同屏幕大小动地下态    x                                           y
            GameObject animal = NGUIComponentFactory.createPanel(animalPanel, "animalPanel" + i/3,
                new Vector3(panelposx - ((i % (array.Length/2)) - 1)/3*(124 + 47),
                						animalPosy + i/(array.Length/2)* 74, 3), false);
            
            // The panel just created is named "animalPanel" + i/3. With i = 3k+1 here that is
            // animalPanelk, which is the name the later GameObject.Find calls depend on.
            NGUIComponentFactory.createSprite<UISprite>(animal, "handselType", handselAtlas
                                                        , spriteName
                                                        , new Vector3(0, 0, 3)
                                                        , UIWidget.Pivot.Center, true);


            //检查给出动物的对应Jackpot
            if (i/3 + 1 == LoadHandselGame.s_curID + 1)
            {
                // The test i/3 + 1 == s_curID + 1 reduces to k == s_curID. The marker is created
                // hidden and only shown by HighLightCurJackpot.
                crateHighLightCurJackpot(animal);
            }
            // (i - 1) / 3 is again the plate number k, so heads follow table order.
            spriteName = getAnimalHeadByIndex((i - 1) / 3); 
            GameObject goAnimalHead = NGUIComponentFactory.createSprite<UISprite>(animal, "animalHead",GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, spriteName
                                                        , new Vector3(0, 0, -1)
                                                        , UIWidget.Pivot.Center, true);
            goAnimalHead.transform.localPosition = new Vector3(-52f, 0, 0);

            //数字 
            i++;
            // i now points at the value entry, and the for step moves it on to the next triple's
            // flag.
            UILabel lb2 = NGUIComponentFactory.createLabel(animal, "handselNum",GlobalFont.font, new Vector3(0, 0, -1), 0, UIWidget.Pivot.Center, 20, 0xFFFFFF00
                                                   , UILabel.Effect.None).GetComponent<UILabel>();
            lb2.gameObject.transform.localPosition = new Vector3(10f, -5f, 0);
            lb2.text =array[i].ToString();

            if (isPercent)
            {
                lb2.text += "%";
            }
                                      
            // With int bounds Random.Range excludes the upper bound, so each plate gets resource
            // 2020, 2021 or 2022 at random.
            int resourceId = UnityEngine.Random.Range(2020, 2023);
            createLightAni(animal, resourceId);
        }
        //10档位特殊处理亮灯，    最后三个灯不亮了
        if (GameStatics.instance.cellScore == 10)
        {
            // At stake 10, plates 9 to 11 are dimmed after the loop has created them, since
            // GameObject.Find searches the scene by name. Stopping their lights is left to
            // SetLightAniFpsZeroByCellScore10.
            setAnimalPanelColor(GameObject.Find("animalPanel11"),new Color(0.3f,0.3f,0.3f,1.0f));
            setAnimalPanelColor(GameObject.Find("animalPanel10"), new Color(0.3f, 0.3f, 0.3f, 1.0f));
            setAnimalPanelColor(GameObject.Find("animalPanel9"), new Color(0.3f, 0.3f, 0.3f, 1.0f));          
        }
    }

    /// <summary>
    /// Shows the marker, whose alpha tween then blinks it, greys every other plate and freezes all
    /// lights registered so far.
    /// </summary>
    public void HighLightCurJackpot()
    {
        Com.Assert(m_highLightJackpot != null, "highLightJackpot == null");
        m_highLightJackpot.SetActive(true);

        for (int i = 0; i < MAX_ANIMAL; i++)
        {
            // Plates not found in the scene are skipped by the null check below.
            if (i != LoadHandselGame.s_curID)
            {
                string tempAniPanel = string.Format("animalPanel{0}", i);
                GameObject panel = GameObject.Find(tempAniPanel);
                if (panel != null)
                { 
                    setAnimalPanelColor(panel, new Color(0.3f,0.3f,0.3f,1.0f));
                }
            }
        }

        //设置动画帧率设 0
        SetLightAniFps(0);
    }



    //设置灯亮停止后动画显示帧率
    public void SetLightAniFps(int fps)
    {
        foreach (UISpriteAnimation itrator in m_lightAnisList)
        {
            itrator.framesPerSecond = fps;
        }
    }

    /// <summary>
    /// 档位为10最后三个灯不闪烁动画
    /// </summary>
    public void SetLightAniFpsZeroByCellScore10()
    {
        // Lights load asynchronously, so each loaded light is matched to its plate by panel
        // (animalPanel9 to animalPanel11).
        for (int i = MAX_ANIMAL - 3; i < MAX_ANIMAL; i++)
        {
            GameObject panel = GameObject.Find("animalPanel" + i);
            if (panel == null)
            {
                continue;
            }
            foreach (UISpriteAnimation ani in m_lightAnisList)
            {
                // A light belongs to a plate when its parent transform is that plate's panel.
                if (ani.transform.parent == panel.transform)
                {
                    ani.framesPerSecond = 0;
                }
            }
        }

    }
    #region 私有方法
    //设置整个panel中的子节点颜色显示 
    private void setAnimalPanelColor(GameObject panel, Color color)
    { 
        // Recolours every UIWidget under the panel, sprites and labels alike. A missing panel is
        // ignored.
        if(panel == null)
        {
            return;
        }

        UIWidget[] widgets = panel.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget temp in widgets)
        {
            temp.color = color;
        }
    }

    /// <summary>
    /// If the resource is not cached, this starts a load and returns. The subscriber then calls
    /// this method again with the same plate, and the light is built from the loaded object.
    /// </summary>
    private void createLightAni(GameObject panel, int resourceId)
    {
        System.Object obj = GameKernalObjects.resourceManager.getResource(resourceId);
        ResourceItem item = GameKernalObjects.getResourceItem(resourceId);
        if (obj == null)
        {
            GameKernalObjects.resourceManager.load(item, new LightAniResourceSubscriber(this, panel));
            return;
        }

        UIAtlas lightAtlas = null;
        GameObject lightGo = null;
        // With packed resources the cached object is an AssetBundle whose main asset is the
        // prefab. Otherwise it is the prefab itself.
        if (Com.USE_PACK)
        {
            lightGo = (GameObject)(((AssetBundle)obj).mainAsset);
        }
        else
        {
            lightGo = (GameObject)obj;
        }
        lightAtlas = lightGo.GetComponent<UIAtlas>();

        UISpriteAnimation uis = null;
        // Only a prefab carrying a UIAtlas yields a light. Without one nothing is created or
        // registered.
        if (lightAtlas != null)
        {
            uis = NGUIComponentFactory.createSpriteAni(panel, "01"
                                     , new Vector3(103, 24, 1)
                                     , new Vector3(25, 23, 1)
                                     , lightAtlas, 0, true
                                     , UIWidget.Pivot.Center, true).GetComponent<UISpriteAnimation>();
        }
        if (uis != null)
        {
            // Registered so that SetLightAniFps and SetLightAniFpsZeroByCellScore10 can reach it.
            m_lightAnisList.Add(uis);
        }
    }

    /// <summary>
    /// 创建当前赢奖的JackPot字体动画  
    /// </summary>
    private void crateHighLightCurJackpot(GameObject animalPanel)
    {
        Com.Assert(animalPanel != null, "handselPanel == null.");
        m_highLightJackpot = NGUIComponentFactory.createSprite<UISprite>(animalPanel, "getJackpot"
                                                           , GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas
                                                           , "getJackpot"
                                                           , Vector3.zero, UIWidget.Pivot.Center, true);
        TweenAlpha ta = m_highLightJackpot.AddComponent<TweenAlpha>();
        ta.from = 0;
        ta.to = 1;
        ta.duration = 0.5f;
        ta.onFinishedAndDisabled = onFinishedCurJackpotAlphaChange;
        m_highLightJackpot.SetActive(false);
    }

    //TweenAlpha动画完成 
    private void onFinishedCurJackpotAlphaChange(UITweener tween)
    {
        // Swapping the ends and replaying turns each finished fade into the opposite one, 0 to 1
        // and then 1 to 0, repeating without end.
        TweenAlpha ta = (TweenAlpha)tween;
        float temp = ta.from;
        ta.from = ta.to;
        ta.to = temp;
        ta.Reset();
        ta.Play(true);
    }

    /// <summary>
    /// 指定index返回头像链接
    /// </summary>
    /// <returns></returns>
    private string getAnimalHeadByIndex(int i)
    {
        // Indexes 0 to 10 have their own head. 11 and any other value, negative ones included,
        // fall through to pig.
        switch (i)
        {
            case 0:
                return "goldMouse";
            case 1:
                return "ox";
            case 2:
                return "tiger";
            case 3:
                return "hare";
            case 4:
                return "dragon";
            case 5:
                return "snake";
            case 6:
                return "horse";
            case 7:
                return "goat";
            case 8:
                return "monkey";
            case 9:
                return "chicken";
            case 10:
                return "dog";
            default:
                return "pig";
        }
    }
    #endregion

    /// <summary>
    /// Links a pending light load to its plate. Only the two onLoadEnd overloads for bundles and
    /// objects act, so an error or a bytes-only load leaves that plate without a light.
    /// </summary>
    public class LightAniResourceSubscriber : IResourceLoadSubscriber
    {
        private HandselAnimalGUI m_animalGUI;
        private GameObject m_panel;
        public LightAniResourceSubscriber(HandselAnimalGUI animalGUI, GameObject panel)
        {
            m_animalGUI = animalGUI;
            m_panel = panel;
        }

        public void onLoadStart(ResourceItem item)
        {
        }

        public void onLoadProgress(ResourceItem item, float progress)
        {
        }

        public void onLoadError(ResourceItem item, string error)
        {
        }

        public void onLoadEnd(ResourceItem item, byte[] fileBytes)
        {
        }

        public void onLoadEnd(ResourceItem item, AssetBundle bundle)
        {
            // Retries createLightAni for the stored plate with the loaded resource id.
            m_animalGUI.createLightAni(m_panel, item.id);
        }

        public void onLoadEnd(ResourceItem item, UnityEngine.Object obj)
        {
            m_animalGUI.createLightAni(m_panel, item.id);
        }
    }
}
