/// <summary>
/// 复选框状态变化的委托
/// </summary>
public delegate void checkBoxStateChange(UICheckbox checkBox, bool state);

/// <summary>
/// 窗口渐变完成的委托
/// </summary>
public delegate void windowFadingComplete(bool fadingOut);
