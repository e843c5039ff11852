/// <summary>
/// Loops the sheet by wrapping the frame index modulo the frame count, so playback never ends by
/// itself. For example, frame 3 of 4 advanced by 2 lands on frame 1.
/// </summary>
public class AUISpriteSheet_Loop : AUISpriteSheet
{
    public AUISpriteSheet_Loop(AUIAtlas atlas, string spriteSheetName, int frameW, int frameH
     , int frames, int fps) : base(atlas, spriteSheetName, frameW, frameH, frames, fps, AUISpriteSheetMode.Loop)
    {
    }


    protected override int _getNextFrame(int frameCount)
    {
        m_currentFrame = (m_currentFrame + frameCount)%m_frames;
        return m_currentFrame;
    }
}
