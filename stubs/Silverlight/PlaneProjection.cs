// Stand-in for Silverlight's perspective projection (System.Windows.Media.PlaneProjection and
// UIElement.Projection), which WPF's 2-D elements lack: the element is drawn as the plane turned
// about its centre of rotation, seen straight on (each turn about X or Y shortens that side by its
// cosine, the turn about Z rotates it), moved by the offsets in X and Y. Depth (Z) is not drawn.
using System.Windows.Media;

namespace System.Windows.Media
{
    public abstract class Projection : DependencyObject
    {
        /// <summary>The 2-D transform that draws the projected element.</summary>
        internal abstract Transform ToTransform();
    }

    public sealed class PlaneProjection : Projection
    {
        public double CenterOfRotationX { get; set; } = 0.5;
        public double CenterOfRotationY { get; set; } = 0.5;
        public double CenterOfRotationZ { get; set; }
        public double RotationX { get; set; }
        public double RotationY { get; set; }
        public double RotationZ { get; set; }
        public double GlobalOffsetX { get; set; }
        public double GlobalOffsetY { get; set; }
        public double GlobalOffsetZ { get; set; }
        public double LocalOffsetX { get; set; }
        public double LocalOffsetY { get; set; }
        public double LocalOffsetZ { get; set; }

        internal override Transform ToTransform()
        {
            var group = new TransformGroup();
            group.Children.Add(new TranslateTransform(LocalOffsetX, LocalOffsetY));
            group.Children.Add(new ScaleTransform(Math.Cos(RotationY * Math.PI / 180), Math.Cos(RotationX * Math.PI / 180)));
            group.Children.Add(new RotateTransform(-RotationZ));
            group.Children.Add(new TranslateTransform(GlobalOffsetX, GlobalOffsetY));
            return group;
        }
    }
}

namespace System.Windows
{
    public static partial class SilverlightProjectionExtensions
    {
        static readonly DependencyProperty ProjectionProperty =
            DependencyProperty.RegisterAttached("Projection", typeof(Projection), typeof(SilverlightProjectionExtensions), new PropertyMetadata(null));

        extension(UIElement element)
        {
            /// <summary>Setting it draws the element through the projection (its RenderTransform about the centre of rotation).</summary>
            public Projection Projection
            {
                get { return (Projection)element.GetValue(ProjectionProperty); }
                set
                {
                    element.SetValue(ProjectionProperty, value);
                    var plane = value as PlaneProjection;
                    element.RenderTransformOrigin = plane != null ? new Point(plane.CenterOfRotationX, plane.CenterOfRotationY) : new Point(0, 0);
                    element.RenderTransform = value != null ? value.ToTransform() : Transform.Identity;
                }
            }
        }
    }
}
