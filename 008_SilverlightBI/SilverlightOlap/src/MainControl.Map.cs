using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using Microsoft.Maps.MapControl;
using SilverlightMaps.SlData;
using SilverlightMaps.Utils;

namespace SilverlightOlap
{
    /// <summary>
    /// The view's map tab: the members of the geographic hierarchy (AppOptions.GeoHierarchy, or the
    /// GeoMemberPos-th member of the tuples) with their values, as areas of the map file MapName, or on
    /// the Bing map placed by their names (Bing's geocoding, LoadBingMapWithGeocoding) with the measure
    /// picked in the map's Series (RedrawBingMap). The dashboards draw their maps through the same two
    /// calls, with the same Map.UserState: { options, cells, row tuples, column tuples, innermost rows,
    /// innermost columns, labels by member, texts to geocode by member, members in order, -, callback
    /// (Xmla.ProcessXmlaResultsDelegate: { busy, error }), locations found by member, - }.
    /// </summary>
    public partial class MainControl
    {
        /// <summary>Bing Maps' REST geocoding ({0} the place's text, {1} the key).</summary>
        internal const string BingGeocodeUrl = "https://dev.virtualearth.net/REST/v1/Locations?q={0}&o=xml&key={1}";
        static readonly XNamespace BingNs = "http://schemas.microsoft.com/search/local/ws/rest/v1";

        /// <summary>Whether the results are shown on the Bing map (a picture of it is taken by snapshot).</summary>
        public bool IsBingMapActive
        {
            get { return Map.UseBingMaps && tabResults.SelectedItem == tabMap; }
        }

        CellSet mapDrawnFor;

        /// <summary>
        /// The map is drawn when its tab is shown (again when the results change). The list of XML maps
        /// (maps.xml beside the application) is loaded at once, as the dashboards load it for their maps.
        /// </summary>
        void InitMap()
        {
            Map.LoadXmlMapsList();
            tabResults.SelectionChanged += (s, e) =>
            {
                if (e.OriginalSource == tabResults && tabResults.SelectedItem == tabMap && mapDrawnFor != LastCellSet) DrawMap();
            };
        }

