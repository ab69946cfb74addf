/*
 * Builds ready-made gauge presets: two quarter-circle sweep gauges and one full circle gauge. Each
 * method assembles a new Gauge in a single object initializer, with one circular scale, a needle,
 * a marker and two ranges that meet at 50, where the needle starts. The methods take no arguments
 * and change no state. They only read the class's shared brush and thickness fields (solidBlack,
 * thicknessZero, thicknessOne, thicknessTwo) to fill borders and ticks. The quarter-circle presets
 * differ mainly in template, frame and needle styling. The circle preset leaves most styling to
 * the Gauge defaults.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Browser;
using System.Windows.Resources;
using System.Runtime.Serialization.Json;
using SilverlightOlap;
using SilverlightGauges;
using SilverlightCharts;
using SilverlightMaps;
using System.Xml.Serialization;
using Telerik.Windows.Controls;
using SilverlightBI.Library;

namespace SilverlightBI
{
    public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, IViewer
    {
        #region GaugesInformation

        /// <summary>
        /// Creates a quarter circle gauge with default settings, to be used as a starting point.
        /// </summary>
        internal SilverlightGauges.Gauge CreateQuarterCircleGauge40()
        {
            // Both ranges split the 0–100 span at 50, where the needle starts, so the needle
            // begins on the boundary between the green and red halves. The marker at 80 sits
            // inside the red half. If one value is changed, check the others, or the preset no
            // longer shows the needle on the seam.
            var gauge = new Gauge()
            {
                Type = GaugeTypes.Sweep, DefaultTemplate = DefaultTemplates.QuarterCircle,
                BackFrameThickness = 10, OuterBackground = new SolidColorBrush(Color.FromArgb(255, 75, 75, 75)),
                BorderThickness = thicknessTwo, ShadowEnabled = true, BorderBrush = new LinearGradientBrush(new GradientStopCollection{new GradientStop() { Color = Colors.Black },new GradientStop() { Color = Color.FromArgb(255, 255, 223, 10), Offset = 1 } }, 0){StartPoint = new Point(0.5, 0),EndPoint = new Point(0.5, 1)}
                ,Background=new LinearGradientBrush(new GradientStopCollection{new GradientStop() { Color = Color.FromArgb(255, 228, 221, 201), Offset = 0 },new GradientStop() { Color = Color.FromArgb(255, 255, 255, 254), Offset = 0.471 },new GradientStop() { Color = Color.FromArgb(255, 198, 181, 140), Offset = 1 } }, 0){StartPoint = new Point(0.149, 0.144),EndPoint = new Point(0.851, 0.856)},
                CircularScales = {new CircularScale()
                                        {ScaleThickness = 0.06,BorderThickness = thicknessOne, BorderBrush = solidBlack, Radius = 1.25, ShadowEnabled = false, MajorTicks=new MajorTicks{Placement = PlacementTypes.Inside, Background = solidBlack},MinorTicks=new MinorTicks{Placement = PlacementTypes.Outside, Background = solidBlack},ScaleLabels=new ScaleLabels{FontColor = solidBlack, Placement = PlacementTypes.Inside}}},Indicators = { new NeedleIndicator() { Value = 50, CapWidth = 0.3, IndicatorWidth = 0.02, DistanceFromScale = -0.03,BorderThickness = thicknessOne, Background = solidBlack,CapBackground = new RadialGradientBrush{GradientStops = new GradientStopCollection() { new GradientStop() { Color = Color.FromArgb(255, 37, 37, 37), Offset = 1 },new GradientStop() { Color =  Color.FromArgb(255, 62, 62, 62), Offset = 0.95 },new GradientStop() { Color =  Color.FromArgb(255, 75, 75, 75), Offset = 0.85 },new GradientStop() { Color =  Color.FromArgb(255, 93, 93, 93), Offset = 0 }}}},new MarkerIndicator() { Value = 80, Background = new SolidColorBrush(Colors.Blue),BorderThickness = thicknessZero }},   Ranges = {new Range() {StartValue = 0, EndValue = 50, DistanceFromScale = 0.2, StartWidth = 0.02, EndWidth = 0.02, BorderThickness = thicknessZero, ShadowEnabled = false, Placement = default(PlacementTypes), Background = new LinearGradientBrush(new GradientStopCollection{new GradientStop() { Color = Colors.Yellow, Offset = 0.33 },new GradientStop() { Color = Colors.Green, Offset = 1}}, 0){StartPoint = new Point(1, 1),EndPoint = new Point(0, 0)}},new Range() {StartValue = 50, EndValue = 100, DistanceFromScale = 0.2, StartWidth = 0.02, EndWidth = 0.02, BorderThickness = thicknessZero, ShadowEnabled = false, Placement = default(PlacementTypes), Background =  new LinearGradientBrush(new GradientStopCollection{new GradientStop() { Color = Colors.Yellow, Offset = 0.33 },new GradientStop() { Color = Colors.Red, Offset = 1}}, 0){StartPoint = new Point(0, 0),EndPoint = new Point(1, 1)}}}};

            // The gauge is returned new on every call, so each caller can adjust its own copy.
            // Note that solidBlack and the thickness fields are shared by reference across
            // presets.
            return gauge;
        }

        /// <summary>
        /// Creates a quarter circle gauge with default settings, to be used as a starting point.
        /// </summary>
        internal SilverlightGauges.Gauge CreateQuarterCircleGauge41()
        {
            // This preset uses DefaultTemplates.QuarterCircleGauge, not QuarterCircle as in
            // CreateQuarterCircleGauge40. Its outer background is transparent, so the gauge shows
            // no coloured frame.
            var gauge = new Gauge()
            {
                Type = GaugeTypes.Sweep, DefaultTemplate = DefaultTemplates.QuarterCircleGauge,
                OuterBackground = new SolidColorBrush(Colors.Transparent), BorderBrush = solidBlack, ShadowEnabled = true,Background = new LinearGradientBrush(new GradientStopCollection{new GradientStop() { Color = Color.FromArgb(255, 229, 229, 229), Offset = 0 },new GradientStop() { Color = Color.FromArgb(255, 255, 255, 255), Offset = 0.461 },new GradientStop() { Color = Color.FromArgb(255, 112, 112, 112), Offset = 1 } }, 0){StartPoint = new Point(1.07, 0.114),EndPoint = new Point(0.084, 1.277)},
                CircularScales = {new CircularScale()
                                        {ScaleThickness = 0.2,BorderThickness = thicknessZero, Radius = 1.24, BorderBrush = new SolidColorBrush(Color.FromArgb(255, 16, 63, 63)), ShadowEnabled = false,MajorTicks=new MajorTicks{Placement = PlacementTypes.Inside, Background = solidBlack},MinorTicks=new MinorTicks{Placement = PlacementTypes.Inside, Background = solidBlack, TickWidth = 0.015},ScaleLabels=new ScaleLabels{Placement = PlacementTypes.Inside}}},Indicators = { new NeedleIndicator() { Value = 50, CapWidth = 0.25, IndicatorWidth = 0.09, DistanceFromScale = -0.1,BorderThickness = thicknessOne ,BorderBrush= solidBlack,
Background = new LinearGradientBrush(new GradientStopCollection{new GradientStop() { Color = Color.FromArgb(255, 0x67, 0x67, 0x67), Offset = 0.222 }, new GradientStop() { Color = Colors.White, Offset = 0.008 },new GradientStop() { Color = Color.FromArgb(255, 85, 85, 85), Offset = 0.339 },new GradientStop() { Color = Color.FromArgb(255, 24, 20, 20), Offset = 0.957 },new GradientStop() { Color = Colors.Black}}, 0){MappingMode=BrushMappingMode.RelativeToBoundingBox,StartPoint = new Point(0.5, 0),EndPoint = new Point(0.5, 1)},
CapBackground = new RadialGradientBrush(new GradientStopCollection{new GradientStop() { Color = Colors.White,Offset = 0.833 },new GradientStop() { Color = Color.FromArgb(255, 141, 141, 141), Offset = 0.903 },new GradientStop() { Color = Color.FromArgb(255, 27, 26, 26), Offset = 0.992 },new GradientStop() { Color =  Color.FromArgb(255, 243, 243, 243), Offset = 0.794 }})},
new MarkerIndicator() {Value = 80, IndicatorLength = 0.1,IndicatorWidth = 0.1, MarkerShape = Shapes.Cross, Background = new SolidColorBrush(Colors.Blue),BorderThickness = thicknessZero }},Ranges = {new Range() {StartValue = 0, EndValue = 50, StartWidth = 0.1, EndWidth = 0.1, BorderThickness = thicknessZero, ShadowEnabled = false, Placement = PlacementTypes.Outside, Background = new LinearGradientBrush(new GradientStopCollection{new GradientStop() { Color = Colors.Yellow, Offset = 0.33 },new GradientStop() { Color = Colors.Green, Offset = 1 }}, 0){StartPoint = new Point(1, 0),EndPoint = new Point(0, 1)}}, new Range() {StartValue = 50, EndValue = 100, StartWidth = 0.1, EndWidth = 0.1, BorderThickness = thicknessZero, ShadowEnabled = false, Placement = PlacementTypes.Outside, Background =  new LinearGradientBrush(new GradientStopCollection{new GradientStop() { Color = Colors.Yellow, Offset = 0.33 },new GradientStop() { Color = Colors.Red, Offset = 1 }}, 0){StartPoint = new Point(0, 1),EndPoint = new Point(1, 0)}}}};

            // Unlike the first quarter-circle preset, this one places both ranges Outside the
            // scale and makes them 0.1 wide instead of 0.02. The marker here is a Cross of length
            // and width 0.1, still at 80, so it falls in the 50–100 range. The scale sets no
            // Minimum or Maximum, so the span comes from the scale's defaults.
            return gauge;
        }

        /// <summary>
        /// Creates a circle gauge with default settings, to be used as a starting point.
        /// </summary>
        private SilverlightGauges.Gauge CreateCircleGauge0()
        {
            // Only Minimum, Maximum, the needle, the marker and the ranges are set. Type,
            // template, brushes and thicknesses come from the Gauge defaults.
            var gauge = new Gauge()
            {
                CircularScales = { new CircularScale() { Minimum = 0, Maximum = 100, ScaleLabels = new ScaleLabels() }},Indicators = {new NeedleIndicator() { Value = 50}, new MarkerIndicator { Value = 90, Placement = PlacementTypes.Inside} },Ranges = {new Range() {StartValue = 0, EndValue = 50, StartWidth = 0.1, EndWidth = 0.095, DistanceFromScale = -0.105, ShadowEnabled = false, Background = new LinearGradientBrush(new GradientStopCollection{new GradientStop() { Color = Colors.Yellow, Offset = 0.15  },new GradientStop() { Color = Colors.Green, Offset = 1.0 }}, 0){StartPoint = new Point(0.5, 0),EndPoint = new Point(0.5, 1)}}, new Range() {StartValue = 50, EndValue = 100, StartWidth = 0.1, EndWidth = 0.095, DistanceFromScale = -0.105, ShadowEnabled = false, Background = new LinearGradientBrush(new GradientStopCollection{new GradientStop() { Color = Colors.Yellow, Offset = 0.15},new GradientStop() { Color = Colors.Red, Offset = 1.0}}, 0){StartPoint = new Point(0.5, 0),EndPoint = new Point(0.5, 1)}}}};

            // This preset sets the scale span to 0–100 explicitly, and its marker sits at 90,
            // Inside the scale. Each range narrows slightly from StartWidth 0.1 to EndWidth 0.095.
            // Its negative DistanceFromScale of -0.105 moves the ranges in the opposite direction
            // from the positive 0.2 used by the first quarter-circle preset.
            return gauge;
        }
        #endregion
    }
}
