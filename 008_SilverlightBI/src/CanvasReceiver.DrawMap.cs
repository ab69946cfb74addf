/*
 * Turns an OLAP cell set into the data list of a map control, then asks that control to load
 * either a GIS map or a named shape map. DrawMap first turns the axes so that geography lies on
 * rows. It then finds which member position in the row tuples carries the geographic hierarchy and
 * builds one legend series for each combination of column tuple and non-geographic row members.
 * Rows that share a geographic member are merged into one Data entry, whose value, formatted
 * value, cell id, format string and locale arrays are indexed by series. Each entry's area key
 * comes from the member value or unique name in GIS mode, or from a lookup in the MapIDs tables
 * otherwise. The collected geographic members and the map name, both held in the AppOptions stored
 * in the map's Tag, then decide which SetGisData or SetMapData call is made.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SilverlightBI.Library;
using SilverlightMaps;
using SilverlightMaps.Utils;
using SilverlightMaps.SlData;
using SilverlightMaps.Controls;
using SilverlightOlap;
using System.Xml.Linq;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using Telerik.Windows.Controls;
using System.Linq;
using SilverlightGauges;
using SilverlightGauges.Controls;
using Tuple = SilverlightOlap.Tuple;

namespace SilverlightBI
{
    public partial class CanvasReceiver : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged
    {
        internal static string[] PartsSplitter2;

        /// <summary>
        /// Fills map.Configuration.DataList from the cell set and then requests map data. The tuple
        /// lists and innermost index lists describe the two query axes as the caller laid them out,
        /// and cellSet is keyed by a flat cell index over those axes. The innermost lists hold leaf
        /// tuple positions and filter which tuples are used when ShowInnerMostLevels is set.
        /// </summary>
        internal void DrawMap(Map map, Dictionary<int, RawCell> cellSet, List<Tuple> rowTuples, List<Tuple> columnTuples, List<int> rowInnermostTuples, List<int> columnInnermostTuples)
        {
            // All settings are read from, and written back to, the AppOptions in the map's Tag;
            // without one, nothing is cleared or drawn.
            AppOptions oOption = map.Tag as AppOptions;

            if (oOption == null) { return; }

            // OlapMap is reused later as the label text of GIS entries, and sLoc as their area
            // key.
            string OlapMap = App.TheApp.DefaultMap;
            string sLoc = "";

            // The list is emptied even when the cell set is empty, so a query with no cells still
            // reloads the map, with no data.
            map.Configuration.DataList.Clear();
            List<string> oMembers = new List<string>();

            if (cellSet.Count > 0)
            {
                // The code below treats rows as the geographic axis and columns as the series
                // axis. When measures sit on rows, the two axes and their innermost lists are
                // swapped here and swapped back at the end.
                if (!oOption.MeasuresOnColumns)
                {
                    List<Tuple> temp = rowTuples;
                    rowTuples = columnTuples;
                    columnTuples = temp;

                    List<int> temp2 = rowInnermostTuples;
                    rowInnermostTuples = columnInnermostTuples;
                    columnInnermostTuples = temp2;
                }

                // With one axis empty there is nothing to pair with the geography, so the map name
                // falls back to the default map, lower-cased without spaces.
                if (rowTuples.Count == 0 || columnTuples.Count == 0)
                {
                    oOption.MapName = App.TheApp.DefaultMap.ToLower().Replace(" ", "");
                }

                string sParent;
                // In GIS mode the parent is the default GIS map. Otherwise it is the parent id
                // that MapIDs.oParents gives for the map name, and it selects the oMaps table that
                // turns geographic captions into area ids.
                if (oOption.UseGIS)
                {
                    sParent = App.TheApp.DefaultGISMap;
                }
                else
                {

                    if (string.IsNullOrEmpty(oOption.MapName))
                    {
                        oOption.MapName = App.TheApp.DefaultMap.ToLower().Replace(" ", "");
                    }

                    // "-1" marks an unknown parent, and every later oMaps lookup checks for it
                    // first. The configured map name is tried first, then the default map, both
                    // lower-cased with spaces removed the same way as the keys they are looked up against.
                    sParent = "-1";
                    if (MapIDs.oParents.ContainsKey(oOption.MapName.ToLower().Replace(" ", "")))
                    {
                        sParent = MapIDs.oParents[oOption.MapName.ToLower().Replace(" ", "")];
                    }
                    else if (MapIDs.oParents.ContainsKey(App.TheApp.DefaultMap.ToLower().Replace(" ", "")))
                    {
                        sParent = MapIDs.oParents[App.TheApp.DefaultMap.ToLower().Replace(" ", "")];
                    }
                    else
                    {
                        sParent = "-1";
                    }
                }

                int nLegendCount = 0;
                map.Configuration.UnknownAreaValue = 0;
                // aSeries starts empty; if no legend keys are built below, every per-row value
                // array is zero-length.
                string[] aSeries = new string[nLegendCount];
                int GeoHIndex = -1;
                bool bFoundGeoH = false;
                // Only the first row tuple is inspected. The first member whose hierarchy equals
                // the configured one, or whose hierarchy name appears case-insensitively anywhere
                // in the GeoHierarchies string, becomes the geographic position for all rows.
                // Nothing is searched when no GeoHierarchy is configured.
                if (rowTuples.Count > 0)
                {
                    if (!string.IsNullOrEmpty(map.Configuration.GeoHierarchy))
                    {
                        for (int k = 0; k < rowTuples[0].Members.Count; k++)
                        {
                            Member member = rowTuples[0].Members[k];

                            if (member.strHierarchy == map.Configuration.GeoHierarchy || App.TheApp.GeoHierarchies.ToLower().Contains(member.strHierarchy.ToLower()))
                            {
                                oOption.GeoHierarchy = member.strHierarchy;
                                map.Configuration.GeoHierarchy = member.strHierarchy;
                                GeoHIndex = k;
                                bFoundGeoH = true;

                                break;
                            }
                        }
                    }
                }

                // Without a geographic member the method leaves here with DataList empty, before
                // SetProgress is called and before any map data is requested.
                if (!bFoundGeoH) { return; }

                // Maps each series key to its index. A key is the column tuple's captions joined
                // with ', ', then ', ' and each non-geographic row caption. For example, column
                // 'Sales' with row (USA, 2020) and GeoHIndex 0 gives 'Sales, 2020'. Rows that
                // differ only in their geographic member share a key.
                Dictionary<string, int> legendHash = new Dictionary<string, int>();
                if (bFoundGeoH)
                {
                    if (columnTuples.Count > 0 && rowTuples.Count > 0)
                    {
                        nLegendCount = 0;
                        for (int aliasRowTuple = 0; aliasRowTuple < columnTuples.Count; aliasRowTuple++)
                        {
                            if (columnInnermostTuples.Contains(aliasRowTuple) || !oOption.ShowInnerMostLevels)
                            {
                                string legend = columnTuples[aliasRowTuple].Members[0].strCaption;
                                for (int m = 1; m < columnTuples[aliasRowTuple].Members.Count; m++)
                                {
                                    legend += ", " + columnTuples[aliasRowTuple].Members[m].strCaption;
                                }

                                // Each row caption is prefixed with ', ', so the lookup strings in
                                // the value loop below must be built the same way to hit these
                                // keys.
                                for (int n = 0; n < rowTuples.Count; n++)
                                {
                                    if (rowInnermostTuples.Contains(n) || !oOption.ShowInnerMostLevels)
                                    {
                                        String lookupLegend = "";
                                        for (int n2 = 0; n2 < rowTuples[n].Members.Count; ++n2)
                                        {
                                            if (n2 != GeoHIndex)
                                            {
                                                lookupLegend += ", " + rowTuples[n].Members[n2].strCaption;
                                            }
                                        }
                                        if (!legendHash.ContainsKey(legend + lookupLegend))
                                        {
                                            legendHash.Add(legend + lookupLegend, nLegendCount);
                                            nLegendCount++;
                                        }
                                    }
                                }
                            }
                        }

                        // Indexes are renumbered in key enumeration order, so aSeries[i] is the
                        // label of series i and legendHash maps that label back to the same i.
                        nLegendCount = 0;
                        aSeries = new string[legendHash.Count];
                        foreach (string sKey in legendHash.Keys.ToArray())
                        {
                            aSeries[nLegendCount] = sKey;
                            legendHash[sKey] = nLegendCount;
                            nLegendCount++;
                        }
                    }
                }

                bool bMapNameSet = false;
                // Row positions already folded into an earlier row's Data entry; the outer loop
                // skips them so they do not produce a second entry.
                List<int> lstRParsed = new List<int>();
                for (int rowTuple = 0; rowTuple < rowTuples.Count; rowTuple++)
                {
                    if (GeoHIndex < 0 || GeoHIndex >= rowTuples[rowTuple].Members.Count) { GeoHIndex = 0; }//because GeoH is configured, not the same as data.

                    // A row is used when it is innermost or all levels are shown, and only if it
                    // was not merged into an earlier row.
                    if ((rowInnermostTuples.Contains(rowTuple) || !oOption.ShowInnerMostLevels) && !lstRParsed.Contains(rowTuple))
                    {
                        lstRParsed.Add(rowTuple);
                        // caption is the label of non-GIS entries; only innermost rows append
                        // their remaining member captions to it.
                        string caption = rowTuples[rowTuple].Members[0].strCaption;


                        // oMembers gathers the geographic member values later sent to the GIS
                        // service. A member at level 0 is represented by DefaultGISMap instead of
                        // its own value.
                        if (rowInnermostTuples.Contains(rowTuple) && GeoHIndex > -1)
                        {
                            oMembers.AddSafe(rowTuples[rowTuple].Members[0].nLNum == 0 ? App.TheApp.DefaultGISMap : rowTuples[rowTuple].Members[0].strMemberValue);
                        }


                        for (int m = 1; m < rowTuples[rowTuple].Members.Count; m++)
                        {
                            if (rowInnermostTuples.Contains(rowTuple))
                            {
                                caption += ", " + rowTuples[rowTuple].Members[m].strCaption;
                                if (m == GeoHIndex)
                                {
                                    oMembers.AddSafe(rowTuples[rowTuple].Members[m].nLNum == 0 ? App.TheApp.DefaultGISMap : rowTuples[rowTuple].Members[m].strMemberValue);
                                }
                            }
                        }

                        // Parallel arrays indexed by series number. Slots of series that match no
                        // row and column pair keep 0 and null.
                        double[] aValues = new double[aSeries.Length];
                        string[] aFmtVal = new string[aSeries.Length];
                        string[] aFmtStr = new string[aSeries.Length];
                        string[] aCellID = new string[aSeries.Length];
                        string[] aLocal = new string[aSeries.Length];
                        int cellCollIndex = 0;
                        // Stays true until at least one matching cell exists; a row whose cells
                        // are all absent adds no Data entry.
                        bool bNullOnly = true;

                        for (int aliasColumnTuple = 0; aliasColumnTuple < columnTuples.Count; aliasColumnTuple++)
                        {
                            if (columnInnermostTuples.Contains(aliasColumnTuple) || !oOption.ShowInnerMostLevels)
                            {
                                string tempLegend2 = "";
                                for (int r = 0; r < columnTuples[aliasColumnTuple].Members.Count; r++)
                                {
                                    // Joined with ', ' exactly like the legend keys above, so the
                                    // combined string can be looked up.
                                    tempLegend2 += (tempLegend2 == "" ? "" : ", ") + columnTuples[aliasColumnTuple].Members[r].strCaption;
                                }

                                // Rows from the current one onward whose geographic unique name
                                // equals this row's are merged into this entry, each filling the
                                // series slot chosen by its own non-geographic captions. For
                                // example, rows (USA, 2020) and (USA, 2021) under column 'Sales'
                                // fill the slots 'Sales, 2020' and 'Sales, 2021' of one USA entry.
                                for (int n = rowTuple; n < rowTuples.Count; n++)
                                {
                                    if (rowTuples[rowTuple].Members[GeoHIndex].strUName == rowTuples[n].Members[GeoHIndex].strUName)
                                    {
                                        string tempLegend = "";
                                        for (int n2 = 0; n2 < rowTuples[n].Members.Count; ++n2)
                                        {
                                            if (n2 != GeoHIndex) tempLegend += ", " + rowTuples[n].Members[n2].strCaption;
                                        }
                                        if (legendHash.ContainsKey(tempLegend2 + tempLegend))
                                        {
                                            // Recording n stops the merged row from starting its
                                            // own entry later.
                                            lstRParsed.AddSafe(n);
                                            cellCollIndex = legendHash[tempLegend2 + tempLegend];
                                            // Cells are keyed row-major in the caller's axis
                                            // order. For example, row 2, column 3 of 5 columns
                                            // gives key 13.
                                            int nCIndex = oOption.MeasuresOnColumns ? n * columnTuples.Count + aliasColumnTuple : aliasColumnTuple * rowTuples.Count + n;
                                            // A missing cell becomes NaN but leaves bNullOnly
                                            // unchanged and its text slots null.
                                            if (!cellSet.ContainsKey(nCIndex)) aValues[cellCollIndex] = Double.NaN;
                                            else
                                            {
                                                RawCell cell = cellSet[nCIndex];
                                                bNullOnly = false;
                                                // Null and date values have no numeric value to
                                                // shade, so they become NaN while their formatted
                                                // text is still kept.
                                                if (cell.strValueType == "null" || cell.strValueType == "dateTime")
                                                {
                                                    aValues[cellCollIndex] = Double.NaN;
                                                }
                                                else
                                                {
                                                    aValues[cellCollIndex] = cell.Value;
                                                }
                                                aFmtVal[cellCollIndex] = cell.strFmtValue;
                                                // The cell id records the row and column positions
                                                // in the swapped orientation, as 'row|column'.
                                                aCellID[cellCollIndex] = n.ToString() + "|" + aliasColumnTuple.ToString();
                                                aLocal[cellCollIndex] = TalteVo.GetLocale(cell.strLocale);
                                                aFmtStr[cellCollIndex] = cell.strFormatString;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (!bNullOnly)
                        {
                            // The start and end colors are the same, so the brush is a solid color
                            // chosen by row position.
                            Color c1 = MapUtils.GetMapColorStart(rowTuple);
                            LinearGradientBrush BG = Functions.SetLinearGradient(c1, c1);
                            string sGeo = rowTuples[rowTuple].Members[GeoHIndex].strCaption;
                            string GeoSpecified = sGeo.ToLower();

                            // A GIS caption without '|' is not used as an area key and is replaced
                            // by the default map. Outside GIS, a few country spellings become
                            // 'usa' and 'uk'; spaces are still present at this point, hence the
                            // 'united states' variant.
                            if (oOption.UseGIS)
                            {
                                if (string.IsNullOrEmpty(GeoSpecified) || GeoSpecified.IndexOf('|') == -1)
                                {
                                    GeoSpecified = App.TheApp.DefaultMap;
                                }
                            }
                            else
                            {
                                if (GeoSpecified == "us" || GeoSpecified == "united states" || GeoSpecified == "unitedstatesofamerica" || GeoSpecified == "unitedstates") { GeoSpecified = "usa"; }
                                else if (GeoSpecified == "unitedkingdom") { GeoSpecified = "uk"; }
                            }
                            bNullOnly = true;
                            // GIS entries are keyed by sLoc, taken from the geographic member, and
                            // labeled by all member captions joined with ', '.
                            if (oOption.UseGIS)
                            {
                                sLoc = "";
                                OlapMap = "";

                                for (int m = 0; m < rowTuples[rowTuple].Members.Count; m++)
                                {
                                    Member mMember = rowTuples[rowTuple].Members[m];

                                    // Only the first member at the geographic position sets sLoc;
                                    // the loop goes on so that every caption is collected into
                                    // OlapMap.
                                    if (sLoc == "" && GeoHIndex == m)
                                    {
                                        if (bMapNameSet)
                                        {
                                            bMapNameSet = false;
                                            string sMembers = "";
                                            for (int r = rowTuple; r >= 0 ; r--)
                                            {
                                                if (mMember.strParentMemberUName == rowTuples[r].Members[m].strUName)
                                                {
                                                    sMembers = string.IsNullOrEmpty(rowTuples[r].Members[m].strMemberValue) ? rowTuples[r].Members[m].strCaption : rowTuples[r].Members[m].strMemberValue;
                                                    break;
                                                }
                                            }

                                            if (string.IsNullOrWhiteSpace(mMember.strParentMemberUName) || string.IsNullOrWhiteSpace(sMembers))
                                            {
                                                oOption.MapName = App.TheApp.DefaultMap;
                                            }
                                            else
                                            {
                                                oOption.MapName = mMember.strParentMemberUName + "|" + sMembers + "|1";
                                            }
                                        }

                                        oOption.GeoHierarchy = mMember.strHierarchy;
                                        map.Configuration.GeoHierarchy = mMember.strHierarchy;
                                        bFoundGeoH = true;
                                        // sLoc is the member value when present, or DefaultGISMap
                                        // at level 0. Otherwise it is the unique name with its
                                        // level or hierarchy prefix, '&' and brackets removed and
                                        // '].[' turned into commas. For example,
                                        // '[Geo].[Country].&[US]' with level name
                                        // '[Geo].[Country]' yields 'US'.
                                        if (!string.IsNullOrEmpty(mMember.strMemberValue))
                                        {
                                            sLoc = mMember.nLNum == 0 ? App.TheApp.DefaultGISMap : mMember.strMemberValue;
                                        }
                                        else if (mMember.strUName.IndexOf(mMember.strLName) > -1)
                                        {
                                            sLoc = mMember.strUName.Replace(mMember.strLName + ".", "").Replace("&", "").Replace("].[", ",").Replace("[", "").Replace("]", "");
                                        }
                                        else
                                        {
                                            sLoc = mMember.strUName.Replace(mMember.strHierarchy + ".", "").Replace("&", "").Replace("].[", ",").Replace("[", "").Replace("]", "");
                                        }
                                    }

                                    OlapMap += (OlapMap == "" ? "" : ", ") + mMember.strCaption;
                                }

                                map.Configuration.DataList.Add(new Data(sLoc, aValues, OlapMap, aSeries, aFmtVal, BG, aCellID, aFmtStr, aLocal));
                            }
                            else if (!oOption.UseGIS && sParent != "-1" && MapIDs.oMaps.ContainsKey(sParent) && MapIDs.oMaps[sParent].ContainsKey(GeoSpecified))
                            {
                                map.Configuration.DataList.Add(new Data(MapIDs.oMaps[sParent][GeoSpecified], aValues, caption, aSeries, aFmtVal, BG, aCellID, aFmtStr, aLocal));
                            }
                            else if (!oOption.UseGIS)
                            {
                                // Otherwise each member is tried in turn, with the country aliases
                                // applied each time: its space-free caption, then the part of its
                                // unique name after the first '&' (or the last part split by
                                // PartsSplitter2), then its raw member value. The first candidate
                                // found in the parent's table wins.
                                bool bFound = false;
                                for (int m = 0; m < rowTuples[rowTuple].Members.Count; m++)
                                {
                                    GeoSpecified = rowTuples[rowTuple].Members[m].strCaption.ToLower().Replace(" ", "");
                                    if (GeoSpecified == "us" || GeoSpecified == "unitedstates" || GeoSpecified == "unitedstatesofamerica" || GeoSpecified == "unitedstates") { GeoSpecified = "usa"; }
                                    else if (GeoSpecified == "unitedkingdom") { GeoSpecified = "uk"; }

                                    if (sParent != "-1" && MapIDs.oMaps.ContainsKey(sParent) && MapIDs.oMaps[sParent].ContainsKey(GeoSpecified))
                                    {
                                        bFound = true;
                                        break;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            if (!string.IsNullOrWhiteSpace(rowTuples[rowTuple].Members[m].strUName))
                                            {
                                                if (rowTuples[rowTuple].Members[m].strUName.Contains("&"))
                                                {
                                                    string[] aNames = rowTuples[rowTuple].Members[m].strUName.Split(new char[1] { '&' });
                                                    // For example, '[Geo].[Country].&[United Kingdom]'
                                                    // splits into two parts; the second becomes
                                                    // 'unitedkingdom', and the alias check then turns it
                                                    // into 'uk'.
                                                    GeoSpecified = aNames.Length == 0 ? App.TheApp.DefaultMap : (aNames.Length > 1 ? aNames[1] : aNames[aNames.Length - 1]).Replace("[", "").Replace("]", "").ToLower().Replace(" ", "");
                                                }
                                                else
                                                {
                                                    string[] aNames = rowTuples[rowTuple].Members[m].strUName.Split(PartsSplitter2, StringSplitOptions.RemoveEmptyEntries);
                                                    GeoSpecified = aNames.Length == 0 ? App.TheApp.DefaultMap : aNames[aNames.Length - 1].Replace("[", "").Replace("]", "").ToLower().Replace(" ", "");
                                                }

                                                if (GeoSpecified == "us" || GeoSpecified == "unitedstates" || GeoSpecified == "unitedstatesofamerica" || GeoSpecified == "unitedstates") { GeoSpecified = "usa"; }
                                                else if (GeoSpecified == "unitedkingdom") { GeoSpecified = "uk"; }
                                            }
                                        }
                                        catch
                                        {
                                            // Any failure while parsing the unique name sets the
                                            // candidate to '-1', and the search moves on to the
                                            // member value.
                                            GeoSpecified = "-1";
                                        }

                                        if (sParent != "-1" && MapIDs.oMaps.ContainsKey(sParent) && MapIDs.oMaps[sParent].ContainsKey(GeoSpecified))
                                        {
                                            bFound = true;
                                            break;
                                        }

                                        if (!string.IsNullOrWhiteSpace(rowTuples[rowTuple].Members[m].strMemberValue))
                                        {
                                            // The member value is used as is, without lower-casing
                                            // or removing spaces, so it matches only a table key
                                            // written the same way.
                                            GeoSpecified = rowTuples[rowTuple].Members[m].strMemberValue;
                                            if (GeoSpecified == "us" || GeoSpecified == "unitedstates" || GeoSpecified == "unitedstatesofamerica" || GeoSpecified == "unitedstates") { GeoSpecified = "usa"; }
                                            else if (GeoSpecified == "unitedkingdom") { GeoSpecified = "uk"; }
                                            if (sParent != "-1" && MapIDs.oMaps.ContainsKey(sParent) && MapIDs.oMaps[sParent].ContainsKey(GeoSpecified))
                                            {
                                                bFound = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // When no member matched, the last candidate tried is looked up as
                                // a map name in oParents. Failing that, the entry gets an empty
                                // area key but is still added.
                                map.Configuration.DataList.Add(new Data(bFound ? MapIDs.oMaps[sParent][GeoSpecified] : MapIDs.oParents.ContainsKey(GeoSpecified.ToLower().Replace(" ", "")) ? MapIDs.oParents[GeoSpecified.ToLower().Replace(" ", "")] : "", aValues, caption, aSeries, aFmtVal, BG, aCellID, aFmtStr, aLocal));

                            }
                        }
                    }
                }
                // Swaps the local references back to the caller's orientation.
                if (!oOption.MeasuresOnColumns)
                {
                    List<Tuple> temp = rowTuples;
                    rowTuples = columnTuples;
                    columnTuples = temp;

                    List<int> temp2 = rowInnermostTuples;
                    rowInnermostTuples = columnInnermostTuples;
                    columnInnermostTuples = temp2;
                }
            }

            // Also reached when the cell set is empty; DataList then stays empty and only the map
            // itself is reloaded.
            SetProgress(false);


            try
            {
                // The default GIS member is dropped when other members exist, and '0' is dropped
                // whenever present.
                if (oMembers.Count > 1 && oMembers.Contains(App.TheApp.DefaultGISMap)) { oMembers.Remove(App.TheApp.DefaultGISMap); }

                if (oMembers.Contains("0")) { oMembers.Remove("0"); }

                // In GIS mode an empty member list falls back to the default map name.
                if (oOption.UseGIS && oMembers.Count == 0) { oOption.GeoMembers = App.TheApp.DefaultMap; }
                else
                {
                    // Members are sent joined by '|'. A single member is repeated, so ['A'] gives
                    // 'A|A', unless that member is DefaultGISMap.
                    oOption.GeoMembers = string.Join("|", oMembers);
                    if (oMembers.Count == 1 && oMembers.First() != App.TheApp.DefaultGISMap) { oOption.GeoMembers += "|" + oMembers.First(); }
                }

                if (oOption.UseGIS)
                {
                    SetProgress(true);
                    if (oOption.MapName == "")
                    {
                        oOption.MapName = App.TheApp.DefaultMap.ToLower().Replace(" ", "");
                    }

                    // GIS coordinates default to 1 and 1. If DefaultMap has a '|', each of its
                    // first two parts that parses as an integer replaces its default; for example,
                    // '3|7' gives 3 and 7.
                    int x, y;
                    string[] xxx = App.TheApp.DefaultMap.Split(new char[] { '|' });
                    int x2 = 1;
                    int y2 = 1;
                    if (xxx.Length > 1)
                    {
                        if (int.TryParse(xxx[0], out x)) { x2 = x; }
                        if (int.TryParse(xxx[1], out y)) { y2 = y; }
                    }
                    
                    // A MapName whose first two '|' parts both parse as integers supplies the
                    // coordinates instead. If either part fails to parse, or there is no '|', the
                    // defaults above are passed to SetGisData.
                    if (oOption.MapName != "")
                    {
                        if (oOption.MapDrillDown)
                        {
                            var yyy = oOption.MapName.Split(new char[] { '|' });
                            if (yyy.Length > 1)
                            {
                                if (int.TryParse(yyy[0], out x) && int.TryParse(yyy[1], out y))
                                {
                                    map.SetGisData(x, y, oOption.GeoMembers, oOption.GISEndpoint);
                                }
                                else
                                {
                                    map.SetGisData(x2, y2, oOption.GeoMembers, oOption.GISEndpoint);
                                }
                            }
                            else
                            {
                                map.SetGisData(x2, y2, oOption.GeoMembers, oOption.GISEndpoint);
                            }
                        }
                        else
                        {
                            var yyy = oOption.MapName.Split(new char[] { '|' });
                            if (yyy.Length > 1)
                            {
                                if (int.TryParse(yyy[0], out x) && int.TryParse(yyy[1], out y))
                                {
                                    map.SetGisData(x, y, oOption.GeoMembers, oOption.GISEndpoint);
                                }
                                else
                                {
                                    map.SetGisData(x2, y2, oOption.GeoMembers, oOption.GISEndpoint);
                                }
                            }
                            else
                            {
                                map.SetGisData(x2, y2, oOption.GeoMembers, oOption.GISEndpoint);
                            }
                        }
                    }
                    else
                    {
                       map.SetGisData(x2, y2, oOption.GeoMembers, oOption.GISEndpoint);
                    }
                }
                else
                {
                    // Outside GIS the map name is normalized for the oParents lookup, and an
                    // unknown name falls back to the default map name before SetMapData is called.
                    if (oOption.MapName.ToLower().Replace(" ", "") == "unitedstates") { oOption.MapName = "usa"; }

                    // Configuration.MapName receives the name before normalization and before the
                    // fallback below.
                    map.Configuration.MapName = oOption.MapName;
                    if (MapIDs.oParents.ContainsKey(oOption.MapName.ToLower().Replace(" ", "")))
                    {
                        map.SetMapData(oOption.MapsLocationURL, oOption.MapName.ToLower().Replace(" ", ""));
                    }
                    else
                    {
                        oOption.MapName = App.TheApp.DefaultMap.ToLower().Replace(" ", "");
                        map.SetMapData(oOption.MapsLocationURL, oOption.MapName);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from the member handling or the map calls clears the progress
                // indicator and is shown in a message window instead of propagating.
                SetProgress(false);
                MessageWindow.ShowError(ex);
            }
        }
    }
}
