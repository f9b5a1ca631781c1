/*
 * Formats a Color as "#AARRGGBB", alpha first, with each channel scaled by 255 and truncated: 0.5
 * gives 127 (7F), and opaque red gives "#FFFF0000".
 */
using System;
using Xamarin.Forms;

namespace Xamarin.Forms
{
    public static class ColorExtensions
    {
        public static string ToHexString(this Color color)
        {
            int red = (int)(color.R * 255);
            int green = (int)(color.G * 255);
            int blue = (int)(color.B * 255);
            int alpha = (int)(color.A * 255);
            return String.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", alpha, red, green, blue);
        }
    }
}
