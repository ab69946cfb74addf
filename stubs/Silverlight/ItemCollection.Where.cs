// Stand-in for LINQ's Where over Silverlight's ItemCollection (an IList<object> there, a non-generic list in WPF).
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Controls
{
    public static class SilverlightItemCollectionWhereExtensions
    {
        public static IEnumerable<object> Where(this ItemCollection items, Func<object, bool> predicate)
        {
            return items.Cast<object>().Where(predicate);
        }
    }
}
