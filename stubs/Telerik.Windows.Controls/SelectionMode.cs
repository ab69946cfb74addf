// Stand-in for Telerik's SelectionMode (Telerik.Windows.Controls): how many items a list or tree lets the user
// select.
namespace Telerik.Windows.Controls
{
    public enum SelectionMode
    {
        Single,
        Multiple,
        Extended,
    }
}
