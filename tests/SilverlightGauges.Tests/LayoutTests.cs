/*
 * Checks the static Helper computations that gauge layout relies on, each against worked values.
 * These cover where a value sits between minimum and maximum on linear and logarithmic scales,
 * which tick values a range gets, how values are scaled and put into text, where bands lie
 * relative to the scale, the outlines of indicator shapes, and the frame sector each gauge type
 * and template uses.
 */
using System;
using System.Linq;
using SilverlightGauges;
using SilverlightGauges.Commons;
using Xunit;

namespace SilverlightGauges.Tests
{
    // The computations a gauge lays its scales, ticks, labels, ranges and indicators out with.
    public class LayoutTests
    {
        [Fact]
        public void ValueRatio_PlacesAValueBetweenMinimumAndMaximum()
        {
            // 25 on 0..100 sits a quarter of the way along.
            Assert.Equal(0.25, Helper.GetValueRatio(25, 0, 100, false), 10);
            // On a log scale, 10 on 1..100 is (log 10 − log 1) / (log 100 − log 1) = 1 / 2 = 0.5.
            Assert.Equal(0.5, Helper.GetValueRatio(10, 1, 100, true), 10);
            // A value past the maximum is clamped to 1.
            Assert.Equal(1, Helper.GetValueRatio(150, 0, 100, false));
        }

        [Fact]
        public void TickValues_FollowTheIntervalOrANiceOne()
        {
            // With no interval given, 0..100 gets eleven ticks ten apart.
            Assert.Equal(new[] { 0.0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 }, Helper.GetMajorTickValues(0, 100, null, false));
            var major = Helper.GetMajorTickValues(0, 100, 20, false);
            Assert.Equal(new[] { 0.0, 20, 40, 60, 80, 100 }, major);
            // Between majors 20 apart, minor ticks fall every 4, so there are five steps per
            // interval; rounding removes floating-point noise.
            Assert.Equal(new[] { 4.0, 8, 12, 16 }, Helper.GetMinorTickValues(major, 100, false).Take(4).Select(v => Math.Round(v, 10)));
            // On a log scale, the default major ticks fall at each power of ten.
            Assert.Equal(new[] { 1.0, 10, 100, 1000 }, Helper.GetMajorTickValues(1, 1000, null, true));
        }

        [Fact]
        public void ValueText_FormatsScalesAndFillsThePlaceholder()
        {
            const string scaling = "1000,K;1000,M;1000,B;1000,T";
            // Each scaling pair divides by 1000 and adds its suffix: 25000 becomes 25K, and
            // 3000000 becomes 3M.
            Assert.Equal("25K", Helper.FormatValue(25000, "N0", scaling));
            // #Value is replaced by the formatted value, and the rest of the text is kept
            // unchanged.
            Assert.Equal("Sales->2012: 3M", Helper.GetValueText("Sales->2012: #Value", 3000000, "N0", scaling));
            // An empty scaling leaves the value unscaled.
            Assert.Equal("999", Helper.FormatValue(999, "N0", ""));
        }

        [Fact]
        public void MultilineText_BreaksLinesAtEscapedNewLines()
        {
            // The two characters backslash and n become a real line break, while #Value stays for
            // GetValueText.
            Assert.Equal("Sales\n#Value", Helper.GetFormattedMultilineText("Sales\\n#Value"));
            // Null text gives an empty string.
            Assert.Equal("", Helper.GetFormattedMultilineText(null));
        }

        [Fact]
        public void PlacementBand_LiesInsideOutsideOrOnTheScale()
        {
            double from, to;
            Helper.GetPlacementBand(PlacementTypes.Inside, 5, 2, 6, out from, out to);
            // With arguments 5, 2 and 6, the inside band ends at −(5 + 2) = −7 and is 6 wide.
            Assert.Equal(new[] { -13.0, -7 }, new[] { from, to });
            Helper.GetPlacementBand(PlacementTypes.Far, 5, 2, 6, out from, out to);
            // The far band is the mirror of it, from 5 + 2 = 7 to 13.
            Assert.Equal(new[] { 7.0, 13 }, new[] { from, to });
            Helper.GetPlacementBand(PlacementTypes.Center, 5, 2, 6, out from, out to);
            // The centered band is 6 wide around 2: from 2 − 3 = −1 to 2 + 3 = 5.
            Assert.Equal(new[] { -1.0, 5 }, new[] { from, to });
            // A negative distance moves an inside band over the scale to the other side.
            Helper.GetPlacementBand(PlacementTypes.Inside, 5, -12, 6, out from, out to);
            // With −12, the inside band ends at −(5 − 12) = 7 and starts 6 earlier, at 1.
            Assert.Equal(new[] { 1.0, 7 }, new[] { from, to });
        }

        [Fact]
        public void Shapes_StayInTheirBoxAndPointAtTheScale()
        {
            // Every point of every shape lies within a length of 10 and within half the width of 4
            // either side of the axis, with 1e-9 allowed for rounding.
            foreach (Shapes shape in Enum.GetValues(typeof(Shapes)))
                Assert.All(Helper.GetShapePoints(shape, 10, 4), p => Assert.True(p[0] >= -1e-9 && p[0] <= 10 + 1e-9 && Math.Abs(p[1]) <= 2 + 1e-9, shape + ": " + p[0] + "," + p[1]));
            // The triangle's first point is its tip at the origin.
            Assert.Equal(new[] { 0.0, 0 }, Helper.GetShapePoints(Shapes.Triangle, 10, 4)[0]);
        }

        [Fact]
        public void FrameSector_FollowsTheGaugeTypeAndTemplate()
        {
            // A horizontal gauge without a template has no sector.
            Assert.Null(Helper.GetFrameSector(GaugeTypes.Horizontal, DefaultTemplates.None));
            var half = Helper.GetFrameSector(GaugeTypes.HalfCircle, DefaultTemplates.SemiGloss);
            // The half circle starts at 180° and sweeps 180°, centered at x 0.5, y 0.85 of the
            // frame.
            Assert.Equal(new[] { 180.0, 180, 0.5, 0.85 }, new[] { half.ScaleStartAngle, half.ScaleSweepAngle, half.ScaleCenterX, half.ScaleCenterY });
            var quarter = Helper.GetFrameSector(GaugeTypes.Circular, DefaultTemplates.CircularGaugeQuarterNEStyle);
            // The north-east quarter sweeps 90° from 270°; its center is rounded because it comes
            // out of a computation.
            Assert.Equal(new[] { 270.0, 90, 0.15, 0.85 }, new[] { quarter.ScaleStartAngle, quarter.ScaleSweepAngle, Math.Round(quarter.ScaleCenterX, 10), Math.Round(quarter.ScaleCenterY, 10) });
            var dial = Helper.GetFrameSector(GaugeTypes.Circle, DefaultTemplates.None);
            // The full dial without a template sweeps 270° from 135°.
            Assert.Equal(new[] { 135.0, 270 }, new[] { dial.ScaleStartAngle, dial.ScaleSweepAngle });
        }
    }
}
