/*
 * Builds two styled circular gauges, each a new SilverlightGauges.Gauge holding one circular
 * scale, a needle, a marker and two adjoining value ranges. Each method creates all of its brushes
 * and parts anew and returns its own gauge, so one returned gauge can be restyled or discarded
 * without touching another. The only state the methods share is read-only use of the class fields
 * thicknessZero, thicknessOne and thicknessTwo, plus solidBlack in the second method. Neither
 * method depends on the other or on call order.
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
using SilverlightBI.Library;
using System.ComponentModel;
using SilverlightOlap;
using Telerik.Windows.Controls;
using System.Windows.Threading;

namespace SilverlightBI
{
	public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, IViewer
    {
        /// <summary>
        /// Returns a gauge with a blue radial face, a grey vertical-gradient rim and inside ticks.
        /// Its needle at 35 lies in the 0–50 range that ends in green, and its hexagon marker at 60
        /// lies in the 50–100 range that ends in red.
        /// </summary>
        private SilverlightGauges.Gauge CreateCircleGauge1()
        {
            // The rim brush is built with angle 0, which sets horizontal endpoints, and the
            // initializer then replaces them with (0.5,0) to (0.5,1), so the gradient runs top to
            // bottom. The stops are listed out of order, but they render by Offset. The stop
            // without an Offset takes the default 0, so the rim goes from light 245 grey at the
            // top, through 195 at 0.4 and dark 125 at 0.523, to 155 at the bottom.
            SilverlightGauges.Gauge gauge = new SilverlightGauges.Gauge
            {
                Type = GaugeTypes.Circle,
                BorderThickness = thicknessTwo,
                BorderBrush= new SolidColorBrush(Color.FromArgb(255,210, 213, 215)),
                OuterBorderBrush = new SolidColorBrush(Color.FromArgb(255, 176, 180, 185)),
                OuterBorderThickness = thicknessOne,                
                OuterBackground = new LinearGradientBrush(new GradientStopCollection{
                        new GradientStop { Color=Color.FromArgb(255, 125, 125, 126), Offset=0.523},
                        new GradientStop { Color=Color.FromArgb(255, 195, 199, 203), Offset=0.4},
                        new GradientStop { Color=Color.FromArgb(255, 245, 245, 245)},
                        new GradientStop { Color=Color.FromArgb(255, 155, 155, 157), Offset=1},
                    }, 0)
                {StartPoint = new Point(0.5, 0), EndPoint = new Point(0.5, 1)},
                AnimationEnabled = true,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch
            };

            // The gradient origin at (0.5, 0.2) moves the brightest blue stop toward the top of
            // the face. The colour then darkens to the offset 0.8 blue and reaches the darkest
            // blue at the rim.
            gauge.Background = new RadialGradientBrush(new GradientStopCollection {
                new GradientStop {Color=Color.FromArgb(255, 20, 149, 186), Offset=0},
                new GradientStop {Color=Color.FromArgb(255, 10, 72, 90), Offset=0.8},
                new GradientStop {Color=Color.FromArgb(255, 6, 46, 57), Offset=1 },
            })
            {GradientOrigin = new Point(0.5, 0.2), RadiusY = 0.5};

            CircularScale cScaleA;
            cScaleA = new CircularScale
            {
                BorderThickness = thicknessZero,
                MajorTicks = new MajorTicks
                {
                    Placement = PlacementTypes.Inside
                },
                MinorTicks = new MinorTicks
                {
                    Placement = PlacementTypes.Inside
                },
                ScaleLabels = new ScaleLabels
                {
                    FontSize = 10
                }
            };
            gauge.CircularScales.Add(cScaleA);


            // In the cap brush, the area inside offset 0.918 takes the colour of the first stop by
            // offset, dark grey 26,26,26. Only the outer band from 0.918 to 1 shades to black.
            NeedleIndicator cIndicator = new NeedleIndicator
            {
                Value = 35,
                IndicatorWidth = 0.02,
                CapWidth = 0.5,
                BorderThickness = thicknessTwo,
                ShadowEnabled = true,
                DistanceFromScale = 0.06,
                BorderBrush = new SolidColorBrush(Colors.Red),
                CapBackground = new RadialGradientBrush(new GradientStopCollection {
                    new GradientStop {Color=Colors.Black, Offset=1},
                    new GradientStop {Color=Color.FromArgb(255, 26, 26, 26), Offset=0.918},
                }){GradientOrigin = new Point(0.5, 0.2), RadiusY = 0.5}
            };
            gauge.Indicators.Add(cIndicator);

            Range currentRange;
            // The two ranges meet at 50, so together they cover 0 to 100 with no gap. Moving the
            // boundary means changing this EndValue and the next StartValue together. Each brush
            // is held at pure yellow down to offset 0.15, then blends vertically to its end
            // colour.
            currentRange = new Range
            {
                StartValue = 0,
                EndValue = 50,
                StartWidth = 0.2,
                EndWidth = 0.2,
                DistanceFromScale = 0.13,
                ShadowEnabled = false,
                Background = new LinearGradientBrush(new GradientStopCollection {
                    new GradientStop {Color=Colors.Yellow, Offset=0.15},
                    new GradientStop {Color=Colors.Green, Offset=1},
                }, 0)
                {StartPoint=new Point(0.5, 0), EndPoint=new Point(0.5, 1)},
            };
            gauge.Ranges.Add(currentRange);

            // This range has the same widths and distance as the first one, so the two read as one
            // continuous band. Only the bottom colour differs between them: red here, green in the
            // first.
            currentRange = new Range
            {
                StartValue = 50,
                EndValue = 100,
                StartWidth = 0.2,
                EndWidth = 0.2,
                DistanceFromScale = 0.13,
                ShadowEnabled = false,
                Background = new LinearGradientBrush(new GradientStopCollection {
                    new GradientStop {Color=Colors.Yellow, Offset=0.15},
                    new GradientStop {Color=Colors.Red, Offset=1},
                }, 0)
                { StartPoint = new Point(0.5, 0), EndPoint = new Point(0.5, 1) },
            };
            gauge.Ranges.Add(currentRange);
            // The marker value 60 falls inside the 50–100 range, so it sits over the red-ended
            // band, away from the needle at 35.
            MarkerIndicator marker = new MarkerIndicator
            {
                Value = 60,
                Placement = PlacementTypes.Outside,
                MarkerShape = Shapes.Hexagon,
                IndicatorLength = 0.1,
                IndicatorWidth = 0.1
            };
            gauge.Indicators.Add(marker);


            return gauge;
        }
        /// <summary>
        /// Returns a gauge with a white face, a 20-unit back frame, a smaller scale with triangular
        /// major ticks and labels outside, a needle at 20 and a centred triangle marker at 60. The
        /// ranges are the same as in the first gauge.
        /// </summary>
        private SilverlightGauges.Gauge CreateCircleGauge2()
        {
            // Sorted by offset, the outer brush is olive at 0.885, black at 0.956 and light grey
            // at 1. Everything inside 0.885 takes the olive of the first stop, so the colour
            // changes only in the outer ring.
            SilverlightGauges.Gauge gauge = new SilverlightGauges.Gauge
            {
                Type = GaugeTypes.Circle,
                OuterBorderBrush = new SolidColorBrush(Color.FromArgb(255, 176, 180, 185)),
                OuterBorderThickness = thicknessOne,
                OuterBackground = new RadialGradientBrush(new GradientStopCollection{
                    new GradientStop { Color = Color.FromArgb(255, 175, 175, 175), Offset=1},
                    new GradientStop { Color = Color.FromArgb(255, 90, 84, 20), Offset=0.885},
                    new GradientStop { Color = Colors.Black, Offset = 0.956},
                }),
                BackFrameThickness=20,
                Background = new SolidColorBrush(Colors.White),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch
            };

            CircularScale cScaleA;
            // Radius 0.72 shrinks the scale inside the frame so that outside labels still fit. The
            // minor-tick brush has alpha 170 of 255, which is about 67 percent opaque, so those
            // ticks show some of the white face through them.
            cScaleA = new CircularScale
            {
                Radius = 0.72,
                BorderThickness = thicknessZero,
                MajorTicks = new MajorTicks { 
                    Placement = PlacementTypes.Inside,
                    Background = new SolidColorBrush(Color.FromArgb(255, 75, 149, 151)),
                    Shape = Shapes.Triangle,
                    TickLength=0.25,
                    TickWidth=0.3,
            },
                MinorTicks = new MinorTicks
                {
                    Placement = PlacementTypes.Inside,Background=new SolidColorBrush(Color.FromArgb(170, 54, 54, 54)),
                },
                ScaleLabels = new ScaleLabels
                {
                    Placement = PlacementTypes.Outside,
                    FontSize = 10,
                    FontColor=new SolidColorBrush(Color.FromArgb(255, 77, 77, 77))
                }
            };
            gauge.CircularScales.Add(cScaleA);           

            // The needle body stops are unordered. Sorted, they run light at 0, dark at 0.2 and
            // 0.434, near-white at 0.5, dark again at 0.536 and dark red at 1. This gives a thin
            // bright line across the middle of the needle, between two dark bands.
            NeedleIndicator cIndicator = new NeedleIndicator
            {
                Value = 20,
                IndicatorWidth = 0.12,
                CapWidth = 0.4,
                DistanceFromScale = 0.2,
                BorderThickness = thicknessOne,
                BorderBrush = solidBlack,
                ShadowEnabled = false,
                CapBackground = new RadialGradientBrush(new GradientStopCollection {
                    new GradientStop {Color = Color.FromArgb(255, 197, 196, 185), Offset = 1 },
                    new GradientStop {Color = Color.FromArgb(255, 231, 230, 223), Offset = 0.8},
                    new GradientStop {Color = Color.FromArgb(255, 240, 239, 234), Offset=0}
                }),
                Background = new LinearGradientBrush(new GradientStopCollection{
                    new GradientStop {Color = Color.FromArgb(255, 61, 4, 4), Offset=1},
                    new GradientStop {Color = Color.FromArgb(255, 41, 13, 13), Offset=0.434},
                    new GradientStop {Color = Color.FromArgb(255, 245, 245, 243), Offset=0.5},
                    new GradientStop {Color = Color.FromArgb(255, 24, 9, 9), Offset=0.2},
                    new GradientStop {Color = Color.FromArgb(255, 224, 224, 218), Offset=0},
                    new GradientStop {Color = Color.FromArgb(255, 12, 3, 3), Offset=0.536},
                }, 0)
                { StartPoint = new Point(0.5, 0), EndPoint = new Point(0.5, 1) }
            };


            gauge.Indicators.Add(cIndicator);

            Range currentRange;
            // The needle value 20 falls in this 0–50 range. The range is the same as the first
            // gauge's lower range, so it must be edited in both places to keep the two gauges
            // alike.
            currentRange = new Range
            {
                StartValue = 0,
                EndValue = 50,
                StartWidth = 0.2,
                EndWidth = 0.2,
                DistanceFromScale = 0.13,
                ShadowEnabled = false,
                Background = new LinearGradientBrush(new GradientStopCollection {
                        new GradientStop {Color=Colors.Yellow, Offset=0.15},
                        new GradientStop {Color=Colors.Green, Offset=1},
                }, 0)
                { StartPoint = new Point(0.5, 0), EndPoint = new Point(0.5, 1) },
            };
            gauge.Ranges.Add(currentRange);

            // This range ends exactly where the previous one begins, at 50, so the two ranges
            // cover the scale up to 100. An edit to either boundary must keep them meeting.
            currentRange = new Range
            {
                StartValue = 50,
                EndValue = 100,
                StartWidth = 0.2,
                EndWidth = 0.2,
                DistanceFromScale = 0.13,
                ShadowEnabled = false,
                Background = new LinearGradientBrush(new GradientStopCollection {
                        new GradientStop {Color=Colors.Yellow, Offset=0.15},
                        new GradientStop {Color=Colors.Red, Offset=1},
                }, 0)
                { StartPoint = new Point(0.5, 0), EndPoint = new Point(0.5, 1) },
            };
            gauge.Ranges.Add(currentRange);
            // Center placement with a triangle shape sets this marker apart from the first gauge's
            // hexagon, which is placed outside the scale. The value 60 is the same in both gauges.
            MarkerIndicator marker = new MarkerIndicator
            {
                Value = 60,
                Placement = PlacementTypes.Center,
                MarkerShape = Shapes.Triangle,
                IndicatorLength = 0.1,
                IndicatorWidth = 0.1
            };
            gauge.Indicators.Add(marker);


            return gauge;
        }
    }
}
