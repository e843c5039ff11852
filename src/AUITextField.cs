using UnityEngine;

/// <summary>
/// Single-line editable text box; the length limit defaults to no practical cap.
/// </summary>
public class AUITextField : AUILabel
{
    protected int m_maxLength;

    public AUITextField()
    {
        maxLength = int.MaxValue;
    }

    public int maxLength
    {
        get { return m_maxLength; }
        set { m_maxLength = value; }
    }


    /// <summary>
    /// The box is drawn even when its text is empty, so it can begin empty and be typed into.
    /// </summary>
    protected override void _render()
    {
        if (!visible)
        {
            return;
        }

        // The edited string returned by GUI.TextField is written back to m_content.
        m_content = GUI.TextField(new Rect(m_stageX, m_stageY, width, height), m_content ?? string.Empty, m_maxLength
         , contentStyle);
    }
}
