/*
 * Shared UI event codes and enums. Mouse events use 1 to 9 and other UI events start at 100,
 * AUIPivot lists nine anchors row by row from top-left, and the last two enums give sprite-sheet
 * play modes and audio states.
 */
using LitJson;
public static class AUIEventType{
	public const int MouseMove=1;
	public const int MouseIn=2;
	public const int MouseOut=3;
	public const int MouseLeftDown=4;
	public const int MouseLeftUp=5;
	public const int MouseRightDown=6;
	public const int MouseRightUp=7;
	public const int MouseLeftDBClick=8;
	public const int MouseRightDBClick=9;

	public const int ButtonClicked = 100;
	public const int ScreenSizeChanged = 101;
	public const int AddedToStage = 102;
	public const int RemovedFromStage = 103;
	public const int AnimationEnd = 104;
	public const int AnimationPing = 105;
	public const int AnimationPong = 106;
}
public enum AUIPivot{
	TopLeft,Top,TopRight,
	Left,Center,Right,
	BottomLeft,Bottom,BottomRight
}
public enum AUISpriteSheetMode
{
	Once = 0,
	Loop,
	PingPong
}
public enum Audio_E
{
	APPEAR = 0,
	IDLE,
	HITED,
	DEAD
}
