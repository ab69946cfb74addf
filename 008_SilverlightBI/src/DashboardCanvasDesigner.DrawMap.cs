/*
 * Turns an OLAP cell set into area data for a map control, then shows it as a Bing, GIS or shape
 * map. DrawMap hands the axes to FillMapData, swapped when measures sit on rows, so the geographic
 * axis always arrives as rowTuples. FillMapData fills map.Configuration.DataList and gathers geo
 * member keys, which UpdateGeoMembers writes into the options. The Bing path stores a 13-slot
 * state array in map.UserState that map_SeriesChanged reads back later. The AppOptions held in
 * map.Tag is read and also rewritten along the way.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using OlapTuple = SilverlightOlap.Tuple;

namespace SilverlightBI {
    public partial class DashboardCanvasDesigner : UserControl, SilverlightBI.Library.IOpenSave, SilverlightOlap.IMainPage, System.ComponentModel.INotifyPropertyChanged, SilverlightBI.Library.IViewer {
        /// <summary>
        /// Entry point for one redraw: fills the data list, then picks exactly one display path.
        /// Exceptions from FillMapData are not caught here, only those from the display step.
        /// </summary>
        internal void DrawMap(SilverlightMaps.Map map, Dictionary<int, SilverlightOlap.RawCell> cellSet, List<OlapTuple> rowTuples, List<OlapTuple> columnTuples, List<int> rowInnermostTuples, List<int> columnInnermostTuples) {
            // The options travel with the map in its Tag; a map without them is left untouched.
            SilverlightOlap.AppOptions options = map.Tag as SilverlightOlap.AppOptions;
            if (options == null) {
                return;
            }
            // The shared appOptions field is set only on the first draw and is never replaced by
            // later maps.
            if (appOptions == null) {
                appOptions = options;
            }
            // Cleared before filling so entries from an earlier draw do not mix with the new ones.
            map.Configuration.DataList.Clear();
            List<string> geoMembers = new List<string>();
            // An empty cell set skips filling but still reaches the display step, which then shows
            // a map with no data.
            if (cellSet.Count > 0) {
                // The axis holding measures is passed as the column axis, so FillMapData always
                // treats its row parameter as the geographic axis.
                bool filled = options.MeasuresOnColumns
                    ? FillMapData(map, options, cellSet, rowTuples, columnTuples, rowInnermostTuples, columnInnermostTuples, geoMembers)
                    : FillMapData(map, options, cellSet, columnTuples, rowTuples, columnInnermostTuples, rowInnermostTuples, geoMembers);
                // False means no geographic member position was found; the method returns before
                // progress is reset or any map is shown.
                if (!filled) {
                    return;
                }
            }
            // ShowGisMap and RequestFullCaptions turn progress back on while their own requests
            // run.
            SetProgress(false);
            try {
                UpdateGeoMembers(options, geoMembers);
                // Bing is used whenever both Bing flags are on, whatever UseGIS says; GIS needs
                // UseGIS without both flags; everything else gets a shape map.
                if (options.UseGIS || App.TheApp.UseBingMaps && App.TheApp.UseBingGeocoding) {
                    if (App.TheApp.UseBingMaps && App.TheApp.UseBingGeocoding) {
                        ShowBingMap(map, options, cellSet, rowTuples, columnTuples, rowInnermostTuples, columnInnermostTuples);
                    } else {
                        ShowGisMap(map, options);
                    }
                } else {
                    ShowShapeMap(map, options);
                }
            } catch (Exception ex) {
                RaiseErrorEvent(ex.Message);
            }
        }

        /// <summary>
        /// Builds one data entry per geographic member: series are named from column captions plus
        /// the row's other captions, and every later row with the same geo unique name is merged
        /// into the first row's entry. Returns false only when no geo position can be found.
        /// </summary>
        private bool FillMapData(SilverlightMaps.Map map, SilverlightOlap.AppOptions options, Dictionary<int, SilverlightOlap.RawCell> cellSet, List<OlapTuple> rowTuples, List<OlapTuple> columnTuples, List<int> rowInnermostTuples, List<int> columnInnermostTuples, List<string> geoMembers) {
            // With an empty axis the map name is forced back to the default key, spaces removed
            // and lower-cased.
            if (rowTuples.Count == 0 || columnTuples.Count == 0) {
                options.MapName = App.TheApp.DefaultMap.ToLower().Replace(" ", "");
            }
            string parentMapId;
            if (options.UseGIS) {
                parentMapId = App.TheApp.DefaultGISMap;
            } else {
                if (string.IsNullOrEmpty(options.MapName)) {
                    options.MapName = App.TheApp.DefaultMap.ToLower().Replace(" ", "");
                }
                string mapKey = options.MapName.ToLower().Replace(" ", "");
                string defaultKey = App.TheApp.DefaultMap.ToLower().Replace(" ", "");
                // oParents maps a map key to its parent map id; "-1" marks an unknown parent, and
                // HasArea rejects it.
                if (SilverlightMaps.Utils.MapIDs.oParents.ContainsKey(mapKey)) {
                    parentMapId = SilverlightMaps.Utils.MapIDs.oParents[mapKey];
                } else if (SilverlightMaps.Utils.MapIDs.oParents.ContainsKey(defaultKey)) {
                    parentMapId = SilverlightMaps.Utils.MapIDs.oParents[defaultKey];
                } else {
                    parentMapId = "-1";
                }
            }
            map.Configuration.UnknownAreaValue = 0d;
            string[] seriesNames = new string[0];
            // A negative stored position means none was chosen; FindGeoMemberPos then searches,
            // but its result stays local and is not written back to GeoMemberPos.
            int geoPos = options.GeoMemberPos;
            if (geoPos < 0) {
                geoPos = FindGeoMemberPos(map, options, rowTuples);
                if (geoPos < 0) {
                    return false;
                }
            }

            // A key is the column caption plus RowSuffix. For column "Sales" and row (France,
            // 2020) with geoPos 0 the key is "Sales, 2020", so rows that differ only in their geo
            // member share a series.
            Dictionary<string, int> seriesIndex = new Dictionary<string, int>();
            if (columnTuples.Count > 0 && rowTuples.Count > 0) {
                for (int col = 0; col < columnTuples.Count; col++) {
                    // With ShowInnerMostLevels on, only innermost column tuples become series.
                    if (!columnInnermostTuples.Contains(col) && options.ShowInnerMostLevels) {
                        continue;
                    }
                    var columnMembers = columnTuples[col].Members;
                    string columnCaption = columnMembers[0].strCaption;
                    for (int n = 1; n < columnMembers.Count; n++) {
                        columnCaption = columnCaption + ", " + columnMembers[n].strCaption;
                    }
                    for (int row = 0; row < rowTuples.Count; row++) {
                        if (rowInnermostTuples.Contains(row) || !options.ShowInnerMostLevels) {
                            string key = columnCaption + RowSuffix(rowTuples[row], geoPos);
                            if (!seriesIndex.ContainsKey(key)) {
                                seriesIndex.Add(key, seriesIndex.Count);
                            }
                        }
                    }
                }
                // Indexes are renumbered by position in seriesNames, so an index always points at
                // its own name in every per-row array below.
                seriesNames = new string[seriesIndex.Count];
                seriesIndex.Keys.CopyTo(seriesNames, 0);
                for (int n = 0; n < seriesNames.Length; n++) {
                    seriesIndex[seriesNames[n]] = n;
                }
            }

            // Rows already merged into an earlier entry are recorded here and skipped when the
            // outer loop reaches them.
            List<int> handledRows = new List<int>();
            for (int row = 0; row < rowTuples.Count; row++) {
                // A tuple shorter than the geo position falls back to member 0 for this and later
                // rows.
                if (geoPos < 0 || geoPos >= rowTuples[row].Members.Count) {
                    geoPos = 0;
                }
                if (!rowInnermostTuples.Contains(row) && options.ShowInnerMostLevels || handledRows.Contains(row)) {
                    continue;
                }
                handledRows.Add(row);
                var members = rowTuples[row].Members;
                bool innermost = rowInnermostTuples.Contains(row);
                string rowCaption = members[0].strCaption;
                // Geo members and the full joined caption are only taken from innermost rows;
                // other rows keep just their first member's caption.
                if (innermost) {
                    if (geoPos == 0) {
                        AddGeoMember(geoMembers, members[0]);
                    }
                    for (int n = 1; n < members.Count; n++) {
                        rowCaption = rowCaption + ", " + members[n].strCaption;
                        if (n == geoPos) {
                            AddGeoMember(geoMembers, members[n]);
                        }
                    }
                }

                // Parallel arrays, one slot per series; a slot with no cell keeps 0 and null
                // strings unless set to NaN below.
                double[] values = new double[seriesNames.Length];
                string[] formattedValues = new string[seriesNames.Length];
                string[] formatStrings = new string[seriesNames.Length];
                string[] cellKeys = new string[seriesNames.Length];
                string[] locales = new string[seriesNames.Length];
                bool isEmpty = true;
                for (int col = 0; col < columnTuples.Count; col++) {
                    if (!columnInnermostTuples.Contains(col) && options.ShowInnerMostLevels) {
                        continue;
                    }
                    string columnCaption = "";
                    foreach (var member in columnTuples[col].Members) {
                        columnCaption = columnCaption + (columnCaption == "" ? "" : ", ") + member.strCaption;
                    }
                    // Scans from the current row to the end for rows with the same geo unique name
                    // and puts each one's cell into its series slot.
                    for (int other = row; other < rowTuples.Count; other++) {
                        if (rowTuples[row].Members[geoPos].strUName != rowTuples[other].Members[geoPos].strUName) {
                            continue;
                        }
                        int index;
                        if (!seriesIndex.TryGetValue(columnCaption + RowSuffix(rowTuples[other], geoPos), out index)) {
                            continue;
                        }
                        Extensions.AddSafe(handledRows, other);
                        // This is a row-major ordinal over the cell set's own axes, so swapped
                        // axes are swapped back. For example, with 3 columns, row 2 and column 1
                        // give 2 * 3 + 1 = 7.
                        int cellOrdinal = options.MeasuresOnColumns ? other * columnTuples.Count + col : col * rowTuples.Count + other;
                        // A missing cell counts as NaN and does not make the row non-empty.
                        if (!cellSet.ContainsKey(cellOrdinal)) {
                            values[index] = double.NaN;
                            continue;
                        }
                        SilverlightOlap.RawCell cell = cellSet[cellOrdinal];
                        isEmpty = false;
                        // Null and date cells cannot be plotted as numbers, so they become NaN
                        // while their formatted text is still kept.
                        if (cell.strValueType == "null" || cell.strValueType == "dateTime") {
                            values[index] = double.NaN;
                        } else {
                            values[index] = cell.Value;
                        }
                        formattedValues[index] = cell.strFmtValue;
                        // Cell keys use "row|col" of the axes as passed here, which may be the
                        // swapped axes.
                        cellKeys[index] = other.ToString() + "|" + col.ToString();
                        locales[index] = SilverlightOlap.TalteVo.GetLocale(cell.strLocale);
                        formatStrings[index] = cell.strFormatString;
                    }
                }
                // A row whose cells are all missing adds no entry to the map.
                if (isEmpty) {
                    continue;
                }

                // Start and end colour are the same, so the brush is a solid colour chosen by row
                // index.
                Color color = SilverlightMaps.Utils.MapUtils.GetMapColorStart(row);
                Brush brush = SilverlightMaps.Utils.Functions.SetLinearGradient(color, color);
                // In GIS mode an entry is keyed by GetGisId and captioned with all members. Under
                // Bing, no entry is added, because ShowBingMap builds its own data.
                if (options.UseGIS) {
                    if (!(App.TheApp.UseBingGeocoding && App.TheApp.UseBingMaps)) {
                        string geoId = "";
                        string caption = "";
                        for (int n = 0; n < members.Count; n++) {
                            SilverlightOlap.Member member = members[n];
                            if (n == geoPos) {
                                options.GeoHierarchy = member.strHierarchy;
                                map.Configuration.GeoHierarchy = member.strHierarchy;
                                geoId = GetGisId(member);
                            }
                            caption = caption + (caption == "" ? "" : ", ") + member.strCaption;
                        }
                        map.Configuration.DataList.Add(new SilverlightMaps.SlData.Data(geoId, values, caption, seriesNames, formattedValues, brush, cellKeys, formatStrings, locales));
                    }
                    continue;
                }

                // Shape keys are lower-case captions; "united states" with its space and the
                // no-space spellings all become "usa".
                string mapKey = members[geoPos].strCaption.ToLower();
                mapKey = mapKey == "united states" ? "usa" : NormalizeCountryKey(mapKey);
                string areaId;
                // TryFindAreaKey may rewrite mapKey through ref, so the lookup uses whichever
                // candidate matched.
                if (HasArea(parentMapId, mapKey) || TryFindAreaKey(parentMapId, rowTuples[row], ref mapKey)) {
                    areaId = SilverlightMaps.Utils.MapIDs.oMaps[parentMapId][mapKey];
                } else {
                    // If no area matches, the key is tried as a map of its own in oParents;
                    // failing that the entry gets an empty id.
                    string parentKey = mapKey.ToLower().Replace(" ", "");
                    areaId = SilverlightMaps.Utils.MapIDs.oParents.ContainsKey(parentKey) ? SilverlightMaps.Utils.MapIDs.oParents[parentKey] : string.Empty;
                }
                map.Configuration.DataList.Add(new SilverlightMaps.SlData.Data(areaId, values, rowCaption, seriesNames, formattedValues, brush, cellKeys, formatStrings, locales));
            }
            return true;
        }

        /// <summary>
        /// Returns the index of the first member in the first row tuple whose hierarchy equals the
        /// configured geo hierarchy or appears, case-insensitively, inside the app's GeoHierarchies
        /// text. The match is written back to both option objects. Returns -1 when no geo hierarchy
        /// is configured.
        /// </summary>
        private static int FindGeoMemberPos(SilverlightMaps.Map map, SilverlightOlap.AppOptions options, List<OlapTuple> rowTuples) {
            if (rowTuples.Count == 0 || string.IsNullOrEmpty(map.Configuration.GeoHierarchy)) {
                return -1;
            }
            var members = rowTuples[0].Members;
            for (int n = 0; n < members.Count; n++) {
                string hierarchy = members[n].strHierarchy;
                if (hierarchy == map.Configuration.GeoHierarchy || App.TheApp.GeoHierarchies.ToLower().Contains(hierarchy.ToLower())) {
                    options.GeoHierarchy = hierarchy;
                    map.Configuration.GeoHierarchy = hierarchy;
                    return n;
                }
            }
            return -1;
        }

        /// <summary>
        /// Each non-geo caption is prefixed with ", ": tuple (France, 2020, Bikes) with geoPos 0
        /// gives ", 2020, Bikes".
        /// </summary>
        private static string RowSuffix(OlapTuple tuple, int geoPos) {
            string suffix = "";
            for (int n = 0; n < tuple.Members.Count; n++) {
                if (n != geoPos) {
                    suffix = suffix + ", " + tuple.Members[n].strCaption;
                }
            }
            return suffix;
        }

        private static void AddGeoMember(List<string> geoMembers, SilverlightOlap.Member member) {
            // A member at level 0 stands for the whole map and is recorded as the default GIS map
            // id, not its own value.
            Extensions.AddSafe(geoMembers, member.nLNum == 0 ? App.TheApp.DefaultGISMap : member.strMemberValue);
        }

        /// <summary>
        /// Prefers the member value; otherwise strips the level or hierarchy prefix from the unique
        /// name. For "[Geo].[Country].&amp;[FR]" with level "[Geo].[Country]" the result is "FR",
        /// and multi-part keys come out comma-separated.
        /// </summary>
        private static string GetGisId(SilverlightOlap.Member member) {
            if (!string.IsNullOrEmpty(member.strMemberValue)) {
                return member.nLNum == 0 ? App.TheApp.DefaultGISMap : member.strMemberValue;
            }
            string prefix = member.strUName.IndexOf(member.strLName) > -1 ? member.strLName : member.strHierarchy;
            return member.strUName.Replace(prefix + ".", "").Replace("&", "").Replace("].[", ",").Replace("[", "").Replace("]", "");
        }

        private static string NormalizeCountryKey(string key) {
            if (key == "us" || key == "unitedstates" || key == "unitedstatesofamerica") {
                return "usa";
            }
            if (key == "unitedkingdom") {
                return "uk";
            }
            return key;
        }

        /// <summary>
        /// True only for a known parent map whose area table holds the key.
        /// </summary>
        private static bool HasArea(string parentMapId, string mapKey) {
            return parentMapId != "-1" && SilverlightMaps.Utils.MapIDs.oMaps.ContainsKey(parentMapId) && SilverlightMaps.Utils.MapIDs.oMaps[parentMapId].ContainsKey(mapKey);
        }

        /// <summary>
        /// For each member in turn, tries the spaceless caption, then a key from the unique name,
        /// then the member value, and stops at the first known area. On failure mapKey keeps the
        /// last candidate tried, which the caller then looks up in oParents.
        /// </summary>
        private static bool TryFindAreaKey(string parentMapId, OlapTuple tuple, ref string mapKey) {
            foreach (var member in tuple.Members) {
                mapKey = NormalizeCountryKey(member.strCaption.ToLower().Replace(" ", ""));
                if (HasArea(parentMapId, mapKey)) {
                    return true;
                }
                try {
                    if (!string.IsNullOrWhiteSpace(member.strUName)) {
                        mapKey = NormalizeCountryKey(KeyFromUniqueName(member.strUName));
                    }
                } catch {
                    // A unique name that cannot be parsed yields "-1", a key no area table is
                    // expected to match.
                    mapKey = "-1";
                }
                if (HasArea(parentMapId, mapKey)) {
                    return true;
                }
                if (!string.IsNullOrWhiteSpace(member.strMemberValue)) {
                    mapKey = NormalizeCountryKey(member.strMemberValue);
                    if (HasArea(parentMapId, mapKey)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// With "&amp;" the text after the first "&amp;" is used, so
        /// "[Geo].[Country].&amp;[France]" gives "france". Without it the last non-empty part after
        /// splitting is used, or the default map when none remains.
        /// </summary>
        private static string KeyFromUniqueName(string uniqueName) {
            string[] parts;
            if (uniqueName.Contains("&")) {
                parts = uniqueName.Split('&');
                return CleanKey(parts.Length > 1 ? parts[1] : parts[parts.Length - 1]);
            }
            parts = uniqueName.Split(PartsSplitter2, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 0 ? App.TheApp.DefaultMap : CleanKey(parts[parts.Length - 1]);
        }

        private static string CleanKey(string part) {
            return part.Replace("[", "").Replace("]", "").ToLower().Replace(" ", "");
        }

        /// <summary>
        /// Drops the default GIS id when real members exist, and removes one "0" entry. GIS with
        /// nothing left falls back to the default map. Otherwise the keys are joined with "|", and
        /// a single non-default key is written twice, so ["FR"] becomes "FR|FR".
        /// </summary>
        private static void UpdateGeoMembers(SilverlightOlap.AppOptions options, List<string> geoMembers) {
            if (geoMembers.Count > 1 && geoMembers.Contains(App.TheApp.DefaultGISMap)) {
                geoMembers.Remove(App.TheApp.DefaultGISMap);
            }
            geoMembers.Remove("0");
            if (options.UseGIS && geoMembers.Count == 0) {
                options.GeoMembers = App.TheApp.DefaultMap;
                return;
            }
            options.GeoMembers = string.Join("|", geoMembers);
            if (geoMembers.Count == 1 && geoMembers[0] != App.TheApp.DefaultGISMap) {
                options.GeoMembers = options.GeoMembers + "|" + geoMembers[0];
            }
        }

        /// <summary>
        /// Ends a pending Bing request: the map is emptied and both the busy flag and progress are
        /// reset.
        /// </summary>
        private void ClearMapRequest(SilverlightMaps.Map map) {
            map.ClearMap();
            IsExecutingRequest = false;
            SetProgress(false);
        }

        /// <summary>
        /// Reads only options.GeoMemberPos and GeoHierarchy; without both the map is cleared. The
        /// geo axis is whichever axis does not hold measures.
        /// </summary>
        private void ShowBingMap(SilverlightMaps.Map map, SilverlightOlap.AppOptions options, Dictionary<int, SilverlightOlap.RawCell> cellSet, List<OlapTuple> rowTuples, List<OlapTuple> columnTuples, List<int> rowInnermostTuples, List<int> columnInnermostTuples) {
            int geoPos = options.GeoMemberPos;
            if (string.IsNullOrEmpty(options.GeoHierarchy) || geoPos <= -1) {
                map.ClearMap();
                return;
            }
            List<OlapTuple> geoTuples = options.MeasuresOnColumns ? rowTuples : columnTuples;
            List<int> innermostTuples = options.MeasuresOnColumns ? rowInnermostTuples : columnInnermostTuples;
            Dictionary<int, OlapTuple> shownTuples = new Dictionary<int, OlapTuple>();
            int firstIndex = -1;
            for (int n = 0; n < geoTuples.Count; n++) {
                if (!options.ShowInnerMostLevels || innermostTuples.Contains(n)) {
                    if (firstIndex == -1) {
                        firstIndex = n;
                    }
                    shownTuples.Add(n, geoTuples[n]);
                }
            }
            // A top-level geo member on the first shown tuple cannot be geocoded, so the request
            // ends there.
            if (shownTuples.Count == 0 || firstIndex == -1 || shownTuples[firstIndex].Members[geoPos].nLNum == 0) {
                ClearMapRequest(map);
                return;
            }

            Dictionary<string, string> captionsByName = new Dictionary<string, string>();
            List<string> uniqueNames = new List<string>();
            Dictionary<string, string> pendingCaptions = new Dictionary<string, string>();
            Delegate callback = new SilverlightOlap.Xmla.ProcessXmlaResultsDelegate(BingMapCallback);
            if (string.IsNullOrEmpty(map.BingMapsToken)) {
                map.BingMapsToken = App.TheApp.BingMapsToken;
            }
            // map_SeriesChanged reads slot 0 and needs at least 11 slots; slot 10 holds the
            // callback, and slots 9, 11 and 12 start empty.
            map.UserState = new object[13] { options, cellSet, rowTuples, columnTuples, rowInnermostTuples, columnInnermostTuples, captionsByName, pendingCaptions, uniqueNames, null, callback, null, null };

            // The handler is detached while the combo box is rebuilt so that filling and selecting
            // items do not trigger a redraw; it is attached again once a selection exists.
            map.SeriesChanged -= map_SeriesChanged;
            map.Series.Items.Clear();
            List<string> measureNames = new List<string>();
            // Measures are read from the measures axis tuples, and each unique name is listed once.
            foreach (OlapTuple tuple in options.MeasuresOnColumns ? columnTuples : rowTuples) {
                foreach (var member in tuple.Members) {
                    if (member.strHierarchy == "[Measures]" && !measureNames.Contains(member.strUName)) {
                        measureNames.Add(member.strUName);
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = member.strCaption;
                        item.Tag = member.strUName;
                        map.Series.Items.Add(item);
                    }
                }
            }
            if (map.Series.Items.Count > 0) {
                map.Series.Visibility = Visibility.Visible;
                map.SeriesLabel.Visibility = Visibility.Visible;
                if (map.Series.SelectedIndex == -1) {
                    map.Series.SelectedIndex = 0;
                }
                // With no selectable item the method stops before geocoding and leaves the handler
                // detached.
                if (map.Series.SelectedItem == null) {
                    options.BingSelectedMeasureUname = "";
                    options.BingSelectedMeasureCaption = "";
                    return;
                }
                ComboBoxItem selected = (ComboBoxItem)map.Series.SelectedItem;
                options.BingSelectedMeasureUname = selected.Tag as string;
                options.BingSelectedMeasureCaption = selected.Content as string;
                map.SeriesChanged += map_SeriesChanged;
            }

            // Level-one captions are geocoded directly; deeper members first need their ancestor
            // captions from the server.
            if (shownTuples[firstIndex].Members[geoPos].nLNum == 1) {
                foreach (OlapTuple tuple in shownTuples.Values) {
                    SilverlightOlap.Member member = tuple.Members[geoPos];
                    if (!string.IsNullOrEmpty(member.strCaption)) {
                        captionsByName[member.strUName] = member.strCaption;
                        uniqueNames.Add(member.strUName);
                        pendingCaptions[member.strUName] = member.strCaption;
                    }
                }
                // A false result means the Bing load could not start, so the request is ended.
                if (!SilverlightOlap.MainControl.LoadBingMapWithGeocoding(map)) {
                    ClearMapRequest(map);
                }
            } else {
                RequestFullCaptions(map, options, shownTuples.Values, geoPos);
            }
        }

        /// <summary>
        /// Asks the server for each geo member's path: captions of the member and its ancestors,
        /// leaving out the top level, joined with ", ". The hierarchy comes from the first member
        /// that has a unique name. The result goes to ProcessGetFullCaptionXmlaResults with the map
        /// as state.
        /// </summary>
        private void RequestFullCaptions(SilverlightMaps.Map map, SilverlightOlap.AppOptions options, IEnumerable<OlapTuple> tuples, int geoPos) {
            string memberNames = "";
            string hierarchy = "";
            foreach (OlapTuple tuple in tuples) {
                SilverlightOlap.Member member = tuple.Members[geoPos];
                if (!string.IsNullOrEmpty(member.strUName)) {
                    if (string.IsNullOrEmpty(hierarchy)) {
                        hierarchy = member.strHierarchy;
                    }
                    memberNames = memberNames + (memberNames == "" ? "" : ",") + member.strUName;
                }
            }
            if (string.IsNullOrEmpty(memberNames) || string.IsNullOrEmpty(hierarchy)) {
                ClearMapRequest(map);
                return;
            }
            SilverlightOlap.Xmla xmla = new SilverlightOlap.Xmla(options.XmlaServer, (SilverlightOlap.IMainPage)this, false);
            xmla.CallBackOnError = false;
            // Inside a bracketed MDX identifier "]" must be doubled, so "Sales]Cube" becomes
            // "Sales]]Cube".
            string cube = options.Cube == null ? null : options.Cube.Replace("]", "]]");
            // Doubled braces are literal braces in string.Format, so the unique names end up
            // inside an MDX set on axis 1.
            string statement = string.Format("with member [path] as generate(except(ascendants({0}.CurrentMember),Ancestor({0}.CurrentMember,{0}.Levels(0))) as c, c.CurrentMember.Member_Caption, \", \") select {{[path]}} on 0, {{{1}}} on 1 from [{2}]", hierarchy, memberNames, cube);
            string properties = "<Catalog>" + options.Database + "</Catalog><Content>Data</Content><Format>Multidimensional</Format>";
            xmla.Execute(SilverlightBI.Library.TalteVo.EncodeXml(statement), properties, "", map, new SilverlightOlap.Xmla.ProcessXmlaResultsDelegate(ProcessGetFullCaptionXmlaResults));
            SetProgress(true);
        }

        /// <summary>
        /// Both the default map and the map name are read as "first|second" integer pairs. The
        /// default falls back to 1 and 1 for missing parts, and a name such as "3|7" is used only
        /// when both halves parse.
        /// </summary>
        private void ShowGisMap(SilverlightMaps.Map map, SilverlightOlap.AppOptions options) {
            SetProgress(true);
            if (options.MapName == "") {
                options.MapName = App.TheApp.DefaultMap.ToLower().Replace(" ", "");
            }
            int defaultFirstId = 1;
            int defaultSecondId = 1;
            string[] defaultParts = App.TheApp.DefaultMap.Split('|');
            int parsed;
            if (defaultParts.Length > 1) {
                if (int.TryParse(defaultParts[0], out parsed)) {
                    defaultFirstId = parsed;
                }
                if (int.TryParse(defaultParts[1], out parsed)) {
                    defaultSecondId = parsed;
                }
            }
            if (options.MapName != "") {
                string[] parts = options.MapName.Split('|');
                int firstId;
                int secondId;
                if (parts.Length > 1 && int.TryParse(parts[0], out firstId) && int.TryParse(parts[1], out secondId)) {
                    map.SetGisData(firstId, secondId, options.GeoMembers, options.GISEndpoint);
                    return;
                }
            }
            map.SetGisData(defaultFirstId, defaultSecondId, options.GeoMembers, options.GISEndpoint);
        }

        /// <summary>
        /// Loads the named shape map when oParents knows its key; otherwise the options switch to
        /// the default map, while Configuration.MapName keeps the earlier name.
        /// </summary>
        private static void ShowShapeMap(SilverlightMaps.Map map, SilverlightOlap.AppOptions options) {
            if (options.MapName.ToLower().Replace(" ", "") == "unitedstates") {
                options.MapName = "usa";
            }
            map.Configuration.MapName = options.MapName;
            string mapKey = options.MapName.ToLower().Replace(" ", "");
            if (SilverlightMaps.Utils.MapIDs.oParents.ContainsKey(mapKey)) {
                map.SetMapData(options.MapsLocationURL, mapKey);
            } else {
                options.MapName = App.TheApp.DefaultMap.ToLower().Replace(" ", "");
                map.SetMapData(options.MapsLocationURL, options.MapName);
            }
        }

        /// <summary>
        /// Runs when the user picks another measure: stores its unique name and caption, using the
        /// name when the caption is empty, then redraws with the state saved by ShowBingMap.
        /// </summary>
        private void map_SeriesChanged(object sender, EventArgs e) {
            SilverlightMaps.Map map = sender as SilverlightMaps.Map;
            if (map == null || map.Series == null || map.Series.SelectedItem == null) {
                return;
            }
            object[] state = (object[])map.UserState;
            if (state == null || state.Length < 11) {
                return;
            }
            SilverlightOlap.AppOptions options = state[0] as SilverlightOlap.AppOptions;
            ComboBoxItem item = map.Series.SelectedItem as ComboBoxItem;
            if (item == null || item.Tag == null) {
                return;
            }
            options.BingSelectedMeasureUname = item.Tag as string;
            options.BingSelectedMeasureCaption = item.Content as string;
            if (string.IsNullOrEmpty(options.BingSelectedMeasureUname)) {
                return;
            }
            if (string.IsNullOrEmpty(options.BingSelectedMeasureCaption)) {
                options.BingSelectedMeasureCaption = options.BingSelectedMeasureUname;
            }
            SilverlightOlap.MainControl.RedrawBingMap(map);
        }

        /// <summary>
        /// Slot 0, when it holds a bool, drives both the busy flag and progress; slot 1, when it
        /// holds an exception, is raised as an error. Arrays with fewer than two slots are ignored.
        /// </summary>
        private void BingMapCallback(object[] state) {
            if (state == null || state.Length <= 1) {
                return;
            }
            if (state[0] is bool) {
                IsExecutingRequest = (bool)state[0];
                SetProgress((bool)state[0]);
            }
            Exception error = state[1] as Exception;
            if (error != null) {
                RaiseErrorEvent(Extensions.ToFormattedString(error));
            }
        }
    }
}
