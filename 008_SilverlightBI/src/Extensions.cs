/*
 * Static helpers for a Silverlight reporting client: color-to-hex conversion, HTTP headers on WCF
 * calls, add-or-update and remove-if-present for lists and dictionaries, cleanup of report names,
 * endpoint rewriting, data bindings, lenient parsing, short error messages, cached template XML
 * read from embedded resources, tree-view headers, renaming of tablix members in report XML, and
 * mapping of SQL type names. The AddHttpHeader overloads must run before the service call they are
 * meant to affect, because they leave an operation context current on the calling thread.
 * TemplatesXML is built once and reused on later reads, and Adjust reads the application's
 * configured services endpoint on each call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Linq;
using System.Xml.XPath;

using SilverlightBI.Library;

namespace SilverlightBI
{
    public static partial class Extensions
    {
        public static string GetColorHexCode(this Color c)
        {
            // Alpha is dropped and each channel is written as two uppercase hex digits, so R=255,
            // G=8, B=0 gives "#FF0800".
            return string.Format("#{0}{1}{2}",
                c.R.ToString("X2"), c.G.ToString("X2"), c.B.ToString("X2"));

        }

        /// <summary>
        /// Adds an HTTP Header to an outgoing request on the client
        /// </summary>
        /// <param name="InnerChannel"></param>
        /// <param name="HeaderName"></param>
        /// <param name="HeaderValue"></param>
        public static void AddHttpHeader(this IClientChannel InnerChannel,
                                         string HeaderName,
                                         string HeaderValue)
        {
            // The header is only attached while this scope is current. The scope is left current
            // so that a later call made on the channel carries it.
            OperationContextScope scope = new OperationContextScope(InnerChannel);
            {
                // The header travels as an HTTP request property on the outgoing message rather
                // than as a SOAP header.
                var httpRequestProperty = new HttpRequestMessageProperty();
                httpRequestProperty.Headers[HeaderName] = HeaderValue;

                OperationContext.Current.OutgoingMessageProperties.Add(
                    HttpRequestMessageProperty.Name,
                    httpRequestProperty);
            }
        }

        //
        // Summary:
        // Adds a key/value pair to the System.Collections.Generic.Dictionary<TKey,TValue>. A value is Updated if already exists
        //
        // Parameters:
        // key: The key of the element to add
        // value: The value of the element to add. The value can be null for reference types
        //
        // Exceptions:
        // System.ArgumentNullException: key is null.
        public static void AddSafe<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key, TValue value)
        {
            // Upsert: a new key is added, and an existing key has its value overwritten instead of
            // throwing.
            if (!d.ContainsKey(key))
                d.Add(key, value);
            else
                d[key] = value;
        }



        //
        // Summary:
        // Adds a key to the List unless it already exists
        //
        // Parameters:
        // key: The key of the element to add
        // 
        public static void AddSafe<TKey>(this List<TKey> d, TKey key)
        {
            // Contains is a linear scan, so each call costs O(n) and the list keeps at most one
            // copy of each value added through here.
            if (!d.Contains(key))
                d.Add(key);
        }

        //
        // Summary:
        // Remove invalid symbols from report name
        // SSRS is very picky about the names.
        //
        // Parameters:
        // 
        public static string CheckName(this string reportName)
        {
            // Each listed symbol becomes a space, and only the ends are trimmed, so "Sales/Q1.rdl"
            // becomes "Sales Q1 rdl" and interior runs of spaces stay.
            return reportName.
            Replace("?", " ").
            Replace(";", " ").
            Replace("@", " ").
            Replace("'", " ").
            Replace("=", " ").
            Replace("+", " ").
            Replace("$", " ").
            Replace(",", " ").
            Replace("/", " ").
            Replace("\\", " ").
            Replace("*", " ").
            Replace(">", " ").
            Replace("<", " ").
            Replace("|", " ").
            Replace(".", " ").
            Replace("\"", " ").
            Replace(":", " ").
            Replace("=", " ").Trim();
        }

        /// <summary>
        /// Adds an HTTP Header to an outgoing request on the client
        /// </summary>
        /// <param name="Client"></param>
        /// <param name="HeaderName"></param>
        /// <param name="HeaderValue"></param>
        public static void AddHttpHeader(this SilverlightSSRS.ReportService.ReportingService2005SoapClient Client,
                                         string HeaderName,
                                         string HeaderValue)
        {
            // Same as the IClientChannel overload, applied to this client's inner channel, so the
            // next call made through this client on the same thread carries the header.
            OperationContextScope scope = new OperationContextScope(Client.InnerChannel);
            {
                var httpRequestProperty = new HttpRequestMessageProperty();
                httpRequestProperty.Headers[HeaderName] = HeaderValue;

                OperationContext.Current.OutgoingMessageProperties.Add(
                    HttpRequestMessageProperty.Name,
                    httpRequestProperty);
            }
        }

        /// <summary>
        /// Adds an HTTP Header to an outgoing request on the client
        /// </summary>
        /// <param name="Client"></param>
        /// <param name="HeaderName"></param>
        /// <param name="HeaderValue"></param>
        public static void AddHttpHeader(this SilverlightSSRS.ReportExecutionService.ReportExecutionServiceSoapClient Client,
                                         string HeaderName,
                                         string HeaderValue)
        {
            // Same pattern for the execution service client: the scope is left current so that the
            // following call through this client sends the header.
            OperationContextScope scope = new OperationContextScope(Client.InnerChannel);
            {
                var httpRequestProperty = new HttpRequestMessageProperty();
                httpRequestProperty.Headers[HeaderName] = HeaderValue;

                OperationContext.Current.OutgoingMessageProperties.Add(
                    HttpRequestMessageProperty.Name,
                    httpRequestProperty);
            }
        }

        /// <summary>
        /// Override endpoint URL to work on Azure.
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static System.ServiceModel.EndpointAddress Adjust(this System.ServiceModel.EndpointAddress target)
        {
            // When no services endpoint is configured, the address is returned unchanged.
            if (App.TheApp.ServicesEndpoint != "")
            {
                // Only the last path segment is kept and joined directly to the configured prefix
                // with no separator, so a target path ending in "Report.svc" becomes prefix +
                // "Report.svc"; the prefix must already end with the path separator.
                var tmp = target.Uri.AbsolutePath.Split(charSplitter, StringSplitOptions.RemoveEmptyEntries);
                if (tmp.Length > 0)
                {
                    return new System.ServiceModel.EndpointAddress(App.TheApp.ServicesEndpoint + tmp[tmp.Length - 1]);
                }
                // If splitting leaves no segments, the original address is kept.
                return target;
            }
            else
            {
                return target;
            }
        }

        public static BindingExpressionBase SetBinding(this FrameworkElement target, DependencyProperty dp, object source, string path)
        {
            // This overload is always TwoWay, so edits made in the control are written back to the
            // source property named by path.
            var binding = new System.Windows.Data.Binding(path);
            binding.Source = source;
            binding.Mode = BindingMode.TwoWay;
            return BindingOperations.SetBinding(target, dp, binding);
        }

        public static BindingExpressionBase SetBinding(this FrameworkElement target, DependencyProperty dp, object source, string path, IValueConverter converter)
        {
            // Unlike the overload above, Mode is left at its default here, and values pass through
            // the converter.
            var binding = new System.Windows.Data.Binding(path);
            binding.Source = source;
            binding.Converter = converter;
            return BindingOperations.SetBinding(target, dp, binding);
        }

        /// <summary>
        /// Convert string to int
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int ToInt(this string str)
        {
            int tmp;
            // Any failure to parse gives 0: null, "4.2" or a value beyond Int32 range all return
            // 0, the same result as the input "0".
            if (int.TryParse(str, out tmp)) return tmp;
            return 0;
        }

        public static string ToFormattedString(this Exception source)
        {
            if (source == null)
                return "Unknown Error";

            string strMessage = string.Empty;
            // Only one level of inner exception is consulted, and an inner exception whose message
            // is blank falls back to the outer message.
            if ((source.InnerException == null) || string.IsNullOrWhiteSpace(source.InnerException.Message))
            {
                strMessage = source.Message;
            }
            else
            {
                strMessage = source.InnerException.Message;
            }
            // The SOAP exception prefix is removed and only the first line is kept, so stack
            // traces and later lines are dropped.
            string[] spLines = strMessage.Replace("System.Web.Services.Protocols.SoapException:", "").Split('\n');
            strMessage = spLines[0].Trim();

            // Text from "--->" onward is cut off only when the marker is past position 0; for
            // example, " Item not found ---> inner" becomes "Item not found".
            if (strMessage.IndexOf("--->") > 0)
                strMessage = strMessage.Substring(0, strMessage.IndexOf("--->")).Trim();

            // The prefix comes from TalteVo.Translate called with "rsError" and "Error", giving a
            // result such as "Error: Item not found".
            return string.Format("{0}: {1}", TalteVo.Translate("rsError", "Error"), strMessage);
        }


        public static void RemoveSafe<TKey>(this List<TKey> d, TKey key)
        {
            // List.Remove deletes only the first matching element, so any duplicates stay in the
            // list.
            if (d.Contains(key))
                d.Remove(key);
        }

        public static void RemoveSafe<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key)
        {
            if (d.ContainsKey(key))
                d.Remove(key);
        }

        public static Dictionary<int, XDocument> TemplatesXML
        {
            get
            {
                // Built lazily on first read and cached afterwards, even if no resource was found
                // and the dictionary is empty.
                if (_TemplatesXML == null)
                {
                    _TemplatesXML = new Dictionary<int, XDocument>();
                    var execAssm = System.Reflection.Assembly.GetExecutingAssembly();

                    // Keys are the numbers 1, 2, 7 and 8 taken from the resource names; a missing
                    // resource is skipped, so the dictionary may hold fewer than four entries.
                    var templateStream = execAssm.GetManifestResourceStream("SilverlightBI.Templates.m1.xml");
                    if (templateStream != null)
                        _TemplatesXML.AddSafe(1, XDocument.Load(templateStream));

                    templateStream = execAssm.GetManifestResourceStream("SilverlightBI.Templates.m2.xml");
                    if (templateStream != null)
                        _TemplatesXML.AddSafe(2, XDocument.Load(templateStream));

                    templateStream = execAssm.GetManifestResourceStream("SilverlightBI.Templates.m7.xml");
                    if (templateStream != null)
                        _TemplatesXML.AddSafe(7, XDocument.Load(templateStream));
                    templateStream = execAssm.GetManifestResourceStream("SilverlightBI.Templates.m8.xml");
                    if (templateStream != null)
                        _TemplatesXML.AddSafe(8, XDocument.Load(templateStream));
                }
                return _TemplatesXML;
            }
        }

        // this provides data needed to make a header for a treeview item
        internal static FrameworkElement CreateTreeItemHeader(string displayName, string image)
        {
            // The header is a horizontal panel with an icon followed by the display name, each
            // centered vertically.
            var stackPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Margin = treeItemMargin
            };

            // The image name may be given with or without ".png"; "folder" and "folder.png" both
            // resolve to "folder.png" inside the SilverlightRSC assembly's Images folder.
            var bi = new Image()
            {
                Source = new BitmapImage(new Uri(@"/SilverlightRSC;component/Images/" + image.Replace(".png", "") + ".png", UriKind.Relative)),
                Stretch = Stretch.None,
                VerticalAlignment = VerticalAlignment.Center
            };
            stackPanel.Children.Add(bi);

            var tb = new TextBlock
            {
                Text = displayName,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = treeTextMargin
            };
            stackPanel.Children.Add(tb);

            return stackPanel;
        }

        // returns true if there is at least one child with a same header as display name and the same type

        internal static bool CheckForExistingNode(TreeViewItem parent, string displayName, ReportTreeItemType type)
        {
            try
            {
                // A missing parent or name counts as "exists", so a caller that skips existing
                // nodes adds nothing in those cases.
                if (parent == null || string.IsNullOrEmpty(displayName))
                    return true;

                // The foreach casts every child to TreeViewItem; a child of another type throws,
                // the catch absorbs it, and the method then returns false.
                foreach (TreeViewItem item in parent.Items)
                {
                    // A match needs a TreeItem header with both the same display name and the same
                    // type; the name comparison is ordinal and case-sensitive.
                    TreeItem treeItem = item.Header as TreeItem;
                    if (item != null && treeItem != null && treeItem != null)
                        if (treeItem.DisplayName == displayName && treeItem.TypeID == type)
                            return true;
                }
            }
            catch { }
            // Reached when no child matches or when an exception was swallowed.
            return false;
        }

        // this method adds unique number to names of all nodes in the table - to satisfy SSRS requirement for unique names


        internal static void CheckNodeNames(XElement node, System.Xml.XmlNamespaceManager manager, int i)
        {
            try
            {
                if (node == null)
                    return;

                // The manager must map the "ns" prefix to the report definition namespace and "rd"
                // to the designer namespace, or the lookups find nothing or throw.
                if (node.XPathSelectElement("ns:TablixHeader/ns:CellContents/ns:Textbox", manager) != null &&
                    node.XPathSelectElement("ns:TablixHeader/ns:CellContents/ns:Textbox", manager).Attribute("Name") != null)
                {
                    // The suffix is appended as text, so with i=3 the name "Textbox1" becomes
                    // "Textbox13".
                    node.XPathSelectElement("ns:TablixHeader/ns:CellContents/ns:Textbox", manager).Attribute("Name").Value += i;

                    // rd:DefaultName is set to the already-suffixed textbox name so that the two
                    // stay equal.
                    if (node.XPathSelectElement("ns:TablixHeader/ns:CellContents/ns:Textbox/rd:DefaultName", manager) != null)
                        node.XPathSelectElement("ns:TablixHeader/ns:CellContents/ns:Textbox/rd:DefaultName", manager).Value = node.XPathSelectElement("ns:TablixHeader/ns:CellContents/ns:Textbox", manager).Attribute("Name").Value;
                }

                var gn = node.XPathSelectElement("ns:Group", manager);
                // The group name receives the same suffix as the textbox.
                if (gn != null && gn.Attribute("Name") != null)
                    gn.Attribute("Name").Value += i;

                var nn = node.XPathSelectElements("ns:TablixMembers/ns:TablixMember", manager);
                // Recursion visits nested TablixMember elements depth-first with the same i, so a
                // whole header hierarchy shares one suffix.
                foreach (var n in nn)
                {
                    CheckNodeNames(n, manager, i);
                }
            }
            catch { }
        }


        #region convert SQL datatype to a GCL data type

        private const string appNumericTypes = "bigint,int,float,money,real,smallint,tinyint,numeric,decimal,int64,int32,";
        private const string appIntTypes = "bigint,int,smallint,tinyint,int32,int64";
        private const string appFloatTypes = "float,money,real,numeric,decimal,";
        private const string appDateTypes = "datetime,smalldatetime,time,date,datetime2,";

        internal static string GetDataType(string v_sSqlType)
        {
            // Null input throws here; the "system." prefix is removed, so "System.Int32" becomes
            // "int32".
            v_sSqlType = v_sSqlType.ToLower().Replace("system.", "");
            // Bit is tested first, then the integer, float and date lists in that order, and
            // anything unmatched becomes "String".
            if (v_sSqlType == "bit")
                return "Boolean";
            else if (appIntTypes.IndexOf(v_sSqlType) != -1)
                return "Integer";
            else if (appFloatTypes.IndexOf(v_sSqlType) != -1)
                return "Float";
            else if (appDateTypes.IndexOf(v_sSqlType) != -1)
                return "DateTime";
            else
                return "String";
        }
        #endregion

        internal static string GetColumnType(string strSQLType)
        {
            // Null or whitespace input becomes "System.String".
            if (string.IsNullOrWhiteSpace(strSQLType)) return "System.String";
            // A name that already starts with "System." (case-sensitive) is returned as given, so
            // "System.Guid" passes through unchanged.
            if (strSQLType.StartsWith("System.")) return strSQLType;
            // Comparison is case-insensitive, so "NVARCHAR" maps to "System.String" and "TinyInt"
            // to "System.Byte".
            switch (strSQLType.ToLower())
            {
                case "int": return "System.Int32";
                case "smallint": return "System.Int16";
                case "bigint": return "System.Int64";
                case "binary": return "System.Byte[]";
                case "bit": return "System.Boolean";
                case "char": return "System.String";
                case "date": return "System.DateTime";
                case "datetime": return "System.DateTime";
                case "datetime2": return "System.DateTime";
                case "decimal": return "System.Decimal";
                case "float": return "System.Double";
                case "image": return "System.Byte[]";
                case "money": return "System.Decimal";
                case "nchar": return "System.String";
                case "ntext": return "System.String";
                case "numeric": return "System.Decimal";
                case "nvarchar": return "System.String";
                case "real": return "System.Double";
                case "smalldatetime": return "System.DateTime";
                case "smallmoney": return "System.Decimal";
                case "sysname": return "System.String";
                case "text": return "System.String";
                case "time": return "System.DateTime";
                case "timestamp": return "System.String";
                case "tinyint": return "System.Byte";
                case "uniqueidentifier": return "System.String";
                case "varbinary": return "System.Byte[]";
                case "varchar": return "System.String";
                case "xml": return "System.String";
                // Any type not listed, such as "geography", falls back to "System.String".
                default: return "System.String";
            }
        }
    }
}
