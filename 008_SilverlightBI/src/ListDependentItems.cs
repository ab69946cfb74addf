/*
 * Shows the catalogue items the server reports as depending on a given item, in a read-only grid
 * where one row can be selected, filled asynchronously after construction. The constructor builds
 * the Name, Path and Type columns, starts ListDependentItems on a ReportsHelperSSRS and fills the
 * grid when the completed event arrives. Double-clicking hands the selected CatalogItem to
 * RowDoubleClicked. CreateWindow wraps the control in a closable window.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;
using TeltaTia;

namespace SilverlightBI
{
    /// <summary>
    /// The catalogue items that depend on an item (the reports on a shared data source or model), as the report
    /// server lists them; a double-clicked row is handed to RowDoubleClicked.
    /// </summary>
    public class ListDependentItems : UserControl
    {
        readonly DataGrid grid = new DataGrid() { AutoGenerateColumns = false, IsReadOnly = true, SelectionMode = DataGridSelectionMode.Single, Margin = new Thickness(3) };

        public event GenericEventHandler<CatalogItem> RowDoubleClicked;

        public ListDependentItems(ReportTreeItem reportItem)
        {
            // Path takes twice the width of Name; Type sizes to its content.
            grid.Columns.Add(new DataGridTextColumn() { Header = TalteVo.Translate("rsName", "Name"), Binding = new System.Windows.Data.Binding("Name"), Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            grid.Columns.Add(new DataGridTextColumn() { Header = TalteVo.Translate("rsPath", "Path"), Binding = new System.Windows.Data.Binding("Path"), Width = new DataGridLength(2, DataGridLengthUnitType.Star) });
            grid.Columns.Add(new DataGridTextColumn() { Header = TalteVo.Translate("rsType", "Type"), Binding = new System.Windows.Data.Binding("Type") });
            grid.MouseDoubleClick += (s, e) =>
            {
                var item = grid.SelectedItem as CatalogItem;
                // Nothing is raised without a selected CatalogItem and a listener.
                if (item != null && RowDoubleClicked != null)
                    RowDoubleClicked(this, RowDoubleClicked.CreateEventArgs(item));
            };
            this.Content = grid;

            var helper = new ReportsHelperSSRS();
            helper.ListDependentItemsCompleted += (s, e) =>
            {
                // On error the message is shown and the grid stays empty. A null result is
                // replaced by an empty list.
                if (e.Error != null)
                    MessageWindow.ShowError(e.Error, "List Dependent Items");
                else
                    grid.ItemsSource = e.Result ?? new ObservableCollection<CatalogItem>();
            };
            // The request is sent here, so the grid stays empty until the reply arrives.
            helper.ListDependentItems(reportItem.Path);
        }

        /// <summary>The list in a window of its own.</summary>
        public static RadWindowEx CreateWindow(ReportTreeItem reportItem)
        {
            // A 700 x 450 window titled with the item's display name in quotes, with only a close
            // button.
            return new RadWindowEx(string.Format("{0} '{1}'", TalteVo.Translate("rsDependentItems", "Items depending on"), reportItem.DisplayName),
                null, 700, 450, RadWindowEx.SystemButtons.Close)
            {
                Content = new ListDependentItems(reportItem)
            };
        }
    }
}
