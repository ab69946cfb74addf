/*
 * Exposes one shared LocStrings instance through an instance property, so XAML can reach it
 * through a wrapper object.
 */
using System.Windows;
using SilverlightBI.Resources;

namespace SilverlightBI.Resources
{
    public sealed class LocStringsWrapper
    {
        /// <summary>
        /// Static, so every wrapper returns the same instance.
        /// </summary>
        private static LocStrings _locStrings = new LocStrings();

        #region Resources
        public LocStrings LocStrings
        {
            get
            {
                return LocStringsWrapper._locStrings;
            }
        }
        #endregion
    }
}
