// Stand-in for Silverlight's CompositeTransform (dashboard gauges' brush transforms): a turn by Rotation
// degrees about (CenterX, CenterY). WPF's Transform cannot be derived from outside WPF, so it converts to
// WPF's RotateTransform where a Transform is expected.
namespace System.Windows.Media
{
    public sealed class CompositeTransform
    {
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double Rotation { get; set; }

        public static implicit operator Transform(CompositeTransform transform)
        {
            return transform == null ? null : new RotateTransform(transform.Rotation, transform.CenterX, transform.CenterY);
        }
    }
}
