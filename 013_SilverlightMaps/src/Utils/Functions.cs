using System;
using System.Globalization;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Media;
using SilverlightBI.Library;

namespace SilverlightMaps.Utils
{
    /// <summary>
    /// Helpers of the map: settings text with defaults, colours from hex text, gradients, range
    /// checks, the projection between longitude/latitude and the map's drawing units, and the
    /// object/XML round trips of its settings.
    /// </summary>
    public static class Functions
    {
        private const double MaxLatitude = 85.05112878;

        /// <summary>The value, or the default when the value is null or empty.</summary>
        public static string GetDefaultParameter(string value, string defaultValue)
        {
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        /// <summary>The default, or the colour (gradient of one or two hex colours) the value gives.</summary>
        public static LinearGradientBrush GetDefaultParameter(string value, LinearGradientBrush defaultValue)
        {
            return string.IsNullOrEmpty(value) ? defaultValue : value.ValidateColor(defaultValue);
        }

        /// <summary>"1" or "true" (any case) is true; anything else is false.</summary>
        public static bool BoolConvert(string value)
        {
            if (value == null)
                return false;
            value = value.Trim();
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A colour from hex text: RRGGBB or AARRGGBB, with or without '#' and spaces; of a list
        /// ("FF0000,00FF00") the first. Opaque unless the text holds an alpha.
        /// </summary>
        public static Color HexColor(string hex)
        {
            string s = (hex ?? "").Replace("#", "").Replace(" ", "").Split(',')[0];
            if (s.Length == 8)
                return Color.FromArgb(HexByte(s, 0), HexByte(s, 2), HexByte(s, 4), HexByte(s, 6));
            if (s.Length != 6)
                throw new FormatException("A colour is six or eight hex digits: " + hex);
            return Color.FromArgb(255, HexByte(s, 0), HexByte(s, 2), HexByte(s, 4));
        }

        /// <summary>The colour of the hex text with an alpha given in percent (0 to 100).</summary>
        public static Color HexColor(string hex, int alpha)
        {
            Color c = HexColor(hex);
            c.A = (byte)Math.Round(Math.Max(0, Math.Min(100, alpha)) * 255 / 100d);
            return c;
        }

        private static byte HexByte(string s, int index)
        {
            return byte.Parse(s.Substring(index, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        public static Color ColorFromString(string hex)
        {
            return HexColor(hex);
        }

        /// <summary>A vertical gradient from the start colour (top) to the end colour (bottom).</summary>
        public static LinearGradientBrush SetLinearGradient(Color start, Color end)
        {
            LinearGradientBrush brush = new LinearGradientBrush();
            brush.StartPoint = new Point(0.5, 0);
            brush.EndPoint = new Point(0.5, 1);
            brush.GradientStops.Add(new GradientStop { Color = start, Offset = 0 });
            brush.GradientStops.Add(new GradientStop { Color = end, Offset = 1 });
            return brush;
        }

        /// <summary>An opacity from 0 to 1; another value is refused with the message.</summary>
        public static double CheckOpacity(double value, string message)
        {
            if (double.IsNaN(value) || value < 0 || value > 1)
                throw new ArgumentOutOfRangeException("value", value, message);
            return value;
        }

        /// <summary>A value from min to max; another value is refused with the message.</summary>
        public static T FilterRange<T>(T value, T min, T max, string message) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0 || value.CompareTo(max) > 0)
                throw new ArgumentOutOfRangeException("value", value, message);
            return value;
        }

        /// <summary>
        /// Longitude/latitude (degrees) to the map's drawing units: the Mercator projection, X the
        /// longitude, Y the projected latitude in degrees (latitudes beyond ±85.05 are cut there).
        /// </summary>
        public static Point GisToPoint(Point gis)
        {
            double latitude = Math.Max(-MaxLatitude, Math.Min(MaxLatitude, gis.Y)) * Math.PI / 180;
            return new Point(gis.X, Math.Log(Math.Tan(Math.PI / 4 + latitude / 2)) * 180 / Math.PI);
        }

        /// <summary>A point of the map's drawing units back to longitude/latitude (degrees).</summary>
        public static Point PointToGis(Point point)
        {
            double y = point.Y * Math.PI / 180;
            return new Point(point.X, (2 * Math.Atan(Math.Exp(y)) - Math.PI / 2) * 180 / Math.PI);
        }

        public static string WriteObjectToXml(object obj)
        {
            return TalteVo.WriteObjectToXml<object>(obj);
        }

        public static T CreateObjectFromXml<T>(string xml)
        {
            return TalteVo.CreateObjectFromXml<T>(xml);
        }

        /// <summary>Reads the object from its XML bytes, gzip'd or not.</summary>
        public static T CreateObjectFromBytes<T>(byte[] bytes)
        {
            return TalteVo.CreateObjectFromBytes<T>(bytes, false);
        }

        /// <summary>Opens the address (relative to the application's) in the browser.</summary>
        public static void ResponseRedirect(string url)
        {
            Uri uri = new Uri(url, UriKind.RelativeOrAbsolute);
            if (!uri.IsAbsoluteUri)
                uri = new Uri(Application.Current.Host.Source, uri);
            HtmlPage.Window.Navigate(uri);
        }
    }
}
