// Stand-in for Silverlight's System.Windows.Application members that WPF's lacks: RootVisual (the
// application's main element, shown here as the content of the main window), UnhandledException
// (raised for an exception that reaches the dispatcher, which Handled then stops) and
// IsRunningOutOfBrowser (true unless the application is hosted in a browser). An App whose code names
// RootVisual without "this." derives from SilverlightApplication under the name Application of its
// own namespace (e.g. SilverlightMaps.Application).
using System.Windows.Interop;
using System.Windows.Threading;

namespace System.Windows
{
    public partial class SilverlightApplication : Application
    {
        UIElement rootVisual;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public SilverlightApplication()
        {
            DispatcherUnhandledException += OnDispatcherUnhandledException;
        }

        /// <summary>Set once, as Silverlight allows: later values are ignored.</summary>
        public UIElement RootVisual
        {
            get { return rootVisual; }
            set
            {
                if (rootVisual != null || value == null)
                    return;
                rootVisual = value;
                if (MainWindow == null)
                    MainWindow = new Window();
                MainWindow.Content = value;
                MainWindow.Show();
            }
        }

        void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            var handler = UnhandledException;
            if (handler == null)
                return;
            var args = new ApplicationUnhandledExceptionEventArgs(e.Exception, false);
            handler(this, args);
            e.Handled = args.Handled;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public static partial class SilverlightApplicationExtensions
    {
        extension(Application application)
        {
            public bool IsRunningOutOfBrowser
            {
                get { return !BrowserInteropHelper.IsBrowserHosted; }
            }
        }
    }
}
