/*
 * Interpolation helpers from v1 to v2 with linear, quadratic and cubic ease-in and ease-out
 * curves, plus Vector3 overloads that apply the float version to each component. t is not clamped,
 * so values outside 0 to 1 extrapolate. The file also converts top-left coordinates to
 * centre-based ones and counts the decimal digits of an integer.
 */
using UnityEngine;

public static class MathUtils
{
    public static float LinearLerp(float v1, float v2, float t)
    {
        var dist = v2 - v1;
        return v1 + dist*t;
    }


    public static Vector3 LinearLerp(ref Vector3 v1, ref Vector3 v2, float t)
    {
        return new Vector3(LinearLerp(v1.x, v2.x, t), LinearLerp(v1.y, v2.y, t), LinearLerp(v1.z, v2.z, t));
    }

    // http://www.allegro.cc/forums/thread/584199
    public static float QuadraticAccelerateLerp(float v1, float v2, float t)
    {
        var dist = v2 - v1;
        // Quadratic acceleration: at t = 0.5 the value is a quarter of the way to v2.
        return v1 + dist*t*t;
    }

    public static Vector3 QuadraticAccelerateLerp(ref Vector3 v1, ref Vector3 v2, float t)
    {
        return
         new Vector3(QuadraticAccelerateLerp(v1.x, v2.x, t), QuadraticAccelerateLerp(v1.y, v2.y, t)
          , QuadraticAccelerateLerp(v1.z, v2.z, t));
    }


    public static float QuadraticDecelerateLerp(float v1, float v2, float t)
    {
        var dist = v2 - v1;
        // Quadratic deceleration: at t = 0.5 the value is three quarters of the way.
        return v1 + dist*(1 - (1 - t)*(1 - t));
    }

    public static Vector3 QuadraticDecelerateLerp(ref Vector3 v1, ref Vector3 v2, float t)
    {
        return
         new Vector3(QuadraticDecelerateLerp(v1.x, v2.x, t), QuadraticDecelerateLerp(v1.y, v2.y, t)
          , QuadraticDecelerateLerp(v1.z, v2.z, t));
    }

    public static float CubicAccelerateLerp(float v1, float v2, float t)
    {
        var dist = v2 - v1;
        // Cubic acceleration: at t = 0.5 the value is 12.5% of the way.
        return v1 + dist*t*t*t;
    }

    public static Vector3 CubicAccelerateLerp(ref Vector3 v1, ref Vector3 v2, float t)
    {
        return new Vector3(CubicAccelerateLerp(v1.x, v2.x, t), CubicAccelerateLerp(v1.y, v2.y, t)
         , CubicAccelerateLerp(v1.z, v2.z, t));
    }


    public static float CubicDecelerateLerp(float v1, float v2, float t)
    {
        var dist = v2 - v1;
        // Cubic deceleration: at t = 0.5 the value is 87.5% of the way.
        return v1 + dist*(1 - (1 - t)*(1 - t)*(1 - t));
    }


    public static Vector3 CubicDecelerateLerp(ref Vector3 v1, ref Vector3 v2, float t)
    {
        return new Vector3(CubicDecelerateLerp(v1.x, v2.x, t), CubicDecelerateLerp(v1.y, v2.y, t)
         , CubicDecelerateLerp(v1.z, v2.z, t));
    }

    /// <summary>
    /// Converts a top-left origin with y pointing down into a centre origin with y pointing up,
    /// taking parentScale as the size. For example, scale (100,50) and point (10,10) give (−40,15).
    /// </summary>
    public static Vector3 coordTopleftToCenter(ref Vector3 topLeftCoord, ref Vector3 parentScale)
    {
        Vector3 coord = Vector3.zero;
        coord.x = topLeftCoord.x - 0.5f*parentScale.x;
        coord.y = 0.5f*parentScale.y - topLeftCoord.y;
        coord.z = topLeftCoord.z;
        return coord;
    }

    /// <summary>
    /// 获取数字的位数
    /// </summary>
    /// <param name="num">数字</param>
    /// <returns></returns>
    public static int GetNumDigits(int num)
    {
        // The do-while counts at least one digit, so 0 gives 1. Division truncates toward zero, so
        // −123 gives 3.
        int digitsCnt = 0;
        int remain = num;
        do
        {
            digitsCnt += 1;
            remain /= 10;
        } while (remain != 0);

        return digitsCnt;
    }
}
