/*
 * Builds two ready-made half-circle gauges for the dashboard designer, each a
 * SilverlightGauges.Gauge given one circular scale, a needle at a fixed start value, two coloured
 * ranges that split 0 to 100 at 50, and a marker at 75. The two factory methods share only the
 * static brushes and thicknesses declared here. They differ in template, frame, backgrounds, tick
 * placement and how wide the ranges are and where they sit. Each call returns a new, unparented
 * gauge that the caller places.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SilverlightBI.Library;
using System.ComponentModel;


namespace SilverlightBI
{
    public partial class DashboardCanvasDesigner : UserControl, IOpenSave, SilverlightOlap.IMainPage, INotifyPropertyChanged, IViewer
    {
        

        /// <summary>
        /// Static, so one brush instance is shared by every element of every gauge that uses it;
        /// changing its Color would recolour all of them at once.
        /// </summary>
        static internal SolidColorBrush solidBlack = new SolidColorBrush(Colors.Black);
        static internal SolidColorBrush solidWhite = new SolidColorBrush(Colors.White);
        /// <summary>
        /// Thickness is a struct, so each assignment copies it and no element shares state through
        /// these fields.
        /// </summary>
        static internal Thickness thicknessZero = new Thickness(0.0);

        static internal Thickness thicknessTwo = new Thickness(2.0);
        #region function
        /// <summary>
        /// Solid range bands with white inside ticks and labels on a cyan radial backdrop; the
        /// needle starts at 20 and the marker sits at 75.
        /// </summary>
        internal SilverlightGauges.Gauge CreateHalfCircleGauge30()
        {
            // A left margin of 1 and right margin of -1 shift the gauge one unit right while
            // keeping the horizontal space it takes unchanged.
            SilverlightGauges.Gauge gauge = new SilverlightGauges.Gauge { Type = SilverlightGauges.GaugeTypes.HalfCircle, DefaultTemplate = SilverlightGauges.DefaultTemplates.SemiGloss, Background = new SolidColorBrush(Colors.Transparent), OuterCornerRadius = new CornerRadius(5.0), Margin = new Thickness(1, 0, -1, 0) };
            // Rotating 180.16 degrees about the middle (0.5, 0.5) flips the gradient, so its
            // origin at y 0.844 lands near y 0.156, putting the light cyan stop toward the top of
            // the frame.
            gauge.OuterBackground = new RadialGradientBrush(new GradientStopCollection() { new GradientStop { Color = Color.FromArgb(255, 32, 191, 224), Offset = 0.0 }, new GradientStop { Color = Color.FromArgb(255, 28, 94, 108), Offset = 1.0 } }) { RadiusY = 0.614, GradientOrigin = new Point(0.512, 0.844), RadiusX = 0.77, Center = new Point(0.512, 0.544), RelativeTransform = new CompositeTransform { CenterY = 0.5, CenterX = 0.5, Rotation = 180.16 } };
            // StartAngle 180 with SweepAngle 180 draws an upper half circle. The centre is lowered
            // to y 0.84 so the arc fits the half-height frame, and ScaleThickness 0 hides the
            // scale band, leaving only ticks and labels.
            SilverlightGauges.CircularScale circularScale1 = new SilverlightGauges.CircularScale { BorderThickness = thicknessZero, ScaleThickness = 0.0, Radius = 1.3, Center = new Point(0.5, 0.84), StartAngle = 180.0, SweepAngle = 180.0 };
            // Major ticks are three times as long as the minor ticks set below (0.15 against
            // 0.05), with the same width.
            circularScale1.MajorTicks = new SilverlightGauges.MajorTicks { Placement = SilverlightGauges.PlacementTypes.Inside, Background = solidWhite, TickLength = 0.15, TickWidth = 0.02 };
            circularScale1.MinorTicks = new SilverlightGauges.MinorTicks { Placement = SilverlightGauges.PlacementTypes.Inside, Background = solidWhite, TickLength = 0.05, TickWidth = 0.02 };
            circularScale1.ScaleLabels = new SilverlightGauges.ScaleLabels { FontSize = 12.0, Placement = SilverlightGauges.PlacementTypes.Inside, FontColor = solidWhite };
            gauge.CircularScales.Add(circularScale1);
            SilverlightGauges.NeedleIndicator needleIndicator1;
            // needleIndicator2 is only a second name for the same needle, so the CapBackground set
            // through it styles the one needle added to Indicators.
            SilverlightGauges.NeedleIndicator needleIndicator2;
            (needleIndicator1 = new SilverlightGauges.NeedleIndicator { Value = 20.0, IndicatorWidth = 0.12, CapWidth = 0.35, BorderThickness = thicknessZero }).Background = new LinearGradientBrush(new GradientStopCollection() { new GradientStop { Color = Color.FromArgb(255, 224, 224, 218), Offset = 1.0 }, new GradientStop { Color = Color.FromArgb(255, 197, 196, 185), Offset = 0.8 }, new GradientStop { Color = Color.FromArgb(255, 245, 245, 243), Offset = 0.5 }, new GradientStop { Color = Color.FromArgb(255, 197, 196, 185), Offset = 0.2 }, new GradientStop { Color = Color.FromArgb(255, 224, 224, 218), Offset = 0.0 } }, 0.0) { StartPoint = new Point(0.5, 0.0), EndPoint = new Point(0.5, 1.0) };
            (needleIndicator2 = needleIndicator1).CapBackground = new RadialGradientBrush(new GradientStopCollection() { new GradientStop { Color = Color.FromArgb(255, 197, 196, 185), Offset = 1.0 }, new GradientStop { Color = Color.FromArgb(255, 231, 230, 223), Offset = 0.8 }, new GradientStop { Color = Color.FromArgb(255, 240, 239, 234), Offset = 0.0 } });
            // The needle is added before the marker, so it is the first entry in Indicators.
            gauge.Indicators.Add(needleIndicator1);
            // range1 is reused: each Add stores the current object before the variable is
            // reassigned, so two distinct ranges are added.
            SilverlightGauges.Range range1;
            (range1 = new SilverlightGauges.Range { StartValue = 0d, EndValue = 50d, StartWidth = 0.60, EndWidth = 0.60, BorderThickness =  thicknessZero, ShadowEnabled = false }).Background = new LinearGradientBrush(new GradientStopCollection() { new GradientStop { Color = Colors.Yellow, Offset = 0.33 }, new GradientStop { Color = Colors.Green, Offset = 1.0 } }, 0.0) { StartPoint = new Point(1.0, 0.0), EndPoint = new Point(0.0, 1.0) };
            // Width 0.60 at both ends gives the 0 to 50 band a constant, wide thickness; its
            // gradient runs diagonally from top-right to bottom-left, yellow to green.
            gauge.Ranges.Add(range1);
            (range1 = new SilverlightGauges.Range { StartValue = 50d, EndValue = 100d, StartWidth = 0.60, EndWidth = 0.60, BorderThickness = thicknessZero, ShadowEnabled = false }).Background = new LinearGradientBrush(new GradientStopCollection() { new GradientStop { Color = Colors.Yellow, Offset = 0.33 }, new GradientStop { Color = Colors.Red, Offset = 1.0 } }, 0.0) { StartPoint = new Point(0.0, 0.0), EndPoint = new Point(1.0, 1.0) };
            // The 50 to 100 band mirrors the first one's gradient direction and ends in red, so
            // the colours meet as yellow at the 50 boundary.
            gauge.Ranges.Add(range1);
            // Value 75 puts the marker in the middle of the red band, inside the scale like the
            // ticks.
            SilverlightGauges.MarkerIndicator markerIndicator1 = new SilverlightGauges.MarkerIndicator { Value = 75d, IndicatorWidth = 0.1, IndicatorLength = 0.1, Placement = SilverlightGauges.PlacementTypes.Inside, Background = new SolidColorBrush(Color.FromArgb(255, 242, 216, 53)), BorderThickness = thicknessZero };
            gauge.Indicators.Add(markerIndicator1);
            return gauge;
        }
        /// <summary>
        /// Same parts as the first gauge, but on the Shadow template with a dark radial face, a
        /// grey gradient border, outside major ticks and thin outside ranges; the needle starts at
        /// 30.
        /// </summary>
        internal SilverlightGauges.Gauge CreateHalfCircleGauge31()
        {
            // BackFrameThickness 0 removes the back frame, so the 2-unit gradient border set next
            // is the visible edge.
            SilverlightGauges.Gauge g = new SilverlightGauges.Gauge { Type = SilverlightGauges.GaugeTypes.HalfCircle, DefaultTemplate = SilverlightGauges.DefaultTemplates.Shadow, BackFrameThickness = 0.0, BorderThickness = thicknessTwo, OuterBackground = new SolidColorBrush(Colors.Transparent), ShadowEnabled = true };
            g.BorderBrush = new LinearGradientBrush(new GradientStopCollection() { new GradientStop { Color = Color.FromArgb(255, 194, 194, 194), Offset = 0.696 }, new GradientStop { Color = Color.FromArgb(255, 180, 180, 180), Offset = 0.416 } }, 0.0) { StartPoint = new Point(0.5, 0.0), EndPoint = new Point(0.5, 1.0) };
            // gauge1 and g name the same gauge; later settings through either affect the returned
            // object.
            SilverlightGauges.Gauge gauge1 = g;
            // The centre and gradient origin lie below the frame (y above 1), so only the upper
            // part of the ellipse shows. The bluish stop at offset 0.074 sits near the origin,
            // shading to near black further up.
            gauge1.Background = new RadialGradientBrush(new GradientStopCollection() { new GradientStop { Color = Color.FromArgb(255, 38, 39, 43), Offset = 0.803 }, new GradientStop { Color = Color.FromArgb(255, 22, 22, 24), Offset = 0.49 }, new GradientStop { Color = Color.FromArgb(255, 129, 137, 255), Offset = 0.074 } }) { Center = new Point(0.499, 1.164), GradientOrigin = new Point(0.497, 1.037), RadiusY = 1.221, RadiusX = 0.575, RelativeTransform = new CompositeTransform { CenterY = 0.967, CenterX = 0.494, Rotation = 181.246 } };
            // StartAngle, SweepAngle and Center are not set here, so the arc uses the library's
            // defaults rather than the explicit half circle of the first gauge.
            SilverlightGauges.CircularScale circularScale1 = new SilverlightGauges.CircularScale { Radius = 1.4, ScaleThickness = 0.01, Background = new SolidColorBrush(Color.FromArgb(255, 48, 45, 35)), BorderThickness = thicknessZero, BorderBrush = solidBlack, ShadowEnabled = false };
            circularScale1.MajorTicks = new SilverlightGauges.MajorTicks { Placement = SilverlightGauges.PlacementTypes.Outside, Background = solidBlack };
            circularScale1.MinorTicks = new SilverlightGauges.MinorTicks { Background = solidBlack };
            circularScale1.ScaleLabels = new SilverlightGauges.ScaleLabels { FontSize = 14.0, Placement = SilverlightGauges.PlacementTypes.Inside };
            g.CircularScales.Add(circularScale1);
            SilverlightGauges.NeedleIndicator needleIndicator1;
            // Gradient stops given without Offset use 0.0, and only Offset decides where a stop
            // lies, not its place in the list.
            SilverlightGauges.NeedleIndicator needleIndicator2;
            (needleIndicator1 = new SilverlightGauges.NeedleIndicator() { Value = 30.0, CapBorderThickness = 0.0, ShadowEnabled = true, DistanceFromScale = 0.2, IndicatorWidth = 0.25, BorderThickness = thicknessZero, CapWidth = 0.4, CapBorderBrush = new SolidColorBrush(Color.FromArgb(255, 141, 140, 137)) }).Background = new LinearGradientBrush(new GradientStopCollection() { new GradientStop { Color = Colors.White, Offset = 0.494 }, new GradientStop { Color = Color.FromArgb(255, 247, 247, 247), Offset = 1.0 }, new GradientStop { Color = Colors.DarkGray }, new GradientStop { Color = Color.FromArgb(255, 174, 174, 174), Offset = 0.459 } }, 0.0) { StartPoint = new Point(0.5, 0.0), EndPoint = new Point(0.5, 1.0) };
            (needleIndicator2 = needleIndicator1).CapBackground = new RadialGradientBrush(new GradientStopCollection() { new GradientStop { Color = Color.FromArgb(255, 73, 73, 73), Offset = 1.0 }, new GradientStop { Color = Color.FromArgb(255, 47, 25, 18), Offset = 0.961 }, new GradientStop { Color = Color.FromArgb(255, 124, 124, 124), Offset = 0.837 }, new GradientStop { Color = Color.FromArgb(255, 182, 182, 182) }, new GradientStop { Color = Colors.Gray, Offset = 0.786 } }) { GradientOrigin = new Point(0.474, 0.733) };
            gauge1.Indicators.Add(needleIndicator1);
            // Width 0.10 and Outside placement make the bands a thin rim outside the scale rather
            // than the wide inner bands of the first gauge.
            SilverlightGauges.Range range1;
            (range1 = new SilverlightGauges.Range { StartValue = 0d, EndValue = 50d, StartWidth = 0.10, EndWidth = 0.10, BorderThickness = thicknessZero , ShadowEnabled = false, Placement = SilverlightGauges.PlacementTypes.Outside }).Background = new LinearGradientBrush(new GradientStopCollection() { new GradientStop { Color = Colors.Yellow, Offset = 0.33 }, new GradientStop { Color = Colors.Green, Offset = 1.0 } }, 0.0) { StartPoint = new Point(1.0, 0.0), EndPoint = new Point(0.0, 1.0) };
            gauge1.Ranges.Add(range1);
            (range1 = new SilverlightGauges.Range { StartValue = 50d, EndValue = 100d, StartWidth = 0.10, EndWidth = 0.10, BorderThickness = thicknessZero, ShadowEnabled = false, Placement = SilverlightGauges.PlacementTypes.Outside }).Background = new LinearGradientBrush(new GradientStopCollection() { new GradientStop { Color = Colors.Yellow, Offset = 0.33 }, new GradientStop { Color = Colors.Red, Offset = 1.0 } }, 0.0) { StartPoint = new Point(0.0, 0.0), EndPoint = new Point(1.0, 1.0) };
            gauge1.Ranges.Add(range1);
            // The marker is also placed Outside, on the same side as the ranges, so it sits on the
            // red band at 75.
            SilverlightGauges.MarkerIndicator markerIndicator1 = new SilverlightGauges.MarkerIndicator { Value = 75d, IndicatorWidth = 0.1, IndicatorLength = 0.1, Placement = SilverlightGauges.PlacementTypes.Outside, Background = new SolidColorBrush(Color.FromArgb(255, 242, 216, 53)), BorderThickness = thicknessZero };
            gauge1.Indicators.Add(markerIndicator1);
            // Returns the gauge built through both g and gauge1, with one scale, two indicators
            // and two ranges.
            return gauge1;
        }
        #endregion function
    }
}
