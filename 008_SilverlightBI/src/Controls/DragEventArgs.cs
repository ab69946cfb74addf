/*
 * Carries the data of one drag step as routed event arguments: the horizontal and vertical change
 * plus the mouse event behind them. The empty constructor leaves both changes at zero and the
 * mouse event null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SilverlightBI.Controls
{
    public class DragEventArgs : RoutedEventArgs
    {
        public DragEventArgs()
        {
        }

        public DragEventArgs(double horizontalChange, double verticalChange, MouseEventArgs mouseEventArgs)
        {
            HorizontalChange = horizontalChange;
            VerticalChange = verticalChange;
            MouseEventArgs = mouseEventArgs;
        }

        public double HorizontalChange { get; set; }
        public double VerticalChange { get; set; }
        public MouseEventArgs MouseEventArgs { get; set; }
    }
}
