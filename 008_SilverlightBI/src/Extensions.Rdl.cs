/*
 * Fills a ReportDefinitionBuilder from DesignerOptions and returns what its Build writes.
 * GenerateReportRDL first sets the page, logo, border and text-style settings, then adds one
 * column per column option and one parameter per parameter entry, each in the order its collection
 * enumerates. The helpers below only translate single values for it: QueryField picks a parameter
 * query's field expression, ParameterType maps .NET type names, ColorOf chooses between a colour
 * expression and a fixed colour, and Style bundles four font settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace SilverlightBI
{
    public static partial class Extensions
    {
        /// <summary>
        /// The report definition (RDL) of a report designer's options (ReportDefinitionBuilder): its query on its
        /// data source, its columns (an MDX query's levels by their captions, its measures by their values; a SQL
        /// query's columns as they are named), parameters, layout, fonts and colours. Null when no column is
        /// shown. Report servers from 2008 on take the 2005 definition it writes, so one schema serves every
        /// ssrsVersion.
        /// </summary>
        public static string GenerateReportRDL(int ssrsVersion, DesignerOptions options)
        {
            // Whether the query is MDX decides below how each column's DataField and each
            // parameter's query fields are written.
            bool isMdx = !options.IsSql;
            // LogoUrl is only set when the logo source is exactly "External"; any other source
            // leaves it null.
            var builder = new ReportDefinitionBuilder
            {
                ReportName = options.ReportName,
                ReportDescription = options.ReportDescription,
                ReportID = options.ReportID,
                IsMdx = isMdx,
                DataSourceReference = options.DataSource,
                CommandText = options.ReportCommandText,
                PageWidth = options.ReportInteractiveWidth,
                PageHeight = options.ReportInteractiveHeight,
                LeftMargin = options.ReportLeftMargin,
                TopMargin = options.ReportTopMargin,
                RightMargin = options.ReportRightMargin,
                BottomMargin = options.ReportBottomMargin,
                Footer = options.ReportFooter,
                LogoUrl = options.ReportLogoSource == "External" ? options.ReportLogo : null,
                LogoWidth = options.ReportLogoWidth,
                LogoHeight = options.ReportLogoHeight,
                BorderStyle = options.ReportBorderStyle,
                BorderColor = ColorOf(options.ReportBorderColorExpr, options.ReportBorderColor),
                BorderWidth = options.ReportBorderWidth,
                Title = Style(options.ReportTitleFont, options.ReportTitleFontSize, options.ReportTitleFontWeight, options.ReportTitleFontStyle),
                SubTitle = Style(options.ReportSubTitleFont, options.ReportSubTitleFontSize, options.ReportSubTitleFontWeight, options.ReportSubTitleFontStyle),
                HeaderStyle = Style(options.ReportHeaderFont, options.ReportHeaderFontSize, options.ReportHeaderFontWeight, options.ReportHeaderFontStyle),
                GroupStyle = Style(options.ReportGroupFont, options.ReportGroupFontSize, options.ReportGroupFontWeight, options.ReportGroupFontStyle),
                DetailsStyle = Style(options.ReportDetailsFont, options.ReportDetailsFontSize, options.ReportDetailsFontWeight, options.ReportDetailsFontStyle),
                FooterStyle = Style(options.ReportFooterFont, options.ReportFooterFontSize, options.ReportFooterFontWeight, options.ReportFooterFontStyle)
            };
            // Missing header and data type fall back to the column name and "System.String".
            foreach (var c in options.ColumnsOptions)
            {
                // Output of the format lookup; a null Format is looked up as "", and an unknown
                // key leaves the column's Format null.
                string format;
                // For an MDX measure named "[Measures].[Sales]" the field is
                // "[Measures].[Sales].VALUE", for any other MDX column "[Date].[Year]" becomes
                // "[Date].[Year].[MEMBER_CAPTION]"; "Average" totals are renamed "Avg", other
                // totals pass unchanged.
                builder.Columns.Add(new ReportDefinitionBuilder.Column
                {
                    Name = c.Name,
                    Header = string.IsNullOrEmpty(c.Header) ? c.Name : c.Header,
                    DataField = !isMdx ? c.Name : c.ObjectType == "Measure" ? c.Name + ".VALUE" : c.Name + ".[MEMBER_CAPTION]",
                    DataType = string.IsNullOrEmpty(c.DataType) ? "System.String" : c.DataType,
                    Hidden = c.Hide,
                    GroupBy = c.GroupBy,
                    SortBy = c.SortBy,
                    Width = c.Width,
                    Format = ColumnGrid.Formats.TryGetValue(c.Format ?? "", out format) ? format : null,
                    Align = c.Align,
                    GroupTotals = c.GroupTotals == "Average" ? "Avg" : c.GroupTotals,
                    HeaderColor = ColorOf(c.HeaderColorExpr, c.HeaderColor),
                    HeaderBackgroundColor = ColorOf(c.HeaderBackgroundColorExpr, c.HeaderBackgroundColor),
                    DetailsColor = ColorOf(c.DetailsColorExpr, c.DetailsColor),
                    DetailsBackgroundColor = ColorOf(c.DetailsBackgroundColorExpr, c.DetailsBackgroundColor),
                    FooterColor = ColorOf(c.FooterColorExpr, c.FooterColor),
                    FooterBackgroundColor = ColorOf(c.FooterBackgroundColorExpr, c.FooterBackgroundColor)
                });
            }
            // Parameters is enumerated through its Values, so parameters follow that collection's
            // enumeration order.
            foreach (var p in options.Parameters.Values)
            {
                // "System.Int32" is cut after its 7-character prefix to "Int32" and mapped to
                // "Integer"; a type without that prefix is kept as written. A default of "a||b"
                // gives ["a", "b"], a null default an empty list, and any visibility other than
                // "Visible" hides the parameter.
                var parameter = new ReportDefinitionBuilder.Parameter
                {
                    Name = p.Name,
                    Prompt = p.Prompt,
                    DataType = p.DataType.StartsWith("System.") ? ParameterType(p.DataType.Substring(7)) : p.DataType,
                    MultiValue = p.AllowMultiple,
                    AllowBlank = p.AllowBlank,
                    Nullable = p.AllowNull,
                    Hidden = p.Visibility != "Visible",
                    DefaultValues = (p.DefaultValue ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList()
                };
                // Option 1 copies a fixed list of valid values, option 2 takes them from a query;
                // any other option sets neither.
                if (p.ValueOption == 1)
                    parameter.ValidValues = p.Values.ToList();
                else if (p.ValueOption == 2)
                {
                    parameter.ValuesQuery = p.ParamTSQL;
                    parameter.ValueField = QueryField(p, p.ValueColumn);
                    // Without a label column the label comes from the value column, so value and
                    // label show the same field.
                    parameter.LabelField = QueryField(p, string.IsNullOrEmpty(p.LabelColumn) ? p.ValueColumn : p.LabelColumn);
                }
                builder.Parameters.Add(parameter);
            }
            // Build runs only after every column and parameter has been added.
            return builder.Build();
        }

        /// <summary>The field of a parameter's values query: an MDX measure by its unique name's value, else the column.</summary>
        static string QueryField(ParameterInfo p, string column)
        {
            string uniqueName, type;
            // Both the unique-name and the type lookup must hit; if either misses, the column name
            // itself is the field.
            if (p.ValueUNames.TryGetValue(column, out uniqueName) && p.ValueType.TryGetValue(column, out type))
                return type == "Measure" ? uniqueName + ".VALUE" : uniqueName + ".[MEMBER_CAPTION]";
            return column;
        }

        /// <summary>A report parameter's type from a .NET type name (Int32: Integer, Decimal: Float, ...).</summary>
        static string ParameterType(string clrType)
        {
            // Any name not listed, such as "String" or "Guid", becomes "String".
            switch (clrType)
            {
                case "Boolean": return "Boolean";
                case "DateTime": return "DateTime";
                case "Int16": case "Int32": case "Int64": case "Byte": return "Integer";
                case "Single": case "Double": case "Decimal": return "Float";
                default: return "String";
            }
        }

        static string ColorOf(string expression, Color color)
        {
            // A non-empty expression wins over the fixed colour; otherwise the colour's hex code
            // is used.
            return string.IsNullOrEmpty(expression) ? color.GetColorHexCode() : expression;
        }

        static ReportDefinitionBuilder.TextStyle Style(string font, int size, string weight, string style)
        {
            return new ReportDefinitionBuilder.TextStyle { FontFamily = font, FontSize = size, FontWeight = weight, FontStyle = style };
        }
    }
}
