/*
 * Lets the player scratch a sprite's texture away with the mouse. Drag events from the button
 * behaviour set a scratch flag, and while the ticket is open, each Update clears the alpha of an
 * 18x18 texel block under the cursor and counts the texels cleared. When that count reaches 85% of
 * MaxPixels, the finished handler is called and the component disables itself. Awake copies the
 * original pixels so ReSet can restore them. A powder sprite animation follows the cursor while
 * dragging.
 */
using UnityEngine;

/// <summary>
/// the logic for ticket operation
/// </summary>
public class LT_ManualOperation_mono : MonoBehaviour 
{
    public delegate void OnFinished();
    /// <summary>
    /// Called from Update when scratching completes. The component then disables itself, so this is
    /// not called again until ReSet re-enables it.
    /// </summary>
    public OnFinished finishedHander = null;

    private Texture2D m_tex = null;

    private bool m_isScratch = false;

    /// <summary>
    /// Screen area, in Input.mousePosition pixels, mapped one to one onto the texture. Update
    /// replaces it with changeScreenRectByResolutions before each use.
    /// </summary>
    private Rect m_ScreenRect = new Rect( 840f , 47f , 256f , 256f );

    /// <summary>
    /// Copy of the texture's pixels taken in Awake. ReSet and OnDestroy write it back.
    /// </summary>
    private Color32[] m_colsBuffer = null;

    /// <summary>
    /// Counts only texels whose alpha ChangeTex turned from non-zero to zero.
    /// </summary>
    private int m_count = 0;

    private bool m_isTransparent = false;

    private bool m_isOpen = false;

    private GameObject m_targetPlane = null;
    private UIAtlas m_powderAni = null;
    private GameObject m_powderEffectAni = null;

    /// <summary>
    /// Divisor for the completion ratio. With the 0.85 threshold, completion needs 8767 cleared
    /// texels, since 10314 * 0.85 = 8766.9.
    /// </summary>
    private const int MaxPixels = 10314;

    public void ReSet()
    {
        // Re-enabling lets Update run again after completion disabled it.
        this.enabled = true;
        m_isScratch = false;
        m_isOpen = false;
        m_isTransparent = false;
        m_count = 0;
        if( m_tex != null )
        {
            // Restoring the snapshot undoes both scratching and ChangeTransparent.
            m_tex.SetPixels32( m_colsBuffer );
            m_tex.Apply();
        }
    }
    void Awake()
    {
        m_tex = null;
        if ( null == m_tex )
        {
            m_tex = gameObject.GetComponent<UISprite>().material.mainTexture as Texture2D;
        }
        // The nested loop copies each index unchanged, so the buffer equals GetPixels32's result.
        m_colsBuffer = new Color32[m_tex.width * m_tex.height];
        Color32[] cols = m_tex.GetPixels32();
        for( int tmp_idy = 0;tmp_idy < m_tex.height;tmp_idy++ )
        {
            for( int tmp_idx = 0;tmp_idx < m_tex.width;tmp_idx++ )
            {
                m_colsBuffer[ tmp_idy * m_tex.width + tmp_idx ] = cols[ tmp_idy * m_tex.width + tmp_idx ];
            }
        }
        m_count = 0;
    }

    void Start () 
    {
        m_targetPlane = GameObject.Find( "LotteryTicket(panel)" );
        m_powderAni = SpriteAtlasManager.instance.getAtlas( GUIAtlasType.LOTTERY_ANI );

        ButtonBaseBehaviour_mono script = gameObject.GetComponent<ButtonBaseBehaviour_mono>();
        // Scratching starts only after Open. The powder animation is created at most once, and the
        // sound only starts if it is not already playing.
        script.dragHander = delegate( GameObject target , Vector2 curDelta ) 
        {
            if( m_isOpen )
            {
                m_isScratch = true;
                createPowderAnimation();
                if( !AudioManager.instance.IsPlaying( "ggk.ogg" ,false ) )
                {
                    AudioManager.instance.PlayAudio( "ggk.ogg" , 0f , false , 0f , false );
                }
            }
        };
        script.mouseUpHander = delegate( GameObject target , Vector2 pos )
        {
            m_isScratch = false;
            destroyPowderAnimation();
        };
        // Stops sound and scratching but leaves the powder animation until the next mouse up or
        // ChangeTransparent.
        script.hoverOut = delegate( GameObject target )
        {
            if ( AudioManager.instance.IsPlaying( "ggk.ogg" , false ) )
            {
                AudioManager.instance.StopAudio( "ggk.ogg" , 0f );
            }
            m_isScratch = false; 
        };
    }

    void Update()
    {
        //重新定义Rect的区域
        movePowderAnimation();
        changeScreenRectByResolutions();
        if ( m_isScratch && m_isOpen )
        {
            // Off the ticket the rect has zero size, so no texel changes, but the texture is still
            // re-uploaded.
            ChangeTex( ScreenPointToTexRect( Input.mousePosition ) , m_tex );
            // For example, 8767 / 10314 ≈ 0.850, which finishes.
            float rate = m_count / (float)MaxPixels;
            if ( rate >= 0.85f ) // 完成
            {
                if( finishedHander != null )
                {
                    finishedHander(); // 通知外部刮卡已经完成了
                }
                this.enabled = false;
            }
        }
    }

