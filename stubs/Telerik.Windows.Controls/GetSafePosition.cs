// Stand-in for Telerik's GetSafePosition extension of mouse event arguments, which its callers reach through
// System.Windows.Input: the pointer's position relative to an element, or a point of NaN coordinates when the
// position cannot be had (the element is not in the same visual tree as the pointer, or no longer shown).
using System;

namespace System.Windows.Input
{
    public static class MouseEventArgsExtensions
    {
        public static Point GetSafePosition(this MouseEventArgs e, UIElement relativeTo)
        {
            try
            {
                return e.GetPosition(relativeTo);
            }
            catch (InvalidOperationException)
            {
                return new Point(double.NaN, double.NaN);
            }
        }
    }
}
