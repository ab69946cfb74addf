/*
 * Holds one settable collection of resource dictionaries.
 */
using System.Windows;

namespace SilverlightBI
{
    public class ResourceDictionaryManager
    {
        /// <summary>
        /// Starts null and stays null until the setter is called, so readers must check before use.
        /// </summary>
        ResourceDictionaryCollection resourceDictionaries = null;

        public ResourceDictionaryManager()
        {
        }

        public ResourceDictionaryCollection ResourceDictionaries
        {
            get { return resourceDictionaries; }
            set { resourceDictionaries = value; }
        }
    }
}
