/*
 * Maps a report tree node to the URI of its small icon image for use in XAML bindings, and works
 * in one direction only. A node is checked in a fixed order: first a custom icon chosen by the
 * last segment of a folder's path, then a custom icon for an external data source's extension,
 * then a fixed icon per node type. Anything that is not a ReportTreeItem gets the closed folder
 * icon.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using SilverlightOlap;
using Telerik.Windows.Controls;
using System.Windows.Controls;

using Telerik.Windows.Controls.TreeView;
using SilverlightBI.Library;
namespace SilverlightBI.Helpers
{
    public class ReportTreeItemImageConverter : IValueConverter
    {
        private const string folder_closed      = "/SilverlightBI;component/Images/folderclosed.png";
        private const string folder_open        = "/SilverlightBI;component/Images/folderopened.png";
        private const string folder_bookmark    = "/SilverlightBI;component/Images/folderbookmark.png";
        private const string document           = "/SilverlightBI;component/Images/document.png"; 
        private const string dashboard          = "/SilverlightBI;component/Images/dashboard.png";
        private const string image              = "/SilverlightBI;component/Images/image.png";
        private const string rsreport           = "/SilverlightBI;component/Images/rsr.png";
        private const string ssrsreport         = "/SilverlightBI;component/Images/reportrs.png";
        private const string linkedreport       = "/SilverlightBI;component/Images/reportfavorite.png";
        private const string asreport           = "/SilverlightBI;component/Images/asreport.png";
        private const string datasource         = "/SilverlightBI;component/Images/datasource.png";
        private const string schemas            = "/SilverlightRSC;component/Images/schemas.png";
        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ReportTreeItem treeItem = value as ReportTreeItem;
            // Null or non-tree values fall back to the closed folder icon.
            if (treeItem == null)
            {
                return folder_closed;
            }
            // Image folders
            if (treeItem.Type == ReportTreeItemType.Folder && !string.IsNullOrWhiteSpace(treeItem.Path))
            {
                // Get folder name
                System.Text.RegularExpressions.Regex folderExpression = new System.Text.RegularExpressions.Regex(@"([\s\S]*)/(?<itemname>[\s\S]+)");
                // The greedy first group makes itemname the text after the last slash. For
                // example, "/Sales/Year End" yields "Year End". A path with no slash does not
                // match and falls through to the type switch.
                System.Text.RegularExpressions.Match m = folderExpression.Match(treeItem.Path);
                if (m.Success && m.Groups["itemname"] != null && m.Groups["itemname"].Value != null)
                {
                    // Get custom icon if any
                    string folderName = m.Groups["itemname"].Value.Replace(" ", "").ToLower();
                    // The lookup key has its spaces removed and is lowercased, so "Year End" is
                    // looked up as "yearend". The mapped name becomes a .png under the Images
                    // folder.
                    if (App.imagesFolders.ContainsKey(folderName))
                    {
                        return "/SilverlightBI;component/Images/" + App.imagesFolders[folderName] + ".png";
                    }
                }
            }

            // Mobile Extensions.
            if (treeItem.Type == ReportTreeItemType.ExternalDataSource && treeItem.Extension!="" && treeItem.Extension!=null && App.imagesExtensions.ContainsKey(treeItem.Extension))
            {
                return "/SilverlightBI;component/Images/" + App.imagesExtensions[treeItem.Extension] + ".png";
            }

            switch (treeItem.Type)
            {
                case ReportTreeItemType.Folder:
                    if (!treeItem.IsLinkedReport)
                    {
                        // A folder shows as open only while it is expanded and has at least one
                        // loaded child. An expanded but empty folder stays closed.
                        if (treeItem.IsExpanded && treeItem.Children != null && treeItem.Children.Count > 0)
                        {
                            return folder_open;
                        }
                        else
                        {
                            return folder_closed;
                        }
                    }
                    else
                    {
                        return folder_bookmark;
                    }
                case ReportTreeItemType.AS2005Cube:
                    return asreport;
                case ReportTreeItemType.Dashboard:
                    return dashboard; 
                case ReportTreeItemType.RSReport:
                    return rsreport; 
                case ReportTreeItemType.SSRSReport:
                    return ssrsreport; 
                case ReportTreeItemType.SSRSLinkedReport:
                    return linkedreport; 
                case ReportTreeItemType.RSDataSource:
                    return datasource;
                case ReportTreeItemType.ExternalDataSource:
                    return datasource;
                case ReportTreeItemType.Image:
                    return image; 
                case ReportTreeItemType.SchemaXMLLight:
                    // This is the one icon here that comes from the SilverlightRSC assembly rather
                    // than SilverlightBI.
                    return schemas;
                default:
                    return document; 
            }
        }

        /// <summary>
        /// Only the forward conversion is supported; a two-way binding would get
        /// NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
