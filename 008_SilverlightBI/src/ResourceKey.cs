/*
 * Wraps a resource name in a dependency property, so it can be set from XAML or bound.
 */
using System.Windows;

namespace SilverlightBI
{
    public class ResourceKey : DependencyObject
    {
        public ResourceKey()
        {
        }

        /// <summary>
        /// Registered with null metadata, so the default is null and no change callback runs.
        /// </summary>
        public static readonly DependencyProperty ResourceNameProperty =
            DependencyProperty.Register("ResourceName", typeof(string), typeof(ResourceKey), null);

        public string ResourceName
        {
            get { return (string)GetValue(ResourceNameProperty); }
            set { SetValue(ResourceNameProperty, value); }
        }
    }
}
