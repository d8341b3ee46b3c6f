/*
 * Converts six-digit RRGGBB hex strings into Unity colors, with alpha given separately as a byte.
 */
using System.Globalization;
using UnityEngine;

namespace Velterel.View.Utils
{
    public static class ColorUtil
    {
        public static Color WhiteAlpha0 = new Color(1, 1, 1, 0);

        /// <summary>
        /// Reads characters 0 to 5 as red, green and blue pairs with no leading '#'. "ff8000" gives
        /// 255, 128, 0. A shorter string throws from Substring.
        /// </summary>
        public static Color FromHex(string hex, byte alpha = 255)
        {
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            return new Color32(r, g, b, alpha);
        }
    }
}