        /// <summary>Places the cell set's geographic members on the map.</summary>
        void DrawMap()
        {
            mapDrawnFor = LastCellSet;
            if (LastCellSet == null) return;
            var options = AppOptions;
            var geoTuples = options.MeasuresOnColumns ? LastCellSet.RowTuples : LastCellSet.ColumnTuples;
            var otherTuples = options.MeasuresOnColumns ? LastCellSet.ColumnTuples : LastCellSet.RowTuples;
            int geoPos = geoTuples.Count == 0 ? -1 : options.GeoMemberPos >= 0 && options.GeoMemberPos < geoTuples[0].Members.Count ? options.GeoMemberPos
                : Math.Max(0, geoTuples[0].Members.FindIndex(m => m.strHierarchy == options.GeoHierarchy));
            if (geoPos < 0 || otherTuples.Count == 0)
            {
                Map.ClearMap();
                return;
            }
            string[] series = otherTuples.Select(t => string.Join(", ", t.Members.Select(m => m.strCaption))).ToArray();
            if (Map.UseBingMaps)
            {
                var labels = new Dictionary<string, string>();
                var texts = new Dictionary<string, string>();
                var order = new List<string>();
                foreach (var m in geoTuples.Select(t => t.Members[geoPos]).Where(m => m.nLNum > 0 && !string.IsNullOrEmpty(m.strCaption)))
                {
                    labels[m.strUName] = texts[m.strUName] = m.strCaption;
                    order.Add(m.strUName);
                }
                Map.UserState = new object[13] { options, LastCellSet.Cells, LastCellSet.RowTuples, LastCellSet.ColumnTuples, TalteVo.InnermostTuples(LastCellSet.RowTuples),
                    TalteVo.InnermostTuples(LastCellSet.ColumnTuples), labels, texts, order, null, new Xmla.ProcessXmlaResultsDelegate(state => OnBingMapProgress(state)), null, null };
                Map.SeriesChanged -= Map_SeriesChanged;
                Map.Series.Items.Clear();
                for (int i = 0; i < otherTuples.Count; i++)
                    Map.Series.Items.Add(new ComboBoxItem { Content = series[i], Tag = otherTuples[i].Members.Select(m => m.strUName).LastOrDefault() });
                int picked = Math.Max(0, Map.Series.Items.Cast<ComboBoxItem>().ToList().FindIndex(i => (string)i.Tag == options.BingSelectedMeasureUname));
                Map.Series.SelectedIndex = picked;
                options.BingSelectedMeasureUname = (string)((ComboBoxItem)Map.Series.Items[picked]).Tag;
                options.BingSelectedMeasureCaption = series[picked];
                Map.Series.Visibility = Map.SeriesLabel.Visibility = otherTuples.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
                Map.SeriesChanged += Map_SeriesChanged;
                if (!LoadBingMapWithGeocoding(Map)) Map.ClearMap();
                return;
            }
            // The map file's areas by their names (without spaces), as the map's list names them.
            string mapKey = (string.IsNullOrEmpty(options.MapName) ? "world" : options.MapName).ToLower().Replace(" ", "");
            string parent;
            Dictionary<string, string> areas;
            Map.Configuration.DataList.Clear();
            if (!MapIDs.oParents.TryGetValue(mapKey, out parent) || !MapIDs.oMaps.TryGetValue(parent, out areas)) areas = new Dictionary<string, string>();
            int columns = LastCellSet.ColumnTuples.Count;
            for (int n = 0; n < geoTuples.Count; n++)
            {
                var member = geoTuples[n].Members[geoPos];
                string areaId;
                if (!areas.TryGetValue(member.strCaption.ToLower().Replace(" ", ""), out areaId)) continue;
                var values = new double[otherTuples.Count];
                var formatted = new string[otherTuples.Count];
                for (int o = 0; o < otherTuples.Count; o++)
                {
                    RawCell cell;
                    int ordinal = options.MeasuresOnColumns ? n * columns + o : o * columns + n;
                    bool has = LastCellSet.Cells.TryGetValue(ordinal, out cell) && cell.strValueType != "null";
                    values[o] = has ? cell.Value : double.NaN;
                    formatted[o] = has ? cell.strFmtValue : "";
                }
                Color color = MapUtils.GetMapColorStart(n);
                Map.Configuration.DataList.Add(new Data(areaId, values, member.strCaption, series, formatted, Functions.SetLinearGradient(color, color),
                    new string[otherTuples.Count], new string[otherTuples.Count], new string[otherTuples.Count]));
            }
            // The maps' location is the host's setting, as the dashboards take App's.
            options.MapsLocationURL = Config("MapsLocationURL", "");
            Map.SetMapData(options.MapsLocationURL, mapKey);
        }

        void Map_SeriesChanged(object sender, EventArgs e)
        {
            var item = Map.Series.SelectedItem as ComboBoxItem;
            if (item == null) return;
            AppOptions.BingSelectedMeasureUname = item.Tag as string;
            AppOptions.BingSelectedMeasureCaption = item.Content as string;
            RedrawBingMap(Map);
        }

        void OnBingMapProgress(object[] state)
        {
            if (state[0] is bool) SetProgress((bool)state[0]);
            var error = state.Length > 1 ? state[1] as Exception : null;
            if (error != null) RaiseErrorEvent(error.Message);
        }

