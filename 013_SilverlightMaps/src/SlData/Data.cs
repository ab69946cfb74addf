/*
 * Holds one data item's per-series values, labels, locales, tooltips, format types and links,
 * together with its display styling and an X/Y position. SeriesID picks one index into those
 * parallel arrays, and the singular accessors such as Value, SeriesLabel, ToolTip and Link read
 * and write the entry at that index. Fields start from DefaultValues.Data. The full constructor
 * also turns Alpha and FontColor text into typed values. SeriesID is kept within the ToolTips
 * length, and assigning a shorter ToolTips array moves SeriesID back to 0.
 */
using System;
using System.Windows;
using System.Windows.Media;

using SilverlightMaps.Utils;

namespace SilverlightMaps.SlData
{
    public class Data
    {
        private string _ID = DefaultValues.Data.ID;
        /// <summary>
        /// Each default array has one element, so the singular accessors work at the default
        /// SeriesID until real arrays are assigned.
        /// </summary>
        private double[] _Values = new double[] { DefaultValues.Data.Value };
        private string[] _SeriesLabels = new string[] { DefaultValues.Data.SeriesLabels };
        private string[] _SeriesLocales = new string[] { DefaultValues.Data.SeriesLocales };
        private int _SeriesID = DefaultValues.Data.SeriesID;
        private string _DisplayValue =DefaultValues.Data.DisplayValue ;
        private string[] _ToolTips = new string[] { DefaultValues.Data.ToolTip };
        private string[] _SeriesFormatTypes = new string[] { DefaultValues.Data.SeriesFormatTypes};
        private Brush _Color = DefaultValues.Data.Color;
        private int _Alpha = DefaultValues.Data.Alpha;
        private string[] _Links = new string[] { DefaultValues.Data.Link };
        private string _Font = DefaultValues.Data.Font;
        private double _FontSize = DefaultValues.Data.FontSize;
        private Brush _FontColor = DefaultValues.Data.FontColor;
        private bool _FontBold = DefaultValues.Data.FontBold;
        private bool _ShowLabel = DefaultValues.Data.ShowLabel;
        private string _BGImage = DefaultValues.Data.BGImage;
        private bool _DrillDown = DefaultValues.Data.DrillDown;
        /// <summary>
        /// X and Y are not given defaults, so they start at 0.0 unless a constructor or setter
        /// assigns them.
        /// </summary>
        private double _X;
        private double _Y;

        public Data() { }

        /// <summary>
        /// The array arguments go through the property setters, so a null ToolTips array throws
        /// NullReferenceException in its setter when it reads value.Length.
        /// </summary>
        public Data(string ID, double[] Values, string[] SeriesLabels, string DisplayValue,
            string[] ToolTips, string[] SeriesFormatTypes, string[] SeriesLocales, Brush Color, string Alpha, string[] Links, string Font, double FontSize,
                string FontColor, bool FontBold, bool ShowLabel, string BGImage, bool DrillDown, double X, double Y)
        {
            _ID = ID;
            this.Values = Values;
            this.SeriesLabels = SeriesLabels;
            this.DisplayValue = DisplayValue;
            this.ToolTips = ToolTips;
            this.SeriesFormatTypes = SeriesFormatTypes;
            this.SeriesLocales = SeriesLocales;
            _Color = Color;

            // Alpha text becomes an integer. Null, empty or unparsable text gives 100, so "abc"
            // gives 100 and "60" gives 60. Any integer that parses is kept as it is, with no range
            // limit.
            if (String.IsNullOrEmpty(Alpha))
            {
                _Alpha = 100;
            }
            else
            {
                int A;
                if (Int32.TryParse(Alpha, out A))
                {
                    _Alpha = A;
                }
                else
                {
                    _Alpha = 100;
                }
            }
            this.Links = Links;
            _Font = Font;
            _FontSize = FontSize;

            // Null or empty FontColor text leaves the brush null rather than using the field
            // default. Other text goes to Extensions.ValidateColor with Colors.Black as the
            // fallback argument, and the resulting color is wrapped in a SolidColorBrush.
            if (string.IsNullOrEmpty(FontColor))
            {
                _FontColor = null;
            }
            else
            {
                _FontColor = new SolidColorBrush(Extensions.ValidateColor(FontColor, Colors.Black));
            }
            _FontBold = FontBold;
            _ShowLabel = ShowLabel;
            _BGImage = BGImage;
            _DrillDown = DrillDown;
            _X = X;
            _Y = Y;

        }

