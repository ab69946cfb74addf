/*
 * Observable list of ResourceKey items that notifies listeners of each change.
 */
using System.Collections.ObjectModel;

namespace SilverlightBI
{
    public class ResourceKeyCollection : ObservableCollection<ResourceKey>
    {
        public ResourceKeyCollection()
        {
        }
    }
}
