/*
 * Builds ready-made linear gauge objects from the SilverlightGauges library, each assembled
 * entirely in code with fixed colors, scale geometry, a two-part colored range band and two
 * indicators. Every builder follows the same order: create the Gauge, style its frame, configure
 * one LinearScale and add it, then add indicators and ranges to the gauge's collections before
 * returning it. Besides literals, the builders read only class-level values (solidWhite,
 * solidBlack, thicknessZero, thicknessOne) that are also used elsewhere in the class. Each call
 * returns a new Gauge with no parent, so the caller places it in the visual tree itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using SilverlightBI.Library;
using Telerik.Windows.Controls;

namespace SilverlightBI
{
    public partial class DashboardCanvasDesigner : UserControl, IOpenSave, SilverlightOlap.IMainPage, INotifyPropertyChanged, IViewer
    {
        #region Task 5.8.5 Default Gauge 
        #region Vertical Gauge
            /// <summary>
            /// Returns a new vertical gauge with a cyan gradient body, a half-transparent bar at 65
            /// and an orange marker at 85 over ranges split at 50. Nothing here binds these values
            /// to data; they are fixed starting values, and showing other values means overwriting
            /// them on the returned indicators.
            /// </summary>
            internal global::SilverlightGauges.Gauge CreateVerticalLinearGauge13()
        {
                global::SilverlightGauges.Gauge _Gauge130 = new global::SilverlightGauges.Gauge();
                // GaugeTypes value 1 is cast from an integer and is also used by the other two
                // builders; DefaultTemplates value 10 is shared only with the second builder,
                // while the horizontal builder leaves the template at its default.
                _Gauge130.Type = ((global::SilverlightGauges.GaugeTypes)(1));
                _Gauge130.AnimationEnabled = true;
                _Gauge130.DefaultTemplate = ((global::SilverlightGauges.DefaultTemplates)(10));
                // Both frame thicknesses are zero, so the green border brushes set next have no
                // visible width unless a thickness is raised later.
                _Gauge130.BorderThickness = thicknessZero;
                _Gauge130.OuterBorderThickness = thicknessZero;
                _Gauge130.BorderBrush = new SolidColorBrush(Colors.Green);
                _Gauge130.OuterBorderBrush = new SolidColorBrush(Colors.Green);
                _Gauge130.ShadowEnabled = false;
                _Gauge130.BackFrameThickness = 1;
                _Gauge130.CornerRadius = new CornerRadius(5);
                // A transparent outer background leaves only the inner gradient visible, so the
                // gauge takes on the color of whatever container holds it.
                _Gauge130.OuterBackground = new SolidColorBrush(Colors.Transparent);

                global::SilverlightGauges.LinearScale _LinearScale132 = new global::SilverlightGauges.LinearScale();
                // Stops are added with offsets 0, 1, then 0.341; a gradient is drawn by offset,
                // not insertion order, so the mid-blue at 0.341 still falls between the two end
                // colors.
                GradientStopCollection lineargradientbrushcollection_1_148 = new GradientStopCollection();
                lineargradientbrushcollection_1_148.Add(new GradientStop() { Color = Color.FromArgb(255, 9, 219, 254), Offset = 0 });
                lineargradientbrushcollection_1_148.Add(new GradientStop() { Color = Color.FromArgb(255, 23, 123, 159), Offset = 1 });
                lineargradientbrushcollection_1_148.Add(new GradientStop() { Color = Color.FromArgb(255, 50, 166, 207), Offset = 0.341 });
                // The angle argument of 0 is followed by an initializer that sets StartPoint and
                // EndPoint, so the final direction is the horizontal (0,0.5) to (1,0.5) line;
                // every gradient in this file uses this same pattern.
                _Gauge130.Background = new LinearGradientBrush(lineargradientbrushcollection_1_148, 0) { StartPoint = new Point(0, 0.5), EndPoint = new Point(1, 0.5) };
                // Equal 0.05 start and end margins keep the scale symmetric along its length; the
                // second builder uses the same pair.
                _LinearScale132.StartMargin = 0.05;
                _LinearScale132.EndMargin = 0.05;
                _LinearScale132.ScaleThickness = 0.6;
                _LinearScale132.BorderThickness = thicknessZero;
                _LinearScale132.ThermometerBulbOffset = 0.05;
                _LinearScale132.ThermometerBulbSize = 0.1;
                _LinearScale132.BorderBrush = solidWhite;
                // Orientation and Position are set explicitly here, with Position (0.6, 0)
                // offsetting the scale along the first coordinate; the second builder sets neither
                // and relies on library defaults.
                _LinearScale132.Orientation = Orientation.Vertical;
                _LinearScale132.Logarithmic = false;
                _LinearScale132.Position = new Point(0.6, 0);
                _LinearScale132.ShadowEnabled = false;
                GradientStopCollection lineargradientbrushcollection_1_150 = new GradientStopCollection();
                lineargradientbrushcollection_1_150.Add(new GradientStop() { Color = Colors.Black, Offset = 0 });
                lineargradientbrushcollection_1_150.Add(new GradientStop() { Color = Colors.White, Offset = 0.5 });
                lineargradientbrushcollection_1_150.Add(new GradientStop() { Color = Colors.White, Offset = 0.7 });
                lineargradientbrushcollection_1_150.Add(new GradientStop() { Color = Colors.LightGray, Offset = 1 });
                // This brush is kept in a variable rather than built inline because it also needs
                // Opacity 0.7, which lets the gauge's cyan body show through the black-white-gray
                // sheen.
                LinearGradientBrush lineargradientbrush_1_150 = new LinearGradientBrush(lineargradientbrushcollection_1_150, 0);
                lineargradientbrush_1_150.Opacity = 0.7;
                lineargradientbrush_1_150.StartPoint = new Point(0, 0.5);
                lineargradientbrush_1_150.EndPoint = new Point(1, 0.5);
                _LinearScale132.Background = lineargradientbrush_1_150;
                // Major and minor ticks share placement value 2, width 0.02 and the same blue-gray
                // color, differing only in length (0.35 versus 0.15).
                _LinearScale132.MajorTicks = new global::SilverlightGauges.MajorTicks();
                _LinearScale132.MajorTicks.Placement = ((global::SilverlightGauges.PlacementTypes)(2));
                _LinearScale132.MajorTicks.TickLength = 0.35;
                _LinearScale132.MajorTicks.TickWidth = 0.02;
                _LinearScale132.MajorTicks.Background = new SolidColorBrush(Color.FromArgb(255, 65, 123, 146));

                _LinearScale132.MinorTicks = new global::SilverlightGauges.MinorTicks();
                _LinearScale132.MinorTicks.Placement = ((global::SilverlightGauges.PlacementTypes)(2));
                _LinearScale132.MinorTicks.TickLength = 0.15;
                _LinearScale132.MinorTicks.TickWidth = 0.02;
                _LinearScale132.MinorTicks.Background = new SolidColorBrush(Color.FromArgb(255, 65, 123, 146));

                _LinearScale132.ScaleLabels = new global::SilverlightGauges.ScaleLabels();
                // Labels take placement value 1 while both tick sets take 2; changing either value
                // affects only that element.
                _LinearScale132.ScaleLabels.Placement = ((global::SilverlightGauges.PlacementTypes)(1));
                _LinearScale132.ScaleLabels.FontSize = 10;
                // This is the gauge's only scale, so the bar, marker and ranges added below all
                // work against it.
                _Gauge130.LinearScales.Add(_LinearScale132);

                global::SilverlightGauges.BarIndicator _BarIndicator134 = new global::SilverlightGauges.BarIndicator();
                // The bar fills to 65 while the marker sits at 85, so the two indicators show
                // distinct values; LabelText is set even though LabelEnabled is false, so turning
                // labels on later needs no other change.
                _BarIndicator134.Value = 65;
                _BarIndicator134.Placement = ((global::SilverlightGauges.PlacementTypes)(2));
                _BarIndicator134.BorderThickness = thicknessZero;
                _BarIndicator134.DistanceFromScale = 0.02;
                _BarIndicator134.LabelEnabled = false;
                _BarIndicator134.LabelText = "#Value";
                _BarIndicator134.LabelStyle = ((global::SilverlightGauges.LabelStyles)(1));
                _BarIndicator134.ShadowEnabled = false;
                _BarIndicator134.StartWidth = 0.5;
                _BarIndicator134.EndWidth = 0.5;
                // Opacity 0.5 on the bar lets the scale background and ranges beneath show
                // through.
                _BarIndicator134.Opacity = 0.5;
                _BarIndicator134.Background = new SolidColorBrush(Color.FromArgb(255, 23, 123, 159));
                _Gauge130.Indicators.Add(_BarIndicator134);

                // The two ranges split at 50: 0–50 and 50–100 meet exactly, so together they span
                // 0 to 100 with only the boundary value shared.
                global::SilverlightGauges.Range _Range136 = new global::SilverlightGauges.Range();
                _Range136.StartValue = 0;
                _Range136.EndValue = 50;
                _Range136.StartWidth = 0.1;
                _Range136.EndWidth = 0.1;
                _Range136.DistanceFromScale = 0.1;
                GradientStopCollection lineargradientbrushcollection_2_137 = new GradientStopCollection();
                lineargradientbrushcollection_2_137.Add(new GradientStop() { Color = Colors.Yellow, Offset = 0.33 });
                lineargradientbrushcollection_2_137.Add(new GradientStop() { Color = Colors.Green, Offset = 1 });
                // This brush runs top to bottom within the range's box, holding yellow down to a
                // third of the way and fading to green at the bottom edge.
                _Range136.Background = new LinearGradientBrush(lineargradientbrushcollection_2_137, 0) { StartPoint = new Point(0.5, 0), EndPoint = new Point(0.5, 1) };
                _Range136.ShadowEnabled = false;
                _Gauge130.Ranges.Add(_Range136);

                // Reassigning the local does not touch the range already added; the collection
                // keeps its own reference, and this new object becomes the second entry.
                _Range136 = new global::SilverlightGauges.Range();
                _Range136.StartValue = 50;
                _Range136.EndValue = 100;
                _Range136.StartWidth = 0.1;
                _Range136.EndWidth = 0.1;
                _Range136.DistanceFromScale = 0.1;
                GradientStopCollection lineargradientbrushcollection_2_145 = new GradientStopCollection();
                lineargradientbrushcollection_2_145.Add(new GradientStop() { Color = Colors.Yellow, Offset = 0.33 });
                lineargradientbrushcollection_2_145.Add(new GradientStop() { Color = Colors.Red, Offset = 1 });
                // The reversed points make this gradient run bottom to top, so yellow holds for
                // the lower third and red is reached at the top edge; when the first range lies
                // below this one, green and red end up at the outer ends of the pair.
                _Range136.Background = new LinearGradientBrush(lineargradientbrushcollection_2_145, 0) { StartPoint = new Point(0.5, 1), EndPoint = new Point(0.5, 0) };
                _Range136.ShadowEnabled = false;
                _Gauge130.Ranges.Add(_Range136);

                global::SilverlightGauges.MarkerIndicator _MarkerIndicator155 = new global::SilverlightGauges.MarkerIndicator();
                // The marker uses placement value 0 at distance 0, and it is the only part of this
                // gauge that keeps its shadow on; the gauge, scale, bar and ranges all disable
                // theirs.
                _MarkerIndicator155.Value = 85;
                _MarkerIndicator155.Placement = ((global::SilverlightGauges.PlacementTypes)(0));
                _MarkerIndicator155.DistanceFromScale = 0;
                _MarkerIndicator155.Background = new SolidColorBrush(Colors.Orange);
                _MarkerIndicator155.LabelFontSize = 9;
                // A 0.5 border in the white brush outlines the orange marker.
                _MarkerIndicator155.BorderThickness = new Thickness(0.5d);
                _MarkerIndicator155.BorderBrush = solidWhite;
                _MarkerIndicator155.LabelEnabled = false;
                _MarkerIndicator155.LabelStyle = ((global::SilverlightGauges.LabelStyles)(0));
                _MarkerIndicator155.LabelFontColor = new SolidColorBrush(Colors.Black);
                _MarkerIndicator155.LabelText = "#Value";
                _MarkerIndicator155.ShadowEnabled = true;
                _Gauge130.Indicators.Add(_MarkerIndicator155);
                // The gauge is returned without a size or parent; the caller decides where it
                // goes.
                return _Gauge130;
        }
        #endregion

        #region Vertical Gauge 2


            /// <summary>
            /// Returns a dark-framed gauge with an orange bar and a black marker both at 55, over
            /// the same 0–50 and 50–100 range split as the first builder. Unlike the first builder
            /// it sets an explicit 0–100 scale and both corner radii, but leaves animation,
            /// orientation and scale position at library defaults.
            /// </summary>
            internal global::SilverlightGauges.Gauge CreateVerticalLinearGauge14()
        {
                global::SilverlightGauges.Gauge _Gauge140 = new global::SilverlightGauges.Gauge();
                _Gauge140.Type = ((global::SilverlightGauges.GaugeTypes)(1));
                _Gauge140.DefaultTemplate = ((global::SilverlightGauges.DefaultTemplates)(10));
                _Gauge140.CornerRadius = new CornerRadius(5);
                _Gauge140.OuterCornerRadius = new CornerRadius(5);
                _Gauge140.Background = new SolidColorBrush(Color.FromArgb(255, 96, 100, 117));
                _Gauge140.OuterBackground = new SolidColorBrush(Color.FromArgb(255, 49, 51, 60));

                global::SilverlightGauges.LinearScale _LinearScale144 = new global::SilverlightGauges.LinearScale();
                _LinearScale144.BorderThickness = thicknessZero;
                // Minimum 0 and Maximum 100 match the range boundaries below, so the two ranges
                // together cover the whole scale; changing these without the ranges leaves part
                // uncovered or pushes a range past an end.
                _LinearScale144.Minimum = 0;
                _LinearScale144.Maximum = 100;
                _LinearScale144.StartMargin = 0.05;
                _LinearScale144.EndMargin = 0.05;
                _LinearScale144.ShadowEnabled = false;
                GradientStopCollection lineargradientbrushcollection_1_165 = new GradientStopCollection();
                // The first stop is at 0.15, so the band from 0 to 0.15 takes that first cream
                // color before the gradient starts.
                lineargradientbrushcollection_1_165.Add(new GradientStop() { Color = Color.FromArgb(255, 255, 247, 236), Offset = 0.15 });
                lineargradientbrushcollection_1_165.Add(new GradientStop() { Color = Color.FromArgb(255, 251, 198, 132), Offset = 0.45 });
                lineargradientbrushcollection_1_165.Add(new GradientStop() { Color = Color.FromArgb(255, 254, 235, 211), Offset = 0.8 });
                lineargradientbrushcollection_1_165.Add(new GradientStop() { Color = Color.FromArgb(255, 255, 247, 236), Offset = 1 });
                _LinearScale144.Background = new LinearGradientBrush(lineargradientbrushcollection_1_165, 0) { StartPoint = new Point(0, 0.5), EndPoint = new Point(1, 0.5) };
                // Only tick widths are customized; tick lengths, placements and colors come from
                // library defaults, as do all label settings.
                _LinearScale144.MajorTicks = new global::SilverlightGauges.MajorTicks();
                _LinearScale144.MajorTicks.TickWidth = 0.03;
                _LinearScale144.MinorTicks = new global::SilverlightGauges.MinorTicks();
                _LinearScale144.MinorTicks.TickWidth = 0.03;
                _LinearScale144.ScaleLabels = new global::SilverlightGauges.ScaleLabels();
                _Gauge140.LinearScales.Add(_LinearScale144);

                global::SilverlightGauges.BarIndicator _OuterBarIndicator162 = new global::SilverlightGauges.BarIndicator();
                // Bar and marker both use 55, so both indicators point at the same value; changing
                // one without the other separates them.
                _OuterBarIndicator162.Value = 55;
                _OuterBarIndicator162.LabelEnabled = false;
                _OuterBarIndicator162.LabelFontColor = solidBlack;
                _OuterBarIndicator162.LabelFontSize = 11;
                _OuterBarIndicator162.BorderThickness = thicknessZero;
                _OuterBarIndicator162.ShadowEnabled = false;
                GradientStopCollection lineargradientbrushcollection_2_163 = new GradientStopCollection();
                lineargradientbrushcollection_2_163.Add(new GradientStop() { Color = Color.FromArgb(255, 255, 244, 230), Offset = 0.15 });
                lineargradientbrushcollection_2_163.Add(new GradientStop() { Color = Color.FromArgb(255, 216, 124, 1), Offset = 0.45 });
                lineargradientbrushcollection_2_163.Add(new GradientStop() { Color = Color.FromArgb(255, 251, 164, 47), Offset = 0.8 });
                lineargradientbrushcollection_2_163.Add(new GradientStop() { Color = Color.FromArgb(255, 254, 174, 67), Offset = 1 });
                _OuterBarIndicator162.Background = new LinearGradientBrush(lineargradientbrushcollection_2_163, 0) { StartPoint = new Point(0, 0.5), EndPoint = new Point(1, 0.5) };
                GradientStopCollection lineargradientbrushcollection_2_164 = new GradientStopCollection();
                lineargradientbrushcollection_2_164.Add(new GradientStop() { Color = Color.FromArgb(255, 255, 244, 230), Offset = 0 });
                lineargradientbrushcollection_2_164.Add(new GradientStop() { Color = Color.FromArgb(255, 255, 170, 66), Offset = 0.2 });
                lineargradientbrushcollection_2_164.Add(new GradientStop() { Color = Color.FromArgb(255, 216, 124, 1), Offset = 0.45 });
                lineargradientbrushcollection_2_164.Add(new GradientStop() { Color = Color.FromArgb(255, 251, 164, 47), Offset = 0.8 });
                lineargradientbrushcollection_2_164.Add(new GradientStop() { Color = Color.FromArgb(255, 254, 174, 67), Offset = 1 });
                // The bulb gets its own five-stop brush, which reuses the bar's darker stops but
                // starts at offset 0 and adds a lighter stop at 0.2.
                _OuterBarIndicator162.ThermometerBulbBackground = new LinearGradientBrush(lineargradientbrushcollection_2_164, 0) { StartPoint = new Point(0, 0.5), EndPoint = new Point(1, 0.5) };
                _Gauge140.Indicators.Add(_OuterBarIndicator162);

                global::SilverlightGauges.Range _Range146 = new global::SilverlightGauges.Range();
                _Range146.StartValue = 0;
                _Range146.EndValue = 50;
                _Range146.StartWidth = 0.1;
                _Range146.EndWidth = 0.1;
                // The ranges use a negative distance of -0.6, where the first builder used 0.1,
                // and the marker below uses -0.31; each offset is set on its own, so changing one
                // does not shift the others.
                _Range146.DistanceFromScale = -0.6;
                _Range146.ShadowEnabled = false;
                GradientStopCollection lineargradientbrushcollection_2_166 = new GradientStopCollection();
                lineargradientbrushcollection_2_166.Add(new GradientStop() { Color = Colors.Yellow, Offset = 0.33 });
                lineargradientbrushcollection_2_166.Add(new GradientStop() { Color = Colors.Green, Offset = 1 });
                _Range146.Background = new LinearGradientBrush(lineargradientbrushcollection_2_166, 0) { StartPoint = new Point(0.5, 0), EndPoint = new Point(0.5, 1) };
                _Gauge140.Ranges.Add(_Range146);

                // As in the first builder, the local is reused for a new object; the first range
                // stays in the collection.
                _Range146 = new global::SilverlightGauges.Range();
                _Range146.StartValue = 50;
                _Range146.EndValue = 100;
                _Range146.StartWidth = 0.1;
                _Range146.EndWidth = 0.1;
                _Range146.DistanceFromScale = -0.6;
                _Range146.ShadowEnabled = false;
                GradientStopCollection lineargradientbrushcollection_2_167 = new GradientStopCollection();
                lineargradientbrushcollection_2_167.Add(new GradientStop() { Color = Colors.Yellow, Offset = 0.33 });
                lineargradientbrushcollection_2_167.Add(new GradientStop() { Color = Colors.Red, Offset = 1 });
                // This brush is reversed relative to the first range's, running bottom to top from
                // yellow toward red.
                _Range146.Background = new LinearGradientBrush(lineargradientbrushcollection_2_167, 0) { StartPoint = new Point(0.5, 1), EndPoint = new Point(0.5, 0) };
                _Gauge140.Ranges.Add(_Range146);

                global::SilverlightGauges.MarkerIndicator _MarkerIndicator165 = new global::SilverlightGauges.MarkerIndicator();
                _MarkerIndicator165.Value = 55;
                _MarkerIndicator165.Placement = ((global::SilverlightGauges.PlacementTypes)(0));
                _MarkerIndicator165.BorderThickness = thicknessZero;
                _MarkerIndicator165.Background = new SolidColorBrush(Colors.Black);
                _MarkerIndicator165.DistanceFromScale = -0.31;
                // Marker size is set explicitly here (length 0.07, width 0.09), whereas the first
                // builder's marker keeps the library's default size.
                _MarkerIndicator165.IndicatorLength = 0.07;
                _MarkerIndicator165.IndicatorWidth = 0.09;
                _MarkerIndicator165.ShadowEnabled = false;
                _Gauge140.Indicators.Add(_MarkerIndicator165);

                return _Gauge140;
        }
        #endregion
        #region HorizontalGauge
            /// <summary>
            /// Returns a horizontal gauge on a white face with a dark border, a thin black scale, a
            /// bar at 100 and a blue marker at 90. It is the only builder here that sets a
            /// horizontal orientation and a non-zero frame thickness, and it sets neither a default
            /// template nor animation.
            /// </summary>
            internal global::SilverlightGauges.Gauge CreateHorizontalLinearGauge20()
        {
                global::SilverlightGauges.Gauge _Gauge201 = new global::SilverlightGauges.Gauge();
                _Gauge201.Type = ((global::SilverlightGauges.GaugeTypes)(1));
                _Gauge201.Background = solidWhite;
                _Gauge201.OuterBackground = new SolidColorBrush(Color.FromArgb(255, 169, 171, 177));
                _Gauge201.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 62, 64, 68));
                _Gauge201.BorderThickness = thicknessOne;
                _Gauge201.CornerRadius = new CornerRadius(5);
                _Gauge201.OuterCornerRadius = new CornerRadius(5);

                global::SilverlightGauges.LinearScale _LinearScale203 = new global::SilverlightGauges.LinearScale();
                // Interval 20 is the only scale interval set in this file; the other builders
                // leave it at the library default.
                _LinearScale203.Interval = 20;
                _LinearScale203.ScaleThickness = 0.05;
                _LinearScale203.BorderThickness = thicknessZero;
                _LinearScale203.BorderBrush = solidBlack;
                _LinearScale203.Orientation = Orientation.Horizontal;
                // Position (0, 0.4) offsets the scale along the second coordinate, where the first
                // builder offset its vertical scale along the first.
                _LinearScale203.Position = new Point(0, 0.4);
                _LinearScale203.StartMargin = 0.05;
                // The end margin of 0.06 is slightly larger than the 0.05 start margin, so the
                // scale is not centered along its length.
                _LinearScale203.EndMargin = 0.06;
                _LinearScale203.ShadowEnabled = false;
                _LinearScale203.MajorTicks = new global::SilverlightGauges.MajorTicks();
                _LinearScale203.MajorTicks.TickWidth = 0.03;
                _LinearScale203.MajorTicks.TickLength = 0.25;
                // Major ticks, minor ticks and labels all take placement value 1 here, whereas the
                // first builder placed its ticks with 2; the minor ticks keep the library's
                // default length.
                _LinearScale203.MajorTicks.Placement = ((global::SilverlightGauges.PlacementTypes)(1));
                _LinearScale203.MajorTicks.Background = solidBlack;
                _LinearScale203.MinorTicks = new global::SilverlightGauges.MinorTicks();
                _LinearScale203.MinorTicks.TickWidth = 0.03;

                _LinearScale203.MinorTicks.Placement = ((global::SilverlightGauges.PlacementTypes)(1));
                _LinearScale203.MinorTicks.Background = solidBlack;
                _LinearScale203.ScaleLabels = new global::SilverlightGauges.ScaleLabels();
                _LinearScale203.ScaleLabels.Placement = ((global::SilverlightGauges.PlacementTypes)(1));
                _Gauge201.LinearScales.Add(_LinearScale203);

                global::SilverlightGauges.BarIndicator _BarIndicator204 = new global::SilverlightGauges.BarIndicator();
                // The bar is set to 100, the top of the range band below; any other value must be
                // written onto this indicator after the gauge is built.
                _BarIndicator204.Value = 100;
                _BarIndicator204.Background = new SolidColorBrush(Color.FromArgb(255, 62, 64, 68));
                _BarIndicator204.BorderThickness = thicknessZero;
                _BarIndicator204.ShadowEnabled = false;
                _BarIndicator204.Placement = ((global::SilverlightGauges.PlacementTypes)(2));
                _Gauge201.Indicators.Add(_BarIndicator204);

                global::SilverlightGauges.Range _Range206 = new global::SilverlightGauges.Range();
                _Range206.StartValue = 0;
                _Range206.EndValue = 50;
                _Range206.StartWidth = 0.2;
                _Range206.EndWidth = 0.2;
                // Both ranges use placement 0, distance 0.05 and width 0.2, twice the 0.1 width
                // used by the vertical builders.
                _Range206.Placement = ((global::SilverlightGauges.PlacementTypes)(0));
                _Range206.DistanceFromScale = 0.05;
                GradientStopCollection lineargradientbrushcollection_1_210 = new GradientStopCollection();
                lineargradientbrushcollection_1_210.Add(new GradientStop() { Color = Colors.Yellow, Offset = 0.33 });
                lineargradientbrushcollection_1_210.Add(new GradientStop() { Color = Colors.Green, Offset = 1 });
                // Points run right to left, so green is reached at the left edge of this range's
                // box; the second range's left-to-right brush reaches red at its right edge, and
                // each holds yellow over the third nearest where they start.
                _Range206.Background = new LinearGradientBrush(lineargradientbrushcollection_1_210, 0) { StartPoint = new Point(1, 0.5), EndPoint = new Point(0, 0.5) };
                _Gauge201.Ranges.Add(_Range206);

                _Range206 = new global::SilverlightGauges.Range();
                _Range206.StartValue = 50;
                _Range206.EndValue = 100;
                _Range206.StartWidth = 0.2;
                _Range206.EndWidth = 0.2;
                _Range206.Placement = ((global::SilverlightGauges.PlacementTypes)(0));
                _Range206.DistanceFromScale = 0.05;
                GradientStopCollection lineargradientbrushcollection_1_211 = new GradientStopCollection();
                lineargradientbrushcollection_1_211.Add(new GradientStop() { Color = Colors.Yellow, Offset = 0.33 });
                lineargradientbrushcollection_1_211.Add(new GradientStop() { Color = Colors.Red, Offset = 1 });
                _Range206.Background = new LinearGradientBrush(lineargradientbrushcollection_1_211, 0) { StartPoint = new Point(0, 0.5), EndPoint = new Point(1, 0.5) };
                _Gauge201.Ranges.Add(_Range206);

                global::SilverlightGauges.MarkerIndicator _MarkerIndicator213 = new global::SilverlightGauges.MarkerIndicator();
                // The marker sits at 90 with equal 0.2 width and length and a black border, at the
                // same 0.05 distance from the scale as the ranges.
                _MarkerIndicator213.Value = 90;
                _MarkerIndicator213.Placement = ((global::SilverlightGauges.PlacementTypes)(0));
                _MarkerIndicator213.IndicatorWidth = 0.2;
                _MarkerIndicator213.IndicatorLength = 0.2;
                _MarkerIndicator213.BorderBrush = solidBlack;
                _MarkerIndicator213.Background = new SolidColorBrush(Colors.Blue);
                _MarkerIndicator213.DistanceFromScale = 0.05;
                _Gauge201.Indicators.Add(_MarkerIndicator213);
                // Each call builds a new gauge with its own scale, ranges and indicators, and the
                // caller owns the result.
                return _Gauge201;
        } 
        #endregion
        #endregion
    }
}
