// Stand-in for Silverlight's install and update members of Application: InstallState (an application
// running out of the browser is an installed one), CheckAndDownloadUpdateAsync (an installed
// application asks its origin for a newer version: here the file it was started from, newer than when
// it was loaded means an update is there) and its CheckAndDownloadUpdateCompleted, raised on the
// dispatcher. Current is the running application under Silverlight's type; IsRunningOutOfBrowser is
// also a member of it, as App's code names it without "this.".
using System.IO;
using System.Reflection;

namespace System.Windows
{
    public enum InstallState
    {
        NotInstalled,
        Installing,
        Installed,
        InstallFailed,
    }

    public class CheckAndDownloadUpdateCompletedEventArgs : EventArgs
    {
        public CheckAndDownloadUpdateCompletedEventArgs(bool updateAvailable, Exception error)
        {
            UpdateAvailable = updateAvailable;
            Error = error;
        }

        public bool UpdateAvailable { get; private set; }

        public Exception Error { get; private set; }
    }

    public delegate void CheckAndDownloadUpdateCompletedEventHandler(object sender, CheckAndDownloadUpdateCompletedEventArgs e);

    public partial class SilverlightApplication
    {
        static readonly DateTime loaded = DateTime.UtcNow;

        public static new SilverlightApplication Current
        {
            get { return Application.Current as SilverlightApplication; }
        }

        public event CheckAndDownloadUpdateCompletedEventHandler CheckAndDownloadUpdateCompleted;

        public bool IsRunningOutOfBrowser
        {
            get { return !System.Windows.Interop.BrowserInteropHelper.IsBrowserHosted; }
        }

        public InstallState InstallState
        {
            get { return this.IsRunningOutOfBrowser ? InstallState.Installed : InstallState.NotInstalled; }
        }

        public void CheckAndDownloadUpdateAsync()
        {
            bool updateAvailable = false;
            Exception error = null;
            try
            {
                var source = this.Host.Source;
                updateAvailable = source.IsFile && File.GetLastWriteTimeUtc(source.LocalPath) > loaded;
            }
            catch (Exception ex)
            {
                error = ex;
            }
            Dispatcher.BeginInvoke((Action)(() =>
            {
                var handler = CheckAndDownloadUpdateCompleted;
                if (handler != null)
                    handler(this, new CheckAndDownloadUpdateCompletedEventArgs(updateAvailable, error));
            }));
        }
    }
}
