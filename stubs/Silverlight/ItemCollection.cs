// Stand-in for Silverlight's ItemCollection (System.Windows.Controls), which is a list of objects there (IList<object>,
// so LINQ's operators apply to it): the operators the client calls on it, over WPF's ItemCollection.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Controls
{
    public static class ItemCollectionExtensions
    {
        public static object FirstOrDefault(this ItemCollection items, Func<object, bool> predicate)
        {
            return items.Cast<object>().FirstOrDefault(predicate);
        }

        public static IEnumerable<object> Where(this ItemCollection items, Func<object, bool> predicate)
        {
            return items.Cast<object>().Where(predicate);
        }

        public static IEnumerable<TResult> Select<TResult>(this ItemCollection items, Func<object, TResult> selector)
        {
            return items.Cast<object>().Select(selector);
        }
    }
}
