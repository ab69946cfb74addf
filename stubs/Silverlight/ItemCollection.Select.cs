// Stand-in for LINQ's Select over Silverlight's ItemCollection (an IList<object> there, a non-generic list in WPF).
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Controls
{
    public static class SilverlightItemCollectionSelectExtensions
    {
        public static IEnumerable<TResult> Select<TResult>(this ItemCollection items, Func<object, TResult> selector)
        {
            return items.Cast<object>().Select(selector);
        }
    }
}
