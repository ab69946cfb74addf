using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SilverlightBI.Library
{
    /// <summary>What a DragSource's items can be let go on (the dashboards' DropTarget).</summary>
    public interface IDropTarget
    {
        /// <summary>Whether it takes drops now.</summary>
        bool IsDropEnabled { get; }

        /// <summary>A drag came over it (true) or left it (false).</summary>
        void DragOver(DragSource source, bool isOver);

        /// <summary>The source's DraggingItems were let go over it.</summary>
        void Drop(DragSource source, MouseEventArgs mouseEventArgs);
    }

    public class DragStartingEventArgs : EventArgs
    {
        /// <summary>The panel the dragged picture moves in (the application's root when not set).</summary>
        public Panel ContainingLayoutPanel { get; set; }

        /// <summary>The picture that follows the mouse while dragging.</summary>
        public FrameworkElement DraggingContentControl { get; set; }
    }

    /// <summary>
    /// Content that can be dragged: once the mouse moves a few pixels with the button down,
    /// DragStarting lets the handler give the picture to drag and the items (DraggingItems); the
    /// picture follows the mouse, the IDropTarget under it is told as the drag comes and goes, and
    /// the one under the mouse when the button is let go gets the drop.
    /// </summary>
    public class DragSource : ContentControl
    {
        private const double DragThreshold = 4;

        private Point? pressedAt;
        private bool dragging;
        private Panel layoutPanel;
        private FrameworkElement picture;
        private IDropTarget currentTarget;

        public event EventHandler<DragStartingEventArgs> DragStarting;

        /// <summary>The items this drag carries to the drop target.</summary>
        public List<object> DraggingItems { get; set; }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            pressedAt = e.GetPosition(null);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (pressedAt == null)
                return;
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                EndDrag(null);
                return;
            }
            Point position = e.GetPosition(null);
            if (!dragging)
            {
                if (Math.Abs(position.X - pressedAt.Value.X) < DragThreshold && Math.Abs(position.Y - pressedAt.Value.Y) < DragThreshold)
                    return;
                StartDrag();
            }
            MovePicture(e);
            IDropTarget target = FindTarget(e);
            if (target != currentTarget)
            {
                if (currentTarget != null)
                    currentTarget.DragOver(this, false);
                currentTarget = target;
                if (currentTarget != null)
                    currentTarget.DragOver(this, true);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (dragging)
                e.Handled = true;
            EndDrag(e);
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            if (dragging)
                EndDrag(null);
        }

        private void StartDrag()
        {
            DraggingItems = null;
            DragStartingEventArgs args = new DragStartingEventArgs();
            if (DragStarting != null)
                DragStarting(this, args);
            if (DraggingItems == null)
                DraggingItems = new List<object> { DataContext ?? Content };
            layoutPanel = args.ContainingLayoutPanel ?? RootPanel();
            picture = args.DraggingContentControl;
            if (layoutPanel != null && picture != null)
            {
                picture.IsHitTestVisible = false;
                picture.HorizontalAlignment = HorizontalAlignment.Left;
                picture.VerticalAlignment = VerticalAlignment.Top;
                picture.RenderTransform = new TranslateTransform();
                Canvas.SetZIndex(picture, int.MaxValue);
                layoutPanel.Children.Add(picture);
            }
            dragging = true;
            CaptureMouse();
        }

        private void MovePicture(MouseEventArgs e)
        {
            if (picture == null || layoutPanel == null)
                return;
            Point position = e.GetPosition(layoutPanel);
            TranslateTransform move = (TranslateTransform)picture.RenderTransform;
            move.X = position.X + 8;
            move.Y = position.Y + 8;
        }

        /// <summary>The innermost IDropTarget that takes drops under the mouse.</summary>
        private IDropTarget FindTarget(MouseEventArgs e)
        {
            UIElement root = RootElement();
            if (root == null)
                return null;
            IDropTarget found = null;
            VisualTreeHelper.HitTest(root, null, result =>
            {
                for (DependencyObject d = result.VisualHit; d != null; d = VisualTreeHelper.GetParent(d))
                {
                    IDropTarget target = d as IDropTarget;
                    if (target != null && target.IsDropEnabled)
                    {
                        found = target;
                        return HitTestResultBehavior.Stop;
                    }
                }
                return HitTestResultBehavior.Continue;
            }, new PointHitTestParameters(e.GetPosition(root)));
            return found;
        }

        private void EndDrag(MouseEventArgs e)
        {
            bool wasDragging = dragging;
            IDropTarget target = currentTarget;
            pressedAt = null;
            dragging = false;
            currentTarget = null;
            if (picture != null && layoutPanel != null)
                layoutPanel.Children.Remove(picture);
            picture = null;
            layoutPanel = null;
            if (IsMouseCaptured)
                ReleaseMouseCapture();
            if (!wasDragging)
                return;
            if (target != null)
            {
                target.DragOver(this, false);
                if (e != null)
                    target.Drop(this, e);
            }
        }

        private UIElement RootElement()
        {
            Window window = Window.GetWindow(this);
            return window != null ? window.Content as UIElement : null;
        }

        private Panel RootPanel()
        {
            return RootElement() as Panel;
        }
    }

    public static class VisualTreeExtensions
    {
        /// <summary>The nearest element above this one in the visual tree that is a T (null when none).</summary>
        public static T GetAncestorOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (DependencyObject d = element == null ? null : VisualTreeHelper.GetParent(element); d != null; d = VisualTreeHelper.GetParent(d))
            {
                T found = d as T;
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
