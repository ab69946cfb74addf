/*
 * Extends DataGrid so the mouse wheel scrolls by rows and callers can reach the realized row
 * containers. OnApplyTemplate captures the template's RowsPresenter, which every row lookup
 * depends on. On each wheel event, the index just outside the visible range is found, the
 * ItemsSource is enumerated up to that index, and the matching item is scrolled into view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SilverlightBI.Library;

namespace SilverlightMaps.CustomControls
{
    public class DataGridEx : DataGrid
    {
        /// <summary>
        /// Null until OnApplyTemplate has run, so row lookups before the template is applied cannot
        /// use it.
        /// </summary>
        DataGridRowsPresenter       m_RowPresenter;

        public DataGridEx()
            : base()
        {
            MouseWheel += new MouseWheelEventHandler(DataGridEx_MouseWheel);
        }

        void DataGridEx_LayoutUpdated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// RowID indexes the presenter's realized row containers, not the position of the item in
        /// ItemsSource.
        /// </summary>
        public DataGridRow GetDataRowByID(int RowID)
        {
            if (this.ItemsSource == null)
                return null;
            return (DataGridRow)m_RowPresenter.Children[RowID];
        }

        void DataGridEx_LoadingRow(object sender, DataGridRowEventArgs e)
        {
        }
        void DataGridEx_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
        }

        public DataGridRowsPresenter RowPresenter
        {
            get
            {
                return m_RowPresenter;
            }
        }
        /// <summary>
        /// Height of the first realized row, or 0 when no rows are realized yet.
        /// </summary>
        public double RowEstimatedHeight
        {
            get
            {
                if (RowPresenter != null && RowPresenter.Children.Count != 0)
                    return ((DataGridRow)RowPresenter.Children[0]).ActualHeight;
                return 0d;
            }
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            m_RowPresenter = GetTemplateChild("RowsPresenter") as DataGridRowsPresenter;
        }


        void DataGridEx_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (ItemsSource == null)
                return;

            var bla = ItemsSource;
            int i = 0;
            // Positive or zero delta scrolls up and negative delta scrolls down. If the target is
            // -1 or past the last item, the loop finds no match and nothing scrolls.
            int rowIndexToScrollTo = this.GetRowIndexToScrollTo(e.Delta);

            foreach (var item in bla)
            {
                if (i == rowIndexToScrollTo)
                {
                    this.ScrollIntoView(item, null);
                    this.UpdateLayout();
                    break;
                }
                i++;
            }
        }


        /// <summary>
        /// Finds the smallest and largest item indexes among realized rows and returns one past the
        /// edge. For example, rows 10 to 24 return 9 for wheel up and 25 for wheel down.
        /// </summary>
        private int GetRowIndexToScrollTo(int _delta)
        {
            if (m_RowPresenter.Children.Count == 0)
                return 0;
            int iMax = 0, iMin = 0;
            for (int i = 0; i < m_RowPresenter.Children.Count; i++)
            {
                var row = (System.Windows.Controls.DataGridRow)m_RowPresenter.Children[i];
                if (i == 0)
                    iMin = row.GetIndex();
                if (row.GetIndex() < iMin)
                    iMin = row.GetIndex();
                if (row.GetIndex() > iMax)
                    iMax = row.GetIndex();
            }
            if (_delta >= 0)
                return iMin-1;
            else
                return iMax + 1;
        }
    }
}
