/*
 * Maps each of the nine pivots to the TextAnchor at the same spot in a 3×3 grid, e.g. BottomRight
 * to LowerRight. Any other pivot value yields (TextAnchor)(-1), which matches none of the named
 * anchors.
 */
using UnityEngine;

public static class AUITools
{
    public static TextAnchor pivotToTextAnchor(AUIPivot pivot)
    {
        switch (pivot)
        {
            case AUIPivot.TopLeft:
                return TextAnchor.UpperLeft;
            case AUIPivot.Top:
                return TextAnchor.UpperCenter;
            case AUIPivot.TopRight:
                return TextAnchor.UpperRight;
            case AUIPivot.Left:
                return TextAnchor.MiddleLeft;
            case AUIPivot.Center:
                return TextAnchor.MiddleCenter;
            case AUIPivot.Right:
                return TextAnchor.MiddleRight;
            case AUIPivot.BottomLeft:
                return TextAnchor.LowerLeft;
            case AUIPivot.Bottom:
                return TextAnchor.LowerCenter;
            case AUIPivot.BottomRight:
                return TextAnchor.LowerRight;
            default:
                return (TextAnchor) (-1);
        }
    }
}
