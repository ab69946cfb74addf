/*
 * Observable list of resource dictionaries; adds, removes and replacements raise change
 * notifications.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace SilverlightBI
{
    public class ResourceDictionaryCollection : ObservableCollection<ResourceDictionary>
    {
        public ResourceDictionaryCollection()
        {
        }
    }
}
