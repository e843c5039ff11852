/// <summary>
/// Message box button flags on distinct bits, OK 1 and Cancel 2, and their click callback.
/// </summary>
public enum MessageBoxButtonMode
{
    MB_BUTTON_OK                =       0x00000001,
    MB_BUTTON_CANCEL            =       0x00000002,
};

public delegate void MessageButtonClick(MessageBoxButtonMode mode);
