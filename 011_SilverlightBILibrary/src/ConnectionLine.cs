using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SilverlightBI.Library
{
    /// <summary>
    /// The line drawn between a parent popup window and its child (see Connection), from
    /// StartPoint to EndPoint.
    /// </summary>
    public class ConnectionLine : Shape
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }

        protected override Geometry DefiningGeometry
        {
            get { return new LineGeometry(StartPoint, EndPoint); }
        }
    }
}
