/*
 * Each instance describes one legend band: a value range from MinValue to MaxValue, three display
 * strings, a gradient fill brush and text styling. Every public setter raises PropertyChanged only
 * when the new value differs from the old one, so bound views refresh on real changes. The static
 * GetColorRange overloads build new entries by writing the backing fields directly. The Data and
 * MapConfiguration overload maps a data value to the first band in configuration.ColorRangeList
 * that contains it. If the value is NaN or no band matches, it returns a new entry filled with
 * configuration.FillColor at FillAlpha opacity.
 */
using System;
using System.Windows;
using System.Windows.Media;
using SilverlightMaps.Utils;
using System.ComponentModel;

#pragma warning disable //Collapses warnings output

namespace SilverlightMaps.SlData
{
    public class ColorRange : INotifyPropertyChanged
    {
        private double _minValue = DefaultValues.ColorRange.minValue;
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                // Plain inequality on doubles means assigning the same number raises no event,
                // while NaN never equals itself and so raises one on every assignment.
                if (_minValue != value)
                {
                    _minValue = value;
                    RaisePropertyChanged("MinValue");
                }
            }
        }

        private double _maxValue = DefaultValues.ColorRange.maxValue;
        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (_maxValue != value)
                {
                    _maxValue = value;
                    RaisePropertyChanged("MaxValue");
                }
            }
        }

        private string _displayValue = DefaultValues.ColorRange.displayValue;
        public string DisplayValue
        {
            get { return _displayValue; }
            set
            {
                if (_displayValue != value)
                {
                    _displayValue = value;
                    RaisePropertyChanged("DisplayValue");
                }
            }
        }

        private string _displayValue2 = DefaultValues.ColorRange.displayValue;
        public string DisplayValue2
        {
            get { return _displayValue2; }
            set
            {
                if (_displayValue2 != value)
                {
                    _displayValue2 = value;
                    RaisePropertyChanged("DisplayValue2");
                }
            }
        }

        private string _displayValue3 = DefaultValues.ColorRange.displayValue;
        public string DisplayValue3
        {
            get { return _displayValue3; }
            set
            {
                if (_displayValue3 != value)
                {
                    _displayValue3 = value;
                    RaisePropertyChanged("DisplayValue3");
                }
            }
        }
 
        /// <summary>
        /// This runs once for every new ColorRange. The fallback in the Data overload replaces this
        /// brush with configuration.FillColor.
        /// </summary>
        private LinearGradientBrush _color = SilverlightMaps.Utils.Functions.SetLinearGradient(DefaultValues.ColorRange.color, Colors.White);
        public LinearGradientBrush color
        {
            get { return _color; }
            set
            {
                // LinearGradientBrush is compared by reference here, so assigning a different
                // brush with identical stops still raises the event.
                if (_color != value)
                {
                    _color = value;
                    RaisePropertyChanged("color");
                }
            }
        }

        private Brush _Foreground = new SolidColorBrush(Colors.Black);
        public Brush Foreground
        {
            get { return _Foreground; }
            set
            {
                if (_Foreground != value)
                {
                    _Foreground = value;
                    RaisePropertyChanged("Foreground");
                }
            }
        }

        private Brush _Background = new SolidColorBrush(Colors.Transparent);
        public Brush Background
        {
            get { return _Background; }
            set
            {
                if (_Background != value)
                {
                    _Background = value;
                    RaisePropertyChanged("Background");
                }
            }
        }

        private double _FontSize = DefaultValues.BaseFontSize;
        public double FontSize
        {
            get { return _FontSize; }
            set
            {
                if (_FontSize != value)
                {
                    _FontSize = value;
                    RaisePropertyChanged("FontSize");
                }
            }
        }

        private FontFamily _FontFamily = new FontFamily(DefaultValues.BaseFont);
        public FontFamily FontFamily
        {
            get { return _FontFamily; }
            set
            {
                if (_FontFamily != value)
                {
                    _FontFamily = value;
                    RaisePropertyChanged("FontFamily");
                }
            }
        }

        private FontWeight _FontWeight = FontWeights.Normal;
        public FontWeight FontWeight
        {
            get { return _FontWeight; }
            set
            {
                if (_FontWeight != value)
                {
                    _FontWeight = value;
                    RaisePropertyChanged("FontWeight");
                }
            }
        }   

        private TextAlignment _LegendTextAlignment = TextAlignment.Right;
        public TextAlignment LegendTextAlignment
        {
            get { return _LegendTextAlignment; }
            set
            {
                if (_LegendTextAlignment != value)
                {
                    _LegendTextAlignment = value;
                    RaisePropertyChanged("LegendTextAlignment");
                }
            }
        }   



        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copying the delegate to a local first keeps the null check and the call on the same
        /// value, even if a handler is removed in between.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        /// <summary>
        /// This one static field is shared by all calls, and every call to the nine-argument
        /// overload overwrites it. Callers rely only on the returned reference.
        /// </summary>
        private static ColorRange _ColorRange = null;
        public static ColorRange GetColorRange(double minValue, double maxValue, string displayValue,
                                              string displayValue2, string displayValue3, 
                                              LinearGradientBrush color, TextAlignment LegendTextAlignment)
        {
            // This overload fills in a black foreground and a font size of 10. Background,
            // FontFamily and FontWeight keep their field initializer defaults in both overloads.
            return GetColorRange(minValue, maxValue, displayValue, displayValue2, displayValue3, color, new SolidColorBrush(Colors.Black), 10, LegendTextAlignment);
        }

        public static ColorRange GetColorRange(double minValue, double maxValue, string displayValue,
                                              string displayValue2, string displayValue3,
                                              LinearGradientBrush color, SolidColorBrush Foreground, 
                                              double FontSize, TextAlignment LegendTextAlignment)
        {
            // Assigning the fields rather than the properties raises no PropertyChanged. Nothing
            // could be subscribed to a brand new instance anyway.
            _ColorRange = new ColorRange();

            _ColorRange._minValue = minValue;
            _ColorRange._maxValue = maxValue;
            _ColorRange._displayValue = displayValue;
            _ColorRange._displayValue2 = displayValue2;
            _ColorRange._displayValue3 = displayValue3;
            _ColorRange._color = color;
            _ColorRange._Foreground = Foreground;
            _ColorRange._FontSize = FontSize;
            _ColorRange._LegendTextAlignment = LegendTextAlignment;

            return _ColorRange;
        }

        /// <summary>
        /// The returned object is the matching list entry itself, not a copy, so changes a caller
        /// makes to it show up in configuration.ColorRangeList.
        /// </summary>
        public static ColorRange GetColorRange(Data dbData, MapConfiguration configuration)
        {
            ColorRange _cr = null;
            // Every comparison with NaN is false, so a NaN value could never match a band. It goes
            // straight to the fallback below.
            if (!Double.IsNaN(dbData.Value))
            {
                double value = dbData.Value;
                // Non-negative values use half-open bands [MinValue, MaxValue). For example, 5
                // matches a band 0 to 10, while 10 does not and falls to the next band. The list
                // is searched in order, and the first match wins.
                if (value >= 0)
                {
                    //Verificar se o valor passado esta compreendido dentro de algum dos ranges possiveis
                    foreach (ColorRange cr in configuration.ColorRangeList)
                    {
                        if ((value >= cr.MinValue) && (value < cr.MaxValue))
                        {
                            _cr = cr;
                            break;
                        }
                    }
                }
                else
                {
                    //Verificar se o valor passado esta compreendido dentro de algum dos ranges possiveis
                    foreach (ColorRange cr in configuration.ColorRangeList)
                    {
                        // For negative values, a band is read with MinValue above MaxValue. With
                        // MinValue 0 and MaxValue -10, the value -3 matches (-3 < 0 and -3 >=
                        // -10), and so does -10. A negative value in a band written with MinValue
                        // below MaxValue can never match.
                        if ((value < cr.MinValue) && (value >= cr.MaxValue))
                        {
                            _cr = cr;
                            break;
                        }
                    }
                }

                // No band contained the value. The fallback sets Opacity on the brush taken from
                // configuration.FillColor, the same object and not a copy made here, so that
                // opacity also applies wherever that brush is used.
                if (_cr == null)
                {
                    _cr = new ColorRange();
                    _cr.color = configuration.FillColor;
                    _cr.color.Opacity = configuration.FillAlpha;

                    return _cr;
                }
            }

            else
            {
                // This repeats the fallback for NaN values, producing the same FillColor brush and
                // FillAlpha opacity.
                _cr = new ColorRange();
                _cr.color = configuration.FillColor;
                _cr.color.Opacity = configuration.FillAlpha;
            }

            return _cr;
        }
    }
}
