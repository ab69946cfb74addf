/*
 * Helpers for map rendering. They convert colors to and from six-digit hex strings, pick a fill
 * color from a signed index using two shared palettes, and turn numbers into culture-aware display
 * text. The palettes and a cache of CultureInfo objects are static, so every caller shares them.
 * Changing a palette affects all later calls of GetMapColorStart, and FormatNumber resolves each
 * distinct locale name once and reuses it afterwards.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Media;

namespace SilverlightMaps.Utils
{
    public class MapUtils
    {
        /// <summary>
        /// Palette for positive indexes. Entry n-1 serves index n, and larger indexes reuse the
        /// last entry. It is public and not readonly, so it can be replaced with a longer ramp.
        /// </summary>
        public static Color[] PositiveColorsStart = { Colors.Black };
        /// <summary>
        /// Counterpart for negative indexes, read the same way by magnitude.
        /// </summary>
        public static Color[] NegativeColorsStart = { Colors.White };
        /// <summary>
        /// Caches CultureInfo objects by the exact locale string passed to FormatNumber. Only names
        /// that construct successfully are stored.
        /// </summary>
        private static Dictionary<string, CultureInfo> cultures = new Dictionary<string, CultureInfo>();

        public static string GetColorHexCode(Color c)
        {
            // Alpha is dropped and each channel becomes two uppercase hex digits, e.g. R=255,
            // G=128, B=0 gives "#FF8000".
            return string.Format("#{0}{1}{2}", c.R.ToString("X2"), c.G.ToString("X2"), c.B.ToString("X2"));
        }

        public static string GetColorHexCodeNoSymbol(Color c)
        {
            // Same six digits as GetColorHexCode without the leading '#'.
            return string.Format("{0}{1}{2}", c.R.ToString("X2"), c.G.ToString("X2"), c.B.ToString("X2"));
        }

        internal static Color ColorFromString(string s)
        {            
            // Accepts input with or without '#'. After this the digit pairs sit at fixed offsets
            // 1, 3 and 5, so at least six hex digits must follow the '#'.
            if (!s.Trim().StartsWith("#"))
            {
                s = "#" + s.Trim();
            }
            // Each pair parses as base 16, so "ff8000" becomes "#ff8000" and yields r=255, g=128,
            // b=0. Digits past the sixth are not read, and alpha is fixed at 255.
            byte r = Convert.ToByte(Convert.ToUInt32(s.Substring(1, 2), 16));
            byte g = Convert.ToByte(Convert.ToUInt32(s.Substring(3, 2), 16));
            byte b = Convert.ToByte(Convert.ToUInt32(s.Substring(5, 2), 16));
            return Color.FromArgb(255, r, g, b);
        }

        public static Color GetMapColorStart(int i)
        {
            // Magnitude maps to a zero-based palette slot: i=3 gives slot 2 and i=-1 gives slot 0.
            // i=0 would give -1, hence the clamp below.
            int miIndex = Math.Abs(i) - 1;

            if (miIndex < 0)
            {
                miIndex = 0;
            }            

            // Zero has its own color and never reads either palette.
            if (i == 0)
            {
                return Colors.White;
            }
            else if (i > 0)
            {
                // Indexes past the palette end reuse the last color, so with the one-entry
                // defaults every positive i returns Black and every negative i returns White.
                if (miIndex >= PositiveColorsStart.Length)
                {
                    miIndex = PositiveColorsStart.Length - 1;
                }
                return PositiveColorsStart[miIndex];
            }
            else
            {
                if (miIndex >= NegativeColorsStart.Length)
                {
                    miIndex = NegativeColorsStart.Length - 1;
                }
                return NegativeColorsStart[miIndex];
            }
        }

        /// <summary>
        /// Every branch formats Math.Abs(x), so -5 and 5 produce the same text. sFormatType picks a
        /// preset ("percent", "currency" or "number", compared case-insensitively), a custom .NET
        /// numeric pattern, or, when null, a grouped default.
        /// </summary>
        public static String FormatNumber(double x, int v_iDecimalPoints, String sFormatType, String sLocale)
        {
            // see http://msdn.microsoft.com/en-us/library/dwhawy9k%28v=vs.110%29.aspx for details of format
            CultureInfo oCulture = CultureInfo.CurrentUICulture;
            // A null or blank locale keeps the current UI culture. An invalid name also falls back
            // to it but is not cached, so the constructor is tried again on each call with that
            // name.
            if (!String.IsNullOrWhiteSpace(sLocale))
            {
                if (cultures.ContainsKey(sLocale))
                {
                    oCulture = cultures[sLocale];
                }
                else
                {
                    try
                    {
                        oCulture = new CultureInfo(sLocale);
                        cultures.Add(sLocale, oCulture);
                    }
                    catch
                    {
                        oCulture = CultureInfo.CurrentUICulture;
                    }
                }
            }
            
            if (sFormatType != null)
            {
                if (sFormatType.ToLower() == "percent")
                {
                    double x1 = Math.Abs(x);
                    // Standard "p" multiplies by 100 and uses the culture's default percent
                    // decimals, so 0.25 shows as 25 percent. v_iDecimalPoints is ignored here.
                    return x1.ToString("p", oCulture);
                }
                else if (sFormatType.ToLower() == "currency")
                {
                    double x1 = Math.Abs(x);
                    // "c0" rounds to whole currency units regardless of v_iDecimalPoints.
                    return (x1.ToString("c0", oCulture));
                }
                else if (sFormatType.ToLower() == "number")
                {
                    double x1 = Math.Abs(x);
                    // Grouped number with the requested decimals, e.g. -1234.5 with 2 gives
                    // 1,234.50 in an English culture.
                    return x1.ToString("n" + v_iDecimalPoints.ToString(), oCulture);
                }
                else if (sFormatType != "")
                {
                    try
                    {
                        double x1 = Math.Abs(x);
                        // Custom pattern: each '$' becomes the culture's currency symbol before
                        // formatting, so "$#,##0" shows the locale's own symbol. If the pattern
                        // throws, the catch uses the same fixed patterns as the null case.
                        return (x1.ToString(sFormatType.Replace("$", oCulture.NumberFormat.CurrencySymbol), oCulture));
                    }
                    catch
                    {
                        double x1 = Math.Abs(x);
                        return (x1.ToString(v_iDecimalPoints == 0 ? "#,##0" : "#,##0.00", oCulture));
                    }
                }
                else
                    return (Math.Abs(x).ToString("n" + v_iDecimalPoints.ToString(), oCulture));

            }
            else
            {
                // Only the null-format path turns NaN into the literal text "NaN".
                if (Double.IsNaN(x))
                {
                    return "NaN";
                }
                else
                {
                    double x1 = Math.Abs(x);
                    // Zero decimals give "#,##0", and any other count gives exactly two decimals,
                    // so a count of 3 still yields 1,234.50.
                    return (x1.ToString(v_iDecimalPoints == 0 ? "#,##0" : "#,##0.00", oCulture));
                }
            }
        }

    }
}
