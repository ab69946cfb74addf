// Stand-in for Silverlight's VisualTreeHelper.FindElementsInHostCoordinates: the elements of the
// subtree under a point given in the host's coordinates (the window's), the topmost first.
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Media
{
    public static partial class SilverlightVisualTreeHelperExtensions
    {
        extension(VisualTreeHelper)
        {
            public static IEnumerable<UIElement> FindElementsInHostCoordinates(Point intersectingPoint, UIElement subtree)
            {
                var found = new List<UIElement>();
                Window window = Window.GetWindow(subtree);
                if (window == null || !subtree.IsVisible)
                    return found;
                Point point = window.TranslatePoint(intersectingPoint, subtree);
                VisualTreeHelper.HitTest(subtree, null, result =>
                {
                    for (DependencyObject d = result.VisualHit; d != null; d = VisualTreeHelper.GetParent(d))
                    {
                        var element = d as UIElement;
                        if (element != null && !found.Contains(element))
                            found.Add(element);
                        if (d == subtree)
                            break;
                    }
                    return HitTestResultBehavior.Continue;
                }, new PointHitTestParameters(point));
                return found;
            }
        }
    }
}
