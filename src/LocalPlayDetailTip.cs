/*
 * Builds a hard-clipped panel, anchored top left, holding a background sprite and three labels
 * about the local player. Calls to show and hide go through an ObjectFading that runs clipping
 * tweens. Before showing, it activates the object, fills the labels and resizes the background and
 * tween targets to the widest label. After hiding, it deactivates the object.
 */
using UnityEngine;

public class LocalPlayDetailTip : GameBehaviour
{
	private UISprite m_background;

	private UILabel m_lbLevelPrivilege;
	private UILabel m_lbExpDiffToNextLevel;
	private UILabel m_lbHornor;

    private ObjectFading m_fading;

    private TweenClipping m_showTweener;

    private TweenClipping m_hideTweener;

    protected override void Awake()
    {
        base.Awake();

        UIPanel panel = gameObject.GetComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.HardClip;
        // A y centre of -42.5 is half the 85 height the show tween opens to, so the clip spans
        // from the panel top down over the top-left-pivoted background.
        panel.clipRange = new Vector4( 0 , -42.5f , 1f , 1f );

        UIAnchor anchor = gameObject.AddComponent<UIAnchor>();
        anchor.side = UIAnchor.Side.TopLeft;
        anchor.relativeOffset = new Vector2( 0.05f , -0.8f );

        m_fading = gameObject.AddComponent<ObjectFading>();
        m_fading.onShowBefore = onPanelShowBefore;
        m_fading.onHideAfter = onPanelHideAfter;

        m_showTweener = gameObject.AddComponent<TweenClipping>();
        m_showTweener.method = UITweener.Method.EaseInOut;
        m_showTweener.duration = 0.5f;
        // Opens from a 1x1 clip to the size that checkBgSize sets. The hide tweener runs the
        // reverse.
        m_showTweener.from = new Vector3( 1f , 1f , 0f );
        m_fading.addShowTweener( m_showTweener );

        m_hideTweener = gameObject.AddComponent<TweenClipping>();
        m_hideTweener.method = UITweener.Method.EaseInOut;
        m_hideTweener.duration = 0.5f;
        m_hideTweener.to = new Vector3( 1f , 1f , 0f );
        m_fading.addHideTweener( m_hideTweener );

		// The 224x84 scale is only initial. checkBgSize replaces the width on every show.
		m_background = NGUIComponentFactory.createSprite<UISlicedSprite>( gameObject
			, "background"
			, m_atlasManager.getAtlas( GUIAtlasType.LOGIN_ATLAS )
			, "playerDetailsBg"
			, new Vector3( 224f , 84f , 1f )
			, new Vector3( 0 , 0 , -1f )
			, UIWidget.Pivot.TopLeft
			, true ).GetComponent<UISprite>();

		// The three labels sit at y -11, -36 and -59 inside the 84-high background.
		m_lbLevelPrivilege = NGUIComponentFactory.createLabel( gameObject
			, "lbLevelPrivilege" 
			,GlobalFont.font
			, new Vector3( 10f , -11f , -2f )
			, 0 
			, UIWidget.Pivot.TopLeft
			, 12 
			, 0xffffff00 
			, UILabel.Effect.None
			, 0xff484848
			, true ).GetComponent<UILabel>();

		m_lbExpDiffToNextLevel = NGUIComponentFactory.createLabel( gameObject
			, "lbExpDiffToNextLevel" 
			,GlobalFont.font
			, new Vector3( 10f , -36f , -2f )
			, 0
			, UIWidget.Pivot.TopLeft
			, 12
			, 0xffffff00
			, UILabel.Effect.None
			, 0xff484848
			, true ).GetComponent<UILabel>();

		m_lbHornor = NGUIComponentFactory.createLabel( gameObject
			, "lbHornor" 
			,GlobalFont.font
			, new Vector3( 10f , -59f , -2f )
			, 0 
			, UIWidget.Pivot.TopLeft
			, 12 
			, 0xffffff00
			, UILabel.Effect.None
			, 0xff484848
			, true ).GetComponent<UILabel>();
        // Starts hidden. onPanelShowBefore activates it.
        NGUITools.SetActive( gameObject , false );
    }

    public void show()
    {
        m_fading.show();
    }

    public void hide()
    {
        m_fading.hide();
    }

    private void onPanelShowBefore( ObjectFading fading )
    {
        NGUITools.SetActive( gameObject , true );
        // Standalone mode fills the labels with placeholder and random text instead of player
        // data.
        if (Com.isStandaloneEnabled)
        {
            m_lbLevelPrivilege.text = "-----------------------------------------------------------------------";
            m_lbExpDiffToNextLevel.text = Random.value.ToString();
            m_lbHornor.text = Random.value.ToString();
        }
        else
        {
            PlayerInfo info = m_gameStatistic.getLocalPlayer();
            bool isLevelMax;
            m_lbLevelPrivilege.text = getResString( ResID.YOUR_PRIVILEGE , new object[]{ info.levelConstraint.description } );
			m_lbExpDiffToNextLevel.text = getResString( ResID.EXP_DIFF_TO_NESTXT_LEVEL , new object[]{ LevelConstraint.instance.getExpDiffToNextLevel( info.gameExp , out isLevelMax ) } );
			m_lbHornor.text = getResString( ResID.HORNOR_VALUE );
        }
        // Must run after the texts are set, because the sizes are measured from them.
        checkBgSize();
    }

    private void checkBgSize()
    {
        // Takes the largest printed width of the three labels.
        Vector2 size = GlobalFont.font.CalculatePrintedSize(m_lbLevelPrivilege.text, true, UIFont.SymbolStyle.None);
        float width = size.x;
        size = GlobalFont.font.CalculatePrintedSize(m_lbExpDiffToNextLevel.text, true, UIFont.SymbolStyle.None);
        if ( width < size.x )
        {
            width = size.x;
        }
        size = GlobalFont.font.CalculatePrintedSize( m_lbHornor.text, true, UIFont.SymbolStyle.None);
        if ( width < size.x )
        {
            width = size.x;
        }
        // Scales by 12, the label size, and adds 20, which is 10 of margin on each side to match
        // the labels' x of 10. For example, a width of 10 gives 140.
        float newSizeX = width * 12f + 20f;
        m_background.gameObject.transform.localScale = new Vector3( newSizeX , 84f , 1f );

        // The clip is centred at x 0, so a width of 2*newSizeX spans -newSizeX..newSizeX and
        // covers the background from 0 to newSizeX.
        m_showTweener.to = new Vector3( newSizeX * 2f , 85f , 0f );
        // Hiding starts from exactly the shown size.
        m_hideTweener.from = m_showTweener.to;
    }

    private void onPanelHideAfter( ObjectFading fading )
    {
        NGUITools.SetActive( gameObject , false );
    }

}
