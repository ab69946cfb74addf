/*
 * Tests CellSet and TalteVo on a recorded XMLA Execute answer, ExecuteResponse.xml, copied next to
 * the test binaries. The first test reads the answer into a grid of captions and formatted values
 * and checks the cells' raw values, types, parents and locale. The second test expands a member in
 * a row tuple, checks that the MDX from Mdx.Build then asks for its children, and checks that
 * collapsing it drops them again.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SilverlightOlap;
using Xunit;

namespace SilverlightOlap.Tests
{
    public class CellSetTests
    {
        [Fact]
        public void Execute_answer_is_read_into_the_grids_rows_and_cells()
        {
            var answer = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExecuteResponse.xml"));
            var cells = CellSet.Parse(answer);
            var grid = cells.ToGrid().Select(line => string.Join("|", line)).ToArray();
            // The first row holds the column headers with an empty corner, and a missing cell
            // shows as an empty string.
            Assert.Equal(new[] { "|Amount|Orders", "North|$1,250.50|12", "South|$980.00|", "West||3" }, grid);
            // Cells are indexed by column first: [0, 0] is Amount for North, with its unformatted
            // value.
            Assert.Equal(1250.5, cells[0, 0].Value);
            Assert.Equal("decimal", cells[0, 0].strValueType);
            // The cell at [1, 1] is absent from the answer and reads as null.
            Assert.Null(cells[1, 1]);
            Assert.Equal("[Region].[Region].[All]", cells.RowTuples[2].Members[0].strParentMemberUName);
            // The cell's locale ID maps to a culture name.
            Assert.Equal("en-US", TalteVo.GetLocale(cells[2, 1].strLocale));
        }

        [Fact]
        public void A_drilled_member_adds_its_children_to_the_next_query_and_closes_again()
        {
            // NonEmpty is off, so the expected MDX below carries no NON EMPTY.
            var options = new AppOptions { Cube = "Sales", NonEmpty = false };
            options.ItemsOnRow.Add(new PanelItem { UniqueName = "[Region].[Region].[Region]", NodeType = (int)TreeNodeType.Level });
            options.ItemsOnRow.Add(new PanelItem { UniqueName = "[Product].[Product].[Category]", NodeType = (int)TreeNodeType.Level });
            var cells = CellSet.Parse(XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExecuteResponse.xml")));
            // The tuple pairs the North member from the answer with a Bikes category member, as
            // the grid's row would.
            var tuple = new SilverlightOlap.Tuple();
            tuple.Members.Add(cells.RowTuples[0].Members[0]);
            tuple.Members.Add(new Member { strHierarchy = "[Product].[Product]", strUName = "[Product].[Product].&[Bikes]", strLName = "[Product].[Product].[Category]" });

            TalteVo.ExpandMembers(options, options.ExpandedMembers, tuple, "[Product].[Product].[Category]", "[Product].[Product].&[Bikes]", "[Product].[Product].&[Bikes]", 1, "", false, "Bikes");
            // The expansion is added to the row set as the North member crossed with the Bikes
            // children, inside Hierarchize.
            Assert.Contains("Hierarchize({CrossJoin({[Region].[Region].[Region].Members}, {[Product].[Product].[Category].Members}), {{[Region].[Region].&[North]}*{[Product].[Product].&[Bikes].Children}}})", Mdx.Build(options));

            // The same call with true collapses the member and removes its entry.
            TalteVo.ExpandMembers(options, options.ExpandedMembers, tuple, "[Product].[Product].[Category]", "[Product].[Product].&[Bikes]", "[Product].[Product].&[Bikes]", 1, "", true, "Bikes");
            Assert.DoesNotContain("Children", Mdx.Build(options));
        }
    }
}
