/*
 * Holds seven static GameObject slots, one per named panel region, which stay null until some code
 * assigns them.
 */
#region import namespace
using UnityEngine;
#endregion
public class NGUIPanelObjects {
    public static GameObject s_bottomPanel;
    public static GameObject s_topPanel;
    public static GameObject s_centerPanel;
    public static GameObject s_hintPanel;
    public static GameObject s_bossHintPanel;
    public static GameObject s_rightPanel;
    public static GameObject s_leftPanel;
}
