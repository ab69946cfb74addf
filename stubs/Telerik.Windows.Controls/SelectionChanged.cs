// Stand-in for Telerik's selection event (Telerik.Windows.Controls) that its lists and trees raise: the
// removed and the added items.
using System.Collections;

namespace Telerik.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RadRoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
            : base(null, null)
        {
            this.RemovedItems = removedItems;
            this.AddedItems = addedItems;
        }

        public IList AddedItems { get; private set; }
        public IList RemovedItems { get; private set; }
    }
}
