/// <summary>
/// Plays the frames forward, then backward, over and over. Overshooting the end turns backward at
/// frame m_frames − 2 and dispatches AnimationPing. Dropping below zero turns forward at frame 1
/// and dispatches AnimationPong. This way an end frame is not shown twice in a row. Any overshoot
/// beyond the turn is discarded, so the frame after a turn is fixed no matter how many frames
/// elapsed.
/// </summary>
public class AUISpriteSheet_Pingpong : AUISpriteSheet
{
    private enum Direction
    {
        Forward,
        Backward
    }


    private Direction m_direction;


    public AUISpriteSheet_Pingpong(AUIAtlas atlas, string spriteSheetName, int frameW, int frameH
     , int frames, int fps) : base(atlas, spriteSheetName, frameW, frameH, frames, fps, AUISpriteSheetMode.PingPong)
    {
        m_direction = Direction.Forward;
    }


    protected override int _getNextFrame(int frameCount)
    {
        if (m_direction == Direction.Forward)
        {
            m_currentFrame = (m_currentFrame + frameCount);
            if (m_currentFrame >= m_frames)
            {
                //变向
                m_direction = Direction.Backward;
                m_currentFrame = m_frames - 2;

                dispatchEvent(new AUIEvent(AUIEventType.AnimationPing, this));
            }
        }
        else if (m_direction == Direction.Backward)
        {
            m_currentFrame = (m_currentFrame - frameCount);
            if (m_currentFrame < 0)
            {
                m_direction = Direction.Forward;
                m_currentFrame = 1;

                dispatchEvent(new AUIEvent(AUIEventType.AnimationPong, this));
            }
        }


        return m_currentFrame;
    }
}
