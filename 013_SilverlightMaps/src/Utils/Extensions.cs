/*
 * Extension helpers for a Silverlight map client. They look up maps by index and name, create data
 * bindings in code, and turn configuration strings into numbers, booleans, colours, gradients and
 * URLs. Most validators normalise the text, split it on commas and check every part. They return
 * the parsed value or the caller's default, and the MapConfiguration overloads also append the
 * rejected text to its ErrorMessage. The file also builds XAML path data from geometries and has
 * insert-or-replace helpers for dictionaries and element collections. One static hex regex is
 * shared by every colour validator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using Gis.Geometries;
using SilverlightMaps.SlData;
using static SilverlightMaps.SlData.AppCache;
using System.Windows;
using System.Windows.Media;
using System.Text;
using System.Text.RegularExpressions;

namespace SilverlightMaps.Utils
{
    public static class Extensions
    {
        #region Dictionary Extensions

        /// <summary>
        /// Scans every key and compares only MultiMapIndex and MapName, so each call costs one pass
        /// over the dictionary rather than a hashed lookup.
        /// </summary>
        public static bool ContainsKey(this Dictionary<MapIndexName, MapData> source, int MultiMapIndex, string MapName)
        {
            foreach (MapIndexName MapIndexName in source.Keys)
                if (MapIndexName.MultiMapIndex == MultiMapIndex && MapIndexName.MapName == MapName)
                    return true;
            return false;
        }

        public static MapData GetMap(this Dictionary<MapIndexName, MapData> source, int MultiMapIndex, string MapName)
        {
            foreach (MapIndexName MapIndexName in source.Keys)
                if (MapIndexName.MultiMapIndex == MultiMapIndex && MapIndexName.MapName == MapName)
                    return source[MapIndexName];
            // When nothing matches, the lookup falls back to a freshly constructed MapIndexName.
            // The Dictionary indexer throws KeyNotFoundException unless a key equal to that
            // default is present.
            return source[new MapIndexName()];
        }

        #endregion

        #region Extensions methods for Silverlight

        public static void SetVisible(this UIElement item, bool visible)
        {
            // Collapsed takes the element out of layout entirely, so hiding it frees its space.
            item.Visibility = (visible) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// This overload always binds TwoWay, so edits on the target are written back to source's
        /// path property.
        /// </summary>
        public static System.Windows.Data.BindingExpressionBase SetBinding(this FrameworkElement target, System.Windows.DependencyProperty dp, object source, string path)
        {
            Binding binding = new Binding(path);

            binding.Source = source;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            return BindingOperations.SetBinding(target, dp, binding);
        }

        public static System.Windows.Data.BindingExpressionBase SetBinding(this FrameworkElement target, System.Windows.DependencyProperty dp, object source, string path, BindingMode bindingMode)
        {
            Binding binding = new Binding(path);

            binding.Source = source;
            binding.Mode = bindingMode;
            return BindingOperations.SetBinding(target, dp, binding);
        }

        /// <summary>
        /// The converter overloads leave Mode at the Binding default instead of forcing TwoWay like
        /// the shorter overload.
        /// </summary>
        public static System.Windows.Data.BindingExpressionBase SetBinding(this FrameworkElement target, System.Windows.DependencyProperty dp, object source, string path, IValueConverter converter)
        {
            Binding binding = new Binding(path);

            binding.Source = source;
            binding.Converter = converter;
            return BindingOperations.SetBinding(target, dp, binding);
        }

        public static System.Windows.Data.BindingExpressionBase SetBinding(this FrameworkElement target, System.Windows.DependencyProperty dp, object source, string path, IValueConverter converter, object converterParameter)
        {
            Binding binding = new Binding(path);

            binding.Source = source;
            binding.Converter = converter;
            binding.ConverterParameter = converterParameter;
            return BindingOperations.SetBinding(target, dp, binding);
        }

        /// <summary>
        /// Always uses a LinearGradientBrushToSolidColorBrush converter; chooseGradientStopIndex is
        /// handed to it unchanged as the ConverterParameter.
        /// </summary>
        public static System.Windows.Data.BindingExpressionBase SetBindingLinearToSolidColor(this FrameworkElement target, System.Windows.DependencyProperty dp, object source, string path, object chooseGradientStopIndex)
        {
            Binding binding = new Binding(path);
            binding.Source = source; 
            binding.Converter = new Converters.LinearGradientBrushToSolidColorBrush();
            binding.ConverterParameter = chooseGradientStopIndex;
            return BindingOperations.SetBinding(target, dp, binding);
        }

        #endregion

        #region On Events Raise Safely

        /// <summary>
        /// Because the handler arrives as a parameter, the null check and the call see the same
        /// delegate even if subscribers change in between. With no subscribers nothing is raised.
        /// </summary>
        internal static void Raise<TEventArgs>(this EventHandler<TEventArgs> eventHandler, Object sender, TEventArgs e)
        where TEventArgs : EventArgs
        {
            if (eventHandler != null)
                eventHandler(sender, e);
        }

        #endregion

        #region Mobile ToolKit method's

        internal static string Translate(string resName, string resDefaultValue)
        {
            // resName is not consulted; the default text is returned unchanged.
            return resDefaultValue;
        }

        #endregion

        #region Validators

        #region Convert functions

        /// <summary>
        /// Invariant culture with NumberStyles.Any is tried first, so text readable in both formats
        /// is read the invariant way. The configured DefaultNumberFormat is only a fallback, and
        /// NaN signals that both attempts failed.
        /// </summary>
        public static double ToDoubleEn(this string str,MapConfiguration _Configruration)
        {
            double value = 0;

            if (double.TryParse(str , System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out value))
               return value;
            else if (double.TryParse(str, System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign , _Configruration.DefaultNumberFormat, out value))
               return value;
            else
               return double.NaN;
        }

        /// <summary>
        /// Integer text wins first: "1" gives true, while "0" or "2" give false. Otherwise
        /// "true"/"false" are accepted in any letter case, and anything else gives false.
        /// </summary>
        public static bool ToBool( this string str)
        {
            int value;
            bool isValid;

            if (int.TryParse(str, out value))
                return (value == 1);
            if (bool.TryParse(str, out isValid)) 
                return isValid;
            return false;
        }

        public static int ToInt(this string str) 
        {
            int value;
            if (int.TryParse(str, out value))
                return value;
            // A failed parse returns 0, which callers cannot tell apart from a real "0".
            return 0;
        }

        public  static SolidColorBrush ToSolidColorBrush(this string str)
        {
            // Spaces are removed and only the first comma-separated entry is used, e.g. "FF0000,
            // 00FF00" gives "FF0000". A null str throws at Trim.
            return new SolidColorBrush(Functions.HexColor(str.Trim().Replace(" ", "").Split(',')[0], 100));
        }

        #endregion

        #region Xaml Data 

        /// <summary>
        /// The output path goes out along the vertices and back again. For (0,0),(1,1) it yields "M
        /// 0,0 1,1 1,1 0,0 ", with no closing Z.
        /// </summary>
        internal static string ToXamlPathString(LineString line)
        {
            StringBuilder pathData = new StringBuilder();

            pathData.Append("M ");

            foreach (Coordinate Coordinate in line.Vertices)
                pathData.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", Coordinate.X, Coordinate.Y);

            // Reverse is called before and after the second pass so the vertices are written
            // backwards and their order is then put back. The caller's line is mutated while this
            // runs.
            line.Vertices.Reverse();
            foreach (Coordinate Coordinate in line.Vertices)
                pathData.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", Coordinate.X, Coordinate.Y);
            line.Vertices.Reverse();

            return pathData.ToString();
        }

        /// <summary>
        /// Each interior ring starts its own figure with "M", and a single "Z" ends the string. An
        /// exterior ring (0,0),(4,0),(4,4) with a hole (1,1),(2,1),(2,2) gives "M 0,0 4,0 4,4 M 1,1
        /// 2,1 2,2 Z".
        /// </summary>
        internal static string ToXamlPathString(Polygon poly)
        {
            StringBuilder pathData = new StringBuilder();

            pathData.Append("M ");

            foreach (Coordinate Coordinate in poly.ExteriorRing)
                pathData.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", Coordinate.X, Coordinate.Y);

            foreach (CoordinateCollection cc in poly.InteriorRings)
            {
                pathData.Append("M ");

                foreach (Coordinate coordinate in cc)
                    pathData.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", coordinate.X, coordinate.Y);
            }

            // In path markup, Z closes only the figure in progress, which is the last ring
            // written.
            pathData.Append("Z");

            return pathData.ToString();
        }
        #endregion

        #region AddSafe Methods

        /// <summary>
        /// Insert-or-overwrite: a duplicate key replaces the stored value instead of throwing as
        /// Add would.
        /// </summary>
        public static void AddSafe<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key, TValue value)
        {
            if (!d.ContainsKey(key))
                d.Add(key, value);
            else
                d[key] = value;
        }

        /// <summary>
        /// An element already in the collection is skipped, so repeated calls do not add it twice.
        /// </summary>
        public static void AddSafe(this UIElementCollection d, UIElement value)
        {
            if (!d.Contains(value))
                try
                {
                    // A Silverlight element can have only one parent, so an element still sitting
                    // in another Canvas is detached first. Parents of other types are not
                    // detached.
                    if (value is System.Windows.FrameworkElement && (value as System.Windows.FrameworkElement).Parent != null && (value as System.Windows.FrameworkElement).Parent is System.Windows.Controls.Canvas)
                        ((value as System.Windows.FrameworkElement).Parent as System.Windows.Controls.Canvas).Children.Remove(value as System.Windows.FrameworkElement);
                    d.Add(value);
                }
                catch { }
        }


        #endregion

        #region "String Validations"
        /// <summary>
        /// Same parsing rules as ToBool, but unrecognised input yields defaultValue. Null or empty
        /// text falls back without being logged.
        /// </summary>
        public static bool ValidateBool(this string str, bool defaultValue, MapConfiguration _Configruration) 
        {
            int value;
            bool isValid;

            if (int.TryParse(str, out value))
                return (value == 1);
            if (bool.TryParse(str, out isValid))
                return isValid;

            if (!string.IsNullOrEmpty(str)) _Configruration.ErrorMessage += Environment.NewLine + str;
            return defaultValue;
        }

        public static System.Windows.TextAlignment ValidateTextAlignment(this string str, System.Windows.TextAlignment defaultValue) 
        {
            // Enum.IsDefined matches names case-sensitively, so "Center" parses but "center"
            // returns defaultValue despite the ignoreCase flag on Parse. A null str throws here.
            if (Enum.IsDefined(typeof(System.Windows.TextAlignment), str))
                return (System.Windows.TextAlignment)Enum.Parse(typeof(System.Windows.TextAlignment), str, true);
            return defaultValue;
        }

        public static int[] ValidateIntArray(this string str, int[] defaultValue, MapConfiguration _Configruration)
        {
            int value;
            // Every comma-separated entry must parse, and surrounding spaces per entry are
            // allowed. "1, 2,3" gives [1,2,3]. "1,,3" fails on the empty entry and returns
            // defaultValue with the text logged.
            string[] values = str.Trim().Split(',');
            int[] result = new int[values.Length];
            int validCount = 0;
            for (int i = 0; i < values.Length; i++)
                if (int.TryParse(values[i], out value))
                {
                    result[i] = value;
                    validCount++;
                }
            // An empty string splits into one empty entry, so it falls back to the default without
            // being logged.
            if (validCount == values.Length) return result;
            if (!string.IsNullOrEmpty(str)) _Configruration.ErrorMessage += Environment.NewLine + str;
            return defaultValue;
        }

        /// <summary>
        /// Same rules as the logging overload above, but rejected text is not recorded anywhere.
        /// </summary>
        public static int[] ValidateIntArray(this string str, int[] defaultValue)
        {
            int value;
            string[] values = str.Trim().Split(',');
            int[] result = new int[values.Length];
            int validCount = 0;
            for (int i = 0; i < values.Length; i++)
                if (int.TryParse(values[i], out value))
                {
                    result[i] = value;
                    validCount++;
                }
            if (validCount == values.Length) return result;
            return defaultValue;
        }


        public static int ValidateInt(this string str, int defaultValue,MapConfiguration _Configruration)
        {
            int value;
            // The text is parsed twice, once by TryParse and again through ToInt; both give the
            // same value.
            if (int.TryParse(str, out value))
                return value = str.ToInt();
            if (!string.IsNullOrEmpty(str)) _Configruration.ErrorMessage += Environment.NewLine + str;
            return defaultValue;
        }

        public static int ValidateInt(this string str, int defaultValue)
        {
            int value;
            if (int.TryParse(str, out value))
                return value = str.ToInt();
            return defaultValue;
        }

        public static double ValidateDouble(this string str, double defaultValue, MapConfiguration _Configruration)
        {
            // Empty text or any string containing "null" returns the default silently, before any
            // parsing.
            if (string.IsNullOrEmpty(str) || str.Contains("null")) return defaultValue;
            double value;

            if (double.TryParse(str, System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign , _Configruration.DefaultNumberFormat, out value))
                return value;
            if (double.TryParse(str,System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out value))
                return value;
            try
            {
                value = double.Parse(str);
                return value;
            }
            catch
            {
                if (!string.IsNullOrEmpty(str)) _Configruration.ErrorMessage += Environment.NewLine + str;
                return defaultValue;
            }
        }

        public static string ValidateColor(this string str, string defaulValue, MapConfiguration _Configruration) 
        {
            if(string.IsNullOrEmpty(str)) return defaulValue;
            // Spaces and every '#' are stripped before splitting, and each entry must consist
            // solely of hex digits.
            string[] strColors = str.Replace(" ", "").Replace("#", "").Split(',');
            for (int i = 0; i < strColors.Length; i++)
            {
                if (!strColors[i].ValidateHex())
                {
                    _Configruration.ErrorMessage += Environment.NewLine + str;
                    return defaulValue;
                }
            }
            // The cleaned whole string is returned, e.g. "#FF0000, #00FF00" gives "FF0000,00FF00".
            // Entry length is not checked, so "ABC" also passes.
            return str.Replace(" ", "").Replace("#", "");
        }

        public static LinearGradientBrush ValidateColor(this string str, LinearGradientBrush defaulValue, MapConfiguration _Configruration)
        {
            if (string.IsNullOrEmpty(str)) return defaulValue;
            string[] strColors = str.Replace(" ", "").Replace("#","").Split(',');
            for (int i = 0; i < strColors.Length; i++)
            {
                if (!strColors[i].ValidateHex())
                {
                    _Configruration.ErrorMessage += Environment.NewLine + str;
                    return defaulValue;
                }
            }

            // One colour gives a flat gradient with both stops equal. Two or more colours use only
            // the first two, and any further entries are ignored.
            if (strColors.Length == 1) return Functions.SetLinearGradient(Functions.ColorFromString(strColors[0]), Functions.ColorFromString(strColors[0]));
            if (strColors.Length > 1) return Functions.SetLinearGradient(Functions.ColorFromString(strColors[0]), Functions.ColorFromString(strColors[1]));
            return defaulValue;
        }

        /// <summary>
        /// Same rules as the previous overload, but nothing is logged on rejection.
        /// </summary>
        public static LinearGradientBrush ValidateColor(this string str, LinearGradientBrush defaulValue)
        {
            if (string.IsNullOrEmpty(str)) return defaulValue;
            string[] strColors = str.Replace(" ", "").Replace("#", "").Split(',');
            for (int i = 0; i < strColors.Length; i++)
            {
                if (!strColors[i].ValidateHex())
                    return defaulValue;
            }

            if (strColors.Length == 1) return Functions.SetLinearGradient(Functions.ColorFromString(strColors[0]), Functions.ColorFromString(strColors[0]));
            if (strColors.Length > 1) return Functions.SetLinearGradient(Functions.ColorFromString(strColors[0]), Functions.ColorFromString(strColors[1]));
            return defaulValue;
        }

        public static Color ValidateColor(this string str, Color defaulValue)
        {
            if (string.IsNullOrEmpty(str)) return defaulValue;
            string[] strColors = str.Replace(" ", "").Replace("#", "").Split(',');
            for (int i = 0; i < strColors.Length; i++)
            {
                if (!strColors[i].ValidateHex())
                    return defaulValue;
            }

            // Validation runs on the cleaned entries, yet Functions.HexColor receives the original
            // str, including any spaces, '#' and extra entries.
            if (strColors.Length > 0) return Functions.HexColor(str);
            return defaulValue;
        }

        public static System.String[] ValidateColor(this string str, System.String[] defaulValue, MapConfiguration MapConfiguration) 
        {
            if (string.IsNullOrEmpty(str)) return defaulValue;
            System.String[] strColors = str.Replace(" ", "").Replace("#", "").Split(',');
            // A result slot is filled only for entries that pass, and the array is returned only
            // when all of them did. It therefore never contains null slots.
            System.String[] result = new System.String[strColors.Length];
            int validCount = 0;
            for (int i = 0; i < strColors.Length; i++)
            {
                if (strColors[i].ValidateHex())
                {
                    result[i] = strColors[i];
                    validCount++;
                }
            }

            if (validCount == strColors.Length) return result;
            MapConfiguration.ErrorMessage += Environment.NewLine + str;
            return defaulValue;
        }

        public static System.String[] ValidateColor(this string str, System.String[] defaulValue)
        {
            if (string.IsNullOrEmpty(str)) return defaulValue;
            System.String[] strColors = str.Replace(" ", "").Replace("#", "").Split(',');
            System.String[] result = new System.String[strColors.Length];
            int validCount = 0;
            for (int i = 0; i < strColors.Length; i++)
            {
                if (strColors[i].ValidateHex())
                {
                    result[i] = strColors[i];
                    validCount++;
                }
            }

            if (validCount == strColors.Length) return result;
            return defaulValue;
        }

        /// <summary>
        /// The pattern is anchored at both ends and uses *, so an empty string also matches. Input
        /// such as "FF0000,," therefore passes every colour validator.
        /// </summary>
        private static Regex regexColor = new Regex(@"^[A-Fa-f0-9]*$");

        public static bool ValidateHex(this string str) { return regexColor.IsMatch(str); }

        public static string ValidateUrl(this string str) 
        {
            if (!string.IsNullOrEmpty(str))
            {
                if (!(str.StartsWith("http://") || str.StartsWith("https://")))
                    return str.Insert(0, "http://");
            }
            return str;
        }

        public static string ValueOrDefault(this string str, string defaultValue)
        {
            // Only the empty string is replaced; null is returned as it is.
            return (str != string.Empty) ? str : defaultValue;
        }

        /// <summary>
        /// Replaces the configured thousand and decimal separators with the input separators.
        /// </summary>
        /// <param name="str">The string to convert</param>
        /// <returns>The converted string.</returns>
        public static string VisualConvert(this string str, MapConfiguration _Configruration)
        {
            return str.Replace(_Configruration.ThousandSeparator, "\u0001").Replace(_Configruration.DecimalSeparator, _Configruration.InDecimalSeparator).Replace("\u0001", _Configruration.InThousandSeparator);
        }

        #endregion

        #region External Set Functions
        /// <summary>
        /// Static, so a single flag is shared by all callers of this class.
        /// </summary>
        static bool bIsUpdating = false;

        /// <summary>
        /// Sets the vertical direction of the brush, reversed when requested.
        /// </summary>
        /// <returns>LinearGradientBrush</returns>
        public static LinearGradientBrush CheckReverse(this LinearGradientBrush value, bool isReverse) {
            // The brush passed in is modified and returned as the same instance, so every element
            // using it changes too. The normal direction runs from (0.5,0) at the top to (0.5,1)
            // at the bottom, and reversed swaps the two points.
            value.StartPoint = (isReverse) ? new System.Windows.Point(0.5, 1) : new System.Windows.Point(0.5, 0);
            value.EndPoint = (isReverse) ? new System.Windows.Point(0.5, 0) : new System.Windows.Point(0.5, 1);
            return value;
        }
        #endregion

        #endregion
    }
}
