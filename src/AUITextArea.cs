using UnityEngine;

/// <summary>
/// Multi-line editable text with the same style and length limit as AUITextField.
/// </summary>
public class AUITextArea : AUITextField
{
    public AUITextArea()
    {
    }


    /// <summary>
    /// The return value of GUI.TextArea is stored back into the text, so typing is kept. Like the
    /// field, the box is drawn even when its text is empty.
    /// </summary>
    protected override void _render()
    {
        if (!visible)
        {
            return;
        }

        m_content = GUI.TextArea(new Rect(m_stageX, m_stageY, width, height),
         m_content ?? string.Empty, maxLength, contentStyle);
    }
}
