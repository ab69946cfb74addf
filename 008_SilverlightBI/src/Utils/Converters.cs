/*
 * Value converters for Silverlight XAML bindings, nested in one outer class, each turning a bound
 * value into a UI value. The bool converters map true to Visible or Bold, or map false to them
 * when the binding's parameter is the string "Inverse". The brush converters reduce a gradient to
 * one of its stop colours, or wrap a Color in a SolidColorBrush. None of them keeps state between
 * calls, so one instance can serve many bindings.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;



namespace SilverlightBI.Utils
{
    public class Converters
    {
        public Converters()
        {
        }

        // BoolToVisibilityConverter
        public class BoolToVisibilityConverter : IValueConverter
        {
            /// <summary>
            /// With a null parameter, true gives Visible; with "Inverse", false gives Visible. A
            /// null value, or any other parameter string, leaves Collapsed. A non-bool value makes
            /// the unboxing cast throw.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                Visibility objRetVal = Visibility.Collapsed;
                    
                if (parameter == null)
                {
                    if (value != null && (bool)value)
                    {
                        objRetVal = Visibility.Visible;
                    }
                }
                else if (parameter.ToString() == "Inverse")
                {
                    if (value != null && !(bool)value)
                    {
                        objRetVal = Visibility.Visible;
                    }
                }
                return objRetVal;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                bool blnRetVal = false;
                // With a null parameter only Visible yields true; every other value, including
                // null, yields false.
                if (parameter == null)
                {
                    if (value != null && (Visibility)value == Visibility.Visible)
                    {
                        blnRetVal = true;
                    }
                }
                else if (parameter.ToString() == "Inverse")
                {
                    if (value != null && (Visibility)value == Visibility.Visible)
                    {
                        blnRetVal = false;
                    }
                } 
                return blnRetVal;
            }
        }

        // BoolToFontWeightConverter
        public class BoolToFontWeightConverter : IValueConverter
        {
            /// <summary>
            /// Follows the same parameter rules as the visibility converter, choosing Bold in place
            /// of Visible and Normal in place of Collapsed.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                FontWeight objRetVal = FontWeights.Normal;

                if (parameter == null)
                {
                    if (value != null && (bool)value)
                    {
                        objRetVal = FontWeights.Bold;
                    }
                }
                else if (parameter.ToString() == "Inverse")
                {
                    if (value != null && !(bool)value)
                    {
                        objRetVal = FontWeights.Bold;
                    }
                }
                return objRetVal;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                bool blnRetVal = false;
                // Under a null parameter, Bold yields true and any other weight or null yields
                // false.
                if (parameter == null)
                {
                    if (value != null && (FontWeight)value == FontWeights.Bold)
                    {
                        blnRetVal = true;
                    }
                }
                else if (parameter.ToString() == "Inverse")
                {
                    if (value != null && (FontWeight)value == FontWeights.Bold)
                    {
                        blnRetVal = false;
                    }
                }
                return blnRetVal;
            }
        }

        // LinearGradientBrushToSolidColorBrush
        public class LinearGradientBrushToSolidColorBrush : IValueConverter
        {
            /// <summary>
            /// Chooses a single stop colour from the gradient: stop 0 by default, or the stop whose
            /// index the parameter names if that index is below the stop count. For example,
            /// parameter "2" on a three-stop brush gives the third stop's colour, while on a
            /// two-stop brush it falls back to stop 0.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // White is returned when the bound value is null.
                SolidColorBrush objRetVal = new SolidColorBrush(Colors.White);
                // A null value casts to a null reference and skips the block; a value of another
                // type makes the cast throw.
                if ((LinearGradientBrush)value != null)
                {
                    // Expects at least one gradient stop, because the first stop is read before
                    // any count check.
                    objRetVal = new SolidColorBrush(((LinearGradientBrush)value).GradientStops[0].Color);
                    if (parameter != null)
                    {
                        if (parameter.ToString().ToInt() < ((LinearGradientBrush)value).GradientStops.Count)
                        {
                            objRetVal = new SolidColorBrush(((LinearGradientBrush)value).GradientStops[parameter.ToString().ToInt()].Color);
                        }
                    }
                }
                return objRetVal;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Binding through this converter is one-way; a two-way binding fails on
                // write-back.
                throw new NotSupportedException();
            }
        }

        //SolidColorBrush    
        public class ColorToSolidColorBrush : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // A null Color value yields a white brush instead of no brush.
                SolidColorBrush objRetVal = new SolidColorBrush(Colors.White);
                if (value != null)
                {
                    objRetVal = new SolidColorBrush((Color)value);
                }
                return objRetVal;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Reads the brush's colour back out, returning white when the target value is
                // null.
                Color objRetVal = Colors.White;
                if (value != null)
                {
                    objRetVal = ((SolidColorBrush)value).Color;
                }
                return objRetVal;
            }
        }
    }
}
