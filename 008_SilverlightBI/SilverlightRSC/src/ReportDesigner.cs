using System.Windows;
using System.Windows.Controls;

namespace SilverlightRSC
{
    /// <summary>
    /// The report-server companion's report designer as its host (008's HomePage) handles it once the report is
    /// saved: its header names the report (ReportName, ReportDescription, the repository folder FolderPath, and
    /// whether it is still a temporary report), shown or hidden by ShowHideDesignerHeader. Nothing in the
    /// repository opens one (HomePage only tells it from its other viewers).
    /// </summary>
    public class ReportDesigner : UserControl
    {
        private readonly Border header = new Border { Padding = new Thickness(4), Background = System.Windows.Media.Brushes.WhiteSmoke };
        private readonly TextBlock title = new TextBlock { FontWeight = FontWeights.Bold };
        private readonly TextBlock details = new TextBlock { TextWrapping = TextWrapping.Wrap };
        private string reportName = "", reportDescription = "", folderPath = "";
        private bool isTempReport = true;

        public ReportDesigner()
        {
            var headerText = new StackPanel();
            headerText.Children.Add(title);
            headerText.Children.Add(details);
            header.Child = headerText;
            Content = header;
            UpdateHeader();
        }

        public string ReportName
        {
            get { return reportName; }
            set { reportName = value ?? ""; UpdateHeader(); }
        }

        public string ReportDescription
        {
            get { return reportDescription; }
            set { reportDescription = value ?? ""; UpdateHeader(); }
        }

        public string FolderPath
        {
            get { return folderPath; }
            set { folderPath = value ?? ""; UpdateHeader(); }
        }

        /// <summary>A report not saved in the repository yet (the header says so).</summary>
        public bool IsTempReport
        {
            get { return isTempReport; }
            set { isTempReport = value; UpdateHeader(); }
        }

        public void ShowHideDesignerHeader(bool show)
        {
            header.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UpdateHeader()
        {
            title.Text = isTempReport ? reportName + " (not saved)" : reportName;
            details.Text = string.IsNullOrEmpty(folderPath) ? reportDescription : folderPath + (string.IsNullOrEmpty(reportDescription) ? "" : " - " + reportDescription);
        }
    }
}
