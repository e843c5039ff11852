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
    /// Empty text hides the box entirely, so it cannot begin empty and be typed into.
    /// </summary>
    protected override void _render()
    {
        if (string.IsNullOrEmpty(m_content) || !visible)
        {
            return;
        }

        // The edited string returned by GUI.TextField is not written back to m_content.
        GUI.TextField(new Rect(m_stageX, m_stageY, width, height), m_content, m_maxLength
         , contentStyle);
    }
}
