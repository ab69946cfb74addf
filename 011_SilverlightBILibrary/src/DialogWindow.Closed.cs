using System;
using System.Windows;

namespace SilverlightBI.Library
{
    public partial class DialogWindow
    {
        /// <summary>Shows the content; the handler runs when the dialog closes (its DialogResult tells how).</summary>
        public void Show(string title, UIElement content, EventHandler closed)
        {
            if (closed != null)
                Closed += closed;
            Show(title, content);
        }
    }
}
