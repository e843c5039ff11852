/// <summary>
/// Plays the frames once. Advancing past the last frame returns -1, which makes the base update
/// call stop, and this stop override then leaves the sheet on its last frame.
/// </summary>
public class AUISpriteSheet_Once : AUISpriteSheet
{
    public AUISpriteSheet_Once(AUIAtlas atlas, string spriteSheetName, int frameW, int frameH
     , int frames, int fps) : base(atlas, spriteSheetName, frameW, frameH, frames, fps, AUISpriteSheetMode.Once)
    {
    }


    public override void stop()
    {
        base.stop();

        m_currentFrame = m_frames - 1;
    }


    protected override int _getNextFrame(int frameCount)
    {
        m_currentFrame = (m_currentFrame + frameCount);
        if (m_currentFrame >= m_frames)
        {
            return -1;
        }
        return m_currentFrame;
    }
}
