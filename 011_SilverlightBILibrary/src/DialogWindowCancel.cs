using System;

namespace SilverlightBI.Library
{
    /// <summary>CancelClick: the dialog has closed other than by OK (Cancel or its close button).</summary>
    public partial class DialogWindow
    {
        private EventHandler cancelClick;

        public event EventHandler CancelClick
        {
            add
            {
                if (cancelClick == null)
                    Closed += DialogWindow_ClosedCancel;
                cancelClick += value;
            }
            remove { cancelClick -= value; }
        }

        private void DialogWindow_ClosedCancel(object sender, EventArgs e)
        {
            if (DialogResult != true && cancelClick != null)
                cancelClick(this, EventArgs.Empty);
        }
    }
}
