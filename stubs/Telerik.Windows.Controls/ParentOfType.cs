// Stand-in for Telerik's visual-tree extensions (Telerik.Windows.Controls): the nearest ancestor of a type.
using System.Windows;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public static class ParentOfTypeExtensions
    {
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
                return null;
            var parent = element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            while (parent != null)
            {
                var found = parent as T;
                if (found != null)
                    return found;
                parent = parent is Visual || parent is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(parent) : LogicalTreeHelper.GetParent(parent);
            }
            return null;
        }
    }
}
