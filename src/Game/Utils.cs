using System;
using UnityEngine;

namespace Game
{
    public static class Utils
    {
        /// <summary>
        /// A random hue at one saturation and lightness, so every block colour is equally bright.
        /// </summary>
        public static Color GetRandomColor()
        {
            return ToColor(new StackColor(UnityEngine.Random.Range(0f, 1f), 0.6f, 0.6f));
        }

        public static StackColor FromColor(Color c)
        {
            float max = Math.Max(c.r, Math.Max(c.g, c.b));
            float min = Math.Min(c.r, Math.Min(c.g, c.b));
            float d = max - min;
            float l = (max + min) / 2f;
            float h = 0f;
            float s = 0f;
            if (d > 0f)
            {
                s = l > 0.5f ? d / (2f - max - min) : d / (max + min);
                if (max == c.r)
                    h = (c.g - c.b) / d + (c.g < c.b ? 6f : 0f);
                else if (max == c.g)
                    h = (c.b - c.r) / d + 2f;
                else
                    h = (c.r - c.g) / d + 4f;
                h /= 6f;
            }
            return new StackColor(h, s, l, c.a);
        }

        public static Color ToColor(StackColor c)
        {
            if (c.s == 0f)
                return new Color(c.l, c.l, c.l, c.a);
            float q = c.l < 0.5f ? c.l * (1f + c.s) : c.l + c.s - c.l * c.s;
            float p = 2f * c.l - q;
            return new Color(Hue(p, q, c.h + 1f / 3f), Hue(p, q, c.h), Hue(p, q, c.h - 1f / 3f), c.a);
        }

        static float Hue(float p, float q, float t)
        {
            if (t < 0f)
                t += 1f;
            if (t > 1f)
                t -= 1f;
            if (t < 1f / 6f)
                return p + (q - p) * 6f * t;
            if (t < 0.5f)
                return q;
            if (t < 2f / 3f)
                return p + (q - p) * (2f / 3f - t) * 6f;
            return p;
        }
    }
}
