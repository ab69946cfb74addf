/*
 * Pairs an array of report service Policy entries with an inherit-parent flag.
 */
using SilverlightSSRS.ReportService;

namespace SilverlightBI
{
    public class ItemPolicies
    {
        /// <summary>
        /// Stays null until a caller assigns it, since the constructor sets nothing.
        /// </summary>
        public Policy[] Policies { get; set; }

        public bool InheritParent { get; set; }

        public ItemPolicies()
        {
        }
    }
}
