// Stand-in for Telerik's Telerik.Windows.Controls.Navigation: its navigation controls, which stubs/Telerik.Windows.Controls
// holds in the same namespace, forwarded there.
using System.Runtime.CompilerServices;
using Telerik.Windows.Controls;

[assembly: TypeForwardedTo(typeof(RadTreeView))]
[assembly: TypeForwardedTo(typeof(RadTreeViewItem))]
[assembly: TypeForwardedTo(typeof(RadContextMenu))]
[assembly: TypeForwardedTo(typeof(RadMenuItem))]
[assembly: TypeForwardedTo(typeof(RadToolBar))]
[assembly: TypeForwardedTo(typeof(RadWindow))]
