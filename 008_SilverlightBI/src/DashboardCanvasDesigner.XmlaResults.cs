/*
 * Turns an XMLA multidimensional result (the mddataset format) into axis tuples, caption lookups
 * and a cell dictionary, then hands them to the dashboard control that asked for them: a gauge,
 * chart, map or grid. ProcessExecuteXmlaResults gets a state array whose element 1 is the
 * XDocument and element 2 is the target control. It parses Axis0 as columns and Axis1 as rows,
 * tracks the deepest-level ("innermost") tuples on each axis, and reads each Cell by its ordinal.
 * Gauges get per-column Min/Avg/Max rows added and everything stored on their GaugeDefinition,
 * while charts go through DrawChart, which builds one data series per column tuple with one point
 * per row tuple. The progress indicator is switched off on each return path and in the catch
 * block.
 */
using System;

using System.Collections.Generic;

using System.Globalization;

using System.Linq;


using System.Windows;

using System.Windows.Controls;

using System.Windows.Documents;

using System.Windows.Ink;


using System.Windows.Media;

using System.Windows.Media.Animation;


using System.Xml.Linq;

using Telerik.Windows.Controls;


using System.Collections.Generic;


using System.Linq;

using Telerik.Windows.Controls;


using System.ComponentModel;




using System.Xml.Linq;


using SilverlightGauges;

using SilverlightOlap;

using SilverlightMaps;

using SilverlightBI.Library;

using SilverlightBI.Utils;


using SilverlightCharts;

using Tuple = SilverlightOlap.Tuple;

using TalteVo = SilverlightBI.Library.TalteVo;



namespace SilverlightBI

{
    public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, IViewer