        /// <summary>
        /// The shorter constructor sets only the data and series arrays, ID, display value and
        /// color. Alpha, font settings, label, background image, drill-down and position keep their
        /// defaults.
        /// </summary>
        public Data(string ID, double[] Values, string DisplayValue, string[] SeriesLabels,
        string[] ToolTips, Brush Color, string[] Links, string[] SeriesFormatTypes, string[] SeriesLocales)
        {
            _ID = ID;
            this.Values = Values;
            this.DisplayValue = DisplayValue;
            this.SeriesLabels = SeriesLabels;
            this.SeriesLocales = SeriesLocales;
            this.ToolTips = ToolTips;
            _Color = Color;
            this.Links = Links;
            this.SeriesFormatTypes = SeriesFormatTypes;

        }


        #region Properties
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// Only the ToolTips length is checked. With 3 tooltips, setting 5 stores 0, setting -2
        /// stores 0 and setting 2 stores 2. The other arrays are not consulted, so accessors
        /// without their own checks assume those arrays are at least as long as ToolTips.
        /// </summary>
        public int SeriesID
        {
            get { return _SeriesID; }
            set
            {
                if (value >= _ToolTips.Length)
                {
                    _SeriesID = 0;
                    return;
                }
                _SeriesID = value < 0 ? 0 : value;
            }
        }
        public double[] Values
        {
            get { return _Values; }
            set { _Values = value; }
        }
        /// <summary>
        /// The getter returns NaN when SeriesID is past the end of Values. The setter indexes
        /// directly, so an out-of-range index throws IndexOutOfRangeException.
        /// </summary>
        public double Value
        {
            get { if (_SeriesID >= _Values.Length) { return double.NaN; } else { return _Values[_SeriesID]; } }
            set { _Values[_SeriesID] = value; }
        }
        public string[] SeriesLabels
        {
            get { return _SeriesLabels; }
            set { _SeriesLabels = value; }
        }
        public string[] SeriesLocales
        {
            get { return  _SeriesLocales; }
            set { _SeriesLocales = value; }
        }
        /// <summary>
        /// Indexes directly with no range check. An index past the end of SeriesLabels throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string SeriesLabel
        {
            get { return _SeriesLabels[_SeriesID]; }
            set { _SeriesLabels[_SeriesID] = value; }
        }
        public string DisplayValue
        {
            get { return _DisplayValue; }
            set { _DisplayValue = value; }
        }
        public string[] ToolTips
        {
            get { return _ToolTips; }
            set
            {
                _ToolTips = value;
                // This keeps SeriesID inside the new array. For example, SeriesID 4 followed by
                // assigning a 2-element array resets SeriesID to 0.
                if (_SeriesID >= value.Length)
                {
                    _SeriesID = 0;
                }
            }
        }
        public string ToolTip
        {
            get
            {
                return _ToolTips[_SeriesID];
            }
            // Out-of-range writes are ignored, while the getter above indexes directly.
            set
            {
                if (_SeriesID < _ToolTips.Length)
                {
                    _ToolTips[_SeriesID] = value;
                }
            }
        }
        public string[] SeriesFormatTypes
        {
            get { return _SeriesFormatTypes; }
            set { _SeriesFormatTypes = value; }
        }
        public string SeriesFormatType
        {
            // Reads through the SeriesFormatTypes property with the current SeriesID and no range
            // check.
            get { return SeriesFormatTypes[_SeriesID]; }
            set { SeriesFormatTypes[_SeriesID] = value; }
        }
        public string SeriesLocale
        {
            get { return SeriesLocales[_SeriesID]; }
            set { SeriesLocales[_SeriesID] = value; }
        }
        public Brush Color
        {
            get { return _Color; }
            set { _Color = value; }
        }
        public int Alpha
        {
            get { return _Alpha; }
            set { _Alpha = value; }
        }
        public string[] Links
        {
            get { return _Links; }
            set { _Links = value; }
        }
        /// <summary>
        /// The getter returns an empty string when SeriesID is past the end of Links. The setter
        /// writes without a range check.
        /// </summary>
        public string Link
        {
            get
            {
                if (_SeriesID >= _Links.Length)
                {
                    return string.Empty;
                }
                return _Links[_SeriesID];
            }
            set
            {
                _Links[_SeriesID] = value;
            }
        }
        public string Font
        {
            get { return _Font; }
            set { _Font = value; }
        }
        public double FontSize
        {
            get { return _FontSize; }
            set { _FontSize = value; }
        }
        public Brush FontColor
        {
            get { return _FontColor; }
            set { _FontColor = value; }
        }
        public bool FontBold
        {
            get { return _FontBold; }
            set { _FontBold = value; }
        }
        public bool ShowLabel
        {
            get { return _ShowLabel; }
            set { _ShowLabel = value; }
        }
        public string BGImage
        {
            get { return _BGImage; }
            set { _BGImage = value; }
        }
        public bool DrillDown
        {
            get { return _DrillDown; }
            set { _DrillDown = value; }
        }
        public Double X
        {
            get { return _X; }
            set { _X = value; }
        }
        public Double Y
        {
            get { return _Y; }
            set { _Y = value; }
        }
        #endregion

    }
}
