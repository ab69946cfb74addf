// Stand-in for the Bing Maps Silverlight control's MapLayer (Microsoft.Maps.MapControl): a panel over
// the whole map whose children stand at their Position (a Location, placed by their PositionOrigin),
// and whose shapes (MapShapeBase) cover the layer and draw their locations themselves.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Maps.MapControl.Core;

namespace Microsoft.Maps.MapControl
{
    public class MapLayer : Panel
    {
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.RegisterAttached("Position", typeof(Location), typeof(MapLayer),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static readonly DependencyProperty PositionOriginProperty =
            DependencyProperty.RegisterAttached("PositionOrigin", typeof(PositionOrigin), typeof(MapLayer),
                new FrameworkPropertyMetadata(PositionOrigin.TopLeft, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static Location GetPosition(DependencyObject element)
        {
            return (Location)element.GetValue(PositionProperty);
        }

        public static void SetPosition(DependencyObject element, Location value)
        {
            element.SetValue(PositionProperty, value);
        }

        public static PositionOrigin GetPositionOrigin(DependencyObject element)
        {
            return (PositionOrigin)element.GetValue(PositionOriginProperty);
        }

        public static void SetPositionOrigin(DependencyObject element, PositionOrigin value)
        {
            element.SetValue(PositionOriginProperty, value);
        }

        /// <summary>The map this layer belongs to (this layer itself for the map's own children).</summary>
        internal Map ParentMap
        {
            get
            {
                DependencyObject d = this;
                while (d != null && !(d is Map))
                    d = VisualTreeHelper.GetParent(d) ?? LogicalTreeHelper.GetParent(d);
                return d as Map;
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren)
                child.Measure(child is MapShapeBase || child is MapLayer ? availableSize : new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Map map = ParentMap;
            foreach (UIElement child in InternalChildren)
            {
                if (child is MapShapeBase || child is MapLayer)
                {
                    child.Arrange(new Rect(finalSize));
                    continue;
                }
                Location location = GetPosition(child);
                if (location == null || map == null)
                {
                    child.Arrange(new Rect(child.DesiredSize));
                    continue;
                }
                Point p = map.LocationToViewportPoint(location);
                PositionOrigin origin = GetPositionOrigin(child);
                child.Arrange(new Rect(new Point(p.X - origin.X * child.DesiredSize.Width, p.Y - origin.Y * child.DesiredSize.Height), child.DesiredSize));
            }
            return finalSize;
        }

        /// <summary>Lays the layer out again after the map's view changed; shapes draw anew.</summary>
        internal void Refresh()
        {
            foreach (UIElement child in InternalChildren)
            {
                if (child is MapLayer)
                    ((MapLayer)child).Refresh();
                else if (child is MapShapeBase)
                {
                    child.InvalidateMeasure();
                    child.InvalidateVisual();
                }
            }
            InvalidateArrange();
        }
    }
}