	void OnDestroy () 
	{
        ReSet();
	}

    public void Finished()
    {
        // Makes the rate 1.0, but completion still happens in Update only while the ticket is
        // open.
        m_isScratch = true;
        m_count = MaxPixels;
    }

    //根据游戏设置中的分辨率来定义 Rect的大小
    private void changeScreenRectByResolutions()
    {
        // Only the y origin differs between modes: 99 here, 70 otherwise.
        if ( OptionCfg.instance.CurScreenMode == ScreenMode_E.FULL_SCREEN_1024_768 )
        {
            m_ScreenRect = new Rect( 840f , 99f , 256f , 256f );
        }
        else
        {
            m_ScreenRect = new Rect( 840f , 70f , 256f , 256f );
        }
    }

    private void ChangeTex( Rect rect , Texture2D tex )
    {
        if( null == tex )
        {
            return;
        }
        Color32[] cols = tex.GetPixels32();
        // For a rect at (100,50) these bounds cover x 100..117 and y 50..67, up to 324 texels.
        int maxX = (int)( rect.x + rect.width );
        int maxY = (int)( rect.y + rect.height );
        for (int y = (int)rect.y; y < maxY; y++)
        {
            for (int x = (int)rect.x; x < maxX; x++)
            {
                // Clips the block at texture edges. At x=250 on a 256-wide texture, only 250..255
                // are touched.
                if( x >= 0 && x < tex.width && y >= 0 && y < tex.height )
                {
                    // Texels that are already clear are skipped, so scratching the same spot twice
                    // does not raise the count.
                    if( cols[ y * tex.width + x ].a > 0 )
                    {
                        cols[ y * tex.width + x ].a = (byte)0;
                        m_count++;
                    }
                }
            }
        }
        tex.SetPixels32( cols );
        tex.Apply();
    }

    private Rect ScreenPointToTexRect( Vector2 pos )
    {
        Rect resultRect = new Rect( 0f , 0f , 0f , 0f );
        if( m_ScreenRect.Contains( pos ) )
        {
            // The offset from the rect's lower-left corner is the texel position. For example,
            // mouse (900,120) with rect y=70 gives (60,50). The block extends up and right from
            // there and is not centred.
            resultRect.x = pos.x - m_ScreenRect.x;
            resultRect.y = pos.y - m_ScreenRect.y;

            resultRect.width = 18f;
            resultRect.height = 18f;
        }
        return resultRect;
    }

    public void ChangeTransparent()
    {
        if ( null == m_tex )
        {
            m_tex = gameObject.GetComponent<UISprite>().material.mainTexture as Texture2D;
        }
        // Clears every texel's alpha without touching m_count, so it never triggers completion. It
        // also closes the ticket.
        Color32[] cols = m_tex.GetPixels32();
        int maxX = m_tex.width;
        int maxY = m_tex.height;
        for (int y = 0; y < maxY; y++)
        {
            for (int x = 0; x < maxX; x++)
            {
                if ( x >= 0 && x < m_tex.width && y >= 0 && y < m_tex.height )
                {
                    if ( cols[ y * m_tex.width + x ].a > 0 )
                    {
                        cols[ y * m_tex.width + x ].a = (byte)0;
                    }
                }
            }
        }
        m_tex.SetPixels32( cols );
        m_tex.Apply();
        m_isTransparent = true;
        m_isOpen = false;
        destroyPowderAnimation();
    }

    public void Open()
    {
        m_isOpen = true;
    }

    public bool IsScratch()
    {
        return m_isScratch;
    }

    public bool IsmTransparent()
    {
        return m_isTransparent;
    }

    private void createPowderAnimation()
    {
        // Keeps at most one powder animation alive.
        if ( null == m_powderEffectAni )
        {
            // Cursor offset from the screen centre, used as the local position under
            // m_targetPlane.
            float offsetX = Input.mousePosition.x - Screen.width /2f;
            float offsetY = -Screen.height / 2f + Input.mousePosition.y;
            m_powderEffectAni = NGUIComponentFactory.createSpriteAni( m_targetPlane
                                                          , "01" 
                                                          , new Vector3( 30f , 51f , 1f )
                                                          , new Vector3( offsetX , offsetY , -6f )
                                                          , m_powderAni
                                                          , 21
                                                          , true
                                                          , UIWidget.Pivot.Top
                                                          , true );
        }
    }

    private void movePowderAnimation()
    {
        if ( null != m_powderEffectAni )
        {
            // Same formula as in createPowderAnimation, so the animation stays under the cursor
            // every frame.
            float offsetX = Input.mousePosition.x - Screen.width /2f;
            float offsetY = -Screen.height / 2f + Input.mousePosition.y;
            m_powderEffectAni.transform.localPosition = new Vector3( offsetX , offsetY , -6f );
        }
    }

    private void destroyPowderAnimation()
    {
        if( null != m_powderEffectAni )
        {
            Destroy( m_powderEffectAni );
            m_powderEffectAni = null;
        }
    }

}
