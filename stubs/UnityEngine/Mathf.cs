// Stand-in for UnityEngine.Mathf: float maths.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Float and int helpers built on System.Math; Lerp clamps its factor, and InverseLerp gives 0
    /// when both ends are equal.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;

        public static float Min(float p_a, float p_b) { return p_a < p_b ? p_a : p_b; }
        public static int Min(int p_a, int p_b) { return p_a < p_b ? p_a : p_b; }
        public static float Max(float p_a, float p_b) { return p_a > p_b ? p_a : p_b; }
        public static int Max(int p_a, int p_b) { return p_a > p_b ? p_a : p_b; }
        public static float Abs(float p_value) { return Math.Abs(p_value); }
        public static float Clamp(float p_value, float p_min, float p_max) { return p_value < p_min ? p_min : p_value > p_max ? p_max : p_value; }
        public static int Clamp(int p_value, int p_min, int p_max) { return p_value < p_min ? p_min : p_value > p_max ? p_max : p_value; }
        public static float Clamp01(float p_value) { return Clamp(p_value, 0f, 1f); }
        public static float Lerp(float p_a, float p_b, float p_t) { return p_a + (p_b - p_a) * Clamp01(p_t); }
        public static int FloorToInt(float p_value) { return (int)Math.Floor(p_value); }
        public static int CeilToInt(float p_value) { return (int)Math.Ceiling(p_value); }
        /// <summary>1 for zero or more, -1 below zero, as the engine does.</summary>
        public static float Sign(float p_value) { return p_value >= 0f ? 1f : -1f; }
        public static float Pow(float p_value, float p_power) { return (float)Math.Pow(p_value, p_power); }
        /// <summary>Banker's rounding, as the engine does (0.5 gives 0, 1.5 gives 2).</summary>
        public static float Round(float p_value) { return (float)Math.Round(p_value); }
        public static float InverseLerp(float p_a, float p_b, float p_value) { return p_a == p_b ? 0f : Clamp01((p_value - p_a) / (p_b - p_a)); }
    }
}
