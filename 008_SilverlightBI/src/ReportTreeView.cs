using System.Windows;
using SilverlightBI.Library;

namespace SilverlightBI
{
    /// <summary>The reports tree's containers: the report item each shows (set as the explorer's tree prepares it).</summary>
    public static class ReportTreeView
    {
        public static readonly DependencyProperty ReportTreeItemProperty =
            DependencyProperty.RegisterAttached("ReportTreeItem", typeof(ReportTreeItem), typeof(ReportTreeView), new PropertyMetadata(null));

        public static ReportTreeItem GetReportTreeItem(DependencyObject element)
        {
            return (ReportTreeItem)element.GetValue(ReportTreeItemProperty);
        }

        public static void SetReportTreeItem(DependencyObject element, ReportTreeItem value)
        {
            element.SetValue(ReportTreeItemProperty, value);
        }
    }
}
