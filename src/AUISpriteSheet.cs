/*
 * An image that plays frames laid out on a grid inside one atlas sprite, with each frame the size
 * of the object. update adds up elapsed time and asks the subclass hook _getNextFrame how many
 * frames to advance. _render maps the current frame index to a sub-rectangle of the sprite's UV
 * rect. If the hook returns -1, update calls stop, which ends playback and dispatches
 * AnimationEnd. A new sheet is stopped, so play or resume must be called before frames advance.
 */
using UnityEngine;

public abstract class AUISpriteSheet : AUIImage
{

    #region field

    protected int m_frames;
    protected int m_fps;
    protected int m_currentFrame;
    protected float m_durationSinceLastFrame;
    protected bool m_playing;
    protected AUISpriteSheetMode m_mode;
    protected Rect m_renderRect;

    #endregion


    #region 钩子

    protected abstract int _getNextFrame(int frameCount);

    #endregion


    public AUISpriteSheet(AUIAtlas atlas, string spriteSheetName, int frameW, int frameH, int frames, int fps
     , AUISpriteSheetMode mode) : base(atlas, spriteSheetName)
    {
        m_width = frameW;
        m_height = frameH;
        m_frames = frames;
        // This goes through the fps property rather than the field.
        this.fps = fps;
        m_currentFrame = 0;
        m_mode = mode;
        m_durationSinceLastFrame = 0;
        m_playing = false;
    }


    #region 基本操作

    public virtual void play(int startFrame = 0)
    {
        m_currentFrame = startFrame;
        m_durationSinceLastFrame = 0;
        m_playing = true;
    }


    /// <summary>
    /// stop does not reset the frame. It dispatches AnimationEnd whether it is called directly or
    /// from update.
    /// </summary>
    public virtual void stop()
    {
        m_durationSinceLastFrame = 0;
        m_playing = false;
        dispatchEvent(new AUIEvent(AUIEventType.AnimationEnd, this));
    }


    public virtual void pause()
    {
        m_playing = false;
    }


    public virtual void resume()
    {
        m_playing = true;
    }


    public virtual void reset()
    {
        m_currentFrame = 0;
    }

    #endregion




    #region properties

    public int frames
    {
        get { return m_frames; }
    }


    public int fps
    {
        get { return m_fps; }

        set { m_fps = value; }
    }


    public AUISpriteSheetMode mode
    {
        get { return m_mode; }
    }


    public bool playing
    {
        get { return m_playing; }
    }

    #endregion




    public override void update(float deltaTime)
    {
        base.update(deltaTime);

        if (!m_playing)
        {
            return;
        }


        m_durationSinceLastFrame += deltaTime;

        // This counts the whole frames that have elapsed. For example, at 10 fps with 0.25 s
        // accumulated, two frames pass and 0.05 s is carried over by the subtraction below.
        int frameCount = (int) (m_durationSinceLastFrame*m_fps);
        if (frameCount > 0)
        {
            // The subclass hooks set m_currentFrame themselves and also return it.
            m_currentFrame = _getNextFrame(frameCount);
            if (m_currentFrame == -1)
            {
                stop();
                return;
            }
            // Only the time used by the frames that advanced is removed, so the leftover fraction
            // carries into the next update.
            m_durationSinceLastFrame -= frameCount*1.0f/m_fps;
        }
    }


    protected override void _render()
    {
        if (m_atlas == null || m_atlas.atlasTexture == null || m_atlasSprite == null || !visible)
        {
            return;
        }

        m_renderRect = m_atlasSprite.uvRect;
        // rows holds the number of frame rows (sprite height over frame height), and cols holds
        // frames per row.
        float rows = m_atlasSprite.height/m_height;
        float cols = m_atlasSprite.width/m_width;

        // Frames are numbered row by row from the top left. For example, a 128×64 sprite with
        // 32×32 frames has 4 columns and 2 rows, so frame 5 falls at row 1, column 1.
        float cur_row = (int) (m_currentFrame/cols);
        float cur_col = m_currentFrame%cols;

        float uv_x = cur_col*m_width;
        // The row is flipped because V starts at the bottom. Continuing the example, uv_y is 64 −
        // 32 − 32 = 0.
        float uv_y = m_atlasSprite.height - cur_row*m_height - m_height;


        // This converts the pixel offset and frame size into fractions of the sprite's UV rect.
        m_renderRect.Set(m_renderRect.x + (m_renderRect.width*uv_x)/m_atlasSprite.width
         , m_renderRect.y + (m_renderRect.height*uv_y)/m_atlasSprite.height
         , m_renderRect.width/cols, m_renderRect.height/rows);

        GUI.DrawTextureWithTexCoords(new Rect(m_stageX, m_stageY, m_width, m_height), m_atlas.atlasTexture, m_renderRect);
    }
}
