using System;

namespace SilverlightBI.Library
{
    /// <summary>CloseDialog: the dialog has closed, by OK, Cancel or its close button.</summary>
    public partial class DialogWindow
    {
        public event EventHandler CloseDialog
        {
            add { Closed += value; }
            remove { Closed -= value; }
        }
    }
}
