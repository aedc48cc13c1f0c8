/*
 * Treats a fraction from 0 to 1 as a position along evenly spaced colors and blends the two
 * neighbours around it linearly, channel by channel, alpha included.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class ColorGradientHelper
    {
        public static Color CalcualteColor(Color[] colors, float precent)
        {
            if (precent >= 1f)
            {
                return colors[colors.Length - 1];
            }

            float range = 1f / (colors.Length - 1);
            // Finds the segment the fraction falls in: with three colors the range is 0.5, so 0.75
            // gives index 1.
            int index = (int)(precent / range);
            // Catches rounding that lands on the last color, which has no next color.
            if (index >= colors.Length - 1)
            {
                return colors[colors.Length - 1];
            }

            float indexPrecentInLastIndex = range * index;
            // Gives the position inside the segment from 0 to 1: (0.75 - 0.5) / 0.5 = 0.5, an even
            // mix of colors 1 and 2.
            float targetPrecent = (precent - indexPrecentInLastIndex) / range;
            Color lastColor = colors[index];
            Color nextColor = colors[index + 1];
            float lastColorPrecent = 1f - targetPrecent;

            float r = lastColor.r * lastColorPrecent + nextColor.r * targetPrecent;
            float g = lastColor.g * lastColorPrecent + nextColor.g * targetPrecent;
            float b = lastColor.b * lastColorPrecent + nextColor.b * targetPrecent;
            float a = lastColor.a * lastColorPrecent + nextColor.a * targetPrecent;
            return new Color(r, g, b, a);
        }
    }
}
