namespace TeltaTia
{
    public static partial class Extensions
    {
        /// <summary>The nearest element of the given type above the element in the visual tree, or null.</summary>
        public static T GetVisualParent<T>(this System.Windows.DependencyObject element) where T : System.Windows.DependencyObject
        {
            for (var parent = System.Windows.Media.VisualTreeHelper.GetParent(element); parent != null; parent = System.Windows.Media.VisualTreeHelper.GetParent(parent))
            {
                if (parent is T)
                    return (T)parent;
            }
            return null;
        }
    }
}
