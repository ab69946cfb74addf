using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using TeltaTia;

namespace SilverlightBI
{
    /// <summary>
    /// One column of the reports browser: the reports below one folder of the tree (public, shared or the user's
    /// own), under its scope's name, narrowed to those whose name or description holds the filter. A double-clicked
    /// report is handed to OnItemDoubleClick; a folder not listed yet is listed from the reports storage first.
    /// </summary>
    public class ReportsNavigationUserControl : UserControl
    {
        readonly TextBlock tbScopeName = new TextBlock() { FontWeight = FontWeights.Bold, Margin = new Thickness(4) };
        readonly ListBox lstReports = new ListBox() { DisplayMemberPath = "DisplayName", Margin = new Thickness(4), SelectionMode = System.Windows.Controls.SelectionMode.Extended };
        object _folderId;
        string _filter;

        public event EventHandler<CompletedEventArgs> OnError;
        public event EventHandler<CompletedEventArgs> OnItemDoubleClick;
        public event EventHandler<GenericEventArgs<IEnumerable<ReportTreeItem>>> OnSelectionChanged;

        public ReportsNavigationUserControl()
        {
            var panel = new DockPanel();
            DockPanel.SetDock(tbScopeName, Dock.Top);
            panel.Children.Add(tbScopeName);
            panel.Children.Add(lstReports);
            this.Content = panel;

            lstReports.MouseDoubleClick += (s, e) =>
            {
                var item = lstReports.SelectedItem as ReportTreeItem;
                if (item != null && OnItemDoubleClick != null)
                    OnItemDoubleClick(this, new CompletedEventArgs(null, item));
            };
            lstReports.SelectionChanged += (s, e) =>
            {
                if (OnSelectionChanged != null)
                    OnSelectionChanged(this, new GenericEventArgs<IEnumerable<ReportTreeItem>>(lstReports.SelectedItems.OfType<ReportTreeItem>().ToList()));
            };
        }

        /// <summary>The scope's name shown over the list.</summary>
        public string ScopeName
        {
            get { return tbScopeName.Text; }
            set { tbScopeName.Text = value; }
        }

        public bool IsControlInitialized { get; private set; }

        /// <summary>The list's folder (by its ID in the tree) and filter.</summary>
        public void InitializeControl(object folderId, string filter)
        {
            _folderId = folderId;
            _filter = filter;
            IsControlInitialized = true;
        }

        /// <summary>The filter on the reports' names and descriptions (null: all); the list follows at once.</summary>
        public string Filter
        {
            get { return _filter; }
            set { _filter = value; BindReports(); }
        }

        /// <summary>The folder's reports, listed from the storage when the folder has not been yet.</summary>
        public void BindReports()
        {
            ReportTreeItem root = App.TheApp.ReportTreeRootItem;
            if (!IsControlInitialized || root == null)
                return;
            ReportTreeItem folder = root.ID == (ObjectID)_folderId ? root : root.Find(x => x.ID == (ObjectID)_folderId, true);
            if (folder == null)
                return;

            if (folder.IsLoadOnDemandEnabled && folder.Children.Count == 0)
            {
                IReportsHelper helper = ReportsHelper.CreateInstance();
                helper.ListChildrenCompleted += (s, e) =>
                {
                    if (e.Error != null)
                    {
                        if (OnError != null) OnError(this, new CompletedEventArgs(e.Error, folder));
                        return;
                    }
                    folder.IsLoadOnDemandEnabled = false;
                    Show(folder);
                };
                helper.ListChildren(folder);
                return;
            }
            Show(folder);
        }

        void Show(ReportTreeItem folder)
        {
            var reports = new List<ReportTreeItem>();
            Collect(folder, reports);
            lstReports.ItemsSource = reports.Where(Matches).OrderBy(x => x.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        static void Collect(ReportTreeItem folder, List<ReportTreeItem> reports)
        {
            foreach (var child in folder.Children)
            {
                if (child.IsFolder)
                    Collect(child, reports);
                else if (!child.IsHidden)
                    reports.Add(child);
            }
        }

        bool Matches(ReportTreeItem item)
        {
            return string.IsNullOrEmpty(_filter)
                || (item.DisplayName ?? string.Empty).IndexOf(_filter, StringComparison.CurrentCultureIgnoreCase) >= 0
                || (item.Description ?? string.Empty).IndexOf(_filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
