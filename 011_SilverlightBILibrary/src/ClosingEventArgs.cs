using System;

namespace SilverlightBI.Library
{
    /// <summary>
    /// Asks the dialog's ValidateClose handler whether the dialog may close: IsOkPressed tells which
    /// button closes it, AllowClose (true unless the handler says otherwise) the answer.
    /// </summary>
    public class ClosingEventArgs : EventArgs
    {
        public ClosingEventArgs(bool isOkPressed)
        {
            IsOkPressed = isOkPressed;
            AllowClose = true;
        }

        public bool IsOkPressed { get; private set; }

        public bool AllowClose { get; set; }
    }

    public delegate void ClosingEventHandler(object sender, ClosingEventArgs e);
}
