using System.Windows.Controls;
using System.Windows.Input;

namespace SilverlightBI.Library
{
    /// <summary>
    /// Grid splitter that also reports a double-click, which its hosts use to collapse or restore
    /// the column beside it.
    /// </summary>
    public partial class ExtendedGridSplitter : GridSplitter
    {
        public delegate void DblClickEventHandler(object sender);

        public event DblClickEventHandler DblClickEvent;

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (DblClickEvent != null)
                DblClickEvent(this);
        }
    }
}
