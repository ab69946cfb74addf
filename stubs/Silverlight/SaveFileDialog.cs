// Stand-in for Silverlight's System.Windows.Controls.SaveFileDialog (the user picks a file to write; the
// application gets a stream of it, not its path), over WPF's Microsoft.Win32.SaveFileDialog.
using System.IO;

namespace System.Windows.Controls
{
    public partial class SaveFileDialog
    {
        readonly Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();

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

        public string DefaultExt
        {
            get { return dialog.DefaultExt; }
            set { dialog.DefaultExt = value; }
        }

        public string DefaultFileName
        {
            get { return dialog.FileName; }
            set { dialog.FileName = value; }
        }

        public bool? ShowDialog()
        {
            return dialog.ShowDialog();
        }

        public Stream OpenFile()
        {
            return dialog.OpenFile();
        }
    }
}
