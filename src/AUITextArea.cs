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
    /// The return value of GUI.TextArea is discarded, so typing is not stored back into the text.
    /// </summary>
    protected override void _render()
    {
        if (string.IsNullOrEmpty(m_content) || !visible)
        {
            return;
        }

        GUI.TextArea(new Rect(m_stageX, m_stageY, width, height),
         m_content, maxLength, contentStyle);
    }
}
