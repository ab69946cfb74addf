using SilverlightCharts;

namespace SilverlightOlap
{
    public partial class ChartControl
    {
        private Chart rootChart;

        /// <summary>
        /// The chart of series that a dashboard builds from its query (SetChartData); a click on
        /// one of its points raises DataPointClicked with the DataPoint.
        /// </summary>
        public Chart RootChart
        {
            get
            {
                if (rootChart == null)
                {
                    rootChart = new Chart();
                    rootChart.DataPointClicked += (s, e) => { if (DataPointClicked != null) DataPointClicked(s, e); };
                }
                return rootChart;
            }
        }

        /// <summary>
        /// Shows these series, drawn as the options' chart type, in place of the OLAP view's plot.
        /// </summary>
        public void SetChartData(DataSeriesCollection series)
        {
            foreach (var s in series)
                s.RenderAs = ChartOptions == null ? RenderAs.Column : ChartOptions.ChartType;
            RootChart.Series = series;
            if (ChartBackground.Child != RootChart)
                ChartBackground.Child = RootChart;
        }
    }
}
