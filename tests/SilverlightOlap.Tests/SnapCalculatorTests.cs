using SilverlightOlap;
using Xunit;

namespace SilverlightOlap.Tests
{
    /// <summary>Where a dashboard element being dragged on the designer's canvas lands (DragResizeElementManager's snapping).</summary>
    public class SnapCalculatorTests
    {
        [Fact]
        public void A_dragged_element_snaps_to_the_grid_the_other_elements_and_the_canvas()
        {
            var others = new double[] { 100, 300 };   // another element from 100 to 300
            // Grid of 10: 47 goes to 50; none: stays.
            Assert.Equal(50, SnapCalculator.SnapMove(47, 80, SnapType.Grid, 10, others, 1000));
            Assert.Equal(47, SnapCalculator.SnapMove(47, 80, SnapType.None, 10, others, 1000));
            // An element 80 wide at 24 ends at 104: its right edge goes to the other's left edge (100).
            Assert.Equal(20, SnapCalculator.SnapMove(24, 80, SnapType.Objects, 10, others, 1000));
            // Too far from any edge: stays.
            Assert.Equal(150, SnapCalculator.SnapMove(150, 80, SnapType.Objects, 10, others, 1000));
            // Available space: on the grid and inside the canvas (not left of 0, not past 1000 - 80).
            Assert.Equal(0, SnapCalculator.SnapMove(-33, 80, SnapType.AvailableSpace, 10, others, 1000));
            Assert.Equal(920, SnapCalculator.SnapMove(968, 80, SnapType.AvailableSpace, 10, others, 1000));
            // Objects or available space: the canvas' right edge too.
            Assert.Equal(920, SnapCalculator.SnapMove(915, 80, SnapType.ObjectOrAvailableSpace, 10, others, 1000));
            // A resized edge: to the other's right edge (300), or the grid.
            Assert.Equal(300, SnapCalculator.SnapEdge(296, SnapType.Objects, 10, others, 1000));
            Assert.Equal(290, SnapCalculator.SnapEdge(292, SnapType.Grid, 10, others, 1000));
        }
    }
}
