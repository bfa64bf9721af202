/*
 * Pi and half pi as float constants, plus a linear interpolation that computes in double and
 * returns a float.
 */
using System;

namespace EasingUtil
{
    /// <summary>
    /// The constants and interpolation Easing uses.
    /// </summary>
    public static class MathHelper
    {
        public const float PI = (float)Math.PI;
        public const float HalfPI = (float)(Math.PI / 2);

        public static float Lerp(double value1, float value2, float amount)
        {
            // Amount is not clamped, so values outside 0..1 extrapolate. For example, Lerp(2, 6,
            // 0.25) gives 2 + 4 * 0.25 = 3.
            return (float)(value1 + (value2 - value1) * amount);
        }
    }
}