    {

        #region Implementation of IMainPage



        /// <summary>
        /// Entry point for a finished XMLA request; state[1] must be the result XDocument and
        /// state[2] the control to fill. A wrong type in either slot throws inside the try, so it
        /// is reported through RaiseErrorEvent rather than escaping.
        /// </summary>
        public void ProcessExecuteXmlaResults(object[] state)

        {

            try

            {

                // Cleared before anything can throw, so the busy flag is reset even when parsing
                // fails.
                IsExecutingRequest = false;

                XDocument xmlaResults = (XDocument)state[1];

                FrameworkElement controlToUpdate = (FrameworkElement)state[2];

                

                // With no document or no target there is nothing to draw, but a gauge still gets
                // its IsRequested flag reset here, as it does at the end of the gauge path and in
                // the catch block.
                if (xmlaResults == null || controlToUpdate == null)

                {

                    if (controlToUpdate is Gauge && (controlToUpdate as Gauge).Tag is GaugeDefinition)

                        ((controlToUpdate as Gauge).Tag as GaugeDefinition).IsRequested = false;

                    SetProgress(false);

                    return;

                }



                // Elements are matched by these namespace URIs, so a response using a different
                // mddataset namespace yields no tuples and no cells.
                XNamespace xmlA = "urn:schemas-microsoft-com:xml-analysis";

                XNamespace mddataset = "urn:schemas-microsoft-com:xml-analysis:mddataset";



                IEnumerable<XElement> nodeAxis =

                    from elem in xmlaResults.Root.Descendants(mddataset + "AxesInfo").Elements(mddataset + "AxisInfo") where elem.Attribute("name").Value == "Axis1" select elem;



                // Axis0 holds the column tuples; only the first Axis element with that name is
                // used, and the query built just above is replaced before it is read.
                var nodeAxis0 =

                    from elem in xmlaResults.Root.Descendants(mddataset + "Axis")

                    where elem.Attribute("name").Value == "Axis0"

                    select elem;



                var rawHeading0 = nodeAxis0.FirstOrDefault();



                // Without an Axis0 element the column loop runs over an empty list, leaving every
                // column structure empty.
                if (rawHeading0 != null)

                    nodeAxis = rawHeading0.Element(mddataset + "Tuples").Elements();



                else

                    nodeAxis = new List<XElement>();



                // Keyed by the 1-based position of a member inside its tuple; the value is the
                // smallest LNum seen at that position on the axis, e.g. positions holding LNum 2,
                // 1 and 3 across tuples store 1.
                Dictionary<int, double> rowHierarchyCount = new Dictionary<int, double>();

                Dictionary<int, double> colHierarchyCount = new Dictionary<int, double>();



                // rowTuples maps the comma-joined unique-name key of a row tuple to its index on
                // the axis; rowCaptions maps the "->"-joined caption to that key, and
                // rowUNameToCaptions maps the key back to the caption.
                Dictionary<string, int> rowTuples = new Dictionary<string, int>();

                Dictionary<string, string> rowCaptions = new Dictionary<string, string>();

                Dictionary<string, string> rowUNameToCaptions = new Dictionary<string, string>();



                Dictionary<string, int> columnTuples = new Dictionary<string, int>();

                Dictionary<string, string> columnCaptions = new Dictionary<string, string>();

                Dictionary<string, string> columnUNameToCaptions = new Dictionary<string, string>();



                // Only cells whose value is typed as numeric and parses as a double get entries
                // here and in cellFormats, both keyed by cell ordinal.
                Dictionary<int, double> realCellValues = new Dictionary<int, double>();

                Dictionary<int, string> cellFormats = new Dictionary<int, string>();



                int tupleCounter = 0;

                // columnInnermostTuple is the reference tuple with the deepest levels seen so far;
                // columnInnermostTuples holds the axis indexes of all tuples at that same depth.
                Tuple columnInnermostTuple = null;

                List<Tuple> columnTuplesList = new List<Tuple>();

                List<int> columnInnermostTuples = new List<int>();



                foreach (XElement element in nodeAxis)

                {

                    string tupleUName = "";

                    string tupleCaption = "";



                    var tuple = new Tuple();

                    // Each child of a Tuple element is one member, one per hierarchy placed on the
                    // axis; LNum and DisplayInfo are parsed with int.Parse, so a missing or
                    // non-numeric value throws into the catch block.
                    foreach (XElement elementRaw in element.Elements())

                    {

                        var member = new Member();

                        member.strCaption = GetXmlNodeValue(elementRaw.Element(mddataset + "Caption"));

                        member.strHierarchy = GetXmlNodeAttributeValue(elementRaw.Attribute("Hierarchy"));



                        member.strUName = GetXmlNodeValue(elementRaw.Element(mddataset + "UName"));

                        member.nLNum = int.Parse(elementRaw.Element(mddataset + "LNum").Value);

                        member.strLName = GetXmlNodeValue(elementRaw.Element(mddataset + "LName"));

                        member.nDisplayInfo = int.Parse(elementRaw.Element(mddataset + "DisplayInfo").Value);

                        member.strParentMemberUName = GetXmlNodeValue(elementRaw.Element(mddataset + "PARENT_UNIQUE_NAME"));

                        member.strParentLNum = GetXmlNodeValue(elementRaw.Element(mddataset + "PARENT_LEVEL"));

                        member.strMemberValue = GetXmlNodeValue(elementRaw.Element(mddataset + "MEMBER_VALUE"));



                        tuple.Members.Add(member);



                        // Keeps the minimum level number per member position, keyed by the member
                        // count after the Add, i.e. the 1-based position.
                        if (!colHierarchyCount.ContainsKey(tuple.Members.Count)) colHierarchyCount.Add(tuple.Members.Count, member.nLNum);

                        else if (colHierarchyCount[tuple.Members.Count] > member.nLNum) colHierarchyCount[tuple.Members.Count] = member.nLNum;



                        // Builds the tuple keys, e.g. members "[Product].[Bikes]" and
                        // "[Measures].[Sales]" captioned "Bikes" and "Sales" give
                        // "[Product].[Bikes],[Measures].[Sales]" and "Bikes->Sales".
                        tupleUName += (tupleUName == "" ? "" : ",") + member.strUName;

                        tupleCaption += (tupleCaption == "" ? "" : "->") + member.strCaption;

                    }



                    // The first tuple seeds the reference and is innermost by default.
                    if (columnInnermostTuple == null)

                    {

                        columnInnermostTuple = tuple;

                        columnInnermostTuples.Add(tupleCounter);

                    }

                    else

                    {

                        bool clear = false;

                        bool add = true;



                        // Compares level numbers position by position and lets the first
                        // difference decide; e.g. with reference LNums (1,2), a tuple (2,0) is
                        // deeper and resets the list to itself, (1,1) is shallower and is skipped,
                        // and (1,2) is added. The loop indexes the new tuple with the reference's
                        // member count, so it relies on every tuple of the axis having the same
                        // number of members.
                        for (int i = 0; i < columnInnermostTuple.Members.Count; i++)

                        {

                            if (tuple.Members[i].nLNum > columnInnermostTuple.Members[i].nLNum)

                            {

                                columnInnermostTuple = tuple;

                                clear = true;

                                break;

                            }

                            else

                                if (tuple.Members[i].nLNum < columnInnermostTuple.Members[i].nLNum)

                                {

                                    add = false;

                                    break;

                                }

                        }



                        if (clear)

                        {

                            columnInnermostTuples.Clear();

                            columnInnermostTuples.Add(tupleCounter);

                        }

                        else

                            if (add)

                            {

                                columnInnermostTuples.Add(tupleCounter);

                            }

                    }



                    columnTuplesList.Add(tuple);



                    // Dictionary.Add throws on a repeated unique-name key, which sends the whole
                    // response to the catch block.
                    columnTuples.Add(tupleUName, tupleCounter);



                    // Two tuples with the same caption keep the first tuple's key; later ones are
                    // reachable only by unique name.
                    if (!columnCaptions.ContainsKey(tupleCaption))

                        columnCaptions.Add(tupleCaption, tupleUName);

                    if (!columnUNameToCaptions.ContainsKey(tupleUName))

                        columnUNameToCaptions.Add(tupleUName, tupleCaption);



                    // The counter is the tuple's position on the axis, the same index used later
                    // in the cell ordinal arithmetic.
                    tupleCounter++;

                }



                nodeAxis =

                    from elem in xmlaResults.Root.Descendants(mddataset + "AxesInfo").Elements(mddataset + "AxisInfo") where elem.Attribute("name").Value == "Axis1" select elem;



                // Axis1 holds the row tuples and goes through the same parsing, level-minimum and
                // innermost logic as the columns.
                var nodeAxis1 =

                    from elem in xmlaResults.Root.Descendants(mddataset + "Axis")

                    where elem.Attribute("name").Value == "Axis1"

                    select elem;



                var rawHeading1 = nodeAxis1.FirstOrDefault();



                if (rawHeading1 != null)

                    nodeAxis = rawHeading1.Element(mddataset + "Tuples").Elements();



                else

                    nodeAxis = new List<XElement>();



                // Row indexes start again at zero so row positions line up with the ordinal
                // formula row * columnCount + column.
                tupleCounter = 0;

                Tuple rowInnermostTuple = null;

                List<Tuple> rowTuplesList = new List<Tuple>();

                List<int> rowInnermostTuples = new List<int>();



                foreach (XElement element in nodeAxis)

                {

                    string tupleUName = "";

                    string tupleCaption = "";



                    var tuple = new Tuple();

                    foreach (XElement elementRaw in element.Elements())

                    {

                        var member = new Member();

                        member.strCaption = GetXmlNodeValue(elementRaw.Element(mddataset + "Caption"));

                        member.strHierarchy = GetXmlNodeAttributeValue(elementRaw.Attribute("Hierarchy"));



                        member.strUName = GetXmlNodeValue(elementRaw.Element(mddataset + "UName"));

                        member.nLNum = int.Parse(elementRaw.Element(mddataset + "LNum").Value);

                        member.strLName = GetXmlNodeValue(elementRaw.Element(mddataset + "LName"));

                        member.nDisplayInfo = int.Parse(elementRaw.Element(mddataset + "DisplayInfo").Value);

                        member.strParentMemberUName = GetXmlNodeValue(elementRaw.Element(mddataset + "PARENT_UNIQUE_NAME"));

                        member.strParentLNum = GetXmlNodeValue(elementRaw.Element(mddataset + "PARENT_LEVEL"));

                        member.strMemberValue = GetXmlNodeValue(elementRaw.Element(mddataset + "MEMBER_VALUE"));



                        tuple.Members.Add(member);



                        if (!rowHierarchyCount.ContainsKey(tuple.Members.Count)) rowHierarchyCount.Add(tuple.Members.Count, member.nLNum);

                        else if (rowHierarchyCount[tuple.Members.Count] > member.nLNum) rowHierarchyCount[tuple.Members.Count] = member.nLNum;



                        tupleUName += (tupleUName == "" ? "" : ",") + member.strUName;

                        tupleCaption += (tupleCaption == "" ? "" : "->") + member.strCaption;

                    }



                    if (rowInnermostTuple == null)

                    {

                        rowInnermostTuple = tuple;

                        rowInnermostTuples.Add(tupleCounter);

                    }

                    else

                    {

                        bool clear = false;

                        bool add = true;



                        // Same first-difference rule as for columns: a deeper tuple resets
                        // rowInnermostTuples, a shallower one is left out, an equal one is added.
                        for (int i = 0; i < rowInnermostTuple.Members.Count; i++)

                        {

                            if (tuple.Members[i].nLNum > rowInnermostTuple.Members[i].nLNum)

                            {

                                rowInnermostTuple = tuple;

                                clear = true;

                                break;

                            }

                            else

                                if (tuple.Members[i].nLNum < rowInnermostTuple.Members[i].nLNum)

                                {

                                    add = false;

                                    break;

                                }

                        }



                        if (clear)

                        {

                            rowInnermostTuples.Clear();

                            rowInnermostTuples.Add(tupleCounter);

                        }

                        else

                            if (add)

                            {

                                rowInnermostTuples.Add(tupleCounter);

                            }

                    }



                    rowTuplesList.Add(tuple);



                    rowTuples.Add(tupleUName, tupleCounter);



                    if (!rowCaptions.ContainsKey(tupleCaption))

                        rowCaptions.Add(tupleCaption, tupleUName);

                    if (!rowUNameToCaptions.ContainsKey(tupleUName))

                        rowUNameToCaptions.Add(tupleUName, tupleCaption);



                    tupleCounter++;

                }



                // Holds every cell in the response keyed by CellOrdinal; ordinals that do not
                // appear in the response have no entry here or in realCellValues.
                Dictionary<int, RawCell> cellSet = new Dictionary<int, RawCell>();



                // Collects every Cell element anywhere in the document, not just those under a
                // CellData parent.
                nodeAxis =

                    from element in xmlaResults.Root.Descendants(mddataset + "Cell")

                    select element;



                foreach (XElement element in nodeAxis)

                {

                    RawCell cell = new RawCell();



                    int cellOrdinal = int.Parse(element.Attribute("CellOrdinal").Value);



                    string strValue = GetXmlNodeValue(element.Element(mddataset + "Value"));



                    // The type comes from the first attribute of Value, e.g. an attribute value
                    // "xsd:double" split at ':' gives "double"; a value without a colon makes
                    // index 1 fail and the exception goes to the catch block.
                    if (strValue != "NaN" && strValue != "" && element.Element(mddataset + "Value").Attributes().Count() > 0)

                    {

                        var attr = element.Element(mddataset + "Value").Attributes().FirstOrDefault();

                        if (attr != null)

                        {

                            string strValType = attr.Value.Split(new char[] { ':' })[1];



                            if (strValType == "int" || strValType == "decimal" ||

                                strValType == "double" || strValType == "numeric" || strValType == "float" || strValType == "real" || strValType == "single" || strValType == "short" || strValType == "long")

                            {

                                double cellValue = 0;



                                // Parsed with the invariant culture, matching the decimal point
                                // used in the XML values regardless of the user's locale.
                                if (double.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out cellValue))

                                {

                                    cell.Value = cellValue;

                                    realCellValues.Add(cellOrdinal, cellValue);



                                    // Maps the server format name to a .NET format: "currency"
                                    // gives C0 for int values, C for values below 1 (e.g. 0.45)
                                    // and C0 otherwise (e.g. 1200.5); "percent" gives P0 for int
                                    // and P otherwise; any other format string falls into the N/N0
                                    // branch by the same rules.
                                    string cellValues = GetXmlNodeValue(element.Element(mddataset + "FormatString")).ToLower();

                                    if (cellValues == "currency")

                                        cellValues = (strValType == "int" ? "C0" : (cellValue < 1) ? "C" : "C0");

                                    else

                                        if (cellValues == "percent")

                                            cellValues = (strValType == "int" ? "P0" : "P");

                                        else

                                            cellValues = (strValType == "int" ? "N0" : (cellValue < 1) ? "N" : "N0");

                                    cellFormats.Add(cellOrdinal, cellValues);

                                }

                            }

                        }

                    }



                    // Builds the full cell record for every cell, numeric or not, for the chart,
                    // map and grid renderers.
                    cell.nCellOrdinal = int.Parse(element.Attribute("CellOrdinal").Value);

                    cell.strFmtValue = GetXmlNodeValue(element.Element(mddataset + "FmtValue"));

                    // An empty ForeColor maps to the sentinel -1 and then to opaque black; any
                    // other value is passed to GetRgbColor. BackColor below uses the same scheme
                    // with opaque white.
                    long nForeColor = (GetXmlNodeValue(element.Element(mddataset + "ForeColor")) == "" ? -1 : long.Parse(element.Element(mddataset + "ForeColor").Value));

                    if (nForeColor == -1)

                        cell.cForeColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);

                    else

                        cell.cForeColor = GetRgbColor(nForeColor);



                    long nBackColor = (GetXmlNodeValue(element.Element(mddataset + "BackColor")) == "" ? -1 : long.Parse(element.Element(mddataset + "BackColor").Value));

                    if (nBackColor == -1)

                        cell.cBackColor = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);

                    else

                        cell.cBackColor = GetRgbColor(nBackColor);



                    cell.strFontName = GetXmlNodeValue(element.Element(mddataset + "FontName"));

                    // Font size, font flags, action type and updateable default to 0 when their
                    // element is empty.
                    cell.nFontSize = (GetXmlNodeValue(element.Element(mddataset + "FontSize")) == "" ? 0 : int.Parse(element.Element(mddataset + "FontSize").Value));

                    cell.nFontFlags = (GetXmlNodeValue(element.Element(mddataset + "FontFlags")) == "" ? 0 : int.Parse(element.Element(mddataset + "FontFlags").Value));

                    cell.strFormatString = GetXmlNodeValue(element.Element(mddataset + "FormatString")).ToLower();

                    cell.nActionType = (GetXmlNodeValue(element.Element(mddataset + "ActionType")) == "" ? 0 : long.Parse(element.Element(mddataset + "ActionType").Value));

                    cell.nUpdateable = (GetXmlNodeValue(element.Element(mddataset + "Updateable")) == "" ? 0 : long.Parse(element.Element(mddataset + "Updateable").Value));

                    cell.strLocale = GetXmlNodeValue(element.Element(mddataset + "Language"));

                    // The raw value is copied only when the formatted value is at most 500
                    // characters; otherwise strValue keeps whatever RawCell starts with.
                    if (cell.strFmtValue.Length <= 500)

                        cell.strValue = GetXmlNodeValue(element.Element(mddataset + "Value"));



                    // strValueType ends up as the type suffix after the colon, or "null" for NaN,
                    // empty or untyped values; DrawChart treats "null" as no value.
                    if (cell.strValue != "NaN" && cell.strValue != "" && element.Element(mddataset + "Value").Attributes().Count() > 0)

                    {

                        var attr = element.Element(mddataset + "Value").Attributes().FirstOrDefault();

                        if (attr != null)

                        {

                            cell.strValueType = attr.Value.Split(new char[] { ':' })[1];

                        }

                        else

                        {

                            cell.strValueType = "null";

                        }

                    }

                    else

                    {

                        // NaN cells also get "NaN" as their display text.
                        if (cell.strValue == "NaN")

                            cell.strFmtValue = "NaN";

                        cell.strValueType = "null";

                    }



                    // A repeated CellOrdinal throws here and aborts the whole response.
                    cellSet.Add(cell.nCellOrdinal, cell);

                }



