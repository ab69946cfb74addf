// Stand-in for Silverlight's Dispatcher.BeginInvoke(Action), which takes an anonymous method
// without parameters (WPF's overloads take a Delegate, to which such a method does not convert).
using System.Windows.Threading;

namespace System.Windows
{
    public static partial class SilverlightDispatcherExtensions
    {
        public static DispatcherOperation BeginInvoke(this Dispatcher dispatcher, Action a)
        {
            return dispatcher.BeginInvoke(a, DispatcherPriority.Normal);
        }
    }
}
