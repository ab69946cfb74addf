using System.Collections.ObjectModel;
using System.Windows.Media;

namespace SilverlightCharts
{
    /// <summary>
    /// How a series is drawn.
    /// </summary>
    public enum RenderAs
    {
        Column,
        Bar,
        Line,
        Area,
        Pie
    }

    /// <summary>
    /// One value of a series: its bar, point or slice, labelled on the X axis.
    /// </summary>
    public class DataPoint
    {
        private double _YValue = double.NaN;

        public double YValue
        {
            get { return _YValue; }
            set { _YValue = value; }
        }

        public string AxisXLabel { get; set; }

        /// <summary>
        /// Label shown for the value; when null the value is shown with the series' format.
        /// </summary>
        public string FormattedYValue { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// The series holding the point.
        /// </summary>
        public DataSeries Parent { get; internal set; }

        /// <summary>
        /// The chart showing the point's series.
        /// </summary>
        public Chart Chart
        {
            get { return Parent == null ? null : Parent.Chart; }
        }

        internal string Label
        {
            get
            {
                if (FormattedYValue != null)
                    return FormattedYValue;
                if (double.IsNaN(YValue))
                    return "";
                return Parent != null && !string.IsNullOrEmpty(Parent.YValueFormatString) ? YValue.ToString(Parent.YValueFormatString) : YValue.ToString();
            }
        }
    }

    public class DataSeries
    {
        private bool _ShowInLegend = true;

        public DataSeries()
        {
            DataPoints = new DataPointCollection(this);
        }

        public string Name { get; set; }

        public string LegendText { get; set; }

        /// <summary>
        /// Unique name of the measure the series shows ("NA" when none).
        /// </summary>
        public string MeasureUName { get; set; }

        public string MeasureDisplayName { get; set; }

        /// <summary>
        /// .NET format of the values (e.g. "#,##0.##").
        /// </summary>
        public string YValueFormatString { get; set; }

        public object Tag { get; set; }

        public bool ShowInLegend
        {
            get { return _ShowInLegend; }
            set { _ShowInLegend = value; }
        }

        /// <summary>
        /// Fill of the series; null takes the chart's palette colour for its position.
        /// </summary>
        public Brush Color { get; set; }

        public RenderAs RenderAs { get; set; }

        public DataPointCollection DataPoints { get; private set; }

        public Chart Chart { get; internal set; }
    }

    /// <summary>
    /// Points of one series; adding a point makes the series its Parent.
    /// </summary>
    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly DataSeries series;

        internal DataPointCollection(DataSeries series)
        {
            this.series = series;
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            item.Parent = series;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, DataPoint item)
        {
            item.Parent = series;
            base.SetItem(index, item);
        }
    }

    public class DataSeriesCollection : ObservableCollection<DataSeries>
    {
    }
}
