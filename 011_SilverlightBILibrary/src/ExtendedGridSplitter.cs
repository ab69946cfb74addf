using System.Windows.Controls;
using System.Windows.Input;

namespace SilverlightBI.Library
{
    /// <summary>
    /// Grid splitter that also reports a double-click, which its hosts use to collapse or restore
    /// the column beside it. A dashboard's grid keeps its orientation in SplitterType (Server: a
    /// vertical splitter between columns, otherwise a horizontal one between rows).
    /// </summary>
    public partial class ExtendedGridSplitter : GridSplitter
    {
        public delegate void DblClickEventHandler(object sender);

        public event DblClickEventHandler DblClickEvent;

        public ReportTreeItemType SplitterType { get; set; }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (DblClickEvent != null)
                DblClickEvent(this);
        }
    }
}
