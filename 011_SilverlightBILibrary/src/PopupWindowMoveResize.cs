/*
 * Mouse handlers are attached once, the first time CanMove or CanResize is set. The flags are then
 * read on every event, so clearing them later turns dragging off without unhooking anything. A
 * press near the bottom-right corner resizes, and resizing wins over moving. A press in the title
 * strip moves. Either kind of drag captures the mouse and applies the delta since the last move.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace SilverlightBI.Library
{
    /// <summary>
    /// CanMove: the window follows the mouse dragged by its title bar; CanResize: its bottom-right corner
    /// drags its size.
    /// </summary>
    public partial class PopupWindow
    {
        /// <summary>
        /// Pixels: the top 22 form the drag strip and a 10-by-10 square at the corner is the size
        /// grip.
        /// </summary>
        private const double TitleHeight = 22, Grip = 10;
        private bool canMove, canResize, dragHooked, moving, resizing;
        private Point dragStart;

        public bool CanMove
        {
            get { return canMove; }
            set { canMove = value; HookDrag(); }
        }

        public bool CanResize
        {
            get { return canResize; }
            set { canResize = value; HookDrag(); }
        }

        private void HookDrag()
        {
            if (dragHooked)
                return;
            dragHooked = true;
            MouseLeftButtonDown += (s, e) =>
            {
                Point p = e.GetPosition(this);
                // In a 300×200 window, a press at (295,195) resizes and a press at (100,10) moves.
                resizing = canResize && p.X >= ActualWidth - Grip && p.Y >= ActualHeight - Grip;
                moving = !resizing && canMove && p.Y <= TitleHeight;
                if (!moving && !resizing)
                    return;
                // Positions are taken in the parent's coordinates because moving shifts the
                // window's own coordinates under the mouse.
                dragStart = e.GetPosition(Parent as UIElement);
                CaptureMouse();
                e.Handled = true;
            };
            MouseMove += (s, e) =>
            {
                if (!moving && !resizing)
                    return;
                Point p = e.GetPosition(Parent as UIElement);
                double dx = p.X - dragStart.X, dy = p.Y - dragStart.Y;
                dragStart = p;
                if (moving)
                {
                    OffsetX += dx;
                    OffsetY += dy;
                }
                else
                {
                    // The size never falls below 40 wide or 32 high; at ActualWidth 100 and dx −80
                    // the width becomes 40.
                    Width = Math.Max(Grip * 4, ActualWidth + dx);
                    Height = Math.Max(TitleHeight + Grip, ActualHeight + dy);
                }
            };
            MouseLeftButtonUp += (s, e) =>
            {
                if (!moving && !resizing)
                    return;
                // Only a drag this code started is ended here, so other clicks keep their default
                // handling.
                moving = resizing = false;
                ReleaseMouseCapture();
            };
        }
    }
}