        /// <summary>
        /// Finds (Bing's geocoding, with the map's BingMapsToken) the places of the members the map's
        /// state names that have none yet, then draws them (RedrawBingMap). False when there is nothing
        /// to place or no key to ask with.
        /// </summary>
        public static bool LoadBingMapWithGeocoding(SilverlightMaps.Map map)
        {
            var state = map == null ? null : map.UserState as object[];
            if (state == null || state.Length < 12 || string.IsNullOrEmpty(map.BingMapsToken)) return false;
            var texts = state[7] as Dictionary<string, string>;
            var order = state[8] as List<string>;
            if (texts == null || order == null || texts.Count == 0) return false;
            var locations = state[11] as Dictionary<string, Location>;
            if (locations == null) state[11] = locations = new Dictionary<string, Location>();
            var callback = state[10] as Xmla.ProcessXmlaResultsDelegate;
            var missing = order.Distinct().Where(u => texts.ContainsKey(u) && !locations.ContainsKey(u)).ToList();
            if (missing.Count == 0)
            {
                RedrawBingMap(map);
                return true;
            }
            if (callback != null) callback(new object[] { true, null });
            int left = missing.Count;
            Exception firstError = null;
            foreach (var uname in missing)
            {
                var client = new WebClient();
                string member = uname;
                client.DownloadStringCompleted += (s, e) =>
                {
                    if (e.Error != null) firstError = firstError ?? e.Error;
                    else
                    {
                        var point = XDocument.Parse(e.Result).Descendants(BingNs + "Point").FirstOrDefault();
                        double latitude, longitude;
                        if (point != null && double.TryParse((string)point.Element(BingNs + "Latitude"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out latitude)
                            && double.TryParse((string)point.Element(BingNs + "Longitude"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out longitude))
                            locations[member] = new Location(latitude, longitude);
                    }
                    if (--left > 0) return;
                    if (callback != null) callback(new object[] { false, firstError });
                    if (map.UserState == state) RedrawBingMap(map);
                };
                client.DownloadStringAsync(new Uri(string.Format(BingGeocodeUrl, Uri.EscapeDataString(texts[uname]), Uri.EscapeDataString(map.BingMapsToken))));
            }
            return true;
        }

        /// <summary>
        /// Draws the placed members of the map's state on the Bing map with their values of the
        /// measure picked (AppOptions.BingSelectedMeasureUname; the first of the other axis when none is).
        /// </summary>
        public static void RedrawBingMap(SilverlightMaps.Map map)
        {
            var state = map == null ? null : map.UserState as object[];
            if (state == null || state.Length < 12) return;
            var options = state[0] as AppOptions;
            var cells = state[1] as Dictionary<int, RawCell>;
            var rows = state[2] as List<Tuple>;
            var columns = state[3] as List<Tuple>;
            var labels = state[6] as Dictionary<string, string>;
            var locations = state[11] as Dictionary<string, Location>;
            if (options == null || cells == null || rows == null || columns == null || locations == null) return;
            var geoTuples = options.MeasuresOnColumns ? rows : columns;
            var otherTuples = options.MeasuresOnColumns ? columns : rows;
            int measure = Math.Max(0, otherTuples.FindIndex(t => t.Members.Any(m => m.strUName == options.BingSelectedMeasureUname)));
            var places = new List<Location>();
            var values = new List<double>();
            var texts = new List<string>();
            for (int n = 0; n < geoTuples.Count; n++)
            {
                var member = geoTuples[n].Members.FirstOrDefault(m => locations.ContainsKey(m.strUName));
                if (member == null || places.Contains(locations[member.strUName])) continue;
                RawCell cell;
                int ordinal = options.MeasuresOnColumns ? n * columns.Count + measure : measure * columns.Count + n;
                bool has = cells.TryGetValue(ordinal, out cell) && cell.strValueType != "null";
                string label;
                if (labels == null || !labels.TryGetValue(member.strUName, out label)) label = member.strCaption;
                places.Add(locations[member.strUName]);
                values.Add(has ? cell.Value : double.NaN);
                texts.Add(label + (has ? ": " + cell.strFmtValue : ""));
            }
            map.ShowBingPoints(places, values, texts);
        }
    }
}
