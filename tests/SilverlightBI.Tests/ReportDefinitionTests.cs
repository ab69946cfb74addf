/*
 * Checks that ReportDefinitionBuilder turns an MDX query, its columns and its parameters into RDL
 * XML. The expected output is a main data set holding the query and its query parameters, a data
 * set for each parameter's values, and a table grouped on the GroupBy column with totals in its
 * footer. The test parses the built string with XDocument and finds elements through the RDL
 * namespace the builder exposes. A second test checks that Build returns null when the only column
 * is hidden.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace SilverlightBI.Tests
{
    /// <summary>The report definition that the OLAP report designer uploads to the report server, from its MDX.</summary>
    public class ReportDefinitionTests
    {
        /// <summary>
        /// Taken from the builder, so the lookups match the namespace URI it writes.
        /// </summary>
        static readonly XNamespace Rdl = ReportDefinitionBuilder.Rdl;

        [Fact]
        public void TheMdxBecomesTheDataSetOfATableGroupedOnTheLevelWithTheMeasuresTotals()
        {
            // STRTOSET(@Region) uses the query parameter Region, which the builder must bind to
            // the report parameter of the same name.
            const string mdx = "SELECT {[Measures].[Sales Amount]} ON COLUMNS, NON EMPTY [Geography].[Region].MEMBERS ON ROWS FROM (SELECT STRTOSET(@Region) ON 0 FROM [Sales])";
            var builder = new ReportDefinitionBuilder
            {
                ReportName = "Sales by Region",
                IsMdx = true,
                DataSourceName = "Sales",
                DataSourceReference = "/Data Sources/Sales Cube",
                CommandText = mdx,
                Columns =
                {
                    new ReportDefinitionBuilder.Column { Name = "[Geography].[Region]", Header = "Geography-Region", DataField = "[Geography].[Region].[MEMBER_CAPTION]", GroupBy = true },
                    new ReportDefinitionBuilder.Column { Name = "[Measures].[Sales Amount]", Header = "Sales Amount", DataField = "[Measures].[Sales Amount].VALUE", DataType = "System.Decimal", Format = "#,0.00", GroupTotals = "Sum" }
                },
                Parameters =
                {
                    new ReportDefinitionBuilder.Parameter
                    {
                        // The default is a member unique name, matching what ValuesQuery yields:
                        // its calculated member returns each member's UNIQUENAME, read back
                        // through ValueField.
                        Name = "Region", Prompt = "Region", MultiValue = true, DefaultValues = { "[Geography].[Region].&[North]" },
                        ValuesQuery = "WITH MEMBER [Measures].[ParameterValue] AS [Geography].[Region].CURRENTMEMBER.UNIQUENAME SELECT {[Measures].[ParameterValue]} ON COLUMNS, [Geography].[Region].ALLMEMBERS ON ROWS FROM [Sales]",
                        ValueField = "[Measures].[ParameterValue].VALUE"
                    }
                }
            };

            // Build returns the definition as a string, and parsing it also checks that it is
            // well-formed XML.
            var rdl = XDocument.Parse(builder.Build());

            // First picks the main data set, so it must come before the parameter's values data
            // set.
            var main = rdl.Descendants(Rdl + "DataSet").First();
            Assert.Equal(mdx, (string)main.Descendants(Rdl + "CommandText").Single());
            Assert.Equal("/Data Sources/Sales Cube", (string)rdl.Descendants(Rdl + "DataSourceReference").Single());
            // Exactly one query parameter, named after @Region, whose value is an expression over
            // the report parameter.
            var queryParameter = main.Descendants(Rdl + "QueryParameter").Single();
            Assert.Equal("Region", (string)queryParameter.Attribute("Name"));
            Assert.Equal("=Parameters!Region.Value", (string)queryParameter.Element(Rdl + "Value"));
            // Field names come out as Geography_Region and Sales_Amount, which the
            // =Fields!...Value expressions below use, while each DataField is copied unchanged.
            Assert.Equal(new[] { "Geography_Region:[Geography].[Region].[MEMBER_CAPTION]", "Sales_Amount:[Measures].[Sales Amount].VALUE" },
                main.Descendants(Rdl + "Field").Select(f => (string)f.Attribute("Name") + ":" + (string)f.Element(Rdl + "DataField")));

            var parameter = rdl.Descendants(Rdl + "ReportParameter").Single();
            Assert.Equal("true", (string)parameter.Element(Rdl + "MultiValue"));
            // The valid values come from a data set named after the parameter plus "Values".
            Assert.Equal("RegionValues", (string)parameter.Descendants(Rdl + "DataSetName").Single());
            // The one default value is written as given.
            Assert.Equal("[Geography].[Region].&[North]", (string)parameter.Descendants(Rdl + "Value").Single());

            var table = rdl.Descendants(Rdl + "Table").Single();
            // Only the GroupBy column yields a group expression, over its field name.
            Assert.Equal("=Fields!Geography_Region.Value", (string)table.Descendants(Rdl + "GroupExpression").Single());
            // Each header is a string-literal expression of the column's Header.
            Assert.Equal(new[] { "=\"Geography-Region\"", "=\"Sales Amount\"" }, table.Element(Rdl + "Header").Descendants(Rdl + "Value").Select(v => (string)v));
            // The last footer textbox belongs to the measure column: GroupTotals "Sum" becomes a
            // Sum over its field, carrying the column's Format.
            var totals = table.Elements(Rdl + "Footer").Single().Descendants(Rdl + "Textbox").Last();
            Assert.Equal("=Sum(Fields!Sales_Amount.Value)", (string)totals.Element(Rdl + "Value"));
            Assert.Equal("#,0.00", (string)totals.Descendants(Rdl + "Format").Single());
        }

        [Fact]
        public void NoColumnToShowGivesNoDefinition()
        {
            // With its only column hidden, the table has nothing to show.
            var builder = new ReportDefinitionBuilder { CommandText = "SELECT 1", Columns = { new ReportDefinitionBuilder.Column { Name = "a", Header = "a", DataField = "a", Hidden = true } } };
            Assert.Null(builder.Build());
        }
    }
}
