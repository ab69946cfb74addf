/*
 * Turns an XMLA multidimensional result into tuples and cells, then hands them to whichever gauge,
 * chart, map or grid element sent the query. ProcessExecuteXmlaResults reads the column axis
 * (Axis0) and the row axis (Axis1) in the same way. For each axis it builds tuple lists, lookup
 * dictionaries by unique name and by caption, and the indices of the deepest tuples. It then reads
 * every Cell into raw cells and numeric values keyed by cell ordinal, and branches on the
 * element's type. DrawChart builds one data series per column tuple, with one point per row tuple.
 * Both methods locate a cell with the ordinal row * columnCount + column.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Collections;
using System.Windows.Controls.Primitives;
using SilverlightOlap;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Controls.Docking.Events;
using SilverlightBI.Library;
using SilverlightBI.Library.Model;
using SilverlightGauges.Base;
using SilverlightGauges;
using SilverlightCharts;
using SilverlightBI.Utils;
using Tuple = SilverlightOlap.Tuple;

namespace SilverlightBI
{
    public partial class CanvasReceiver : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged
    {
        #region ProcessExecuteXmlaResults Handler

        /// <summary>
        /// Expects state[1] to hold the result document and state[2] the element that asked for it.
        /// A value of another type makes the cast throw, and the catch at the end shows the error.
        /// Every exit path, including the early returns, calls SetProgress(false) so the progress
        /// indicator is hidden.
        /// </summary>
        public void ProcessExecuteXmlaResults(params object[] state)
        {
            try
            {
                // The request flag is cleared before anything can fail, so it is reset on every
                // outcome, including the null path and the catch.
                IsExecutingRequest = false;
                XDocument xdoc = (XDocument)state[1];
                FrameworkElement el = (FrameworkElement)state[2];
                #region Null Result

                // null result, do nothing
                if (xdoc == null || el == null)
                {
                    // Only a missing document can reach this branch with a gauge, since a null
                    // element is never a gauge. The gauge's IsRequested flag is cleared here, as
                    // the normal gauge path does after refreshing.
                    if (el is SilverlightGauges.Gauge && ((SilverlightGauges.Gauge)el).Tag is GaugeDefinition)
                    {
                        ((GaugeDefinition)((SilverlightGauges.Gauge)el).Tag).IsRequested = false;
                    }
                    SetProgress(false);
                    return;
                }

                #endregion

                #region Column Axis Parsing

                // All axes, tuples and cells are looked up in the XMLA multidimensional dataset
                // namespace, so elements without this namespace are not matched.
                XNamespace xmlns = "urn:schemas-microsoft-com:xml-analysis:mddataset";
                IEnumerable<XElement> elements;
                // Axis0 is the column axis. Without it the element list is empty, no column tuples
                // are built, and every later column count is zero.
                XElement axis = xdoc.Root.Descendants(xmlns + "Axis").Where<XElement>(elem => elem.Attribute("name").Value == "Axis0").FirstOrDefault();
                if (axis != null)
                {
                    elements = axis.Element(xmlns + "Tuples").Elements();
                }
                else
                {
                    elements = new List<XElement>();
                }

                // For each member position (1-based), these dictionaries keep the lowest level
                // number seen on that axis: members does this for rows and memberLevelToNum for
                // columns. The grid receives both.
                Dictionary<int, double> members = new Dictionary<int, double>();
                Dictionary<int, double> memberLevelToNum = new Dictionary<int, double>();
                // columnTuples maps the comma-joined unique names of a tuple to its column index,
                // and columnCaptions maps the "->" joined captions to that key.
                // columnUNameToCaptions maps the key back to the captions.
                Dictionary<string, int> columnTuples = new Dictionary<string, int>();
                Dictionary<string, string> columnCaptions = new Dictionary<string, string>();
                Dictionary<string, string> columnUNameToCaptions = new Dictionary<string, string>();

                int columnTuplesCount = 0;
                // columnSelectedTuple holds the deepest tuple found so far.
                // columnSelectedTupleIndex lists every column index whose member levels equal that
                // tuple's levels.
                Tuple columnSelectedTuple = null;
                List<Tuple> columnTupleList = new List<Tuple>();
                List<int> columnSelectedTupleIndex = new List<int>();
                string tuple;
                string caption;
                foreach (XElement member in elements)
                {
                    tuple = "";
                    caption = "";

                    Tuple tuple1 = new Tuple();

                    foreach (XElement member1 in member.Elements())
                    {
                        Member member2 = new Member();
                        member2.strCaption = GetXmlNodeValue(member1.Element(xmlns + "Caption"));
                        member2.strHierarchy = GetXmlNodeAttributeValue(member1.Attribute("Hierarchy"));
                        member2.strUName = GetXmlNodeValue(member1.Element(xmlns + "UName"));
                        // LNum and DisplayInfo go through int.Parse. A missing element or
                        // non-integer text throws here, and the catch ends processing with an
                        // error.
                        member2.nLNum = int.Parse(member1.Element(xmlns + "LNum").Value);
                        member2.strLName = GetXmlNodeValue(member1.Element(xmlns + "LName"));
                        member2.nDisplayInfo = int.Parse(member1.Element(xmlns + "DisplayInfo").Value);
                        member2.strParentMemberUName = GetXmlNodeValue(member1.Element(xmlns + "PARENT_UNIQUE_NAME"));
                        member2.strParentLNum = GetXmlNodeValue(member1.Element(xmlns + "PARENT_LEVEL"));
                        member2.strMemberValue = GetXmlNodeValue(member1.Element(xmlns + "MEMBER_VALUE"));
                        tuple1.Members.Add(member2);
                        // The key is the position of the member just added. Example: column tuples
                        // with levels (2,3) and then (1,4) leave position 1 mapped to 1 and
                        // position 2 mapped to 3.
                        if (!memberLevelToNum.ContainsKey(tuple1.Members.Count))
                        {
                            memberLevelToNum.Add(tuple1.Members.Count, member2.nLNum);
                        }
                        else if (memberLevelToNum[tuple1.Members.Count] > member2.nLNum)
                        {
                            memberLevelToNum[tuple1.Members.Count] = member2.nLNum;
                        }
                        // Builds the tuple key from the unique names, e.g.
                        // "[Geo].[Europe],[Measures].[Sales]". The caption line below joins
                        // captions as "Europe->Sales".
                        tuple += (tuple == "" ? "" : ",") + member2.strUName;
                        caption += (caption == "" ? "" : "->") + member2.strCaption;
                    }

                    // The first tuple on the axis becomes the selected one and its index opens the
                    // list.
                    if (columnSelectedTuple == null)
                    {
                        columnSelectedTuple = tuple1;
                        columnSelectedTupleIndex.Add(columnTuplesCount);
                    }
                    else
                    {
                        bool isSame = false;
                        bool isInnerMost = true;
                        // Compares level numbers position by position and stops at the first
                        // position that differs. The loop runs over the selected tuple's member
                        // count, which works because tuples on one axis share the same
                        // hierarchies. Example: with the selection at levels (1,2), a tuple at
                        // (1,3) is deeper and replaces it. A tuple at (1,2) ties and is appended.
                        // A tuple at (0,5) is shallower at position 0 and is ignored.
                        for (int i = 0; i < columnSelectedTuple.Members.Count; i++)
                        {
                            if (tuple1.Members[i].nLNum > columnSelectedTuple.Members[i].nLNum)
                            {
                                columnSelectedTuple = tuple1;
                                isSame = true;
                                break;
                            }
                            else if (tuple1.Members[i].nLNum < columnSelectedTuple.Members[i].nLNum)
                            {
                                isInnerMost = false;
                                break;
                            }
                        }

                        // A deeper tuple was found, so earlier indices belong to shallower tuples
                        // and the list restarts with this one.
                        if (isSame)
                        {
                            columnSelectedTupleIndex.Clear();
                            columnSelectedTupleIndex.Add(columnTuplesCount);
                        }
                        else if (isInnerMost)
                        {
                            columnSelectedTupleIndex.Add(columnTuplesCount);
                        }
                    }

                    columnTupleList.Add(tuple1);
                    // Dictionary.Add throws if two tuples produce the same unique-name key, and
                    // the catch then ends processing with an error.
                    columnTuples.Add(tuple, columnTuplesCount);
                    // When two tuples have the same caption text, only the first keeps the caption
                    // entry.
                    if (!columnCaptions.ContainsKey(caption))
                    {
                        columnCaptions.Add(caption, tuple);
                    }
                    if (!columnUNameToCaptions.ContainsKey(tuple))
                    {
                        columnUNameToCaptions.Add(tuple, caption);
                    }
                    // The count is the tuple's position on Axis0, which is the column number used
                    // in cell ordinals.
                    columnTuplesCount += 1;
                }

                #endregion

                #region Row Axis Parsing

                // Axis1 is the row axis and is parsed with the same rules as the column axis. The
                // only difference is that the per-position minimum levels go into members.
                axis = xdoc.Root.Descendants(xmlns + "Axis").Where<XElement>(elem => elem.Attribute("name").Value == "Axis1").FirstOrDefault();
                if (axis != null)
                {
                    elements = axis.Element(xmlns + "Tuples").Elements();
                }
                else
                {
                    elements = new List<XElement>();
                }

                Dictionary<string, int> rowTuples = new Dictionary<string, int>();
                Dictionary<string, string> rowCaptions = new Dictionary<string, string>();
                Dictionary<string, string> rowUNameToCaptions = new Dictionary<string, string>();

                int rowTuplesCount = 0;
                Tuple rowSelectedTuple = null;
                List<Tuple> rowTupleList = new List<Tuple>();
                List<int> rowSelectedTupleIndex = new List<int>();
                foreach (XElement member in elements)
                {
                    tuple = "";
                    caption = "";

                    Tuple tuple1 = new Tuple();

                    foreach (XElement member1 in member.Elements())
                    {
                        Member member2 = new Member();
                        member2.strCaption = GetXmlNodeValue(member1.Element(xmlns + "Caption"));
                        member2.strHierarchy = GetXmlNodeAttributeValue(member1.Attribute("Hierarchy"));
                        member2.strUName = GetXmlNodeValue(member1.Element(xmlns + "UName"));
                        member2.nLNum = int.Parse(member1.Element(xmlns + "LNum").Value);
                        member2.strLName = GetXmlNodeValue(member1.Element(xmlns + "LName"));
                        member2.nDisplayInfo = int.Parse(member1.Element(xmlns + "DisplayInfo").Value);
                        member2.strParentMemberUName = GetXmlNodeValue(member1.Element(xmlns + "PARENT_UNIQUE_NAME"));
                        member2.strParentLNum = GetXmlNodeValue(member1.Element(xmlns + "PARENT_LEVEL"));
                        member2.strMemberValue = GetXmlNodeValue(member1.Element(xmlns + "MEMBER_VALUE"));
                        tuple1.Members.Add(member2);
                        // The row-side counterpart of memberLevelToNum: the lowest level per
                        // member position over all row tuples.
                        if (!members.ContainsKey(tuple1.Members.Count))
                        {
                            members.Add(tuple1.Members.Count, member2.nLNum);
                        }
                        else if (members[tuple1.Members.Count] > member2.nLNum)
                        {
                            members[tuple1.Members.Count] = member2.nLNum;
                        }
                        tuple += (tuple == "" ? "" : ",") + member2.strUName;
                        caption += (caption == "" ? "" : "->") + member2.strCaption;
                    }

                    // Same deepest-tuple selection as for columns, producing rowSelectedTupleIndex
                    // for the innermost row filter in DrawChart and the renderers.
                    if (rowSelectedTuple == null)
                    {
                        rowSelectedTuple = tuple1;
                        rowSelectedTupleIndex.Add(rowTuplesCount);
                    }
                    else
                    {
                        bool isSame = false;
                        bool isInnerMost = true;
                        for (int i = 0; i < rowSelectedTuple.Members.Count; i++)
                        {
                            if (tuple1.Members[i].nLNum > rowSelectedTuple.Members[i].nLNum)
                            {
                                rowSelectedTuple = tuple1;
                                isSame = true;
                                break;
                            }
                            else if (tuple1.Members[i].nLNum < rowSelectedTuple.Members[i].nLNum)
                            {
                                isInnerMost = false;
                                break;
                            }
                        }

                        if (isSame)
                        {
                            rowSelectedTupleIndex.Clear();
                            rowSelectedTupleIndex.Add(rowTuplesCount);
                        }
                        else if (isInnerMost)
                        {
                            rowSelectedTupleIndex.Add(rowTuplesCount);
                        }
                    }

                    rowTupleList.Add(tuple1);
                    // A repeated row key throws here, just as on the column axis.
                    rowTuples.Add(tuple, rowTuplesCount);
                    if (!rowCaptions.ContainsKey(caption))
                    {
                        rowCaptions.Add(caption, tuple);
                    }
                    if (!rowUNameToCaptions.ContainsKey(tuple))
                    {
                        rowUNameToCaptions.Add(tuple, caption);
                    }
                    // The row count is the row number used in cell ordinals.
                    rowTuplesCount += 1;
                }

                #endregion

                #region Cellsets Parsing

                // cellValues and cellFormats receive only the cells that parse as numeric types.
                // resultSet receives every Cell element, keyed by ordinal.
                Dictionary<int, double> cellValues = new Dictionary<int, double>();
                Dictionary<int, string> cellFormats = new Dictionary<int, string>();
                Dictionary<int, RawCell> resultSet = new Dictionary<int, RawCell>();

                elements = from element in xdoc.Root.Descendants(xmlns + "Cell")
                           select element;

                foreach (var element in elements)
                {
                    RawCell cell = new RawCell();

                    // The cell ordinal numbers cells row by row: ordinal = row * columnCount +
                    // column.
                    int cellOrdinal = int.Parse(element.Attribute("CellOrdinal").Value);

                    string td = GetXmlNodeValue(element.Element(xmlns + "Value"));

                    // Only non-empty, non-NaN values that carry a type attribute are considered
                    // numeric.
                    if (td != "NaN" && td != "" && element.Element(xmlns + "Value").Attributes().Count() > 0)
                    {
                        XAttribute xa = element.Element(xmlns + "Value").Attributes().FirstOrDefault();
                        if (xa != null)
                        {
                            // The first attribute is read as prefix:type, for example "xsd:double"
                            // giving "double". Text without a colon makes the [1] index throw, and
                            // the catch ends processing.
                            string type = xa.Value.Split(':')[1];
                            if (type == "int" || type == "decimal" || type == "double" || type == "numeric" ||
                                type == "float" || type == "real" || type == "single" || type == "short" ||
                                type == "long")
                            {
                                double val;
                                // Parsing uses the invariant culture and NumberStyles.Any. Text
                                // that fails to parse leaves the cell out of both cellValues and
                                // cellFormats.
                                if (double.TryParse(td, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
                                {
                                    cell.Value = val;
                                    cellValues.Add(cellOrdinal, val);
                                    string fc = GetXmlNodeValue(element.Element(xmlns + "FormatString")).ToLower();
                                    // Chooses a .NET format code from the lowercased server
                                    // format. Integers never get decimals. Other values get the
                                    // default decimals only when below 1: a decimal 0.35 in
                                    // currency gets "C", while 1250.5 gets "C0". Anything that is
                                    // neither currency nor percent gets N or N0 by the same rule.
                                    if (fc == "currency")
                                    {
                                        fc = type == "int" ? "C0" : val < 1 ? "C" : "C0";
                                    }
                                    else if (fc == "percent")
                                    {
                                        fc = type == "int" ? "P0" : "P";
                                    }
                                    else
                                    {
                                        fc = type == "int" ? "N0" : val < 1 ? "N" : "N0";
                                    }
                                    cellFormats.Add(cellOrdinal, fc);
                                }
                            }
                        }
                    }

                    cell.nCellOrdinal = int.Parse(element.Attribute("CellOrdinal").Value);
                    cell.strFmtValue = GetXmlNodeValue(element.Element(xmlns + "FmtValue"));
                    // A missing ForeColor means opaque black and, below, a missing BackColor means
                    // opaque white. Otherwise the server's numeric color goes through GetRgbColor.
                    long iClr = GetXmlNodeValue(element.Element(xmlns + "ForeColor")) == "" ? -1 : long.Parse(element.Element(xmlns + "ForeColor").Value);
                    if (iClr == -1)
                    {
                        cell.cForeColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
                    }
                    else
                    {
                        cell.cForeColor = GetRgbColor(iClr);
                    }
                    long iClr1 = GetXmlNodeValue(element.Element(xmlns + "BackColor")) == "" ? -1 : long.Parse(element.Element(xmlns + "BackColor").Value);
                    if (iClr1 == -1)
                    {
                        cell.cBackColor = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
                    }
                    else
                    {
                        cell.cBackColor = GetRgbColor(iClr1);
                    }
                    cell.strFontName = GetXmlNodeValue(element.Element(xmlns + "FontName"));
                    // A missing FontSize, FontFlags, ActionType or Updateable element gives 0.
                    // Present but non-numeric text throws.
                    cell.nFontSize = GetXmlNodeValue(element.Element(xmlns + "FontSize")) == "" ? 0 : int.Parse(element.Element(xmlns + "FontSize").Value);
                    cell.nFontFlags = GetXmlNodeValue(element.Element(xmlns + "FontFlags")) == "" ? 0 : int.Parse(element.Element(xmlns + "FontFlags").Value);
                    // Lowercased so that DrawChart's comparison against "percent" matches whatever
                    // case the server uses.
                    cell.strFormatString = GetXmlNodeValue(element.Element(xmlns + "FormatString")).ToLower();
                    cell.nActionType = GetXmlNodeValue(element.Element(xmlns + "ActionType")) == "" ? 0 : long.Parse(element.Element(xmlns + "ActionType").Value);
                    cell.nUpdateable = GetXmlNodeValue(element.Element(xmlns + "Updateable")) == "" ? 0 : long.Parse(element.Element(xmlns + "Updateable").Value);
                    cell.strLocale = GetXmlNodeValue(element.Element(xmlns + "Language"));
                    // strValue is assigned only when the formatted text is at most 500 characters
                    // long.
                    if (cell.strFmtValue.Length <= 500)
                    {
                        cell.strValue = GetXmlNodeValue(element.Element(xmlns + "Value"));
                    }

                    // A recorded type such as "double" means the cell has a value. The branch
                    // below marks the cell "null", which DrawChart reads as no value.
                    if (cell.strValue != "NaN" && cell.strValue != "" && element.Element(xmlns + "Value").Attributes().Count() > 0)
                    {
                        XAttribute xa = element.Element(xmlns + "Value").Attributes().FirstOrDefault();
                        if (xa != null)
                        {
                            cell.strValueType = xa.Value.Split(':')[1];
                        }
                        else
                        {
                            cell.strValueType = "null";
                        }
                    }
                    else
                    {
                        // A NaN value also replaces the formatted text with "NaN", so the
                        // displayed value matches the raw one.
                        if (cell.strValue == "NaN")
                        {
                            cell.strFmtValue = "NaN";
                        }
                        cell.strValueType = "null";
                    }

                    // A repeated CellOrdinal makes Add throw, and the catch ends processing.
                    resultSet.Add(cell.nCellOrdinal, cell);
                }

                #endregion

                #region Gauge Result
                if (el is SilverlightGauges.Gauge)
                {
                    Dictionary<int, List<double>> measureValues = new Dictionary<int, List<double>>();
                    // Walks each column down all rows. Present numeric cells feed that column's
                    // list. Missing ones are stored as 0 in cellValues but are left out of the
                    // list, so they do not affect Min, Avg or Max. With no row tuples no column
                    // gets a list, and no summary cells are added.
                    for (int i = 0; i < columnTupleList.Count; i++)
                    {
                        for (int k = 0; k < rowTupleList.Count; k++)
                        {
                            // Ordinal of row k, column i. Example: with 2 columns, row 2, column 1
                            // is 2 * 2 + 1 = 5.
                            int index = columnTupleList.Count * k + i;
                            if (cellValues.ContainsKey(index))
                            {
                                if (!measureValues.ContainsKey(i))
                                {
                                    measureValues.Add(i, new List<double>());
                                }
                                measureValues[i].Add(cellValues[index]);
                            }
                            else
                            {
                                if (!measureValues.ContainsKey(i))
                                {
                                    measureValues.Add(i, new List<double>());
                                }
                                cellValues.Add(index, 0);
                            }
                        }
                    }

                    // Appends three synthetic rows after the real ones: Min, then Avg, then Max.
                    // Example: with 3 rows and 2 columns, column 1 gets Min at 3 * 2 + 1 = 7, Avg
                    // at 9 and Max at 11. A column with no values gets 0 in all three.
                    foreach (int col in measureValues.Keys)
                    {
                        cellValues.Add(rowTupleList.Count * columnTupleList.Count + col, measureValues[col].Count == 0 ? 0 : measureValues[col].Min());
                        cellValues.Add((rowTupleList.Count + 1) * columnTupleList.Count + col, measureValues[col].Count == 0 ? 0 : measureValues[col].Average());
                        cellValues.Add((rowTupleList.Count + 2) * columnTupleList.Count + col, measureValues[col].Count == 0 ? 0 : measureValues[col].Max());
                    }

                    SilverlightGauges.Gauge gauge = (SilverlightGauges.Gauge)el;
                    GaugeDefinition gd = gauge.Tag as GaugeDefinition;
                    // A gauge without a GaugeDefinition tag cannot receive the data, so a warning
                    // is shown and processing stops.
                    if (gd == null)
                    {
                        SetProgress(false);
                        MessageWindow.ShowWarning(SilverlightBI.Library.TalteVo.Translate("rsInvalidResponse", "The server did not return valid data. Please, check your security."));
                        return;
                    }
                    // The new keys take indices equal to the real row count, then plus 1, then
                    // plus 2, which matches the ordinals of the summary cells. A real row key
                    // equal to "Min", "Avg" or "Max" would make Add throw.
                    rowTuples.Add("Min", rowTuples.Count);
                    rowCaptions.Add("Min", "Min");
                    rowUNameToCaptions.Add("Min", "Min");
                    rowTuples.Add("Avg", rowTuples.Count);
                    rowCaptions.Add("Avg", "Avg");
                    rowUNameToCaptions.Add("Avg", "Avg");
                    rowTuples.Add("Max", rowTuples.Count);
                    rowCaptions.Add("Max", "Max");
                    rowUNameToCaptions.Add("Max", "Max");
                    // The row count includes the three summary rows, so it agrees with the
                    // ordinals stored in cellValues.
                    gd.rowHierarchyCount = rowTupleList.Count > 0 ? rowTupleList.Count : 0;
                    gd.rowHierarchyCount += 3;
                    gd.colHierarchyCount = columnTupleList.Count > 0 ? columnTupleList.Count : 0;
                    gd.columnTuples = columnTuples;
                    gd.columnCaptions = columnCaptions;
                    gd.columnUNameToCaptions = columnUNameToCaptions;
                    gd.rowTuples = rowTuples;
                    gd.rowCaptions = rowCaptions;
                    gd.rowUNameToCaptions = rowUNameToCaptions;
                    gd.cellValues = cellValues;
                    gd.cellFormats = cellFormats;
                    // An already initialised definition only has its values refreshed. Otherwise
                    // EditGauge is called with the gauge.
                    if (gd.IsInited)
                    {
                        SetGaugeValues(gauge);
                    }
                    else
                    {
                        EditGauge(gauge);
                    }

                    // After gauge is refreshing, change this flag
                    gd.IsRequested = false;
                }

                #endregion

                #region Chart Result
                else if (el is ChartControl)
                {
                    ChartControl chart = el as ChartControl;
                    if (chart == null)
                    {
                        SetProgress(false);
                        MessageWindow.ShowWarning(SilverlightBI.Library.TalteVo.Translate("rsInvalidResponse", "The server did not return valid data. Please, check your security."));
                        return;
                    }

                    // The chart receives the raw cells and the innermost index lists. cellValues
                    // and cellFormats are used only by the gauge path.
                    DrawChart(chart, resultSet, rowTupleList, columnTupleList, rowSelectedTupleIndex, columnSelectedTupleIndex);
                }
                #endregion

                #region Map Result
                else if (el is SilverlightMaps.Map)
                {
                    SilverlightMaps.Map map = el as SilverlightMaps.Map;
                    if (map == null)
                    {
                        SetProgress(false);
                        MessageWindow.ShowWarning(SilverlightBI.Library.TalteVo.Translate("rsInvalidResponse", "The server did not return valid data. Please, check your security."));
                        return;
                    }

                    DrawMap(map, resultSet, rowTupleList, columnTupleList, rowSelectedTupleIndex, columnSelectedTupleIndex);
                }
                #endregion

                #region Grid Result
                else if (el is GridEx)
                {
                    GridEx panel = el as GridEx;
                    if (panel == null)
                    {
                        SetProgress(false);
                        MessageWindow.ShowWarning(SilverlightBI.Library.TalteVo.Translate("rsInvalidResponse", "The server did not return valid data. Please, check your security."));
                        return;
                    }

                    // The grid also receives the per-position minimum levels for rows (members)
                    // and for columns (memberLevelToNum).
                    SilverlightOlap.TalteVo.DrawGrid(panel, resultSet, rowTupleList, columnTupleList, rowSelectedTupleIndex, columnSelectedTupleIndex, members, memberLevelToNum);
                }
                #endregion

                SetProgress(false);

            }
            catch (Exception ex)
            {
                // Any failure while parsing or rendering ends here. The progress indicator is
                // hidden and the exception is shown to the user.
                SetProgress(false);
                MessageWindow.ShowError(ex);
            }
        }

        /// <summary>
        /// Builds one series per column tuple and one point per row tuple, reading cell ordinal i *
        /// columnCount + j. When ShowInnerMostLevels is on, only tuples in the innermost lists are
        /// drawn; when it is off, every tuple is drawn. The results are pushed into the chart
        /// together with the primary and secondary Y axis titles.
        /// </summary>
        internal void DrawChart(ChartControl chart, Dictionary<int, RawCell> cellSet, List<Tuple> rowTuples, List<Tuple> columnTuples, List<int> rowInnermostTuples, List<int> columnInnermostTuples)
        {
            string fullId = string.Empty;

            string nonMeasuresSeriesTitle = string.Empty;
            // iVal is reused across points and only holds the last parsed value.
            double iVal = 0;

            #region Populating the ChartData

            DataSeries seriesNew = new DataSeries();
            Dictionary<int, int> dataSeriesDic = new Dictionary<int, int>();
            DataSeriesCollection dsc = new DataSeriesCollection();
            Dictionary<string, int> chartLabelMeasureToColumnIndex = new Dictionary<string, int>();
            Dictionary<string, bool> yaxisLocations = new Dictionary<string, bool>();

            // Clearing the percent flags means an earlier call's measures cannot move this call's
            // axis titles.
            chart.CustomChartYAxis.Clear();

            (chart.RootChart as FrameworkElement).Tag = chart;

            // First create DataSeries based on Columns
            if (cellSet.Count > 0)
            {
                // Finds the last member position in the first column tuple that belongs to
                // [Measures]. It stays -1 when the columns carry no measure.
                int lastColumnMeasure = -1;

                if (columnTuples.Count > 0)
                {
                    for (int k = 0; k < columnTuples[0].Members.Count; k++)
                    {
                        if (columnTuples[0].Members[k].strHierarchy == @"[Measures]")
                        {
                            lastColumnMeasure = k;
                        }
                    }
                }

                for (int j = 0; j < columnTuples.Count; j++)
                {
                    // A column tuple is drawn if it is innermost, or always when
                    // ShowInnerMostLevels is off.
                    if (columnInnermostTuples.Contains(j) || !chart.ChartOptions.ShowInnerMostLevels)
                    {
                        // Unique names are sorted before joining, so the color lookup key does not
                        // depend on member order.
                        fullId = string.Join("|", (from m in columnTuples[j].Members
                                                   orderby m.strUName
                                                   select m.strUName).ToArray());

                        // Example: for members Sales in [Measures] and Europe in [Geography], the
                        // title is "Europe" and the legend text is "Sales, Europe".
                        string nonMeasuresSeriesSubtitle = columnTuples[j].Members[0].strCaption;
                        nonMeasuresSeriesTitle = columnTuples[j].Members[0].strHierarchy != @"[Measures]" ? columnTuples[j].Members[0].strCaption : "";

                        for (int k = 1; k < columnTuples[j].Members.Count; k++)
                        {
                            if (columnTuples[j].Members[k].strHierarchy != @"[Measures]")
                            {
                                nonMeasuresSeriesTitle += (nonMeasuresSeriesTitle == "" ? "" : ", ") + columnTuples[j].Members[k].strCaption;
                            }

                            nonMeasuresSeriesSubtitle += ", " + columnTuples[j].Members[k].strCaption;
                        }

                        // A tuple made only of measures has no non-measure caption, so the series
                        // name falls back to the full caption list.
                        if (string.IsNullOrEmpty(nonMeasuresSeriesTitle))
                        {
                            nonMeasuresSeriesTitle = nonMeasuresSeriesSubtitle;
                        }

                        seriesNew = new DataSeries();
                        // Series without a measure on the columns get "NA" as measure name and
                        // display name.
                        seriesNew.MeasureUName = lastColumnMeasure == -1 ? "NA" : columnTuples[j].Members[lastColumnMeasure].strUName;
                        seriesNew.MeasureDisplayName = lastColumnMeasure == -1 ? "NA" : columnTuples[j].Members[lastColumnMeasure].strCaption;
                        seriesNew.Name = nonMeasuresSeriesTitle;
                        seriesNew.LegendText = nonMeasuresSeriesSubtitle;
                        // The series tag records the column index j.
                        seriesNew.Tag = j;

                        for (int i = 0; i < rowTuples.Count; i++)
                        {
                            if (rowInnermostTuples.Contains(i) || !chart.ChartOptions.ShowInnerMostLevels)
                            {
                                string seriesDisaggregatedTitle = rowTuples[i].Members[0].strCaption;
                                for (int ti = 1; ti < rowTuples[i].Members.Count; ti++)
                                {
                                    seriesDisaggregatedTitle += ", " + rowTuples[i].Members[ti].strCaption;
                                }

                                DataPoint dpNew = new DataPoint();
                                dpNew.AxisXLabel = seriesDisaggregatedTitle;
                                // Same ordinal scheme as the cell parsing: row i, column j.
                                int cellIndex = i * columnTuples.Count + j;
                                // Absent cells produce no point, so a series can hold fewer points
                                // than there are rows.
                                if (cellSet.ContainsKey(cellIndex))
                                {
                                    RawCell cell = cellSet[cellIndex];
                                    if (cell.strValueType != "null" && !string.IsNullOrWhiteSpace(cell.strValue))
                                    {
                                        // A percent cell flags its measure as false in
                                        // CustomChartYAxis. The flag is later used to place that
                                        // measure's axis title on the secondary axis.
                                        if (cell.strFormatString == "percent")
                                        {
                                            if (!chart.CustomChartYAxis.ContainsKey(seriesNew.MeasureUName))
                                            {
                                                chart.CustomChartYAxis.Add(seriesNew.MeasureUName, false);
                                            }
                                        }

                                        // If parsing fails, iVal becomes NaN but YValue is left
                                        // unassigned.
                                        if (double.TryParse(cell.strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out iVal))
                                        {
                                            dpNew.YValue = iVal;
                                        }
                                        else
                                        {
                                            iVal = double.NaN;
                                        }
                                    }
                                    else
                                    {
                                        // Empty or null cells become a NaN point with a blank
                                        // label.
                                        dpNew.YValue = iVal = double.NaN;
                                        dpNew.FormattedYValue = " ";
                                    }

                                    // The point's tag pairs its row tuple with its column tuple.
                                    dpNew.Tag = new Tuple [] { rowTuples[i], columnTuples[j]};
                                    seriesNew.DataPoints.Add(dpNew);
                                    // The series keeps the first non-empty format string it meets,
                                    // translated by GetFormatString.
                                    if (cell.strFormatString != "" && string.IsNullOrEmpty(seriesNew.YValueFormatString))
                                    {
                                        seriesNew.YValueFormatString = GetFormatString(cell.strFormatString);
                                    }
                                }
                            }
                        }

                        // With a single column there is only one series, so the legend entry is
                        // hidden.
                        if (columnTuples.Count == 1)
                        {
                            seriesNew.ShowInLegend = false;
                        }

                        if (!dataSeriesDic.ContainsKey(j))
                        {
                            dataSeriesDic.Add(j, dsc.Count);
                            // Reuses the variable for the axis title, which does not change the
                            // series Name set above. A measure contributes its caption, and any
                            // other member contributes its hierarchy name: "[Geography].[Region]"
                            // becomes "[Geography: Region]" after the first Replace and
                            // "Geography: Region" once the brackets are removed.
                            nonMeasuresSeriesTitle = columnTuples[j].Members[0].strHierarchy == @"[Measures]" ? columnTuples[j].Members[0].strCaption : columnTuples[j].Members[0].strHierarchy.Replace("].[", ": ").Replace("[", "").Replace("]", "");

                            for (int k = 1; k < columnTuples[j].Members.Count; k++)
                            {
                                if (columnTuples[j].Members[k].strHierarchy == @"[Measures]")
                                {
                                    nonMeasuresSeriesTitle += ", " + columnTuples[j].Members[k].strCaption;
                                }
                                else
                                {
                                    nonMeasuresSeriesTitle += ", " + columnTuples[j].Members[k].strHierarchy.Replace("].[", ": ").Replace("[", "").Replace("]", "");
                                }
                            }

                            if (!chartLabelMeasureToColumnIndex.ContainsKey(nonMeasuresSeriesTitle))
                            {
                                chartLabelMeasureToColumnIndex.Add(nonMeasuresSeriesTitle, j);
                            }

                            // The first series with a given title decides its axis: primary (true)
                            // unless its measure was flagged as percent.
                            if (!yaxisLocations.ContainsKey(nonMeasuresSeriesTitle))
                            {
                                yaxisLocations.Add(nonMeasuresSeriesTitle, chart.CustomChartYAxis.ContainsKey(seriesNew.MeasureUName) ? chart.CustomChartYAxis[seriesNew.MeasureUName] : true);
                            }
                        }

                        // A color stored for this exact set of members overrides the series color.
                        if (chart.ChartOptions.MembersColors.ContainsKey(fullId))
                        {
                            seriesNew.Color = new SolidColorBrush(chart.ChartOptions.MembersColors[fullId]);
                        }

                        dsc.Add(seriesNew);
                    }
                }
            }

            #endregion

            // A pie chart needs at least two points with Y at or above zero in its first series.
            // NaN points fail the comparison and are not counted. If the check fails, a warning is
            // shown and the chart data is not replaced.
            if (chart.ChartOptions.ChartType == RenderAs.Pie && (dsc.Count == 0 || dsc[0].DataPoints.Where<DataPoint>(p => p.YValue >= 0).Count() < 2))
            {
                MessageWindow.ShowWarning(chart.ChartOptions.ChartType + SilverlightBI.Library.TalteVo.Translate("rsChartMorePoints", " chart must have more than one DataPoint in a DataSeries with Y Value > 0."));
            }
            else
            {
                // Detaching before attaching keeps a single click handler when the chart is
                // redrawn.
                chart.DataPointClicked -= new EventHandler<MouseButtonEventArgs>(chartFull_DataPointClicked);
                chart.DataPointClicked +=new EventHandler<MouseButtonEventArgs>(chartFull_DataPointClicked);

                // Options are applied before the data is set.
                chart.SetOptions();
                chart.SetChartData(dsc);
            }

            // The axis titles are joined with line breaks and assigned even when the pie warning
            // skipped the data.
            string axisTitlePrimary = "";
            string axisTitleSecondary = "";
            foreach (string axisTitle in yaxisLocations.Keys)
            {
                if (yaxisLocations[axisTitle])
                {
                    axisTitlePrimary += (axisTitlePrimary == "" ? "" : "\n") + axisTitle;
                }
                else
                {
                    axisTitleSecondary += (axisTitleSecondary == "" ? "" : "\n") + axisTitle;
                }
            }

            chart.RootChart.PrimaryYAxisLabel = axisTitlePrimary;
            chart.RootChart.SecondaryYAxisLabel = axisTitleSecondary;
        }

        #endregion
    }
}
