/*
 * Shows one ColumnGrid per report column side by side in gridFormatOptions, with the elements at
 * grid column 0 kept across reloads and the ColumnGrid for list entry i placed at grid column i +
 * 1. LoadColumns builds and wires these grids. cg_SwitchColumn moves a grid to another position
 * and reorders the shared columnsOptions list to match, and cg_AdjustSortOptions keeps the sort
 * checkboxes in line with column grouping. A row button copies that row's setting from the grid at
 * column 1 to all later grids, and SaveColumns has each ColumnGrid save its own column.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;
using System.Collections.Generic;

namespace SilverlightBI
{
    public partial class FormatOptions : UserControl
    {
        /// <summary>
        /// The list given to LoadColumns, held by reference, so cg_SwitchColumn's reordering also
        /// changes the caller's list; entry i always belongs to the ColumnGrid at grid column i +
        /// 1.
        /// </summary>
        List<ColumnOptions> columnsOptions;

        /// <summary>
        /// Each caption is replaced by TalteVo.Translate, given a resource key and the caption set
        /// in XAML.
        /// </summary>
        public FormatOptions()
        {
            InitializeComponent();
            lbProperties.Text = TalteVo.Translate("rsProperties", lbProperties.Text);
            btHeader.Content = TalteVo.Translate("rsHeader", (string)btHeader.Content);
            btSortBy.Content = TalteVo.Translate("rsSortBy", (string)btSortBy.Content);
            btGroupBy.Content = TalteVo.Translate("rsGroupBy", (string)btGroupBy.Content);
            btAlign.Content = TalteVo.Translate("rsAlign", (string)btAlign.Content);
            btHeaderColor.Content = TalteVo.Translate("rsHeaderColor", (string)btHeaderColor.Content);
            btHeaderBackgroundColor.Content = TalteVo.Translate("rsHBackgroundColor", (string)btHeaderBackgroundColor.Content);
            btDetailsColor.Content = TalteVo.Translate("rsDetailsColor", (string)btDetailsColor.Content);
            btDetailsBackgroundColor.Content = TalteVo.Translate("rsDBackgroundColor", (string)btDetailsBackgroundColor.Content);
            btWidth.Content = TalteVo.Translate("rsWidth", (string)btWidth.Content);
            btFormat.Content = TalteVo.Translate("rsFormat", (string)btFormat.Content);
            btGroupTotal.Content = TalteVo.Translate("rsGroupTotal", (string)btGroupTotal.Content);
            btGroupColor.Content = TalteVo.Translate("rsGroupColor", (string)btGroupColor.Content);
            btGroupBackgroundColor.Content = TalteVo.Translate("rsGBackgroundColor", (string)btGroupBackgroundColor.Content);
            btChartData.Content = TalteVo.Translate("rsChartData", (string)btChartData.Content);
            btMoveTo.Text = TalteVo.Translate("rsMoveTo", btMoveTo.Text);
            btAction.Content = TalteVo.Translate("rsAction", (string)btAction.Content);
            btDecoration.Content = TalteVo.Translate("rsDecoration", (string)btDecoration.Content);
            btFooterColor.Content = TalteVo.Translate("rsFooterColor", (string)btFooterColor.Content);
            btFooterBackgroundColor.Content = TalteVo.Translate("rsFBackgroundColor", (string)btFooterBackgroundColor.Content);
            btHide.Content = TalteVo.Translate("rsHide", (string)btHide.Content);
            btSameGroup.Content = TalteVo.Translate("rsSameGroup", (string)btSameGroup.Content);
            btColumnGroup.Content = TalteVo.Translate("rsShowAsColumn", (string)btColumnGroup.Content);
        }
        /// <summary>
        /// Applies one option row to every column: the row is found from the clicked button's grid
        /// row, and the control in that row of the first ColumnGrid is copied into the same row of
        /// each ColumnGrid further right.
        /// </summary>
        void Button_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b == null)
                return;
            // Rows line up across grids, so this row index names the same option in the button
            // column and in every ColumnGrid.
            int iLine = Grid.GetRow(b);
            FrameworkElement rootCtrl = null;
            // The ColumnGrid currently placed at grid column 1 is taken as the source column.
            ColumnGrid srcGrid = gridFormatOptions.Children.OfType<ColumnGrid>().FirstOrDefault(c => Grid.GetColumn(c) == 1);
            if (srcGrid != null)
            {
                Grid g = srcGrid.gridFormatOptions;
                // The first child of the source grid in that row is the value to copy; if the row
                // has no child, nothing is changed.
                foreach (FrameworkElement fe in g.Children)
                {
                    if (Grid.GetRow(fe) == iLine)
                    {
                        rootCtrl = fe;
                        break;
                    }
                }
                if (rootCtrl != null)
                {
                    foreach (FrameworkElement fe in gridFormatOptions.Children)
                    {
                        // Only ColumnGrids right of the source are targets, so the source itself
                        // and the column-0 elements are never overwritten.
                        if (Grid.GetColumn(fe) > 1 && fe is ColumnGrid)
                        {
                            foreach (FrameworkElement ctrl in ((ColumnGrid)fe).gridFormatOptions.Children)
                            {
                                if (Grid.GetRow(ctrl) == iLine)
                                {
                                    // A value is copied only when source and target controls have
                                    // the same type; a pair of different types is skipped without
                                    // error.
                                    if (ctrl is TextBox && rootCtrl is TextBox)
                                        ((TextBox)ctrl).Text = ((TextBox)rootCtrl).Text;
                                    else if (ctrl is Border && rootCtrl is Border)
                                    {
                                        ((Border)ctrl).Background = ((Border)rootCtrl).Background;
                                        ((Border)ctrl).Tag = ((Border)rootCtrl).Tag;
                                        // Colour cells are Borders holding a TextBlock; the
                                        // block's text and foreground are copied along with the
                                        // Border's background and Tag, so the target shows the
                                        // same colour choice.
                                        if (((Border)ctrl).Child is TextBlock && ((Border)rootCtrl).Child is TextBlock)
                                        {
                                            ((TextBlock)((Border)ctrl).Child).Foreground = ((TextBlock)((Border)rootCtrl).Child).Foreground;
                                            ((TextBlock)((Border)ctrl).Child).Text = ((TextBlock)((Border)rootCtrl).Child).Text;
                                            // The TextBlock's Tag can point to a further
                                            // TextBlock, whose foreground is copied when both
                                            // sides have one.
                                            if (((TextBlock)((Border)ctrl).Child).Tag is TextBlock)
                                            {
                                                foreach (FrameworkElement fe2 in ((ColumnGrid)fe).gridFormatOptions.Children)
                                                {
                                                    if (Grid.GetRow(ctrl) == iLine && ctrl is Border && rootCtrl is Border &&
                                                        ((TextBlock)((Border)ctrl).Child).Tag is TextBlock && ((TextBlock)((Border)rootCtrl).Child).Tag is TextBlock)
                                                    {
                                                        ((TextBlock)((TextBlock)((Border)ctrl).Child).Tag).Foreground = ((TextBlock)((TextBlock)((Border)rootCtrl).Child).Tag).Foreground;
                                                    }
                                                }
                                            }
                                            // The Tag can also point to a Border, whose background
                                            // is copied when both sides have one.
                                            if (((TextBlock)((Border)ctrl).Child).Tag is Border)
                                            {
                                                foreach (FrameworkElement fe2 in ((ColumnGrid)fe).gridFormatOptions.Children)
                                                {
                                                    if (Grid.GetRow(ctrl) == iLine && ctrl is Border && rootCtrl is Border &&
                                                        ((TextBlock)((Border)ctrl).Child).Tag is Border && ((TextBlock)((Border)rootCtrl).Child).Tag is Border)
                                                    {
                                                        ((Border)((TextBlock)((Border)ctrl).Child).Tag).Background = ((Border)((TextBlock)((Border)rootCtrl).Child).Tag).Background;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (ctrl is ComboBox && rootCtrl is ComboBox)
                                        ((ComboBox)ctrl).SelectedIndex = ((ComboBox)rootCtrl).SelectedIndex;
                                    else if (ctrl is CheckBox && rootCtrl is CheckBox)
                                        ((CheckBox)ctrl).IsChecked = ((CheckBox)rootCtrl).IsChecked;
                                    else if (ctrl is NumericUpDown && rootCtrl is NumericUpDown)
                                        ((NumericUpDown)ctrl).Value = ((NumericUpDown)rootCtrl).Value;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the grid for a new column list. Everything outside column 0 is removed, then
        /// one auto-width column and one wired ColumnGrid are added per ColumnOptions.
        /// </summary>
        internal void LoadColumns(List<ColumnOptions> cis, string ssrsUri, ReportingService2005SoapClient client)
        {
            columnsOptions = cis;
            // Removing from the end keeps the remaining indexes valid during RemoveAt.
            for (int p = gridFormatOptions.Children.Count - 1; p >= 0; p--)
            {
                if (Grid.GetColumn((FrameworkElement)gridFormatOptions.Children[p]) > 0)
                    gridFormatOptions.Children.RemoveAt(p);
            }
            // The loop stops above index 0, so the first column definition is kept for the
            // column-0 elements.
            for (int i = gridFormatOptions.ColumnDefinitions.Count - 1; i > 0; i--)
            {
                gridFormatOptions.ColumnDefinitions.RemoveAt(i);
            }
            for (int i = 0; i < cis.Count; i++)
            {
                gridFormatOptions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                ColumnGrid cg = new ColumnGrid(ssrsUri, client, gridFormatOptions);
                cg.SwitchColumn += new EventHandler<SelectionChangedEventArgs>(cg_SwitchColumn);
                cg.AdjustSortOptions += new EventHandler<RoutedEventArgs>(cg_AdjustSortOptions);
                gridFormatOptions.Children.Add(cg);
                // The grid goes one column right of its list index, e.g. cis[0] at column 1 and
                // cis[2] at column 3, which is the mapping cg_SwitchColumn relies on.
                Grid.SetColumn(cg, i + 1);
                cg.LoadColumn(cis[i], cis.Count);
            }
            // Run once after loading so the sort checkboxes reflect any column grouping already
            // set in the loaded options.
            cg_AdjustSortOptions(null, null);
        }
        /// <summary>
        /// If any ColumnGrid has its column-group box checked, sorting is disabled and cleared on
        /// every grid; otherwise sorting is enabled on all of them.
        /// </summary>
        void cg_AdjustSortOptions(object sender, RoutedEventArgs e)
        {
            bool bShow = false;
            foreach (var fe in gridFormatOptions.Children)
            {
                ColumnGrid cg = fe as ColumnGrid;
                if (cg != null)
                {
                    // An indeterminate (null) state counts as unchecked.
                    if (cg.chkColumnGroup.IsChecked.HasValue)
                    {
                        if (cg.chkColumnGroup.IsChecked.Value)
                        {
                            bShow = true;
                            break;
                        }
                    }
                }
            }
            {
                foreach (var fe in gridFormatOptions.Children)
                {
                    ColumnGrid cg = fe as ColumnGrid;
                    if (cg != null)
                    {
                        if (bShow)
                        {
                            cg.chkSortBy.IsEnabled = false;
                            // Sorting is also cleared, and re-enabling later does not restore the
                            // earlier check.
                            cg.chkSortBy.IsChecked = false;                            
                        }
                        else
                            cg.chkSortBy.IsEnabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Moves the sending ColumnGrid to the column named by the last space-separated word of the
        /// chosen item, e.g. "Column 3" targets column 3, and shifts the grids in between by one.
        /// </summary>
        void cg_SwitchColumn(object sender, SelectionChangedEventArgs e)
        {
            string s = (string)e.AddedItems[0];
            if (string.IsNullOrWhiteSpace(s))
                return;
            // An item without a space, or whose last word is not an integer, is ignored.
            string[] list = s.Split(' ');
            if (list.Length < 2)
                return;
            int iColumn;
            if (int.TryParse(list[list.Length - 1], out iColumn))
            {
                int iColumnFormat = Grid.GetColumn((FrameworkElement)sender);
                // The target must be positive, below the number of grid children and different
                // from the sender's current column.
                if (iColumn > 0 && iColumn < gridFormatOptions.Children.Count && iColumn != iColumnFormat)
                {
                    if (columnsOptions != null && columnsOptions.Count >= iColumnFormat && columnsOptions.Count >= iColumn)
                    {
                        // Grid column n maps to list index n - 1, so the entry is taken out and
                        // reinserted at the target index, keeping list order equal to column
                        // order.
                        ColumnOptions co = columnsOptions[iColumnFormat - 1];
                        columnsOptions.Remove(co);
                        columnsOptions.Insert(iColumn - 1, co);
                    }
                    // Moving left, e.g. from 4 to 2: the grid at 4 goes to 2 and those at 2 and 3
                    // move to 3 and 4.
                    if (iColumnFormat > iColumn)
                    {
                        foreach (FrameworkElement childCtrl in gridFormatOptions.Children)
                        {
                            int iChldrenColumn = Grid.GetColumn(childCtrl);
                            if (iChldrenColumn >= iColumn && iChldrenColumn <= iColumnFormat)
                            {
                                if (iChldrenColumn == iColumnFormat)
                                    Grid.SetColumn(childCtrl, iColumn);
                                else if (iChldrenColumn >= iColumn)
                                    Grid.SetColumn(childCtrl, iChldrenColumn + 1);
                            }
                        }
                    }
                    else
                    {
                        // Moving right, e.g. from 2 to 4: the grid at 2 goes to 4 and those at 3
                        // and 4 move to 2 and 3.
                        foreach (FrameworkElement childCtrl in gridFormatOptions.Children)
                        {
                            int iChldrenColumn = Grid.GetColumn(childCtrl);
                            if (iChldrenColumn == iColumnFormat)
                                Grid.SetColumn(childCtrl, iColumn);
                            else if (iChldrenColumn >= iColumnFormat && iChldrenColumn <= iColumn && iChldrenColumn <= iColumn)
                                Grid.SetColumn(childCtrl, iChldrenColumn - 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Asks every ColumnGrid, from the last child to the first, to save its own column.
        /// </summary>
        internal void SaveColumns()
        {
            for (int p = gridFormatOptions.Children.Count - 1; p >= 0; p--)
            {
                if (gridFormatOptions.Children[p] is ColumnGrid)
                    ((ColumnGrid)gridFormatOptions.Children[p]).SaveColumn();
            }
        }

        void SwitchButton_Click(object sender, RoutedEventArgs e)
        {
        }

        void ActionButton_Click(object sender, RoutedEventArgs e)
        {
        }

    }
}