                // For gauges, groups each column's numeric values over all rows. The ordinal is
                // columnCount * row + column, e.g. 3 columns, row 2, column 1 gives 7.
                if (controlToUpdate is Gauge)

                {

                    Dictionary<int, List<double>> dictionary = new Dictionary<int, List<double>>();

                    for (int i = 0; i < columnTuplesList.Count; i++)

                    {

                        for (int j = 0; j < rowTuplesList.Count; j++)

                        {

                            int cellOrdinal = columnTuplesList.Count * j + i;

                            if (realCellValues.ContainsKey(cellOrdinal))

                            {

                                if (!dictionary.ContainsKey(i))

                                    dictionary.Add(i, new List<double>());

                                dictionary[i].Add(realCellValues[cellOrdinal]);

                            }

                            else

                            {

                                if (!dictionary.ContainsKey(i))

                                    dictionary.Add(i, new List<double>());

                                // A missing or non-numeric cell is filled with 0 in realCellValues
                                // but is not added to the column's list, so it does not affect
                                // Min/Avg/Max. With no rows the inner loop never runs, the
                                // dictionary stays empty and no summary values are added.
                                realCellValues.Add(cellOrdinal, 0);

                            }

                        }

                    }



                    foreach (int col in dictionary.Keys)

                    {

                        // Appends three virtual rows after the real ones: Min at row index
                        // rowCount, Avg at rowCount+1, Max at rowCount+2. E.g. 4 rows and 3
                        // columns put column 1's Min at ordinal 13, Avg at 16 and Max at 19; a
                        // column with no numeric values gets 0 for all three.
                        realCellValues.Add(rowTuplesList.Count * columnTuplesList.Count + col, (dictionary[col].Count == 0 ? 0 : dictionary[col].Min()));

                        realCellValues.Add((rowTuplesList.Count + 1) * columnTuplesList.Count + col, (dictionary[col].Count == 0 ? 0 : dictionary[col].Average()));

                        realCellValues.Add((rowTuplesList.Count + 2) * columnTuplesList.Count + col, (dictionary[col].Count == 0 ? 0 : dictionary[col].Max()));

                    }



                    Gauge gauge = controlToUpdate as Gauge;

                    GaugeDefinition gaugeDef = gauge.Tag as GaugeDefinition;



                    // A gauge whose Tag is not a GaugeDefinition cannot hold the results, so the
                    // user gets a warning and nothing is stored.
                    if (gaugeDef == null)

                    {

                        SetProgress(false);

                        MessageWindow.ShowWarning(TalteVo.Translate("rsInvalidResponse", "The server did not return valid data. Please, check your security."));

                        return;

                    }



                    bool isInited = gaugeDef.IsInited;

                    // The three summary rows are registered under the fixed keys "Min", "Avg" and
                    // "Max" with indexes continuing after the real rows, matching the ordinals
                    // added above.
                    rowCaptions.Add("Min", "Min");

                    rowUNameToCaptions.Add("Min", "Min");

                    rowTuples.Add("Min", rowTuples.Count);



                    rowCaptions.Add("Avg", "Avg");

                    rowUNameToCaptions.Add("Avg", "Avg");

                    rowTuples.Add("Avg", rowTuples.Count);



                    rowCaptions.Add("Max", "Max");

                    rowUNameToCaptions.Add("Max", "Max");

                    rowTuples.Add("Max", rowTuples.Count);



                    // Unlike the local dictionaries of the same name, these store tuple counts:
                    // rows plus the three summary rows, and the number of columns.
                    gaugeDef.rowHierarchyCount = (rowTuplesList.Count > 0 ? rowTuplesList.Count : 0);

                    gaugeDef.rowHierarchyCount += 3;

                    gaugeDef.colHierarchyCount = (columnTuples.Count > 0 ? columnTuples.Count : 0);

                    gaugeDef.columnTuples = columnTuples;

                    gaugeDef.columnCaptions = columnCaptions;

                    gaugeDef.columnUNameToCaptions = columnUNameToCaptions;

                    gaugeDef.rowTuples = rowTuples;

                    gaugeDef.rowCaptions = rowCaptions;

                    gaugeDef.rowUNameToCaptions = rowUNameToCaptions;

                    gaugeDef.cellValues = realCellValues;

                    gaugeDef.cellFormats = cellFormats;



                    // A gauge that is already initialized is handed to SetGaugeValues; otherwise
                    // it goes to EditGauge.
                    if (gaugeDef.IsInited)

                    {

                        SetGaugeValues(gauge);

                    }

                    else

                    {

                        EditGauge(gauge);

                    }



                    gaugeDef.IsRequested = false;

                }

