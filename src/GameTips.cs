/*
 * Shows and hides small sprite-and-label tip panels keyed by GameTips_E, with at most one live
 * panel per kind. Show maps the kind to a sprite name in the game tips atlas and builds a panel
 * under the caller's parent. For the quick-collect kinds it adds labels whose text depends on
 * GameStatics.instance.cellScore, then attaches a TweenAlpha and records the panel in
 * m_curTipsMap. Hide fades the panel out, removes it from the map and destroys it shortly after,
 * either on request or after an optional timed wait. Awake must run before Show, since it creates
 * the map, loads the atlas and sets the static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameTips : MonoBehaviour
{
    private static GameTips s_instance;
    public enum GameTips_E
    {
        GameCoinTotal,
        JackpotTotal,
        SpecialEnergy,
        SgAutoRun,
        SgBarrierUp,
        SgDoubleAttack,
        SgSliverOrGoldBox,
        SgHandselGame,
        SgLotteryFull,
        SgPushAll,
        SgFlyGoldCoin,
        Qc3,
        Qc9,
        Qc18,
        QcBtn3,
        QcBtn9,
        QcBtn18,
        FtFailedToGot,
        FtHitAnimal,
        FtLittleLionAppear,
        FtLotteryFull,
        FtQcTips,
        FtRoomJackpot,
        FtSgCountDown,
        FtSpecialEnergy,
        FtSuccessToGot,
        FtLotteryCount,
    }
    private GameTips_E m_curTips = new GameTips_E();
    /// <summary>
    /// Maps each tip kind to its live panel. Entries are removed by Hide as soon as the fade
    /// starts, before the panel is destroyed.
    /// </summary>
    private Dictionary<GameTips_E, GameObject> m_curTipsMap;
    private UIAtlas m_tipsAtlas;
    /// <summary>
    /// The most recent panel created for any of QcBtn3, QcBtn9 or QcBtn18; all three kinds share
    /// this one slot.
    /// </summary>
    private GameObject m_qcBtnTips;

    /// <summary>
    /// 显示小提示标签
    /// </summary>
    /// <param name="tips"></param>游戏插入点
    /// <param name="parent"></param>面板父物体
    /// <param name="localPos"></param>本地物体生成坐标
    /// <param name="time"></param>显示时间
    public void Show(GameTips_E tips,GameObject parent,Vector3 localPos ,float time = 0.0f)
    {
        //创建游戏道具标签需要判断
        if (tips == GameTips_E.QcBtn3 || tips == GameTips_E.QcBtn9 || tips == GameTips_E.QcBtn18)
        {
            // Unity's overloaded null check treats a destroyed object as null. So a new button tip
            // is blocked only while the earlier button panel still exists, which includes the 1.5
            // seconds after Hide before its Destroy runs.
            if (null != m_qcBtnTips)
            {
                return;
            }
        }

        // This check also keeps Dictionary.Add below from throwing on a duplicate key.
        if (m_curTipsMap.ContainsKey(tips))
        {
            return;
        }

        string spriteName = string.Empty;
        // Every enum value has a case. SgLotteryFull and FtLotteryFull share the same sprite, and
        // the sprite name is also used as the sprite object's name.
        switch (tips)
        {
            case GameTips_E.GameCoinTotal:
                spriteName = "gameCoinCount";
                break;
            case GameTips_E.JackpotTotal:
                spriteName = "curJackpot";
                break;
            case GameTips_E.SpecialEnergy:
                spriteName = "specialEnergy";
                break;
            case GameTips_E.SgAutoRun:
                spriteName = "autoRun";
                break;
            case GameTips_E.SgBarrierUp:
                spriteName = "barrierUp";
                break;
            case GameTips_E.SgDoubleAttack:
                spriteName = "doubleAttack";
                break;
            case GameTips_E.SgSliverOrGoldBox:
                spriteName = "goldBoxTips";
                break;
            case GameTips_E.SgHandselGame:
                spriteName = "handselGame";
                break;
            case GameTips_E.SgLotteryFull:
                spriteName = "lotteryFull";
                break;
            case GameTips_E.SgPushAll:
                spriteName = "pushAll";
                break;
            case GameTips_E.SgFlyGoldCoin:
                spriteName = "skyFulGoldCoin";
                break;
            case GameTips_E.Qc3:
                spriteName = "qc3";
                break;
            case GameTips_E.Qc9:
                spriteName = "qc9";
                break;
            case GameTips_E.Qc18:
                spriteName = "qc18";
                break;
            case GameTips_E.QcBtn3:
                spriteName = "qcBtn3";
                break;
            case GameTips_E.QcBtn9:
                spriteName = "qcBtn9";
                break;
            case GameTips_E.QcBtn18:
                spriteName = "qcBtn18";
                break;
            case GameTips_E.FtFailedToGot:
                spriteName = "failedNoGet";
                break;
            case GameTips_E.FtHitAnimal:
                spriteName = "hitAnimalGetLottery";
                break;
            case GameTips_E.FtLittleLionAppear:
                spriteName = "littleLionAppear";
                break;
            case GameTips_E.FtLotteryFull:
                spriteName = "lotteryFull";
                break;
            case GameTips_E.FtQcTips:
                spriteName = "qcTips";
                break;
            case GameTips_E.FtRoomJackpot:
                spriteName = "roomJackpot";
                break;
            case GameTips_E.FtSgCountDown:
                spriteName = "sgCountDown";
                break;
            case GameTips_E.FtSpecialEnergy:
                spriteName = "ftSpecialEnergy";
                break;
            case GameTips_E.FtSuccessToGot:
                spriteName = "successYouGot";
                break;
            case GameTips_E.FtLotteryCount:
                spriteName = "youLotteryCount";
                break;
        }
        // Every panel gets the same name, so panels are told apart only through m_curTipsMap and
        // not by name.
        GameObject tipsSp = NGUIComponentFactory.createPanel(parent, "GameTipsPanel", localPos, false);

        if (tips == GameTips_E.QcBtn3 || tips == GameTips_E.QcBtn9 || tips == GameTips_E.QcBtn18)
        {
            m_qcBtnTips = tipsSp;
        }
        
        NGUIComponentFactory.createSprite<UISprite>(tipsSp, spriteName, 
            m_tipsAtlas, spriteName, new Vector3(0, 0, 0), UIWidget.Pivot.Center, true);

        //显示LABEL
        string labelText = string.Empty;
        // Kinds outside the six quick-collect cases keep the zero position and empty text, but an
        // empty label is still created for them.
        Vector3 labelLocalPos = new Vector3();
        switch (tips)
        {
            case GameTips_E.Qc3:
                labelLocalPos = new Vector3(39.3118f, -8.424011f, -1f);
                
                //判断显示内容
                switch (GameStatics.instance.cellScore)
                {
                    case 10:
                    case 10000:
                        labelText = " 15万-30万 ";
                        break;
                    case 2000:
                        labelText = " 3万-6万 ";
                        break;
                }
                break;
            case GameTips_E.Qc9:
                labelLocalPos = new Vector3(42.11978f, -11.2318f, -1f);
                switch (GameStatics.instance.cellScore)
                {
                    case 10:
                    case 10000:
                        labelText = " 45万-100万 ";
                        break;
                    case 2000:
                        labelText = " 9万-20万 ";
                        break;
                }
                break;
            case GameTips_E.Qc18:
                labelLocalPos = new Vector3(-22.46399f, -25.974f, -1f);
                switch (GameStatics.instance.cellScore)
                {
                    case 10:
                    case 10000:
                        labelText = " 100万-300万 ";
                        break;
                    case 2000:
                        labelText = " 20万-60万 ";
                        break;
                }
                break;
            case GameTips_E.QcBtn3:
                labelLocalPos = new Vector3(-21.76196f, 10.53008f, -1f);

                // QcBtn3 and QcBtn9 get a second label at its own position, with its text chosen
                // by the same cellScore switch.
                string labelText2 = string.Empty;
                switch (GameStatics.instance.cellScore)
                {
                    case 10:
                    case 10000:
                        labelText = "30万";
                        labelText2 = "100万";
                        break;
                    case 2000:
                        labelText = "6万";
                        labelText2 = "20万";
                        break;
                }
                
                /////
                GameObject label2Sp = 
                    NGUIComponentFactory.createLabel(tipsSp, labelText2, GlobalFont.font, 
                                                new Vector3(-15.44385f, -25.974f, -1f), 0, UIWidget.Pivot.Center, 16, 0xffffff00, UILabel.Effect.None, 0xff484848, true);
                UILabel label2 = label2Sp.GetComponent<UILabel>();
                label2.text = labelText2;
                
                /////
                break;
            case GameTips_E.QcBtn9:
                labelLocalPos = new Vector3(-20.99127f, 10.38002f, -1f);

                string labelText3 = string.Empty;
                switch (GameStatics.instance.cellScore)
                {
                    case 10:
                    case 10000:
                        labelText = "100万";
                        labelText3 = "300万";
                        break;
                    case 2000:
                        labelText = "20万";
                        labelText3 = "60万";
                        break;
                }

                /////
                GameObject label3Sp =
                    NGUIComponentFactory.createLabel(tipsSp, labelText3, GlobalFont.font,
                                                new Vector3(-1.383942f, -26.64146f, -1f), 0, UIWidget.Pivot.Center, 16, 0xffffff00, UILabel.Effect.None, 0xff484848, true);
                UILabel label3 = label3Sp.GetComponent<UILabel>();
                label3.text = labelText3;

                /////
                break;
            case GameTips_E.QcBtn18:
                labelLocalPos = new Vector3(-8.30368f, -8.303802f, -1f);
                switch (GameStatics.instance.cellScore)
                {
                    case 10:
                    case 10000:
                        labelText = "300万";
                        break;
                    case 2000:
                        labelText = "60万";
                        break;
                }
                break;
        }
        // The main label is created for every kind, using the position and text chosen above and
        // the same font settings as the extra labels.
        GameObject labelSp =
            NGUIComponentFactory.createLabel(tipsSp, labelText, GlobalFont.font,
                                        labelLocalPos, 0, UIWidget.Pivot.Center, 16, 0xffffff00, UILabel.Effect.None, 0xff484848, true);
        UILabel label = labelSp.GetComponent<UILabel>();
        label.text = labelText;

        // Fades the panel in from 0 to 1. Hide later reuses this same component for the fade-out.
        TweenAlpha tweenAlph = tipsSp.AddComponent<TweenAlpha>();
        tweenAlph.from = 0f;
        tweenAlph.to = 1f;
        m_curTipsMap.Add(tips, tipsSp);
        // With the default time of 0 no timer is started, and the panel stays until Hide is called
        // for its kind.
        if (time > 0.0f)
        {
            StartCoroutine(waitToHide(time,tips));
        }
    }
    /// <summary>
    /// 隐藏小提示标签
    /// </summary>
    /// <param name="tips"></param>要隐藏的提示类型
    public void Hide(GameTips_E tips)
    {
        GameObject obj;
        // A kind with no live panel is ignored, so calling Hide twice does nothing the second
        // time.
        if (m_curTipsMap.TryGetValue(tips,out obj))
        {
            TweenAlpha tweenAlph = obj.GetComponent<TweenAlpha>();
            // The stored tween is reversed to 1→0 over 0.2 and restarted from its beginning with
            // Reset and Play.
            tweenAlph.from = 1f;
            tweenAlph.to = 0f;
            tweenAlph.duration = 0.2f;
            tweenAlph.Reset();
            tweenAlph.Play(true);
            // Removing the entry right away lets Show create a new panel of this kind while the
            // old one is still fading. The 1.5 delay on Destroy outlasts the 0.2 fade.
            m_curTipsMap.Remove(tips);
            Destroy(obj, 1.5f);
        }
    }

    /// <summary>
    /// Runs as a coroutine on this MonoBehaviour: it waits the given seconds, then hides the kind.
    /// </summary>
    private IEnumerator waitToHide(float time ,GameTips_E tips)
    {
        yield return new WaitForSeconds(time);
        Hide(tips);
    }

    void Awake()
    {
        // The map must exist before any Show or Hide call, since both use it without a null check.
        m_curTipsMap = new Dictionary<GameTips_E, GameObject>();
        s_instance = null;
        s_instance = this;
        m_tipsAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Game_Tips);
        m_qcBtnTips = null;
    }


    void Update()
    {

    }

    /// <summary>
    /// Null until a GameTips component has run Awake; GUIManagerImpl_mono adds one during
    /// initialize.
    /// </summary>
    public static GameTips instance
    {
        get
        {
            return s_instance;
        }
    }

}
