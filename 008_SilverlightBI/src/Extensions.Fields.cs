/*
 * Holds shared static fields of the partial Extensions class for other parts of it to use. These
 * are a '/' separator array, a cache of XML documents keyed by integer that starts null, margins
 * for tree items and their text, and the list of SQL type names treated as known SSRS types.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;
using Telerik.Windows.Controls;
using System.Windows.Resources;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.XPath;
using SilverlightBI.Library;

namespace SilverlightBI
{
    /// <summary>
    /// This class holds extension methods 
    /// </summary>
    public static partial class Extensions
    {
        /// <summary>
        /// The array holds a single '/' character, for splitting path-like strings.
        /// </summary>
        private static char[] charSplitter = new char[] { '/' };

        /// <summary>
        /// The cache starts null, and its documents are keyed by integer.
        /// </summary>
        private static Dictionary<int, XDocument> _TemplatesXML = null;

        // Margins for tree nodes
        internal static Thickness treeItemMargin = new Thickness(0, -1, 0, -1);
        /// <summary>
        /// The text margin indents text by 3 on the left only, while the item margin above overlaps
        /// neighbouring items by one unit at the top and bottom.
        /// </summary>
        internal static Thickness treeTextMargin = new Thickness(3, 0, 0, 0);

        // List of known SSRS's CLR types
        internal static List<string> SsrsClrType = new List<string>()
        {
            "int",
            "smallint",
            "bigint",
            "binary",
            "bit",
            "char",
            "date",
            "datetime",
            "datetime2",
            "decimal",
            "float",
            "image",
            "money",
            "nchar",
            "ntext",
            "numeric",
            "nvarchar",
            "real",
            "smalldatetime",
            "smallmoney",
            "sysname",
            "text",
            "time",
            "timestamp",
            "tinyint",
            "uniqueidentifier",
            "varbinary",
            "varchar",
            "xml"
        };

    }
}
