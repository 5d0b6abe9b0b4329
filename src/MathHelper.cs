/*
 * Small float math helpers: a half-pi constant and a clamp.
 */
using System;
using System.Linq;

namespace IsotropicLightingModels
{
    internal static class MathHelper
    {
        public const float HalfPi = (float)(Math.PI / 2);

        public static float Clamp(float value, float minimum, float maximum)
        {
            // If minimum exceeds maximum, minimum wins: Clamp(5, 10, 0) returns 10.
            return Math.Max(Math.Min(value, maximum), minimum);
        }
    }
}
