/*
 * Builds an RDL document as a string from public fields the caller sets beforehand. Build clears
 * the name registry and gives every column a unique field name. It stacks the logo, title and
 * description down the body, places the table beneath them, and wraps it all with the data source,
 * data sets, report parameters, an optional page footer and page geometry. Data sets are the main
 * CommandText plus one per parameter that has its own ValuesQuery. Every element name goes through
 * UniqueName, which shares the names set for the whole Build call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SilverlightBI
{
    /// <summary>
    /// The report definition (RDL) that the report designers upload to the report server: a shared data source,
    /// the data set of the designer's query (its fields, its parameters), the report parameters (free, a static
    /// list of values, or the values of a query of their own), and a table of the columns with their headers,
    /// formats, colours and fonts, grouped on the group-by columns with the columns' totals in the group and
    /// table footers, under a title and description and over a page footer. The RDL 2005 schema, which the
    /// report servers from 2008 on upgrade when a report is uploaded. Extensions.GenerateReportRDL fills it from
    /// a designer's options.
    /// </summary>
    public class ReportDefinitionBuilder
    {
        /// <summary>
        /// RDL elements go in Rdl. Rd holds the designer-only elements (TypeName, ReportID) and is
        /// declared with the prefix "rd" on the root.
        /// </summary>
        public static readonly XNamespace Rdl = "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";
        public static readonly XNamespace Rd = "http://schemas.microsoft.com/SQLServer/reporting/reportdesigner";

        /// <summary>
        /// Header, when set, wins over Name both for the field name and for the header text.
        /// DataField is the column name in the query result. GroupTotals is an aggregate function
        /// name put into totals expressions; null, empty or "None" means no total. Width is in
        /// inches.
        /// </summary>
        public class Column
        {
            public string Name, Header, DataField, DataType = "System.String", Format, Align, GroupTotals;
            public bool Hidden, GroupBy, SortBy;
            public double Width = 1;
            public string HeaderColor, HeaderBackgroundColor, DetailsColor, DetailsBackgroundColor, FooterColor, FooterBackgroundColor;
        }

        /// <summary>
        /// DataType takes RDL type names such as "String", unlike Column.DataType, which takes .NET
        /// names. When both ValuesQuery and ValidValues are set, ValuesQuery wins.
        /// </summary>
        public class Parameter
        {
            public string Name, Prompt, DataType = "String";
            public bool MultiValue, AllowBlank, Nullable, Hidden;
            public List<string> DefaultValues = new List<string>();
            /// <summary>A static list: value and label.</summary>
            public List<KeyValuePair<string, string>> ValidValues = new List<KeyValuePair<string, string>>();
            /// <summary>Values from a query of their own on the same data source: the query and its value and label fields.</summary>
            public string ValuesQuery, ValueField, LabelField;
        }

        public class TextStyle
        {
            public string FontFamily = "Arial", FontWeight = "Normal", FontStyle = "Normal";
            /// <summary>
            /// In points; Text appends "pt".
            /// </summary>
            public int FontSize = 9;
        }

        /// <summary>
        /// A null ReportID is written as an empty rd:ReportID.
        /// </summary>
        public string ReportName = "Report", ReportDescription, ReportID;
        public string DataSourceName = "DataSource", DataSourceReference, CommandText;
        /// <summary>An MDX query: its parameters are named without "@" (a SQL query's with).</summary>
        public bool IsMdx;
        public List<Column> Columns = new List<Column>();
        public List<Parameter> Parameters = new List<Parameter>();
        /// <summary>
        /// All sizes are in inches.
        /// </summary>
        public double PageWidth = 8.5, PageHeight = 11, LeftMargin = 1, TopMargin = 1, RightMargin = 1, BottomMargin = 1;
        /// <summary>
        /// Footer goes into the Value as given, not through Quote, so footer text starting with '='
        /// is read as an expression.
        /// </summary>
        public string Footer, LogoUrl;
        public double LogoWidth = 6.5, LogoHeight = 0.5;
        /// <summary>
        /// Borders apply only to table cells (Text called without a box). An empty BorderStyle
        /// drops all three border elements.
        /// </summary>
        public string BorderStyle = "Solid", BorderColor = "LightGrey";
        public int BorderWidth = 1;
        public TextStyle Title = new TextStyle { FontSize = 14, FontWeight = "Bold" }, SubTitle = new TextStyle { FontSize = 10 },
            HeaderStyle = new TextStyle { FontWeight = "Bold" }, GroupStyle = new TextStyle { FontWeight = "Bold" },
            DetailsStyle = new TextStyle { FontSize = 8 }, FooterStyle = new TextStyle { FontWeight = "Bold" };

        const string MainDataSet = "Main";
        /// <summary>
        /// The set is case-insensitive, so "Total" and "total" collide and the second becomes
        /// "total2".
        /// </summary>
        readonly HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Filled by each Build call. Field, Table and TotalsRow read it, so they only work inside
        /// Build.
        /// </summary>
        Dictionary<Column, string> fieldNames;

        /// <summary>The RDL, or null when the query returns no column to show.</summary>
        public string Build()
        {
            // Only the shown columns go into the table. Hidden columns still get fields in the
            // main data set below.
            var shown = Columns.Where(c => !c.Hidden).ToList();
            if (shown.Count == 0)
                return null;
            names.Clear();
            // ToDictionary keys by reference, so the same Column object listed twice throws an
            // ArgumentException.
            fieldNames = Columns.ToDictionary(c => c, c => UniqueName(c.Header ?? c.Name));
            // Example: with the defaults, 8.5 - 1 - 1 = 6.5 inches, which is the width of the
            // title and description boxes.
            double bodyWidth = PageWidth - LeftMargin - RightMargin;
            var body = new List<XElement>();
            double top = 0;
            if (!string.IsNullOrEmpty(LogoUrl))
            {
                body.Add(new XElement(Rdl + "Image", new XAttribute("Name", UniqueName("Logo")), new XElement(Rdl + "Source", "External"), new XElement(Rdl + "Value", LogoUrl),
                    new XElement(Rdl + "Sizing", "FitProportional"), Box(top, 0, LogoHeight, LogoWidth)));
                top += LogoHeight;
            }
            // The title is quoted, so a report name starting with '=' still prints as text.
            body.Add(Text("Title", Quote(ReportName), Title, null, null, null, Box(top, 0, 0.35, bodyWidth)));
            top += 0.35;
            if (!string.IsNullOrEmpty(ReportDescription))
            {
                body.Add(Text("Description", Quote(ReportDescription), SubTitle, null, null, null, Box(top, 0, 0.25, bodyWidth)));
                top += 0.25;
            }
            // Example: with no logo but with a description, top = 0.35 + 0.25 = 0.6, so the table
            // starts at 0.7 inches.
            body.Add(Table(shown, top + 0.1));
            // XElement skips null content, which is how each optional element (description,
            // parameters, page footer) drops out.
            var report = new XElement(Rdl + "Report", new XAttribute(XNamespace.Xmlns + "rd", Rd.NamespaceName),
                string.IsNullOrEmpty(ReportDescription) ? null : new XElement(Rdl + "Description", ReportDescription),
                new XElement(Rdl + "DataSources", new XElement(Rdl + "DataSource", new XAttribute("Name", DataSourceName), new XElement(Rdl + "DataSourceReference", DataSourceReference))),
                new XElement(Rdl + "DataSets", DataSet(MainDataSet, CommandText, Columns.Select(c => Tuple.Create(fieldNames[c], c.DataField, c.DataType)), true),
                    Parameters.Where(p => !string.IsNullOrEmpty(p.ValuesQuery)).Select(p => DataSet(ValuesDataSet(p), p.ValuesQuery,
                        new[] { Tuple.Create("Value", p.ValueField, "System.String"), Tuple.Create("Label", p.LabelField ?? p.ValueField, "System.String") }, false))),
                Parameters.Count == 0 ? null : new XElement(Rdl + "ReportParameters", Parameters.Select(ReportParameter)),
                new XElement(Rdl + "Body", new XElement(Rdl + "ReportItems", body), new XElement(Rdl + "Height", Inches(top + 1.5))),
                string.IsNullOrEmpty(Footer) ? null : new XElement(Rdl + "PageFooter", new XElement(Rdl + "Height", "0.3in"),
                    new XElement(Rdl + "PrintOnFirstPage", "true"), new XElement(Rdl + "PrintOnLastPage", "true"),
                    new XElement(Rdl + "ReportItems", Text("PageFooter", Footer, FooterStyle, null, null, "Center", Box(0.05, 0, 0.25, bodyWidth)))),
                new XElement(Rdl + "Width", Inches(Math.Max(bodyWidth, shown.Sum(c => c.Width)))),
                new XElement(Rdl + "PageWidth", Inches(PageWidth)), new XElement(Rdl + "PageHeight", Inches(PageHeight)),
                new XElement(Rdl + "InteractiveWidth", Inches(PageWidth)), new XElement(Rdl + "InteractiveHeight", Inches(PageHeight)),
                new XElement(Rdl + "LeftMargin", Inches(LeftMargin)), new XElement(Rdl + "TopMargin", Inches(TopMargin)),
                new XElement(Rdl + "RightMargin", Inches(RightMargin)), new XElement(Rdl + "BottomMargin", Inches(BottomMargin)),
                new XElement(Rdl + "Language", "=User!Language"),
                new XElement(Rd + "ReportID", ReportID ?? ""));
            // The declaration is prepended by hand because the XElement's string form carries
            // none.
            return new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + report;
        }

        #region Data

        static string ValuesDataSet(Parameter p)
        {
            // Example: a parameter named "Region" gets the data set "RegionValues".
            return p.Name + "Values";
        }

        XElement DataSet(string name, string commandText, IEnumerable<Tuple<string, string, string>> fields, bool withParameters)
        {
            // Only the main data set passes withParameters. A parameter is attached when "@" plus
            // its name appears anywhere in the query, case-insensitively, so "Year" also matches
            // "@YearEnd".
            var used = withParameters ? Parameters.Where(p => (commandText ?? "").IndexOf("@" + p.Name, StringComparison.OrdinalIgnoreCase) >= 0).ToList() : new List<Parameter>();
            return new XElement(Rdl + "DataSet", new XAttribute("Name", name),
                new XElement(Rdl + "Query", new XElement(Rdl + "DataSourceName", DataSourceName), new XElement(Rdl + "CommandText", commandText),
                    used.Count == 0 ? null : new XElement(Rdl + "QueryParameters", used.Select(p => new XElement(Rdl + "QueryParameter",
                        new XAttribute("Name", (IsMdx ? "" : "@") + p.Name), new XElement(Rdl + "Value", "=Parameters!" + p.Name + ".Value"))))),
                new XElement(Rdl + "Fields", fields.Select(f => new XElement(Rdl + "Field", new XAttribute("Name", f.Item1),
                    new XElement(Rdl + "DataField", f.Item2), new XElement(Rd + "TypeName", f.Item3)))));
        }

        XElement ReportParameter(Parameter p)
        {
            XElement validValues = null;
            // A query-backed list reads the fixed field names "Value" and "Label" that Build gives
            // the values data set.
            if (!string.IsNullOrEmpty(p.ValuesQuery))
                validValues = new XElement(Rdl + "ValidValues", new XElement(Rdl + "DataSetReference", new XElement(Rdl + "DataSetName", ValuesDataSet(p)),
                    new XElement(Rdl + "ValueField", "Value"), new XElement(Rdl + "LabelField", "Label")));
            else if (p.ValidValues.Count > 0)
                validValues = new XElement(Rdl + "ValidValues", new XElement(Rdl + "ParameterValues", p.ValidValues.Select(v => new XElement(Rdl + "ParameterValue",
                    new XElement(Rdl + "Value", v.Key), new XElement(Rdl + "Label", v.Value)))));
            return new XElement(Rdl + "ReportParameter", new XAttribute("Name", p.Name),
                new XElement(Rdl + "DataType", p.DataType),
                p.Nullable ? new XElement(Rdl + "Nullable", "true") : null,
                p.AllowBlank && p.DataType == "String" ? new XElement(Rdl + "AllowBlank", "true") : null,
                p.MultiValue ? new XElement(Rdl + "MultiValue", "true") : null,
                p.Hidden ? new XElement(Rdl + "Hidden", "true") : null,
                new XElement(Rdl + "Prompt", p.Prompt ?? p.Name),
                validValues,
                p.DefaultValues.Count == 0 ? null : new XElement(Rdl + "DefaultValue", new XElement(Rdl + "Values", p.DefaultValues.Select(v => new XElement(Rdl + "Value", v)))));
        }

        #endregion

        #region Layout

        XElement Table(List<Column> shown, double top)
        {
            var groups = shown.Where(c => c.GroupBy).ToList();
            // One flag covers all footers: if any shown column has a total, every group footer and
            // the table footer get a totals row.
            bool totals = shown.Any(c => !string.IsNullOrEmpty(c.GroupTotals) && c.GroupTotals != "None");
            return new XElement(Rdl + "Table", new XAttribute("Name", UniqueName("Table")),
                new XElement(Rdl + "DataSetName", MainDataSet),
                Box(top, 0, 0.75, shown.Sum(c => c.Width)),
                new XElement(Rdl + "TableColumns", shown.Select(c => new XElement(Rdl + "TableColumn", new XElement(Rdl + "Width", Inches(c.Width))))),
                new XElement(Rdl + "Header", Rows(Row(shown.Select(c => Text("Header", Quote(c.Header ?? c.Name), HeaderStyle, c.HeaderColor, c.HeaderBackgroundColor, null, null,
                    c.SortBy ? new XElement(Rdl + "UserSort", new XElement(Rdl + "SortExpression", Field(c))) : null)))),
                    new XElement(Rdl + "RepeatOnNewPage", "true")),
                groups.Count == 0 ? null : new XElement(Rdl + "TableGroups", groups.Select(g => new XElement(Rdl + "TableGroup",
                    new XElement(Rdl + "Grouping", new XAttribute("Name", UniqueName(fieldNames[g] + "Group")),
                        new XElement(Rdl + "GroupExpressions", new XElement(Rdl + "GroupExpression", Field(g)))),
                    new XElement(Rdl + "Sorting", new XElement(Rdl + "SortBy", new XElement(Rdl + "SortExpression", Field(g)), new XElement(Rdl + "Direction", "Ascending"))),
                    new XElement(Rdl + "Header", Rows(Row(shown.Select(c => c == g ? Text("Group", Field(c), GroupStyle, c.DetailsColor, c.DetailsBackgroundColor, c.Align, null, null, c.Format)
                        : Text("Group", "", GroupStyle, null, c.DetailsBackgroundColor, null, null)))), new XElement(Rdl + "RepeatOnNewPage", "true")),
                    totals ? new XElement(Rdl + "Footer", Rows(TotalsRow(shown))) : null))),
                new XElement(Rdl + "Details", Rows(Row(shown.Select(c => c.GroupBy ? Text("Details", "", DetailsStyle, null, c.DetailsBackgroundColor, null, null)
                    : Text("Details", Field(c), DetailsStyle, c.DetailsColor, c.DetailsBackgroundColor, c.Align, null, null, c.Format))))),
                totals ? new XElement(Rdl + "Footer", Rows(TotalsRow(shown))) : null);
        }

        XElement TotalsRow(List<Column> shown)
        {
            // Substring(1) drops the leading '='. Example: GroupTotals "Sum" on field Amount gives
            // "=Sum(Fields!Amount.Value)".
            return Row(shown.Select(c => string.IsNullOrEmpty(c.GroupTotals) || c.GroupTotals == "None"
                ? Text("Total", "", FooterStyle, null, c.FooterBackgroundColor, null, null)
                : Text("Total", "=" + c.GroupTotals + "(" + Field(c).Substring(1) + ")", FooterStyle, c.FooterColor, c.FooterBackgroundColor, c.Align, null, null, c.Format)));
        }

        static XElement Rows(XElement row)
        {
            return new XElement(Rdl + "TableRows", row);
        }

        static XElement Row(IEnumerable<XElement> cells)
        {
            // Every row has a fixed height of 0.25in; CanGrow in Text lets cells expand past it.
            return new XElement(Rdl + "TableRow", new XElement(Rdl + "Height", "0.25in"),
                new XElement(Rdl + "TableCells", cells.Select(t => new XElement(Rdl + "TableCell", new XElement(Rdl + "ReportItems", t)))));
        }

        string Field(Column c)
        {
            return "=Fields!" + fieldNames[c] + ".Value";
        }

        /// <summary>
        /// A null box marks a table cell, which gets the border style. A box marks a free-standing
        /// body item, which gets none. Repeated names become unique, for example "Header",
        /// "Header2".
        /// </summary>
        XElement Text(string name, string value, TextStyle style, string color, string background, string align, XElement[] box, XElement userSort = null, string format = null)
        {
            return new XElement(Rdl + "Textbox", new XAttribute("Name", UniqueName(name)),
                new XElement(Rdl + "Value", value), box,
                new XElement(Rdl + "CanGrow", "true"),
                userSort,
                new XElement(Rdl + "Style",
                    new XElement(Rdl + "FontFamily", style.FontFamily), new XElement(Rdl + "FontSize", style.FontSize + "pt"),
                    new XElement(Rdl + "FontWeight", style.FontWeight), new XElement(Rdl + "FontStyle", style.FontStyle),
                    string.IsNullOrEmpty(color) ? null : new XElement(Rdl + "Color", color),
                    string.IsNullOrEmpty(background) ? null : new XElement(Rdl + "BackgroundColor", background),
                    string.IsNullOrEmpty(align) || align == "General" ? null : new XElement(Rdl + "TextAlign", align),
                    string.IsNullOrEmpty(format) || format == "Default" ? null : new XElement(Rdl + "Format", format),
                    box != null || string.IsNullOrEmpty(BorderStyle) ? null : new XElement(Rdl + "BorderStyle", new XElement(Rdl + "Default", BorderStyle)),
                    box != null || string.IsNullOrEmpty(BorderStyle) ? null : new XElement(Rdl + "BorderColor", new XElement(Rdl + "Default", BorderColor)),
                    box != null || string.IsNullOrEmpty(BorderStyle) ? null : new XElement(Rdl + "BorderWidth", new XElement(Rdl + "Default", BorderWidth + "pt")),
                    new XElement(Rdl + "PaddingLeft", "2pt"), new XElement(Rdl + "PaddingRight", "2pt")));
        }

        static XElement[] Box(double top, double left, double height, double width)
        {
            // An array works as XElement content, which adds each of its elements in turn.
            return new[] { new XElement(Rdl + "Top", Inches(top)), new XElement(Rdl + "Left", Inches(left)), new XElement(Rdl + "Height", Inches(height)), new XElement(Rdl + "Width", Inches(width)) };
        }

        static string Inches(double value)
        {
            // The invariant culture keeps '.' as the decimal point in any locale. "0.###" gives
            // 6.5 as "6.5in" and 0.3333 as "0.333in".
            return value.ToString("0.###", CultureInfo.InvariantCulture) + "in";
        }

        /// <summary>A text as an expression's string constant.</summary>
        static string Quote(string text)
        {
            // Example: Sales "Q1" becomes ="Sales ""Q1""".
            return "=\"" + (text ?? "").Replace("\"", "\"\"") + "\"";
        }

        /// <summary>A name the report does not hold yet, made of letters, digits and '_' (as RDL names are).</summary>
        string UniqueName(string text)
        {
            // Examples: "Order Date" becomes "Order_Date", "2010 Sales" becomes "F2010_Sales", and
            // null or "!!" becomes "F". Non-ASCII letters also pass char.IsLetterOrDigit.
            var sb = new StringBuilder();
            foreach (char ch in text ?? "")
                sb.Append(char.IsLetterOrDigit(ch) ? ch : '_');
            string name = sb.ToString().Trim('_');
            if (name.Length == 0 || !char.IsLetter(name[0]))
                name = "F" + name;
            string unique = name;
            // The counter starts at 2, so a second "Order_Date" becomes "Order_Date2".
            for (int i = 2; !names.Add(unique); i++)
                unique = name + i;
            return unique;
        }

        #endregion
    }
}
