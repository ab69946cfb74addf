/*
 * Declares a delegate type for handlers that receive a sender and the DragEventArgs of a drag.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Messaging;
using System.Windows.Resources;

namespace SilverlightBI.Controls
{
    public delegate void DragEventHander(object sender, DragEventArgs args);
}
