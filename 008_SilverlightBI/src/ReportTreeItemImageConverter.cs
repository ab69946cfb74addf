/*
 * Maps a report tree item to the resource path of its icon, trying rules in a fixed order and
 * returning on the first one that applies. Roots are decided by storage type, then come an
 * explicit ImageUri, a folder-name lookup in App.imagesFolders and a data connection extension
 * lookup in App.imagesExtensions, and last a switch on item type. The static fields hold the
 * fallback resource paths, some in the SilverlightBI assembly and some in SilverlightRSC.
 */
using System;
using System.Windows.Data;
using Telerik.Windows;
using SilverlightBI.Library;
using System.Text.RegularExpressions;
using TeltaTia;

namespace SilverlightBI
{
    public class ReportTreeItemImageConverter : IValueConverter
    {
        static String folder_closed = @"/SilverlightBI;component/Images/folderclosed.png";
        static String folder_open = @"/SilverlightBI;component/Images/folderopened.png";
        static String folder_bookmark = @"/SilverlightBI;component/Images/folderbookmark.png";
        static String document = @"/SilverlightBI;component/Images/document.png";
        static String dashboard = @"/SilverlightBI;component/Images/dashboard.png";
        static String image = @"/SilverlightBI;component/Images/image.png";
        static String rsreport = @"/SilverlightBI;component/Images/rsr.png";
        static String ssrsreport = @"/SilverlightBI;component/Images/reportrs.png";
        static string linkedreport = @"/SilverlightRSC;component/Images/reportlinked.png";
        static String asreport = @"/SilverlightBI;component/Images/asreport.png";
        static String datasource = @"/SilverlightBI;component/Images/datasource.png";
        static String sqlserver = @"/SilverlightBI;component/Images/database.png";
        static String ssrsserver = @"/SilverlightRSC;component/Images/reportserver.png";
        static String schemas = @"/SilverlightRSC;component/Images/schemas.png";
        static String properties = @"/SilverlightRSC;component/Images/properties.png";
        static String property = @"/SilverlightRSC;component/Images/property.png";
        static String cubes = @"/SilverlightRSC;component/Images/cube.png";
        static String cube = @"/SilverlightRSC;component/Images/cube.png";

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var item = value as ReportTreeItem;
            // Null values, and values that are not items, show a closed folder.
            if (item == null)
                return folder_closed;

            if (item.IsRoot)
            {
                if (item.StorageType == ReportTreeStorageType.Server)
                    return ssrsserver;
                if (item.StorageType == ReportTreeStorageType.SharePoint)
                    return sqlserver;
                // A root with any other storage type gets an empty path.
                return string.Empty;
            }
            if(item.ImageUri.IsNotNullNorEmpty())
                return item.ImageUri;
            if (item.Type == ReportTreeItemType.Folder && !string.IsNullOrWhiteSpace(item.Path))
            {
                // The first group is greedy, so itemname is the text after the last slash, and a
                // path with no slash does not match. For example, "/Sales/Monthly Reports" gives
                // "Monthly Reports", which is looked up as "monthlyreports".
                Regex fullNameRegex = new Regex(@"([\s\S]*)/(?<itemname>[\s\S]+)");
                var match = fullNameRegex.Match(item.Path);
                if (match.Success && match.Groups["itemname"] != null && match.Groups["itemname"].Value != null)
                {
                    string try_pbiclient_fsx = match.Groups["itemname"].Value.Replace(" ", "").ToLower();
                    if (App.imagesFolders.ContainsKey(try_pbiclient_fsx))
                        return @"/SilverlightBI;component/Images/" + App.imagesFolders[try_pbiclient_fsx] + ".png";
                }
            }
            if (item.Type == ReportTreeItemType.DataConnection)
            {
                // This is reached only if no folder rule returned. An extension with no mapping
                // falls through to the type switch, which gives the generic data source image.
                if (!String.IsNullOrEmpty(item.Extension) && App.imagesExtensions.ContainsKey(item.Extension))
                    return @"/SilverlightBI;component/Images/" + App.imagesExtensions[item.Extension] + ".png";
            }
            
            

            switch (item.Type)
            {
                case ReportTreeItemType.Folder:
                    if (item.IsLinkedReport)
                        return folder_bookmark;
                    // The parameter tells which folder state is wanted. "ExpandedImageSrc" in any
                    // letter case gives the open folder, and any other value or no parameter gives
                    // the closed one. Linked report folders keep the bookmark icon in both states.
                    string imageKind = parameter as string;
                    if (imageKind == null)
                        return folder_closed;
                    if (string.Equals(imageKind, "ExpandedImageSrc", StringComparison.OrdinalIgnoreCase))
                        return folder_open;
                    return folder_closed;
                case ReportTreeItemType.ASOrSPRSReport: return asreport;
                case ReportTreeItemType.Dashboard: return dashboard;
                case ReportTreeItemType.RsReport: return rsreport;
                case ReportTreeItemType.SsReport: return ssrsreport;
                case ReportTreeItemType.RsLinkedReport: return linkedreport;
                case ReportTreeItemType.AsDataSource: return datasource;
                case ReportTreeItemType.DataConnection: return datasource;
                case ReportTreeItemType.Image: return image;
                case ReportTreeItemType.AsDimensionSchema: return schemas;
                case ReportTreeItemType.AsCubeProperties: return properties;
                case ReportTreeItemType.AsCubePropertyInfo: return property;
                case ReportTreeItemType.AsMeasureGroup: return cube;
                case ReportTreeItemType.AsMeasure: return cube;
                    
                // Types not listed above fall back to the generic document image.
                default:
                    if (item.ImageUri.IsNotNullNorEmpty())
                        return item.ImageUri;
                    return document;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
