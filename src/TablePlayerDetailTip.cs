/*
 * A hover tip with a player's details, the game level, honor and province/city, plus an add-friend
 * button. Awake builds the widgets and the clip tweens, which are handed to ObjectFading, and
 * leaves the object inactive. setPlayerData fills the labels and picks an anchor offset from the
 * seat index. show and hide open or close the clip region, with the object switched on before
 * showing and off after hiding. Moving the pointer off the background hides the tip unless it
 * lands on the add-friend button or the collider that opened the tip.
 */
using UnityEngine;
using static GlobalDef;

public class TablePlayerDetailTip : GameBehaviour
{
    /// <summary>
    /// Stays null until setPlayerData runs; the add-friend click reads its dwUserID.
    /// </summary>
    private GlobalDef.tagUserData m_userData = null;

    private ObjectFading m_fading;

    private GameObject m_background;
    private GameObject m_triggerCollider;

    private TweenClipping m_showTweener;
    private TweenClipping m_hideTweener;

    private UIAnchor m_panelAnchor;

    private UILabel m_lbGameLevel;
    private UILabel m_lbHornor;
    private UILabel m_lbZone;

    /// <summary>
    /// Indexed by posIndex, so only 0 to 2 are valid, and any other index throws
    /// IndexOutOfRangeException. Each offset is relative to the right-side anchor set in Awake.
    /// </summary>
    private Vector2[] m_anchorOffsets = new Vector2[]{
        new Vector2(-0.04f,0.15f),
        new Vector2(-0.04f,0.08f),
        new Vector2(-0.04f,0.01f)
    };

    public void setPlayerData(GameObject triggerCollider, GlobalDef.tagUserData userData, int posIndex)
    {
        m_triggerCollider = triggerCollider;
        m_userData = userData;
        // Only the low 16 bits of dwGameLevel are shown, so 0x00030012 displays as 18.
        m_lbGameLevel.text = getResString(GameResourceDef.I18N_TablePlayer_Level, (userData.dwGameLevel & 0x0000FFFF));
        m_lbZone.text = string.Format("{0} {1}", userData.szProvince, userData.szCity);
        // Changing relativeOffset moves the tip next to the seat that opened it.
        m_panelAnchor.relativeOffset = m_anchorOffsets[posIndex];

    }

    public void show()
    {
        m_fading.show();
    }

    public void hide()
    {
        m_fading.hide();
    }


    /// <summary>
    /// Returns the background because it carries the collider that hover checks use.
    /// </summary>
    public GameObject colliderObject
    {
        get
        {
            return m_background;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // The clipping tweens below animate this panel's clip region, which has no effect unless
        // clipping is on.
        gameObject.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.HardClip;

        m_panelAnchor = gameObject.AddComponent<UIAnchor>();
        m_panelAnchor.side = UIAnchor.Side.Right;


        // A 200 by 150 sprite pivoted at its top left and placed at x = -200 spans -200 to 0, so
        // the tip extends left of the right-side anchor.
        m_background = NGUIComponentFactory.createSprite<UISlicedSprite>(gameObject, "background", m_atlasManager.getAtlas(GameResourceDef.ID_Atlas_FundationUI), "playerDetailsBg",
            new Vector3(200, 150), new Vector3(-200, 0, -2), UIWidget.Pivot.TopLeft, true);
        // The collider is needed for the background to get the hover-out event below.
        NGUITools.AddWidgetCollider(m_background);

        m_lbGameLevel = NGUIComponentFactory.createLabel(gameObject, "lbGameLevel", GlobalFont.font,
            new Vector3(-190, -10, -3), 0, UIWidget.Pivot.TopLeft, 12, 0xFFFFFF00U, UILabel.Effect.None, 0xFF484848U, true).GetComponent<UILabel>();
        m_lbHornor = NGUIComponentFactory.createLabel(gameObject, "lbHonor", GlobalFont.font,
            new Vector3(-190, -35, -3), 0, UIWidget.Pivot.TopLeft, 12, 0xFFFFFF00U, UILabel.Effect.None, 0xFF484848U, true).GetComponent<UILabel>();
        // The honor label is set once from a fixed resource and not per player.
        m_lbHornor.text = getResString(16);

        m_lbZone = NGUIComponentFactory.createLabel(gameObject, "lbZone", GlobalFont.font,
            new Vector3(-190, -60, -3), 0, UIWidget.Pivot.TopLeft, 12, 0xFFFFFF00U, UILabel.Effect.None, 0xFF484848U, true).GetComponent<UILabel>();

        GameObject btnAddFriend = NGUIComponentFactory.createLabelButton(gameObject, "btnAddFriend", m_atlasManager.getAtlas(100), "messageBoxCancel",
            new Vector3(95, 33, 1), new Vector3(-148, -98, -3), "add Friend", GlobalFont.font, UIWidget.Pivot.Center,
            12, 0xFFFFFF00U, UILabel.Effect.Outline, 0xFF484848U);
        // The click sends the stored player's ID over the remote connection.
        btnAddFriend.AddComponent<ButtonBaseBehaviour_mono>().clickHander = (GameObject target) =>
        {
            CMD_Game.CMD_GR_InGameSocialActionData cmd = new CMD_Game.CMD_GR_InGameSocialActionData();
            cmd.dwUserID = m_userData.dwUserID;
            m_remoteConnection.sendRemotePackage(cmd.toPackageWritter(CMD_Game.MDM_GR_CLIENT_ONLY, CMD_Game.SUB_GR_SET_USER_FRIEND));
        };

        m_background.AddComponent<ButtonBaseBehaviour_mono>().hoverOut = (GameObject target) =>
        {
            // Hiding is skipped when the pointer moved onto the button or the trigger, so the tip
            // stays open while the pointer goes between them.
            if (UICamera.hoveredObject != btnAddFriend && UICamera.hoveredObject != m_triggerCollider)
            {
                hide();
            }
        };

        m_fading = gameObject.AddComponent<ObjectFading>();

        m_showTweener = gameObject.AddComponent<TweenClipping>();
        m_showTweener.method = UITweener.Method.EaseInOut;
        m_showTweener.duration = 0.5f;
        m_showTweener.from = new Vector3(1, 1, 0);
        // Grows the clip from 1 by 1 to 400 by 300 over 0.5 s; the hide tween runs the same sizes
        // in reverse.
        m_showTweener.to = new Vector3(400, 300, 0);
        m_fading.addShowTweener(m_showTweener);

        m_hideTweener = gameObject.AddComponent<TweenClipping>();
        m_hideTweener.method = UITweener.Method.EaseInOut;
        m_hideTweener.duration = 0.5f;
        m_hideTweener.from = new Vector3(400, 300, 0);
        m_hideTweener.to = new Vector3(1, 1, 0);
        m_fading.addHideTweener(m_hideTweener);


        // Activated before the show tweens start, so they play on a visible object.
        m_fading.onShowBefore = (fading) =>
        {
            NGUITools.SetActive(gameObject, true);
        };

        // Deactivated only after the hide tween ends, so the close animation is seen.
        m_fading.onHideAfter = (fading) =>
        {
            NGUITools.SetActive(gameObject, false);
        };

        NGUITools.SetActive(gameObject, false);
    }
}
