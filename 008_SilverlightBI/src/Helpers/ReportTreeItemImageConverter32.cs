/*
 * Maps a report tree node to the URI of a 32-pixel icon, and works in one direction only. It
 * follows the same order as the small-icon converter, with three differences. The custom folder
 * key is taken from DisplayName rather than from the path. Folders never switch to an open icon.
 * There is no schema case, so schema nodes get the document icon.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using SilverlightOlap;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using SilverlightBI.Library;
namespace SilverlightBI.Helpers
{
    public class ReportTreeItemImageConverter32 : IValueConverter
    {
        private const string folder_closed      = "/SilverlightBI;component/Images/folderclosed32.png";
        private const string folder_open        = "/SilverlightBI;component/Images/folderopen32.png";
        private const string folder_bookmark    = "/SilverlightBI;component/Images/folderbookmark32.png";
        private const string document           = "/SilverlightBI;component/Images/document32.png"; 
        private const string dashboard          = "/SilverlightBI;component/Images/dashboard32.png";
        private const string image              = "/SilverlightBI;component/Images/image32.png";
        private const string rsreport           = "/SilverlightBI;component/Images/rsr32.png";
        private const string ssrsreport         = "/SilverlightBI;component/Images/reports32.png";
        private const string linkedreport       = "/SilverlightBI;component/Images/reportfavorite32.png";
        private const string asreport           = "/SilverlightBI;component/Images/asreport32.png";
        private const string datasource         = "/SilverlightBI;component/Images/datasource32.png";
     
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ReportTreeItem treeItem = value as ReportTreeItem;
            if (treeItem == null)
            {
                return folder_closed;
            }

            // The key is DisplayName without spaces and lowercased, e.g. "Year End" becomes
            // "yearend". The mapped name is used as the image file name.
            if (treeItem.Type == ReportTreeItemType.Folder && App.imagesFolders.ContainsKey(treeItem.DisplayName.Replace(" ", "").ToLower()))
            {
                return "/SilverlightBI;component/Images/" + App.imagesFolders[treeItem.DisplayName.Replace(" ", "").ToLower()] + ".png";
            }
            
            // An external data source uses its own extension icon only when the extension is
            // non-empty and present in App.imagesExtensions.
            if (treeItem.Type == ReportTreeItemType.ExternalDataSource && treeItem.Extension!="" && treeItem.Extension!=null && App.imagesExtensions.ContainsKey(treeItem.Extension))
            {
                return "/SilverlightBI;component/Images/" + App.imagesExtensions[treeItem.Extension] + ".png";
            }

            switch (treeItem.Type)
            {
                // Plain folders always get the closed icon here, whether expanded or not;
                // linked-report folders get the bookmark icon.
                case ReportTreeItemType.Folder:
                    if (!treeItem.IsLinkedReport)
                    {
                        return folder_closed;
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

                default:
                    return document;
            }
        }

        /// <summary>
        /// One-way converter; converting back throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