                else

                    if (controlToUpdate is ChartControl)

                    {

                        // Charts, maps and grids receive the parsed tuples and cell records rather
                        // than the numeric-only dictionaries the gauge uses.
                        ChartControl chart = controlToUpdate as ChartControl;



                        if (chart == null)

                        {

                            SetProgress(false);

                            MessageWindow.ShowWarning(TalteVo.Translate("rsInvalidResponse", "The server did not return valid data. Please, check your security."));

                            return;

                        }



                        DrawChart(chart, cellSet, rowTuplesList, columnTuplesList, rowInnermostTuples, columnInnermostTuples);

                    }

                    else

                        if (controlToUpdate is Map)

                        {

                            Map map = controlToUpdate as Map;



                            if (map == null)

                            {

                                SetProgress(false);

                                MessageWindow.ShowWarning(TalteVo.Translate("rsInvalidResponse", "The server did not return valid data. Please, check your security."));

                                return;

                            }



                            DrawMap(map, cellSet, rowTuplesList, columnTuplesList, rowInnermostTuples, columnInnermostTuples);

                        }

                        else

                            if (controlToUpdate is GridEx)

                            {

                                GridEx grid = controlToUpdate as GridEx;



                                if (grid == null)

                                {

                                    SetProgress(false);

                                    MessageWindow.ShowWarning(TalteVo.Translate("rsInvalidResponse", "The server did not return valid data. Please, check your security."));

                                    return;

                                }



                                // The grid renderer also gets the per-position minimum level
                                // dictionaries built while reading the axes.
                                SilverlightOlap.TalteVo.DrawGrid(grid, cellSet, rowTuplesList, columnTuplesList, rowInnermostTuples, columnInnermostTuples, rowHierarchyCount, colHierarchyCount);



                            }



