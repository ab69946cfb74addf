/*
 * Shows report items in a tree, already checked, and hosts them in a window with a close button.
 * Each constructor fills an ObservableCollection, marks the items checked and assigns it through
 * ItemsSource. That setter installs a filter from the control's resources before handing the list
 * to ctrlReportsTreeView, so the tree shows only reports and mobile reports that are not hidden.
 * CreateWindow places the control in a RadWindowEx and connects btnClose to close it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using SilverlightBI.Library;
using SilverlightBI.Controls;
using System.Linq;
using System.Collections.Generic;
using TeltaTia;
using System.Collections.ObjectModel;
namespace SilverlightBI
{
    public partial class ChangeDataSourcesEditor : UserControl
    {
        /// <summary>
        /// The filter reads this each time it runs; while it is false, items whose IsHidden is true
        /// are rejected.
        /// </summary>
        bool ShowHiddenItems = false;

        public System.Collections.Generic.IEnumerable<ReportTreeItem> ItemsSource
        {
            get
            {
               // Returns null when the tree's source is not an IEnumerable<ReportTreeItem>.
               return ctrlReportsTreeView.ItemsSource as System.Collections.Generic.IEnumerable<ReportTreeItem>;
            }
            set
            {
                // If the resource is missing or is not a ReportTreeItemFilter, no filter is set
                // and the list reaches the tree unfiltered.
                var itemFilter = this.Resources["ReportTreeItemFilter"] as ReportTreeItemFilter;
                // The filter is set before the tree gets its items. Example: a hidden Report is
                // rejected, a visible MobileReport is kept, and a visible item of any other type
                // is rejected.
                if (itemFilter.IsNotNull()) itemFilter.Filter = x => 
                {
                    ReportTreeItem reportTreeItem = x as ReportTreeItem;
                    if (ShowHiddenItems == false && reportTreeItem.IsHidden==true) 
                        return false;
                    if (reportTreeItem.Type.IsIn(ReportTreeItemType.Report, ReportTreeItemType.MobileReport))
                        return true;
                    return false;
                }; 
                 ctrlReportsTreeView.ItemsSource = value;
            }
        }
        protected ChangeDataSourcesEditor()
        {
            InitializeComponent();
        }
        public ChangeDataSourcesEditor(ReportTreeItem dataSource,ReportTreeItem reportItem)
            : this()
        {
            var list = new ObservableCollection<ReportTreeItem>();
            // The item is checked before it is added, so it appears selected as soon as the tree
            // shows it.
            reportItem.IsChecked = true;
            list.Add(reportItem);
            this.ItemsSource = list;
        }
        public ChangeDataSourcesEditor(ReportTreeItem dataSource, IEnumerable<ReportTreeItem> reportItems)
            : this()
        {
            var list = new ObservableCollection<ReportTreeItem>(reportItems);
            // Marks each item of the passed sequence checked after the collection has been built
            // from it.
            reportItems.ForEach(x => x.IsChecked = true);
            this.ItemsSource = list;
        }
        public RadWindowEx CreateWindow(String headerText = null, String headerImageUri = null, double width = 900, double height = 700, RadWindowEx.SystemButtons systemButtonsMask = RadWindowEx.SystemButtons.All)
        {
            RadWindowEx wnd = new RadWindowEx(systemButtonsMask);

            wnd.Content = this;
            wnd.Width = width;
            wnd.Height = height;
            if (headerImageUri.IsNotNullNorEmpty()) wnd.Icon = new System.Windows.Controls.Image() { Source = new System.Windows.Media.Imaging.BitmapImage() { UriSource = new Uri(headerImageUri, UriKind.RelativeOrAbsolute), CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.None }, Stretch = System.Windows.Media.Stretch.None, HorizontalAlignment = System.Windows.HorizontalAlignment.Left, VerticalAlignment = System.Windows.VerticalAlignment.Center };
            if (headerText.IsNotNullNorEmpty()) wnd.Header = headerText;
            // Each call adds another Click handler to the same button, so calling CreateWindow
            // twice leaves two handlers that each close their own window.
            btnClose.Click += new RoutedEventHandler((s1, e1) => { wnd.Close(); });
            return wnd;

        }
    }
}
