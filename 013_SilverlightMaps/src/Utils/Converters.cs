/*
 * Provides data-binding converters as nested IValueConverter classes. They turn a gradient brush
 * into a solid brush taken from one of its stops, a Color into a SolidColorBrush and back, and a
 * bool into Visibility, FontWeight or DataGrid header visibility and back. The Visibility and
 * FontWeight converters share one scheme: with no parameter true maps to the "on" value, the
 * parameter "Inverse" maps false to it, and any other parameter gives the "off" value. Each
 * converter holds no state, so one instance can serve many bindings.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace SilverlightMaps.Utils
{
    /// <summary>
    /// Only a container with no members of its own, so each converter is referenced as a nested
    /// type.
    /// </summary>
    public class Converters
    {
        // LinearGradientBrush ==> SolidColorBrush
        public class LinearGradientBrushToSolidColorBrush : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // White is the result when value is null; a non-null value that is not a
                // LinearGradientBrush fails the cast and throws.
                SolidColorBrush retValue = new SolidColorBrush(Colors.White);
                if (((LinearGradientBrush)value) != null)
                {
                    retValue = new SolidColorBrush(((LinearGradientBrush)value).GradientStops[0].Color);
                    // The parameter is parsed with Extensions.ToInt and used as a stop index only
                    // when below the stop count. With three stops, "2" picks the third stop's
                    // color, while "5" keeps the first stop's color.
                    if (parameter != null && Extensions.ToInt(parameter.ToString()) < ((LinearGradientBrush)value).GradientStops.Count)
                    {
                        retValue = new SolidColorBrush(((LinearGradientBrush)value).GradientStops[Extensions.ToInt(parameter.ToString())].Color);
                    }
                }
                return retValue;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Conversion is one-way: binding back throws NotSupportedException.
                throw new NotSupportedException();
            }
        }

        public class ColorToSolidColorBrush : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // A null color yields a white brush; each call creates a new brush rather than
                // sharing one.
                SolidColorBrush retValue = new SolidColorBrush(Colors.White);
                if (value != null)
                {
                    retValue = new SolidColorBrush((Color)value);
                }
                return retValue;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                Color retValue = Colors.White;
                if (value != null)
                {
                    // Reads the color of a SolidColorBrush, and any other brush type fails the
                    // cast; null goes back as White, mirroring Convert.
                    retValue = ((SolidColorBrush)value).Color;
                }
                return retValue;
            }
        }

        public class BoolToVisibilityConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Collapsed is the result for null values and for any parameter other than null or
                // "Inverse"; with parameter "Foo", even true gives Collapsed.
                System.Windows.Visibility retValue = System.Windows.Visibility.Collapsed;
                if (parameter == null)
                {
                    if (value != null && (bool)value)
                    {
                        retValue = System.Windows.Visibility.Visible;
                    }
                }
                else if (parameter.ToString() == "Inverse")
                {
                    // With "Inverse", false becomes Visible, while true and null stay Collapsed.
                    if (value != null && !(bool)value)
                    {
                        retValue = System.Windows.Visibility.Visible;
                    }
                }
                return retValue;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Mirrors Convert: with no parameter only Visible maps to true, and with "Inverse"
                // anything but Visible maps to true. Null values and other parameters always give
                // false.
                bool retValue = false;
                if (parameter == null)
                {
                    if (value != null && (System.Windows.Visibility)value == System.Windows.Visibility.Visible)
                    {
                        retValue = true;
                    }
                }
                else if (parameter.ToString() == "Inverse")
                {
                    if (value != null && (System.Windows.Visibility)value != System.Windows.Visibility.Visible)
                    {
                        retValue = true;
                    }
                }
                return retValue;
            }
        }

        public class BoolToFontWeightConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Same scheme as BoolToVisibilityConverter, with Normal and Bold in place of
                // Collapsed and Visible.
                System.Windows.FontWeight retValue = System.Windows.FontWeights.Normal;
                if (parameter == null)
                {
                    if (value != null && (bool)value)
                    {
                        retValue = System.Windows.FontWeights.Bold;
                    }
                }
                else if (parameter.ToString() == "Inverse")
                {
                    if (value != null && !(bool)value)
                    {
                        retValue = System.Windows.FontWeights.Bold;
                    }
                }
                return retValue;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                bool retValue = false;
                if (parameter == null)
                {
                    // Only an exact Bold counts as true, so weights such as SemiBold read back as
                    // false, or as true with "Inverse".
                    if (value != null && (System.Windows.FontWeight)value == System.Windows.FontWeights.Bold)
                    {
                        retValue = true;
                    }
                }
                else if (parameter.ToString() == "Inverse")
                {
                    if (value != null && (System.Windows.FontWeight)value != System.Windows.FontWeights.Bold)
                    {
                        retValue = true;
                    }
                }
                return retValue;
            }
        }

        public class BoolToDataGridHeadersVisibilityConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // The result is None whenever value is false, and the parameter only picks which
                // headers show when it is true; the unboxing cast requires a boxed bool.
                DataGridHeadersVisibility retValue = DataGridHeadersVisibility.None;
                if ((bool)value)
                {
                    if (parameter != null)
                    {
                        // "Column" and "Row" select those headers alone; any other text, like a
                        // null parameter, shows all headers.
                        switch (parameter.ToString())
                        {
                            case "Column":
                                {
                                    retValue = DataGridHeadersVisibility.Column;
                                    break;
                                }
                            case "Row":
                                {
                                    retValue = DataGridHeadersVisibility.Row;
                                    break;
                                }
                            default:
                                retValue = DataGridHeadersVisibility.All;
                                break;
                        }
                    }
                    else
                    {
                        retValue = DataGridHeadersVisibility.All;
                    }
                }
                return retValue;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                bool retValue = false;
                // The parameter is ignored going back: Column, Row and All all read as true, and
                // only None reads as false.
                if ((DataGridHeadersVisibility)value != DataGridHeadersVisibility.None)
                {
                    retValue = true;
                }
                return retValue;
            }
        }
    }
}
