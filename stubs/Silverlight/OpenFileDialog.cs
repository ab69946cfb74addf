// Stand-in for Silverlight's System.Windows.Controls.OpenFileDialog (the user picks a file; the application gets
// its FileInfo to read, not its path to keep), over WPF's Microsoft.Win32.OpenFileDialog.
using System.IO;

namespace System.Windows.Controls
{
    public partial class OpenFileDialog
    {
        readonly Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

        public string Filter
        {
            get { return dialog.Filter; }
            set { dialog.Filter = value; }
        }

        public int FilterIndex
        {
            get { return dialog.FilterIndex; }
            set { dialog.FilterIndex = value; }
        }

        public bool Multiselect
        {
            get { return dialog.Multiselect; }
            set { dialog.Multiselect = value; }
        }

        public bool? ShowDialog()
        {
            return dialog.ShowDialog();
        }

        /// <summary>The file picked (the first one when several are).</summary>
        public FileInfo File
        {
            get { return string.IsNullOrEmpty(dialog.FileName) ? null : new FileInfo(dialog.FileName); }
        }
    }
}
