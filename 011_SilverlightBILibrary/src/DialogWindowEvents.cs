using System;
using System.ComponentModel;
using System.Windows;

namespace SilverlightBI.Library
{
    /// <summary>
    /// What a dialog's callers hook on OK and Cancel: ValidateClose may keep the dialog open
    /// (AllowClose false), OkClick follows a close by OK. ShowAdd shows content with OK as "Add".
    /// </summary>
    public partial class DialogWindow
    {
        private ClosingEventHandler validateClose;
        private EventHandler okClick;
        private bool closeEventsHooked;

        public event ClosingEventHandler ValidateClose
        {
            add { HookCloseEvents(); validateClose += value; }
            remove { validateClose -= value; }
        }

        public event EventHandler OkClick
        {
            add { HookCloseEvents(); okClick += value; }
            remove { okClick -= value; }
        }

        public void ShowAdd(string title, UIElement content)
        {
            btOk.Content = TalteVo.Translate("rsAdd", "Add");
            Show(title, content);
        }

        private void HookCloseEvents()
        {
            if (closeEventsHooked)
                return;
            closeEventsHooked = true;
            Closing += (s, e) =>
            {
                if (validateClose == null)
                    return;
                ClosingEventArgs args = new ClosingEventArgs(DialogResult == true);
                validateClose(this, args);
                e.Cancel = !args.AllowClose;
            };
            Closed += (s, e) =>
            {
                if (DialogResult == true && okClick != null)
                    okClick(this, EventArgs.Empty);
            };
        }
    }
}
