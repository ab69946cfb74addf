// Stand-in for LINQ over Silverlight's UIElementCollection (an IList<UIElement> there, a non-generic
// IList in WPF): Where over the elements.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Controls
{
    public static partial class SilverlightUIElementCollectionExtensions
    {
        public static IEnumerable<UIElement> Where(this UIElementCollection collection, Func<UIElement, bool> predicate)
        {
            return collection.Cast<UIElement>().Where(predicate);
        }
    }
}
