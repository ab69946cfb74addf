/*
 * Subclasses the autocomplete box so that, after its template is applied, the template part named
 * "Selector" is exposed as SelectorListBox, or null if that part is not a ListBoxSelectionAdapter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using TeltaTia;
using SilverlightBI.Resources;

namespace SilverlightBI.Login
{
    public class AutoCompleteBoxEx : AutoCompleteBox
    {
        public ListBoxSelectionAdapter SelectorListBox { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            SelectorListBox = this.GetTemplateChild("Selector") as ListBoxSelectionAdapter;
        }
    }
}
