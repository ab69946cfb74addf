// Stand-ins for Telerik's RadButton (a WPF Button) and its cancellable routed event arguments
// (Telerik.Windows.Controls), which handlers set Cancel on to stop the action that follows.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }

    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }
}