                SetProgress(false);

            }

            catch (Exception err)

            {

                SetProgress(false);

                // Recovers the target from state only when the array is long enough, so an
                // exception raised by a malformed state array does not throw again here, and a
                // gauge is left requestable again.
                Gauge failedGauge = (state != null && state.Length > 2 ? state[2] : null) as Gauge;

                if (failedGauge != null && failedGauge.Tag is GaugeDefinition)

                    (failedGauge.Tag as GaugeDefinition).IsRequested = false;

                RaiseErrorEvent(err.Message);

            }



        }



        #endregion



        /// <summary>
        /// Builds one DataSeries per column tuple and one DataPoint per row tuple, using the same
        /// ordinal layout as the cell parser (row * columnCount + column). When ShowInnerMostLevels
        /// is on, only tuples listed as innermost on each axis are plotted.
        /// </summary>
        internal void DrawChart(ChartControl chart, Dictionary<int, RawCell> cellSet, List<Tuple> rowTuples, List<Tuple> columnTuples, List<int> rowInnermostTuples, List<int> columnInnermostTuples)

        {

            List<string> colors = new List<string>();

            colors.Add("default");



            string seriesKey = string.Empty;

            string seriesName = "";

            double realCellValue = 0;

            DataSeries dataSeries = new DataSeries();

            Dictionary<int, int> seriesTupleMapping = new Dictionary<int, int>();

            DataSeriesCollection series = new DataSeriesCollection();

            Dictionary<string, int> seriesColors = new Dictionary<string, int>();

            Dictionary<string, bool> axesDistribution = new Dictionary<string, bool>();



            // Cleared on every draw and refilled with measures whose cells are formatted as
            // percent; those get false, which later places their series label on the secondary Y
            // axis.
            chart.CustomChartYAxis.Clear();

            chart.RootChart.Tag = chart;



            if (cellSet.Count > 0)

            {

                int pointCounter = 0;

                int measureIndex = -1;



                // Finds which member position in the first column tuple belongs to the [Measures]
                // hierarchy; if several match the last wins, and -1 leads to "NA" as the series
                // measure name.
                if (columnTuples.Count > 0)

                {

                    for (int i = 0; i < columnTuples[0].Members.Count; i++)

                    {

                        if (columnTuples[0].Members[i].strHierarchy == "[Measures]")

                        {

                            measureIndex = i;

                        }

                    }

                }



                for (int j = 0; j < columnTuples.Count; j++)

                {

                    if (columnInnermostTuples.Contains(j) || !chart.ChartOptions.ShowInnerMostLevels)

                    {

                        // The unique names are sorted before joining with "|", so the
                        // MembersColors lookup does not depend on the order of hierarchies in the
                        // tuple.
                        seriesKey = string.Join("|", (from m in columnTuples[j].Members orderby m.strUName select m.strUName).ToArray());



                        pointCounter++;



                        // measureName1 joins all member captions for the legend; measureName2
                        // leaves out measure captions and falls back to measureName1 when nothing
                        // remains. E.g. captions "Sales" (measure) and "Bikes" give "Sales, Bikes"
                        // and "Bikes".
                        string measureName1 = columnTuples[j].Members[0].strCaption;

                        string measureName2 = (columnTuples[j].Members[0].strHierarchy != "[Measures]" ? columnTuples[j].Members[0].strCaption : "");

                        for (int i = 1; i < columnTuples[j].Members.Count; i++)

                        {

                            if (columnTuples[j].Members[i].strHierarchy != "[Measures]")

                            {

                                measureName2 += (measureName2 == "" ? "" : ", ") + columnTuples[j].Members[i].strCaption;

                            }



                            measureName1 += ", " + columnTuples[j].Members[i].strCaption;

                        }



                        if (string.IsNullOrEmpty(measureName2))

                            measureName2 = measureName1;



                        dataSeries = new DataSeries();

                        dataSeries.MeasureUName = (measureIndex == -1 ? "NA" : columnTuples[j].Members[measureIndex].strUName);

                        dataSeries.MeasureDisplayName = (measureIndex == -1 ? "NA" : columnTuples[j].Members[measureIndex].strCaption);

                        dataSeries.Name = measureName2;

                        dataSeries.LegendText = measureName1;

                        // The series remembers its column index j, the column position of its
                        // cells.
                        dataSeries.Tag = j;



                        for (int i = 0; i < rowTuples.Count; i++)

                        {

                            if (rowInnermostTuples.Contains(i) || !chart.ChartOptions.ShowInnerMostLevels)

                            {

                                // The X label joins all row member captions with ", ".
                                seriesName = rowTuples[i].Members[0].strCaption;

                                for (int k = 1; k < rowTuples[i].Members.Count; k++)

                                {

                                    seriesName += ", " + rowTuples[i].Members[k].strCaption;

                                }



                                DataPoint point = new DataPoint();

                                point.AxisXLabel = seriesName;



                                // Ordinals missing from cellSet produce no point, so a series can
                                // have fewer points than there are rows.
                                int cellOrdinal = i * columnTuples.Count + j;

                                if (cellSet.ContainsKey(cellOrdinal))

                                {

                                    RawCell cell = cellSet[cellOrdinal];

                                    // Only typed, non-blank values are plotted; the first
                                    // percent-formatted cell registers the series' measure for the
                                    // secondary axis.
                                    if (cell.strValueType != "null" && !string.IsNullOrWhiteSpace(cell.strValue))

                                    {

                                        if (cell.strFormatString == "percent" && !chart.CustomChartYAxis.ContainsKey(dataSeries.MeasureUName))

                                            chart.CustomChartYAxis.Add(dataSeries.MeasureUName, false);



                                        // realCellValue is shared across points; when parsing
                                        // fails it becomes NaN but the point's YValue is left
                                        // unassigned.
                                        if (double.TryParse(cell.strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out realCellValue))

                                            point.YValue = realCellValue;

                                        else realCellValue = double.NaN;

                                    }

                                    else

                                    {

                                        // Cells without a usable value are plotted as NaN with a
                                        // blank label.
                                        point.YValue = realCellValue = double.NaN;

                                        point.FormattedYValue = " ";

                                    }



                                    // The point carries its row and column tuples so the click
                                    // handler can tell which cell was hit.
                                    point.Tag = new Tuple[2] { rowTuples[i], columnTuples[j] };

                                    dataSeries.DataPoints.Add(point);



                                    // The first non-empty format string met in a series sets its Y
                                    // format through GetFormatString; later cells do not change
                                    // it.
                                    if (cell.strFormatString != "" && string.IsNullOrEmpty(dataSeries.YValueFormatString))

                                        dataSeries.YValueFormatString = GetFormatString(cell.strFormatString);

                                }

                            }

                        }



                        // With a single column tuple there is only one series, so its legend entry
                        // is hidden.
                        if (columnTuples.Count == 1)

                        {

                            dataSeries.ShowInLegend = false;

                        }



                        if (!seriesTupleMapping.ContainsKey(j))

                        {

                            seriesTupleMapping.Add(j, series.Count);



                            // Builds a label from hierarchy names rather than member captions,
                            // e.g. "[Product].[Category]" becomes "Product: Category", while
                            // measure members contribute their caption.
                            measureName2 = columnTuples[j].Members[0].strHierarchy == "[Measures]" ? columnTuples[j].Members[0].strCaption : columnTuples[j].Members[0].strHierarchy.Replace("].[", ": ").Replace("[", "").Replace("]", "");

                            for (int k = 1; k < columnTuples[j].Members.Count; k++)

                            {

                                if (columnTuples[j].Members[k].strHierarchy == "[Measures]")

                                {

                                    measureName2 += ", " + columnTuples[j].Members[k].strCaption;

                                }

                                else

                                {

                                    measureName2 += ", " + columnTuples[j].Members[k].strHierarchy.Replace("].[", ": ").Replace("[", "").Replace("]", "");

                                }

                            }



                            if (!seriesColors.ContainsKey(measureName2))

                                seriesColors.Add(measureName2, j);



                            // The first series with a given label decides its axis: true (primary)
                            // unless its measure was registered as percent, which gives false
                            // (secondary).
                            if (!axesDistribution.ContainsKey(measureName2))

                                axesDistribution.Add(measureName2, (chart.CustomChartYAxis.ContainsKey(dataSeries.MeasureUName) ? chart.CustomChartYAxis[dataSeries.MeasureUName] : true));

                        }



                        // A user-chosen color stored under the sorted unique-name key overrides
                        // the default series color.
                        if (chart.ChartOptions.MembersColors.ContainsKey(seriesKey))

                            dataSeries.Color = new SolidColorBrush(chart.ChartOptions.MembersColors[seriesKey]);



                        series.Add(dataSeries);

                    }

                }

            }



            // A pie needs at least two points with YValue >= 0 in its first series; NaN values
            // fail the comparison and do not count. Otherwise the user is warned and the chart
            // data is not replaced.
            if (chart.ChartOptions.ChartType == RenderAs.Pie && (series.Count == 0 || series[0].DataPoints.Where(p => p.YValue >= 0).Count() < 2))

            {

                MessageWindow.ShowWarning(chart.ChartOptions.ChartType + TalteVo.Translate("rsChartMorePoints", " chart must have more than one DataPoint in a DataSeries with Y Value > 0."));

            }

            else

            {

                // Removing the handler before adding it keeps a single subscription however many
                // times the chart is redrawn.
                chart.DataPointClicked -= chartFull_DataPointClicked;

                chart.DataPointClicked += chartFull_DataPointClicked;

                chart.SetOptions();

                chart.SetChartData(series);

            }



            // Labels flagged true are joined with newlines into the primary Y axis title, the rest
            // into the secondary one; this runs even when the pie warning was shown.
            string axis1 = "", axis2 = "";

            foreach (string item in axesDistribution.Keys)

            {

                if (axesDistribution[item])

                    axis1 += (axis1 == "" ? "" : "\n") + item;

                else

                    axis2 += (axis2 == "" ? "" : "\n") + item;

            }



            chart.RootChart.PrimaryYAxisLabel = axis1;

            chart.RootChart.SecondaryYAxisLabel = axis2;

        }

    }

}
