/*
 * Reads an XMLA mddataset reply into tuples and cells, then lets the view look cells up by
 * position and build a text grid. Parse puts the tuples of Axis0 into ColumnTuples and those of
 * Axis1 into RowTuples, in document order. Each Cell goes into Cells under its CellOrdinal. The
 * indexer turns a row and column into the ordinal row * ColumnCount + column, and ToGrid reads
 * every position through it. The helpers Attr, Text and Int turn missing attributes or elements
 * into "" and numbers that cannot be read into 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SilverlightOlap
{
    /// <summary>
    /// The result of an Execute (an mddataset root): the tuples of the column axis (Axis0) and the row
    /// axis (Axis1) and the cells by ordinal, and the grid made of them.
    /// </summary>
    public class CellSet
    {
        public List<Tuple> ColumnTuples = new List<Tuple>();
        public List<Tuple> RowTuples = new List<Tuple>();
        public Dictionary<int, RawCell> Cells = new Dictionary<int, RawCell>();

        /// <summary>
        /// This is at least 1 so that a result with no column axis still gives each row one column:
        /// the ordinal becomes row * 1 + 0, which is the row itself.
        /// </summary>
        public int ColumnCount { get { return Math.Max(1, ColumnTuples.Count); } }

        public static CellSet Parse(XDocument answer)
        {
            XNamespace ns = Xmla.MdDataSet;
            var result = new CellSet();
            foreach (var axis in answer.Descendants(ns + "Axis"))
            {
                string name = axis.Attribute("name") == null ? "" : axis.Attribute("name").Value;
                // Any axis other than Axis0 and Axis1 is skipped, so its tuples never reach either
                // list.
                List<Tuple> target = name == "Axis0" ? result.ColumnTuples : name == "Axis1" ? result.RowTuples : null;
                if (target == null) continue;
                // Tuples are appended in the order they appear, and a tuple's index in its list is
                // the position that the cell ordinals count by.
                foreach (var t in axis.Descendants(ns + "Tuple"))
                {
                    var tuple = new Tuple();
                    foreach (var m in t.Elements(ns + "Member"))
                        tuple.Members.Add(new Member
                        {
                            strHierarchy = Attr(m, "Hierarchy"),
                            strUName = Text(m, ns + "UName"),
                            strCaption = Text(m, ns + "Caption"),
                            strLName = Text(m, ns + "LName"),
                            nLNum = Int(Text(m, ns + "LNum")),
                            nDisplayInfo = Int(Text(m, ns + "DisplayInfo")),
                            strParentMemberUName = Text(m, ns + "PARENT_UNIQUE_NAME"),
                            strParentLNum = Text(m, ns + "PARENT_LEVEL"),
                            strMemberValue = Text(m, ns + "MEMBER_VALUE"),
                        });
                    target.Add(tuple);
                }
            }
            foreach (var c in answer.Descendants(ns + "Cell"))
            {
                var cell = new RawCell { nCellOrdinal = Int(Attr(c, "CellOrdinal")) };
                var value = c.Element(ns + "Value");
                cell.strValue = value == null ? "" : value.Value;
                var type = value == null ? null : value.Attributes().FirstOrDefault(a => a.Name.LocalName == "type");
                // The type is "null" when there is no type attribute, the value is empty, or the
                // value is "NaN". Otherwise the prefix is dropped, so "xsd:double" becomes
                // "double". With no colon, IndexOf gives -1 and Substring(0) keeps the whole text.
                cell.strValueType = type == null || cell.strValue == "" || cell.strValue == "NaN" ? "null" : type.Value.Substring(type.Value.IndexOf(':') + 1);
                double d;
                // Value is set only for a typed value that parses in the invariant culture; in
                // every other case it keeps its default.
                if (cell.strValueType != "null" && double.TryParse(cell.strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out d)) cell.Value = d;
                // When the cell has no Value element, FmtValue is ignored and the result stays "".
                cell.strFmtValue = value == null ? "" : Text(c, ns + "FmtValue");
                // When no formatted value was read, the raw value is shown in its place.
                if (cell.strFmtValue == "") cell.strFmtValue = cell.strValue;
                cell.strFormatString = Text(c, ns + "FormatString");
                cell.strFontName = Text(c, ns + "FontName");
                cell.nFontSize = Int(Text(c, ns + "FontSize"));
                cell.nFontFlags = Int(Text(c, ns + "FontFlags"));
                cell.nActionType = Int(Text(c, ns + "ActionType"));
                cell.nUpdateable = Int(Text(c, ns + "Updateable"));
                cell.strLocale = Text(c, ns + "Language");
                long color;
                // The server sends colours as BGR numbers (0x00BBGGRR).
                if (long.TryParse(Text(c, ns + "ForeColor"), out color)) cell.ForeColorArgb = Argb(color);
                if (long.TryParse(Text(c, ns + "BackColor"), out color)) cell.BackColorArgb = Argb(color);
                // If two cells share an ordinal, the later one replaces the earlier.
                result.Cells[cell.nCellOrdinal] = cell;
            }
            return result;
        }

        /// <summary>The cell at a row and column (null where the server sent none, as for empty cells).</summary>
        public RawCell this[int row, int column]
        {
            get
            {
                RawCell cell;
                // With ColumnCount 3, row 2 and column 1 read ordinal 7. A missing key means the
                // cell was not sent, so the result is null.
                return Cells.TryGetValue(row * ColumnCount + column, out cell) ? cell : null;
            }
        }

        /// <summary>The captions of a tuple joined with " - ".</summary>
        public static string Caption(Tuple tuple)
        {
            return string.Join(" - ", tuple.Members.Select(m => m.strCaption));
        }

        /// <summary>
        /// The grid as the view shows it: one line per row tuple (its member captions, then the
        /// formatted value of each column's cell, "" for an empty cell), after a header line of the
        /// column captions. Without a row axis there is one line of cells.
        /// </summary>
        public List<List<string>> ToGrid()
        {
            // Header blanks sit above the row captions, one for each member of the longest row
            // tuple.
            int rowHeaders = RowTuples.Count == 0 ? 0 : RowTuples.Max(t => t.Members.Count);
            var grid = new List<List<string>>();
            var header = Enumerable.Repeat("", rowHeaders).ToList();
            header.AddRange(ColumnTuples.Select(Caption));
            grid.Add(header);
            // With no row axis there is still one line, and it holds only cells because no
            // captions come first.
            int rows = Math.Max(1, RowTuples.Count);
            for (int r = 0; r < rows; r++)
            {
                var line = RowTuples.Count == 0 ? new List<string>() : RowTuples[r].Members.Select(m => m.strCaption).ToList();
                for (int c = 0; c < ColumnCount; c++)
                {
                    var cell = this[r, c];
                    line.Add(cell == null ? "" : cell.strFmtValue);
                }
                grid.Add(line);
            }
            return grid;
        }

        static uint Argb(long bgr)
        {
            // Swaps the red and blue bytes and sets the alpha to opaque. For example, BGR 0x0000FF
            // becomes 0xFFFF0000.
            return 0xFF000000 | (uint)((bgr & 0xFF) << 16) | (uint)(bgr & 0xFF00) | (uint)((bgr >> 16) & 0xFF);
        }

        static string Attr(XElement e, string name)
        {
            var a = e.Attribute(name);
            return a == null ? "" : a.Value;
        }

        static string Text(XElement e, XName name)
        {
            var x = e.Element(name);
            return x == null ? "" : x.Value;
        }

        static int Int(string s)
        {
            int i;
            // An empty or unparsable string gives 0, so a missing LNum or FontSize reads as 0.
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0;
        }
    }
}
