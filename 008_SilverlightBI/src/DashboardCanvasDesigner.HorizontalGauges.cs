/*
 * Builds three preset horizontal linear gauges for the dashboard designer. Each method returns a
 * new, fully configured Gauge on every call. Each preset follows the same sequence: create the
 * gauge frame and its brushes, attach one horizontal LinearScale with major ticks, minor ticks and
 * labels, add a bar indicator, add two colored ranges covering 0 to 50 and 50 to 100, then add a
 * marker indicator. The methods use the class's shared members such as thicknessOne, solidBlack
 * and solidWhite rather than creating their own, so changing those members affects every preset
 * that uses them.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using SilverlightGauges;

namespace SilverlightBI
{
    public partial class DashboardCanvasDesigner : UserControl
    {
		/// <summary>
		/// Preset with a transparent outer area, a thin border and a horizontal gradient
		/// background. The bar sits at 50, exactly on the boundary between the two ranges, and the
		/// marker at 90 lands inside the upper range.
		/// </summary>
		internal Gauge CreateHorizontalLinearGauge21()
		{
			Gauge gauge = new Gauge {
				Type = GaugeTypes.Horizontal,
				OuterBackground = new SolidColorBrush(Colors.Transparent),
				BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x3E, 0x40, 0x44)),
				BorderThickness = thicknessOne,
				CornerRadius = new CornerRadius(5.0)
			};
			Gauge parent = gauge;
			GradientStopCollection collection = new GradientStopCollection();
			collection.Add(new GradientStop { Color = Color.FromArgb(0xFF, 0x51, 0x17, 0x15), Offset = 0.0 });
			collection.Add(new GradientStop { Color = Color.FromArgb(0xFF, 0xDF, 0x4F, 0x24), Offset = 0.5 });
			collection.Add(new GradientStop { Color = Color.FromArgb(0xFF, 0xDF, 0x4F, 0x24), Offset = 1.0 });
			// The stops at 0.5 and 1.0 share one color, so the fill blends only across the left
			// half and stays flat across the right half. StartPoint and EndPoint fix the gradient
			// axis to run left to right through the vertical middle.
			parent.Background = new LinearGradientBrush(collection, 0.0) {
				StartPoint = new Point(0.0, 0.5),
				EndPoint = new Point(1.0, 0.5)
			};
			// Interval 20 sets the spacing between major ticks in scale units. For example, ticks
			// fall at 0, 20, 40, 60 and so on when the scale begins at zero.
			LinearScale scale = new LinearScale {
				Interval = 20.0,
				ScaleThickness = 0.2,
				BorderThickness = thicknessOne,
				BorderBrush = solidBlack,
				Orientation = Orientation.Horizontal,
				Position = new Point(0.0, 0.5),
				StartMargin = 0.05,
				EndMargin = 0.07,
				ShadowEnabled = false,
				Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x49, 0x20, 0x18))
			};
			LinearScale single2 = scale;
			// Major and minor ticks share a width of 0.03 and Far placement. They differ only in
			// length, 0.4 against 0.15, so minor ticks read as shorter marks.
			single2.MajorTicks = new MajorTicks {
				TickWidth = 0.03,
				TickLength = 0.4,
				Placement = PlacementTypes.Far,
				Background = solidWhite
			};
			single2.MinorTicks = new MinorTicks {
				TickWidth = 0.03,
				TickLength = 0.15,
				Placement = PlacementTypes.Far,
				Background = solidWhite
			};
			single2.ScaleLabels = new ScaleLabels {
				Placement = PlacementTypes.Far
			};
			gauge.LinearScales.Add(single2);
			BarIndicator bar = new BarIndicator {
				Value = 50.0,
				Background = solidWhite,
				BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0xC1, 0x35, 0x00)),
				BorderThickness = new Thickness(1.6),
				ShadowEnabled = false,
				Placement = PlacementTypes.Near
			};
			gauge.Indicators.Add(bar);
			// The lower range spans 0 to 50 with equal start and end widths, giving a band of
			// constant thickness rather than a taper.
			Range range = new Range {
				StartValue = 0.0,
				EndValue = 50.0,
				StartWidth = 0.2,
				EndWidth = 0.2,
				Placement = PlacementTypes.Real,
				DistanceFromScale = 0.05
			};
			Range range2 = range;
			GradientStopCollection collection2 = new GradientStopCollection();
			collection2.Add(new GradientStop { Color = Colors.Yellow, Offset = 0.33 });
			collection2.Add(new GradientStop { Color = Colors.Green, Offset = 1.0 });
			// StartPoint is on the right here, so gradient offset 0 sits at the right edge: yellow
			// fills up to offset 0.33 and then blends into green at the left. The upper range's
			// gradient runs the other way, so both bands show yellow where they meet at 50. This
			// gives a green-to-yellow-to-red sweep if values grow left to right.
			range2.Background = new LinearGradientBrush(collection2, 0.0) {
				StartPoint = new Point(1.0, 0.5),
				EndPoint = new Point(0.0, 0.5)
			};
			gauge.Ranges.Add(range);
			// A new Range instance is assigned before the upper band is configured, so the lower
			// range already in gauge.Ranges is not altered by the settings that follow.
			range = new Range {
				StartValue = 50.0,
				EndValue = 100.0,
				StartWidth = 0.2,
				EndWidth = 0.2,
				Placement = PlacementTypes.Real,
				DistanceFromScale = 0.05
			};
			Range range3 = range;
			GradientStopCollection collection3 = new GradientStopCollection();
			collection3.Add(new GradientStop { Color = Colors.Yellow, Offset = 0.33 });
			collection3.Add(new GradientStop { Color = Colors.Red, Offset = 1.0 });
			range3.Background = new LinearGradientBrush(collection3, 0.0) {
				StartPoint = new Point(0.0, 0.5),
				EndPoint = new Point(1.0, 0.5)
			};
			gauge.Ranges.Add(range);
			// The marker uses the same Placement and DistanceFromScale as the two ranges.
			MarkerIndicator marker = new MarkerIndicator {
				Value = 90.0,
				Placement = PlacementTypes.Real,
				IndicatorWidth = 0.2,
				IndicatorLength = 0.2,
				BorderBrush = solidBlack,
				Background = new SolidColorBrush(Colors.Blue),
				DistanceFromScale = 0.05
			};
			gauge.Indicators.Add(marker);
			return gauge;
		}
		
		/// <summary>
		/// Preset with rounded inner and outer corners and a gradient outer frame. Its bar is
		/// filled with its own gradient and has no border, and its marker at 60 falls in the upper
		/// range.
		/// </summary>
		internal Gauge CreateHorizontalLinearGauge22()
		{
			Gauge gauge = new Gauge {
				Type = GaugeTypes.Horizontal,
				CornerRadius = new CornerRadius(15.0),
				OuterCornerRadius = new CornerRadius(3.0)
			};
			Gauge parent = gauge;
			GradientStopCollection collection = new GradientStopCollection();
			collection.Add(new GradientStop { Color = Color.FromArgb(0xFF, 0x2E, 0x2E, 0x2E), Offset = 0.0 });
			collection.Add(new GradientStop { Color = Color.FromArgb(0xFF, 0x36, 0x38, 0x3A), Offset = 0.5 });
			collection.Add(new GradientStop { Color = Color.FromArgb(0xFF, 0x0A, 0x0A, 0x0A), Offset = 1.0 });
			parent.Background = new LinearGradientBrush(collection, 0.0) {
				StartPoint = new Point(0.0, 0.5),
				EndPoint = new Point(1.0, 0.5)
			};
			Gauge gauge2 = gauge;
			GradientStopCollection collection2 = new GradientStopCollection();
			collection2.Add(new GradientStop { Color = Color.FromArgb(0xFF, 0x6F, 0x6F, 0x6F), Offset = 0.0 });
			collection2.Add(new GradientStop { Color = Color.FromArgb(0xFF, 0x59, 0x59, 0x59), Offset = 0.5 });
			collection2.Add(new GradientStop { Color = Color.FromArgb(0xFF, 0x6F, 0x6F, 0x6F), Offset = 1.0 });
			// The outer background repeats one color at offsets 0 and 1, with a different color at
			// 0.5, so the frame's shading is symmetric about its horizontal middle.
			gauge2.OuterBackground = new LinearGradientBrush(collection2, 0.0) {
				StartPoint = new Point(0.0, 0.5),
				EndPoint = new Point(1.0, 0.5)
			};
			// BorderThickness is zero, so the white BorderBrush draws nothing unless the thickness
			// is raised.
			LinearScale scale = new LinearScale {
				Interval = 20.0,
				ScaleThickness = 0.3,
				BorderThickness = thicknessZero,
				BorderBrush = solidWhite,
				Orientation = Orientation.Horizontal,
				StartMargin = 0.06,
				EndMargin = 0.07,
				ShadowEnabled = false
			};
			LinearScale single2 = scale;
			// Ticks here use Near placement while labels stay Far, whereas the first preset puts
			// both ticks and labels on Far.
			single2.MajorTicks = new MajorTicks {
				TickWidth = 0.03,
				TickLength = 0.6,
				Placement = PlacementTypes.Near,
				Background = solidWhite
			};
			single2.MinorTicks = new MinorTicks {
				TickWidth = 0.03,
				TickLength = 0.2,
				Placement = PlacementTypes.Near,
				Background = solidWhite
			};
			single2.ScaleLabels = new ScaleLabels {
				Placement = PlacementTypes.Far
			};
			gauge.LinearScales.Add(single2);
			// The bar leaves Placement unset, so it takes whatever default BarIndicator supplies.
			// StartWidth and EndWidth are both 0.2, which keeps its thickness constant along its
			// length.
			BarIndicator bar = new BarIndicator {
				Value = 50.0,
				StartWidth = 0.2,
				EndWidth = 0.2,
				BorderThickness = thicknessZero,
				ShadowEnabled = false
			};
			BarIndicator indicator = bar;
			GradientStopCollection collection3 = new GradientStopCollection();
			collection3.Add(new GradientStop { Color = Color.FromArgb(0xFF, 0x4D, 0x0A, 0x02), Offset = 0.0 });
			collection3.Add(new GradientStop { Color = Color.FromArgb(0xFF, 0x7E, 0x10, 0x03), Offset = 0.5 });
			collection3.Add(new GradientStop { Color = Color.FromArgb(0xFF, 0xC8, 0x17, 0x04), Offset = 1.0 });
			// Three distinct stops along the left-to-right axis make the bar's fill shade
			// continuously from its start to its end.
			indicator.Background = new LinearGradientBrush(collection3, 0.0) {
				StartPoint = new Point(0.0, 0.5),
				EndPoint = new Point(1.0, 0.5)
			};
			gauge.Indicators.Add(bar);
			Range range = new Range {
				StartValue = 0.0,
				EndValue = 50.0,
				StartWidth = 0.2,
				EndWidth = 0.2,
				Placement = PlacementTypes.Real,
				DistanceFromScale = 0.05
			};
			Range range2 = range;
			GradientStopCollection collection4 = new GradientStopCollection();
			collection4.Add(new GradientStop { Color = Colors.Yellow, Offset = 0.33 });
			collection4.Add(new GradientStop { Color = Colors.Green, Offset = 1.0 });
			range2.Background = new LinearGradientBrush(collection4, 0.0) {
				StartPoint = new Point(1.0, 0.5),
				EndPoint = new Point(0.0, 0.5)
			};
			gauge.Ranges.Add(range);
			range = new Range {
				StartValue = 50.0,
				EndValue = 100.0,
				StartWidth = 0.2,
				EndWidth = 0.2,
				Placement = PlacementTypes.Real,
				DistanceFromScale = 0.05
			};
			Range range3 = range;
			GradientStopCollection collection5 = new GradientStopCollection();
			collection5.Add(new GradientStop { Color = Colors.Yellow, Offset = 0.33 });
			collection5.Add(new GradientStop { Color = Colors.Red, Offset = 1.0 });
			range3.Background = new LinearGradientBrush(collection5, 0.0) {
				StartPoint = new Point(0.0, 0.5),
				EndPoint = new Point(1.0, 0.5)
			};
			gauge.Ranges.Add(range);
			// An explicit thicknessOne border with solidBlack and Opacity 1.0 give this marker a
			// fully opaque black outline. Its width and length of 0.1 are half those of the first
			// preset's marker.
			MarkerIndicator marker = new MarkerIndicator {
				Value = 60.0,
				Placement = PlacementTypes.Real,
				IndicatorWidth = 0.1,
				IndicatorLength = 0.1,
				BorderBrush = solidBlack,
				Background = new SolidColorBrush(Colors.Blue),
				DistanceFromScale = 0.05,
				BorderThickness = thicknessOne,
				Opacity = 1.0
			};
			gauge.Indicators.Add(marker);
			return gauge;
		}
		
		/// <summary>
		/// Preset on a solid background with an 8-unit back frame and a black outer border. It has
		/// a finer scale, a bar at 60, and a marker at 75 that is placed Far rather than Real.
		/// </summary>
		internal Gauge CreateHorizontalLinearGauge23()
		{
			Gauge gauge = new Gauge {
				Type = GaugeTypes.Horizontal,
				BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x3E, 0x40, 0x44)),
				BorderThickness = thicknessOne,
				CornerRadius = new CornerRadius(8.0),
				Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x1F, 0x1F, 0x1F)),
				BackFrameThickness = 8.0,
				OuterBorderThickness = thicknessOne,
				OuterBorderBrush = solidBlack,
				OuterCornerRadius = new CornerRadius(8.0)
			};
			// Interval 10 halves the tick spacing of the other presets. With a scale from 0 to
			// 100, that gives eleven major ticks instead of six.
			LinearScale scale = new LinearScale {
				Interval = 10.0,
				BorderThickness = thickness08,
				Orientation = Orientation.Horizontal,
				StartMargin = 0.07,
				EndMargin = 0.07,
				ShadowEnabled = false
			};
			LinearScale single2 = scale;
			// Major ticks use the Tetragon shape and a width of 0.2, ten times the 0.02 width of
			// the minor ticks.
			single2.MajorTicks = new MajorTicks {
				TickWidth = 0.2,
				TickLength = 0.5,
				Shape = Shapes.Tetragon,
				Placement = PlacementTypes.Near
			};
			single2.MinorTicks = new MinorTicks {
				TickWidth = 0.02,
				TickLength = 0.2,
				Placement = PlacementTypes.Near
			};
			// FontSize 9 is set only in this preset; the other presets keep the ScaleLabels
			// default.
			single2.ScaleLabels = new ScaleLabels {
				Placement = PlacementTypes.Far,
				FontSize = 9.0
			};
			gauge.LinearScales.Add(single2);
			BarIndicator bar = new BarIndicator {
				Value = 60.0,
				Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x49, 0xA9, 0xB4)),
				StartWidth = 0.3,
				EndWidth = 0.3,
				BorderThickness = thicknessZero,
				ShadowEnabled = false,
				Placement = PlacementTypes.Near
			};
			gauge.Indicators.Add(bar);
			// The two ranges repeat the same 0 to 50 and 50 to 100 layout and the same mirrored
			// yellow gradients as the other presets, so all three presets share one color sweep.
			Range range = new Range {
				StartValue = 0.0,
				EndValue = 50.0,
				StartWidth = 0.2,
				EndWidth = 0.2,
				Placement = PlacementTypes.Real,
				DistanceFromScale = 0.05
			};
			Range range2 = range;
			GradientStopCollection collection = new GradientStopCollection();
			collection.Add(new GradientStop { Color = Colors.Yellow, Offset = 0.33 });
			collection.Add(new GradientStop { Color = Colors.Green, Offset = 1.0 });
			range2.Background = new LinearGradientBrush(collection, 0.0) {
				StartPoint = new Point(1.0, 0.5),
				EndPoint = new Point(0.0, 0.5)
			};
			gauge.Ranges.Add(range);
			range = new Range {
				StartValue = 50.0,
				EndValue = 100.0,
				StartWidth = 0.2,
				EndWidth = 0.2,
				Placement = PlacementTypes.Real,
				DistanceFromScale = 0.05
			};
			Range range3 = range;
			GradientStopCollection collection2 = new GradientStopCollection();
			collection2.Add(new GradientStop { Color = Colors.Yellow, Offset = 0.33 });
			collection2.Add(new GradientStop { Color = Colors.Red, Offset = 1.0 });
			range3.Background = new LinearGradientBrush(collection2, 0.0) {
				StartPoint = new Point(0.0, 0.5),
				EndPoint = new Point(1.0, 0.5)
			};
			gauge.Ranges.Add(range);
			// Only value, placement, fill and border thickness are set here, so this marker's
			// width, length and distance from the scale come from the MarkerIndicator defaults.
			MarkerIndicator marker = new MarkerIndicator {
				Value = 75.0,
				Placement = PlacementTypes.Far,
				Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xF2, 0xD8, 0x35)),
				BorderThickness = thicknessZero
			};
			gauge.Indicators.Add(marker);
			return gauge;
		}
    }// public partial class DashboardCanvasDesigner
}// namespace SilverlightBI
