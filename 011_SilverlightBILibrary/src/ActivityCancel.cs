/*
 * Lets the busy indicator be cancelled: subscribing to CancelRequestEvent puts a Cancel button
 * under the progress bar, and clicking it raises the subscribed handlers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>CancelRequestEvent: the indicator offers a Cancel button, which raises it.</summary>
    public partial class Activity
    {
        private EventHandler cancelRequest;

        public event EventHandler CancelRequestEvent
        {
            add
            {
                // The indicator panel is the first StackPanel child, built by the constructor.
                var panel = Children.OfType<StackPanel>().First();
                // The button is added once: only for the first subscriber, and not when the panel
                // already holds one. Removing handlers leaves it shown.
                if (cancelRequest == null && !panel.Children.OfType<Button>().Any())
                {
                    var cancel = new Button { Content = TalteVo.Translate("rsCancel", "Cancel"), HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(4) };
                    cancel.Click += (s, e) => { if (cancelRequest != null) cancelRequest(this, EventArgs.Empty); };
                    panel.Children.Add(cancel);
                }
                cancelRequest += value;
            }
            remove { cancelRequest -= value; }
        }
    }
}
