/// <summary>
/// Wraps the GUI layer value from GameResourceDef in a single-member enum.
/// </summary>
public enum UILAYER
{
    UI = GameResourceDef.Layer_nGuiLayer,
}
