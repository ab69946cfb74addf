// Stand-in for LINQ over Silverlight's UIElementCollection (an IList<UIElement> there, a non-generic
// IList in WPF): the operators the client calls on the elements.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Controls
{
    public static class SilverlightUIElementCollectionExtensions
    {
        public static IEnumerable<UIElement> Where(this UIElementCollection collection, Func<UIElement, bool> predicate)
        {
            return collection.Cast<UIElement>().Where(predicate);
        }

        public static UIElement FirstOrDefault(this UIElementCollection collection, Func<UIElement, bool> predicate)
        {
            return collection.Cast<UIElement>().FirstOrDefault(predicate);
        }

        public static List<UIElement> ToList(this UIElementCollection collection)
        {
            return collection.Cast<UIElement>().ToList();
        }
    }
}
