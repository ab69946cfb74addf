// Stand-in for LINQ's FirstOrDefault over Silverlight's UIElementCollection (an IList<UIElement> there).
using System.Linq;

namespace System.Windows.Controls
{
    public static class SilverlightUIElementCollectionFirstExtensions
    {
        public static UIElement FirstOrDefault(this UIElementCollection collection, Func<UIElement, bool> predicate)
        {
            return collection.Cast<UIElement>().FirstOrDefault(predicate);
        }
    }
}
