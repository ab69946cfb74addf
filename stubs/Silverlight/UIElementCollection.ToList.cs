// Stand-in for LINQ's ToList over Silverlight's UIElementCollection (an IList<UIElement> there, a non-generic IList
// in WPF).
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Controls
{
    public static partial class SilverlightUIElementCollectionExtensions
    {
        public static List<UIElement> ToList(this UIElementCollection collection)
        {
            return collection.Cast<UIElement>().ToList();
        }
    }
}
