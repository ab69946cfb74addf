/*
 * Chooses the tree template for a report explorer item: the drag-source template for the listed
 * dataset and order item types, otherwise the plain tree item template.
 */
using Telerik.Windows.Controls;
using HierarchicalDataTemplate = Telerik.Windows.Controls.HierarchicalDataTemplate;
using System.Windows;
using System;
using SilverlightBI.Library;
using TeltaTia;

namespace SilverlightBI
{
    public class ReportsExplorerItemTemplateSelector : DataTemplateSelector
    {
        public HierarchicalDataTemplate RadTreeViewItemTemplate { get; set; }
        public HierarchicalDataTemplate RadDragSourceItemTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The base result is discarded; only the two template properties are ever returned.
            base.SelectTemplate(item, container);
            var treeViewItem = item as ReportTreeItem;
            if (treeViewItem != null)
            {
                // Matches any one of these six types; other types, non-ReportTreeItem objects and
                // null all get RadTreeViewItemTemplate.
                if (treeViewItem.Type.IsIn(ReportTreeItemType.SSRSTreeDataSet
                                            , ReportTreeItemType.SSRSTreeMapDataSet
                                            , ReportTreeItemType.RSCTreeItem
                                            , ReportTreeItemType.SLRSCTreeDataSet
                                            , ReportTreeItemType.OlapOrder
                                            , ReportTreeItemType.DataAggregatorOrder))
                {
                    return RadDragSourceItemTemplate;
                }
            }
            return RadTreeViewItemTemplate;
        }
    }
}
