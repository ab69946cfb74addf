// Stand-in for Silverlight's System.Windows.Printing: a print job that asks its PrintPage handler
// for page after page (PageVisual, while HasMorePages) and prints each through WPF's PrintDialog on
// the printer the user picks; BeginPrint and EndPrint frame the job.
using System.Windows.Controls;

namespace System.Windows.Printing
{
    public class PrintDocument
    {
        public event EventHandler<BeginPrintEventArgs> BeginPrint;
        public event EventHandler<PrintPageEventArgs> PrintPage;
        public event EventHandler<EndPrintEventArgs> EndPrint;

        /// <summary>
        /// Silverlight throws a SecurityException when Print is not called from a user-initiated
        /// event (outside elevated trust); this stub opens the dialog from any call.
        /// </summary>
        public void Print(string documentName)
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() != true)
                return;
            if (BeginPrint != null)
                BeginPrint(this, new BeginPrintEventArgs());
            Exception error = null;
            try
            {
                // Every page gets fixed margins of 48 device-independent units; Silverlight
                // reports the printer's own margins.
                var margins = new Thickness(48);
                var area = new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight);
                PrintPageEventArgs page;
                do
                {
                    page = new PrintPageEventArgs(area, margins);
                    if (PrintPage != null)
                        PrintPage(this, page);
                    if (page.PageVisual == null)
                        break;
                    var element = page.PageVisual as FrameworkElement;
                    if (element != null)
                    {
                        element.Margin = margins;
                        element.Measure(area);
                        element.Arrange(new Rect(area));
                    }
                    dialog.PrintVisual(page.PageVisual, documentName);
                }
                while (page.HasMorePages);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            if (EndPrint != null)
                EndPrint(this, new EndPrintEventArgs(error));
        }
    }

    public class BeginPrintEventArgs : EventArgs
    {
    }

    public class EndPrintEventArgs : EventArgs
    {
        public EndPrintEventArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; private set; }
    }

    public class PrintPageEventArgs : EventArgs
    {
        public PrintPageEventArgs(Size printableArea, Thickness pageMargins)
        {
            PrintableArea = printableArea;
            PageMargins = pageMargins;
        }

        public Size PrintableArea { get; private set; }

        public Thickness PageMargins { get; private set; }

        public UIElement PageVisual { get; set; }

        public bool HasMorePages { get; set; }
    }
}
