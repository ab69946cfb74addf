using System.Windows;
using System.Windows.Data;

namespace SilverlightBI
{
    public static partial class Extensions
    {
        /// <summary>Binds the property to the source object itself (e.g. a pane's header to its item).</summary>
        public static BindingExpressionBase SetBinding(this FrameworkElement target, DependencyProperty dp, object source)
        {
            return BindingOperations.SetBinding(target, dp, new Binding { Source = source });
        }
    }
}
