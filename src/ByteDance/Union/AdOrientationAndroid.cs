/*
 * Maps AdOrientation values to the integer codes the Android SDK expects: Vertical becomes 1 and
 * Horizontal becomes 2.
 */
using System;

namespace ByteDance.Union
{
    internal static class AdOrientationAndroid
    {
        public static int ToAndroid(this AdOrientation orientation)
        {
            switch (orientation)
            {
                case AdOrientation.Vertical: return 1; // TTAdConstant.VERTICAL;
                case AdOrientation.Horizontal: return 2; // TTAdConstant.HORIZONTAL;
                // Any other enum value, such as an undefined cast, throws instead of passing an
                // invalid code on.
                default: throw new NotSupportedException($"Unknown {nameof(AdOrientation)}:{orientation}");
            }
        }
    }
}
