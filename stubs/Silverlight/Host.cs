// Stand-in for Silverlight's Application.Host (System.Windows.Interop.SilverlightHost): the plug-in
// that hosts the application. Source is the address the application was started from (the
// browser-hosted application's, else the entry assembly's file), Content the main window's content area.
using System.Reflection;
using System.Windows.Interop;

namespace System.Windows.Interop
{
    public partial class SilverlightHost
    {
        internal SilverlightHost()
        {
            Content = new Content();
        }

        public Uri Source
        {
            get { return BrowserInteropHelper.Source ?? new Uri((Assembly.GetEntryAssembly() ?? typeof(SilverlightHost).Assembly).Location); }
        }

        public Content Content { get; private set; }
    }

    public partial class Content
    {
        internal static FrameworkElement Area
        {
            get
            {
                var window = Application.Current != null ? Application.Current.MainWindow : null;
                return window != null ? window.Content as FrameworkElement : null;
            }
        }

        public double ActualWidth
        {
            get { return Area != null ? Area.ActualWidth : 0; }
        }

        public double ActualHeight
        {
            get { return Area != null ? Area.ActualHeight : 0; }
        }
    }
}

namespace System.Windows
{
    public static partial class SilverlightApplicationExtensions
    {
        static readonly SilverlightHost host = new SilverlightHost();

        extension(Application application)
        {
            public SilverlightHost Host
            {
                get { return host; }
            }
        }
    }
}
