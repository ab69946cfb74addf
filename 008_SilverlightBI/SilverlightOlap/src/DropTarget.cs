using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Shapes;
using SilverlightBI.Library;

namespace SilverlightOlap
{
    /// <summary>Items of a DragSource let go over a DropTarget: the source (its DraggingItems) and the mouse.</summary>
    public class DropEventArgs : System.EventArgs
    {
        public DragSource DragSource { get; set; }
        public MouseEventArgs MouseEventArgs { get; set; }
    }

    public delegate void DropEventHandler(object sender, DropEventArgs e);

    /// <summary>
    /// A dashboard element's frame on the designer's canvas (or the canvas' own): holds the element
    /// (Content, a Border around ChildElement), stands at Left/Top with its ZIndex, takes the items
    /// of a DragSource let go over it (DropTargetDropped), framed in colour while a drag is over it
    /// (ShowHoverEffect), and shows the dashed frame of the selection (DragResizeManager).
    /// </summary>
    public class DropTarget : ContentControl, IDropTarget
    {
        private const string FrameTemplate =
            "<ControlTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" TargetType=\"ContentControl\">" +
            "<Grid><ContentPresenter />" +
            "<Rectangle x:Name=\"HoverFrame\" Stroke=\"#FFFF8C00\" StrokeThickness=\"2\" IsHitTestVisible=\"False\" Visibility=\"Collapsed\" />" +
            "<Rectangle x:Name=\"SelectionFrame\" Stroke=\"#FF1E64C8\" StrokeThickness=\"1\" StrokeDashArray=\"4 2\" Margin=\"-3\" IsHitTestVisible=\"False\" Visibility=\"Collapsed\" />" +
            "</Grid></ControlTemplate>";

        private Rectangle hoverFrame;
        private Rectangle selectionFrame;
        private bool isSelected;

        public event DropEventHandler DropTargetDropped;

        public DropTarget()
        {
            DropEnabled = true;
            ShowHoverEffect = true;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalContentAlignment = VerticalAlignment.Stretch;
            Template = (ControlTemplate)XamlReader.Load(FrameTemplate);
        }

        /// <summary>Whether items can be let go on it.</summary>
        public bool DropEnabled { get; set; }

        /// <summary>Whether it is framed while a drag is over it.</summary>
        public bool ShowHoverEffect { get; set; }

        /// <summary>The dashboard element it holds (inside the Border that is its Content).</summary>
        public FrameworkElement ChildElement { get; set; }

        public double Left
        {
            get { double left = Canvas.GetLeft(this); return double.IsNaN(left) ? 0 : left; }
            set { Canvas.SetLeft(this, value); }
        }

        public double Top
        {
            get { double top = Canvas.GetTop(this); return double.IsNaN(top) ? 0 : top; }
            set { Canvas.SetTop(this, value); }
        }

        public int ZIndex
        {
            get { return Canvas.GetZIndex(this); }
            set { Canvas.SetZIndex(this, value); }
        }

        internal bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                if (selectionFrame != null)
                    selectionFrame.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            hoverFrame = GetTemplateChild("HoverFrame") as Rectangle;
            selectionFrame = GetTemplateChild("SelectionFrame") as Rectangle;
            IsSelected = isSelected;
        }

        bool IDropTarget.IsDropEnabled
        {
            get { return DropEnabled && IsHitTestVisible; }
        }

        void IDropTarget.DragOver(DragSource source, bool isOver)
        {
            if (hoverFrame != null)
                hoverFrame.Visibility = isOver && ShowHoverEffect ? Visibility.Visible : Visibility.Collapsed;
        }

        void IDropTarget.Drop(DragSource source, MouseEventArgs mouseEventArgs)
        {
            if (DropEnabled && DropTargetDropped != null)
                DropTargetDropped(this, new DropEventArgs { DragSource = source, MouseEventArgs = mouseEventArgs });
        }
    }
}
