// Stand-in for Telerik's RadWindow (Telerik.Windows.Controls), continued: the dialog result a dialog window is
// closed with (handed to Closed) and the icon of its header.
namespace Telerik.Windows.Controls
{
    public partial class RadWindow
    {
        /// <summary>The result the window is closed with: true for OK, false for Cancel, null when only closed.</summary>
        public bool? DialogResult { get; set; }

        /// <summary>The image shown in the header before its text.</summary>
        public object Icon { get; set; }
    }
}
