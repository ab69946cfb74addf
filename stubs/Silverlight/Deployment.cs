// Stand-in for Silverlight's System.Windows.Deployment: the running application's deployment,
// whose Dispatcher is the UI thread's (the application's dispatcher under WPF).
using System.Windows.Threading;

namespace System.Windows
{
    public sealed partial class Deployment : DependencyObject
    {
        static Deployment current;

        public static Deployment Current
        {
            get { return current ?? (current = new Deployment()); }
        }

        public new Dispatcher Dispatcher
        {
            get { return Application.Current != null ? Application.Current.Dispatcher : base.Dispatcher; }
        }
    }
}
