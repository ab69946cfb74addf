/*
 * Drives gauge controls and cube queries for the dashboard designer. Each gauge carries a
 * GaugeDefinition in its Tag. InitGaugeValues copies that definition's stored bounds and value
 * onto the gauge. SetGaugeValues works out scale bounds, indicator values, marker and colour
 * ranges from cube cells, addressed by row-major row/column positions and summed across the
 * members picked in matching AutoFilter controls in spAutoFilter. BuildRequest reads the same
 * spAutoFilter panel to build an MDX subselect, rewrites expanded row and column axes inside
 * options.MDXSelect, and wraps the query in an XMLA Execute payload. The report-viewer handlers
 * pass messages to MessageWindow and busy/idle changes to SetProgress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using SilverlightOlap;
using SilverlightGauges;
using System.Xml.Linq;
using SilverlightBI.Library;
using SilverlightBI.Utils;
using Telerik.Windows.Controls;

namespace SilverlightBI
{
    public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, System.ComponentModel.INotifyPropertyChanged, IViewer
    {
        /// <summary>
        /// Copies the definition's stored Min, Max and Value onto the gauge with no cube lookup.
        /// Only the first scale of the kind IsLinear picks and only the first indicator are
        /// touched. A gauge without a GaugeDefinition tag is left as it is.
        /// </summary>
        internal void InitGaugeValues(SilverlightGauges.Gauge gauge)
        {
            if (gauge == null) return;
            var chartDef = gauge.Tag as GaugeDefinition;
            if (chartDef == null) return;
            if (chartDef.IsLinear)
            {
                if (gauge.LinearScales.Count > 0)
                {
                    gauge.LinearScales[0].Maximum = chartDef.Max;
                    gauge.LinearScales[0].Minimum = chartDef.Min;
                }
            }
            else 
            {
                if (gauge.CircularScales.Count > 0)
                {
                    gauge.CircularScales[0].Maximum = chartDef.Max;
                    gauge.CircularScales[0].Minimum = chartDef.Min;
                }
            }
            // Indicators[0] gets the value whatever its type, so on a gauge whose first indicator
            // is a marker, the marker receives the value.
            if (gauge.Indicators.Count > 0)
                gauge.Indicators[0].Value = chartDef.Value;
        }

        /// <summary>
        /// Sets the gauge from its GaugeDefinition in this order: scale maximum, scale minimum,
        /// main indicators, marker, colour ranges. The scale is widened whenever an indicator value
        /// falls outside it. In auto mode the definition's Max, Min and Value are written back, and
        /// the marker and range steps then read those updated fields.
        /// </summary>
        internal void SetGaugeValues(SilverlightGauges.Gauge gauge)
        {
            if (gauge == null) return;
            var chartDef = gauge.Tag as GaugeDefinition;
            if (chartDef == null) return;

            Scale scale = null;

            // A circular scale is preferred over a linear one whatever IsLinear says. If the gauge
            // has neither, only indicators, marker and ranges are processed.
            if (gauge.CircularScales.Count > 0)
                scale = gauge.CircularScales[0];
            else if (gauge.LinearScales.Count > 0)
                scale = gauge.LinearScales[0];
			
            if (scale != null)
            {
                scale.ScaleLabels.FontSize = chartDef.FontSize;

                scale.ValueFormatString = "N0";
                scale.ValueFormatString = chartDef.ValueFormatString;

                // With a manual maximum, the minimum is lowered first so the scale never ends with
                // Minimum above Maximum. In auto mode, when the row/column pair or its cell is
                // missing, Maximum becomes the larger of the current Minimum and 0.
                if (chartDef.MaxManual)
                {
					if (scale.Minimum > chartDef.Max)
						scale.Minimum = chartDef.Max;
                    scale.Maximum = chartDef.Max;
                }
                else if (chartDef.rowTuples != null && chartDef.rowTuples.ContainsKey(chartDef.MaxRowUname) &&
                    chartDef.columnTuples.ContainsKey(chartDef.MaxColumnUname))
                {
                    // Cells are addressed row-major: row position times column count plus column
                    // position. Row 2 in a 5-column result with column 3 gives key 2*5+3 = 13.
                    var indx = chartDef.rowTuples[chartDef.MaxRowUname] * chartDef.columnTuples.Count + chartDef.columnTuples[chartDef.MaxColumnUname];
                    if (chartDef.cellValues.ContainsKey(indx))
                    {
						if (scale.Minimum > chartDef.cellValues[indx])
							scale.Minimum = chartDef.cellValues[indx];

						// When the cell equals the scale minimum (possibly just lowered to it), a
						// zero-width scale is avoided. A cell of 50 with minimum 80 lowers the
						// minimum to 50 and gives Max 100. A cell of -10 gives Max 0. A cell of 0
						// gives Max 0.
						if (chartDef.cellValues[indx] == scale.Minimum)
							chartDef.Max = chartDef.cellValues[indx] < 0 ? 0 : chartDef.cellValues[indx] * 2;
						else
							chartDef.Max = chartDef.cellValues[indx];

                        scale.Maximum = chartDef.Max;
                    }
                    else scale.Maximum = Math.Max(scale.Minimum.Value, 0);
                }
                else scale.Maximum = Math.Max(scale.Minimum.Value, 0);

                // Mirrors the maximum step: a manual Min raises Maximum if needed. A found cell
                // becomes both the scale minimum and chartDef.Min. Otherwise Minimum becomes the
                // smaller of Maximum and 0.
                if (chartDef.MinManual)
                {
					if (scale.Maximum < chartDef.Min)
						scale.Maximum = chartDef.Min;
                    scale.Minimum = chartDef.Min;
                }
                else if (chartDef.rowTuples != null && chartDef.rowTuples.ContainsKey(chartDef.MinRowUname) &&
                    chartDef.columnTuples.ContainsKey(chartDef.MinColumnUname))
                {
                    var indx = chartDef.rowTuples[chartDef.MinRowUname] * chartDef.columnTuples.Count + chartDef.columnTuples[chartDef.MinColumnUname];
                    if (chartDef.cellValues.ContainsKey(indx))
                    {
						if (scale.Maximum < chartDef.cellValues[indx])
							scale.Maximum = chartDef.cellValues[indx];
                        scale.Minimum = chartDef.cellValues[indx];
                        chartDef.Min = chartDef.cellValues[indx];
                    }
                    else scale.Minimum = Math.Min(scale.Maximum.Value, 0);
                }
                else scale.Minimum = Math.Min(scale.Maximum.Value, 0);

                // At absolute maxima of 1000 or more, labels use thousand-step suffixes (K, M, B,
                // T). Below that, the scaling set is emptied.
                if (scale.Maximum != null && Math.Abs(scale.Maximum.Value) >= 1000)
                    scale.ScalingSet = "1000,K;1000,M;1000,B;1000,T";
                else scale.ScalingSet = "";
            }

            // Marker indicators are handled in the later loop. Each other indicator gets the same
            // tooltip and format and, in auto mode, the same summed value.
            foreach (var indicator in gauge.Indicators)
            {
                if (indicator is MarkerIndicator) continue;

                indicator.ToolTipText = chartDef.ValueTooltip;
                indicator.ValueFormatString = "N0";
                indicator.ValueFormatString = chartDef.ValueFormatString;

                List<int> iValues = new List<int>();
                string sToolTip = "";
                //Should apply filters from filter(s) only if not manual
                if (chartDef.ValueManual)
                {
					// A manual value widens the scale to include it. The nullable comparisons are
					// false when the scale bound is null, and so is the case when no scale was
					// found.
					if (scale.Maximum < chartDef.Value)
						scale.Maximum = chartDef.Value;

					if (scale.Minimum > chartDef.Value)
						scale.Minimum = chartDef.Value;

                    indicator.Value = chartDef.Value;
                }
                else
                {
                    // Auto mode collects cell keys from every AutoFilter bound to the same server,
                    // data source, database and cube. A filter whose hierarchy prefixes the
                    // value's row name replaces the row with each of its current members. One
                    // whose hierarchy prefixes the column name replaces the column.
                    foreach (FrameworkElement child in spAutoFilter.Children)
                    {
                        var af = child as AutoFilter;
                        if (af == null || af.appOptions.XmlaServer != chartDef.Options.XmlaServer || af.appOptions.DataSource != chartDef.Options.DataSource ||
                            af.appOptions.Database != chartDef.Options.Database || af.appOptions.Cube != chartDef.Options.Cube) continue;

                        if (chartDef.columnTuples != null && chartDef.ValueRowUname.StartsWith(af.State.Hierarchy) &&
                            chartDef.columnTuples.ContainsKey(chartDef.ValueColumnUname))
                        {
                            List<string> members = af.CurrentMembersUNames;
                            foreach (var member in members)
                            {
                                if(chartDef.rowTuples.ContainsKey(member))
                                {
                                    iValues.Add(chartDef.rowTuples[member] * chartDef.columnTuples.Count + 
                                        chartDef.columnTuples[chartDef.ValueColumnUname]);
                                    // Each matched member adds one "row caption->column caption"
                                    // line, using captions where known and falling back to unique
                                    // names; the arrow is dropped when the member name is empty.
                                    sToolTip += (chartDef.ValueManual ? "" : (chartDef.rowUNameToCaptions.ContainsKey(member) ? chartDef.rowUNameToCaptions[member] : member) +
                                        (member == "" ? "" : "->") + 
                                        (chartDef.columnUNameToCaptions.ContainsKey(chartDef.ValueColumnUname) ? 
                                        chartDef.columnUNameToCaptions[chartDef.ValueColumnUname] : chartDef.ValueColumnUname)) + "\n";
                                }
                            }
                            // The "#Value" token is appended once per matching filter, after that
                            // filter's member lines.
                            sToolTip += "#Value";
                        }
                        else if (chartDef.rowTuples != null && chartDef.rowTuples.ContainsKey(chartDef.ValueRowUname) &&
                            chartDef.ValueColumnUname.StartsWith(af.State.Hierarchy))
                        {
                            // Column-side counterpart: the row stays fixed at ValueRowUname and
                            // each selected member supplies the column position.
                            List<string>  members = af.CurrentMembersUNames;
                            foreach (var member in members)
                            {
                                if(chartDef.columnTuples.ContainsKey(member))
                                {
                                    iValues.Add(chartDef.rowTuples[chartDef.ValueRowUname] * chartDef.columnTuples.Count +
                                        chartDef.columnTuples[member]);
                                    sToolTip += (chartDef.ValueManual ? "" : (chartDef.rowUNameToCaptions.ContainsKey(chartDef.ValueRowUname) ? 
                                        chartDef.rowUNameToCaptions[chartDef.ValueRowUname] : chartDef.ValueRowUname) +
                                        (chartDef.ValueRowUname == "" ? "" : "->") +
                                        (chartDef.columnUNameToCaptions.ContainsKey(member) ?
                                        chartDef.columnUNameToCaptions[member] : member)) + "\n";
                                }
                            }
                            sToolTip += "#Value";
                        }
                    }
                    // When no filter contributed a key, the single configured row/column cell is
                    // used. Its tooltip replaces anything built so far and ends in ": #Value".
                    if (chartDef.rowTuples != null && chartDef.columnTuples != null && iValues.Count == 0 &&
                        chartDef.rowTuples.ContainsKey(chartDef.ValueRowUname) && chartDef.columnTuples.ContainsKey(chartDef.ValueColumnUname))
                    {
                        iValues.Add(chartDef.rowTuples[chartDef.ValueRowUname] * chartDef.columnTuples.Count + 
                            chartDef.columnTuples[chartDef.ValueColumnUname]);
                        sToolTip = (chartDef.ValueManual ? "" : (chartDef.rowUNameToCaptions.ContainsKey(chartDef.ValueRowUname) ?
                            chartDef.rowUNameToCaptions[chartDef.ValueRowUname] : chartDef.ValueRowUname) +
                            (chartDef.ValueRowUname == "" ? "" : "->") +
                            (chartDef.columnUNameToCaptions.ContainsKey(chartDef.ValueColumnUname) ?
                            chartDef.columnUNameToCaptions[chartDef.ValueColumnUname] : chartDef.ValueColumnUname)) + ": " + "#Value";
                    }
                    // A blank tooltip, for example when nothing matched, falls back to the bare
                    // "#Value" token.
                    if (String.IsNullOrWhiteSpace(sToolTip))
                    {
                        sToolTip = "#Value";
                    }
                    // Keys with no cell value add nothing. If keys exist but none has a value, the
                    // indicator is still set, to 0.
                    double dValue = 0;
                    foreach (int iValue in iValues)
                    {
                        if (chartDef.cellValues.ContainsKey(iValue)) 
                        {
                            dValue += (chartDef.cellValues[iValue]);
                        }
                    }
                    // With no keys at all, the indicator, its tooltip and chartDef.Value keep
                    // their earlier values; otherwise the summed value widens the scale and is
                    // stored back into the definition.
                    if (iValues.Count > 0)
                    {
						if (scale.Maximum < dValue)
							scale.Maximum = dValue;

						if (scale.Minimum > dValue)
							scale.Minimum = dValue;

                        indicator.Value = dValue;
                        indicator.ToolTipText = sToolTip;
                        chartDef.Value = dValue;
                    }
                }
            }
            //Marker value if exists
            foreach (var indicator in gauge.Indicators)
            {
                // Only the first MarkerIndicator is processed, because of the break below.
                if (!(indicator is MarkerIndicator)) continue;
                // The marker shows only strictly inside (Min, Max) of the definition, not of the
                // scale. With Min 0 and Max 100, a marker at 0 or 100 is collapsed and parked at
                // Min.
                if (chartDef.MarkerValue <= chartDef.Min || chartDef.MarkerValue >= chartDef.Max)
                {
                    indicator.Value = chartDef.Min;
                    indicator.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    indicator.ToolTipText = chartDef.MarkerTooltip;
                    indicator.Value = chartDef.MarkerValue;
                    indicator.Visibility = System.Windows.Visibility.Visible;
                    indicator.ValueFormatString = "N0";
                    indicator.ValueFormatString = chartDef.MarkerFormatString;
                }
                break;
            }

            // Range 0 covers Min to the midpoint and range 1 the midpoint to Max. With Min 0 and
            // Max 200 they span 0–100 and 100–200. A RangeStart or RangeEnd of 0 hides the
            // matching range.
            if (gauge.Ranges.Count > 0)
            {
                var range0 = gauge.Ranges[0];

                if (chartDef.RangeStart == 0)
                    range0.Visibility = System.Windows.Visibility.Collapsed;
                else
                {
                    range0.Visibility = System.Windows.Visibility.Visible;

                    // RangeStart becomes the offset of the first gradient stop. The second stop is
                    // green, or red when SwitchRangeColors is set; range 1 uses the opposite
                    // colour.
                    if (range0.Background is LinearGradientBrush)
                    {
                        ((LinearGradientBrush)range0.Background).GradientStops[0].Offset = chartDef.RangeStart;
                        if (chartDef.SwitchRangeColors)
                            ((LinearGradientBrush)range0.Background).GradientStops[1].Color = Colors.Red;
                        else ((LinearGradientBrush)range0.Background).GradientStops[1].Color = Colors.Green;
                    }

                    // StartValue is first pulled down to at most both the midpoint and the current
                    // EndValue, so it never exceeds EndValue while EndValue moves, as long as Max
                    // is not below Min.
                    range0.StartValue = Math.Min(chartDef.Min + (chartDef.Max - chartDef.Min) / 2, range0.EndValue);
                    range0.EndValue = chartDef.Min + (chartDef.Max - chartDef.Min) / 2;
                    range0.StartValue = chartDef.Min;
                }

				if (gauge.Ranges.Count > 1)
				{
					var range1 = gauge.Ranges[1];

					if (chartDef.RangeEnd == 0)
						range1.Visibility = System.Windows.Visibility.Collapsed;
					else
					{
						range1.Visibility = System.Windows.Visibility.Visible;

						if (range1.Background is LinearGradientBrush)
						{
							((LinearGradientBrush)range1.Background).GradientStops[0].Offset = chartDef.RangeEnd;
							if (chartDef.SwitchRangeColors)
								((LinearGradientBrush)range1.Background).GradientStops[1].Color = Colors.Green;
							else ((LinearGradientBrush)range1.Background).GradientStops[1].Color = Colors.Red;
						}

						// Same ordering as range 0. Start is capped by the old end and by Max
						// before the end moves to Max and the start to the midpoint.
						range1.StartValue = Math.Min(range1.EndValue, chartDef.Max);
						range1.EndValue = chartDef.Max;
						range1.StartValue = chartDef.Min + (chartDef.Max - chartDef.Min) / 2;
					}
				}
            }
        }

        internal Color GetRgbColor(long rgb)
        {
            // Reads the low byte as red, the next as green and the third as blue, with full alpha.
            // 0x123456 gives R 0x56, G 0x34, B 0x12. Higher bits are ignored.
            return Color.FromArgb((byte)255, (byte)(rgb & 0xFF), (byte)((rgb >> 8) & 0xFF), (byte)((rgb >> 16) & 0xFF));
        }

        /// <summary>
        /// Returns an empty string for a missing element or attribute, so callers can read optional
        /// XML without null checks.
        /// </summary>
        private string GetXmlNodeValue(XElement node)
        {
            if (node == null) return "";
            return node.Value;
        }

        private string GetXmlNodeAttributeValue(XAttribute attr)
        {
            if (attr == null) return "";
            return attr.Value;
        }

        /// <summary>
        /// Blank messages are dropped. Others go to MessageWindow as information or, in the error
        /// handler, as errors.
        /// </summary>
        void reportViewer_MessageEvent(object sender, string message)
        {
            if (String.IsNullOrWhiteSpace(message)) return;
            MessageWindow.ShowInformation(message);
        }

        void reportViewer_ErrorEvent(object sender, string message)
        {
            if (String.IsNullOrWhiteSpace(message)) return;
            MessageWindow.ShowError(message);
        }

        /// <summary>
        /// Busy and idle events from the report viewer switch the progress indicator on and off;
        /// the message text is ignored.
        /// </summary>
        void reportViewer_ControlIsIdleEvent(object sender, string message)
        {
            SetProgress(false);
        }

        void reportViewer_ControlIsBusyEvent(object sender, string message)
        {
            SetProgress(true);
        }

        /// <summary>
        /// Builds the XMLA Execute payload for options. Several options fields are changed as a
        /// side effect: MDXSelect may be defaulted and have expanded-axis text replaced, and
        /// OriginalExpandedItems is overwritten. When checkAutoFilter is true, only filters marked
        /// UseForFiltering count.
        /// </summary>
        internal string BuildRequest(AppOptions options, bool checkAutoFilter)
        {
            // Build filter
            string sMdxFilter = options.MDXFilter;
            string filter = "";
            // Filters count when the global apply-all flag is set or options lists their
            // hierarchy. They must also share server, data source and database; the cube is not
            // compared here.
            foreach (UIElement child in spAutoFilter.Children)
            {
                var af = child as AutoFilter;
                if (af != null && (!checkAutoFilter || af.UseForFiltering))
                {
                    if(App.TheApp.DashboardApplyAllFiltersToAllElements || options.AutoFiltersState.FirstOrDefault(x => x.Hierarchy == af.State.Hierarchy) != null)
                    {
                        if (!(af.State.XmlaServer != options.XmlaServer || af.State.DataSource != options.DataSource || af.State.Database != options.Database))
                        {
                            string str = af.GetSelectedMembersMdx();
                            if (!string.IsNullOrWhiteSpace(str))
                            {
                                // Selections are cross-joined. Two filters give "{a}*{b}", which
                                // becomes a single subselect on axis 0.
                                if (string.IsNullOrWhiteSpace(filter))
                                {
                                    filter = "{" + str + "}";
                                }
                                else
                                {
                                    filter += "*{" + str + "}";
                                }
                            }
                        }
                    }
                }
            }
            string filterSelect = "";
            // Without MDXFilter, the FROM clause is a subselect on the cube, with or without the
            // auto-filter set.
            if (String.IsNullOrWhiteSpace(sMdxFilter))
            {
                if (String.IsNullOrWhiteSpace(filter)) filterSelect = "\nFrom \n\t(select From [" + options.Cube + "])";
                else
                    filterSelect = "\nFrom \n\t(select " + filter + " on 0\n\tFrom [" + options.Cube + "])";
            }
            else
            {
                // A "<cube_name>" placeholder, detected case-insensitively, is replaced by the
                // cube or by the filtered subselect. Without it, MDXFilter becomes the outer
                // subselect around the auto-filter subselect.
                if(sMdxFilter.ToLower().Contains("<cube_name>"))
                    filterSelect = "\nFrom \n\t" + sMdxFilter.Replace("<cube_name>", string.IsNullOrWhiteSpace(filter) ? "[" + options.Cube + "]" : "(select " + filter + " on 0\n\tFrom [" + options.Cube + "])");
                else if (String.IsNullOrWhiteSpace(filter))
                    filterSelect = "\nFrom \n\t(select " + sMdxFilter + " on 0\n\tFrom [" + options.Cube + "])";
                else
                    filterSelect = "\nFrom \n\t(select " + sMdxFilter + " on 0\n\tFrom (select " + filter + " on 0\n\tFrom [" + options.Cube + "]))";
            }
            // A blank MDXSelect is replaced with "select " and stays changed in options.
            if (string.IsNullOrWhiteSpace(options.MDXSelect))
                options.MDXSelect = "select ";

            // Encode custom data for inclusion in payload
            var customDataToEncode = options.CustomData;
            string payload;
            // A locale ID that is empty or "0" adds no LocaleIdentifier property.
            var LocaleIDXML = String.IsNullOrEmpty(options.LocaleID) || options.LocaleID == "0" ? "" : "<LocaleIdentifier>" + options.LocaleID + "</LocaleIdentifier>";
            string catalogProperties = "<Catalog>" + options.Database + "</Catalog><Content>Data</Content><Format>Multidimensional</Format>";

            // Expanded axes are rebuilt only when rows, columns and hierarchy levels are all
            // present; otherwise MDXSelect is sent as stored.
            if (options.RowList != null && options.ColumnList != null && options.HierachyLevels != null)
            {
                Dictionary<string, string> modifiedExpandedAxis = new Dictionary<string, string>();
                bool firtHierarchy = true;
                bool firtHierarchyLevel = true;
                StringBuilder sbColAxis = new StringBuilder();
                StringBuilder sbMeasures = new StringBuilder();
                List<string> columnAxisMembersExpanded = new List<string>();

                Dictionary<string, List<string>> v_levels = options.ColumnList;
                Dictionary<string, List<string>> v_levels2 = options.RowList;
                Dictionary<string, List<PanelItem>> hierachyLevels = options.HierachyLevels;

                // Each non-measure column hierarchy becomes one brace group. Groups after the
                // first are joined with "\n\t*{", and the first group's opening brace is added
                // when the axis is stored under "c".
                foreach (string name in v_levels.Keys)
                {
                    if (name != "[Measures]")
                    {
                        if (!firtHierarchy)
                        {
                            sbColAxis.Append("\n\t*{");
                        }
                        else
                            firtHierarchy = false;
                    }
                    // Only the first level of each hierarchy is written. The expanded-member pass
                    // runs once per level, but the list of already-added members keeps each member
                    // from being written twice.
                    firtHierarchyLevel = true;
                    foreach (string levelUName in v_levels[name])
                    {
                            // Measure names are collected into sbMeasures and kept out of the axis
                            // text.
                            if (name == "[Measures]")
                            {
                                if (name == "[Measures]")
                                {
                                    sbMeasures.Append((sbMeasures.Length > 0 ? "," : "") + levelUName);
                                }
                                
                                continue;
                            }
                            else
                            {
                                if (firtHierarchyLevel)
                                {
                                    firtHierarchyLevel = false;
                                    sbColAxis.Append(levelUName);
                                }
                                if (options.ExpandedMembers.ContainsKey(name))
                                {
                                    foreach (string keyUName in options.ExpandedMembers[name].Keys)
                                    {
                                        // An expanded member whose unique or level name matches
                                        // one of the hierarchy's levels is written as
                                        // Descendants(member, level); otherwise as
                                        // member.Children. With level [Geo].[Country] and expanded
                                        // [Geo].[US] not matching it, the group reads
                                        // "[Geo].[Country],[Geo].[US].Children}".
                                        if (!columnAxisMembersExpanded.Contains(keyUName))
                                        {
                                            bool bAddDescendants = false;
                                            for (int i = 0; i < v_levels[name].Count; i++)
                                            {
                                                if (options.ExpandedMembers[name][keyUName].UName == v_levels[name][i] ||
                                                    options.ExpandedMembers[name][keyUName].LName == v_levels[name][i])
                                                {
                                                    if (i < v_levels[name].Count)
                                                    {
                                                        bAddDescendants = true;
                                                        sbColAxis.Append(",Descendants(" + keyUName + ", " + v_levels[name][i] + 
                                                                ")");
                                                        break;
                                                    }

                                                }
                                            }
                                            if (!bAddDescendants)
                                                sbColAxis.Append("," + keyUName + ".Children");
                                            //Add to expanded members list
                                            columnAxisMembersExpanded.Add(keyUName);
                                        }

                                    }
                                }
                                continue;
                            }
                    }
                    // Closes the group. This also runs for the measures key, which opened no
                    // group.
                    sbColAxis.Append("}");
                }

                // The row axis is built the same way, except that a null expanded-member map is
                // skipped.
                firtHierarchy = true;
                firtHierarchyLevel = true;
                StringBuilder sbRowAxis = new StringBuilder();
                foreach (string name in v_levels2.Keys)
                {
                    if (name != "[Measures]")
                    {
                        if (!firtHierarchy)
                        {
                            sbRowAxis.Append("\n\t*{");
                        }
                        else
                            firtHierarchy = false;
                    }
                    firtHierarchyLevel = true;
                    foreach (string levelUName in v_levels2[name])
                    {
                        if (name == "[Measures]")
                        {
                            if (name == "[Measures]")
                            {
                                sbMeasures.Append((sbMeasures.Length > 0 ? "," : "") + levelUName);
                            }

                            continue;
                        }
                        else
                        {
                            if (firtHierarchyLevel)
                            {
                                firtHierarchyLevel = false;
                                sbRowAxis.Append(levelUName);
                            }
                            if (options.ExpandedMembers.ContainsKey(name) && options.ExpandedMembers[name] != null)
                            {
                                foreach (string keyUName in options.ExpandedMembers[name].Keys)
                                {
                                    // This list is shared with the column pass, so a member
                                    // already expanded on columns is not added again on rows.
                                    if (!columnAxisMembersExpanded.Contains(keyUName))
                                    {
                                        bool bAddDescendants = false;
                                        for (int i = 0; i < v_levels2[name].Count; i++)
                                        {
                                            if (options.ExpandedMembers[name][keyUName].UName == v_levels2[name][i] ||
                                                options.ExpandedMembers[name][keyUName].LName == v_levels2[name][i])
                                            {
                                                if (i < v_levels2[name].Count)
                                                {
                                                    bAddDescendants = true;
                                                    sbRowAxis.Append(",Descendants(" + keyUName + ", " + v_levels2[name][i] +
                                                            ")");
                                                    break;
                                                }

                                            }
                                        }
                                        if (!bAddDescendants)
                                            sbRowAxis.Append("," + keyUName + ".Children");
                                        //Add to expanded members list
                                        columnAxisMembersExpanded.Add(keyUName);
                                    }

                                }
                            }
                            continue;
                        }
                    }
                    sbRowAxis.Append("}");
                }

                string newColumnsMDXSubject = "";
                string newRowsMDXSubject = "";
                // If building either axis throws, the error is shown and that axis text stays
                // empty, so an empty axis string can reach the replacement step below.
                try
                {
                    newRowsMDXSubject = GetExpandedAxisString(options, v_levels2, hierachyLevels);
                    newColumnsMDXSubject = GetExpandedAxisString(options, v_levels, hierachyLevels);
                }
                catch (Exception exc)
                {
                    MessageWindow.ShowError(exc);
                }
                // With SymmetricExpand, the brace-joined builders are used; otherwise the
                // GetExpandedAxisString results, with a leading space.
                modifiedExpandedAxis.AddSafe<string, string>("c", (options.SymmetricExpand ? ("{" + sbColAxis.ToString()) : (" " + newColumnsMDXSubject)));
                modifiedExpandedAxis.AddSafe<string, string>("r", (options.SymmetricExpand ? ("{" + sbRowAxis.ToString()) : (" " + newRowsMDXSubject)));
                // Any stored axis text that differs is replaced in MDXSelect. This only takes
                // effect when MDXSelect still contains the earlier text word for word.
                if (options.OriginalExpandedItems != null)
                {
                    foreach (string key in options.OriginalExpandedItems.Keys)
                    {
                        if (modifiedExpandedAxis.ContainsKey(key) &&
                            options.OriginalExpandedItems[key] != modifiedExpandedAxis[key])
                        {
                            options.MDXSelect = options.MDXSelect.Replace(options.OriginalExpandedItems[key], modifiedExpandedAxis[key]);
                        }
                    }
                }
                // The new axis texts become the originals, so the next call replaces what this
                // call inserted.
                options.OriginalExpandedItems = modifiedExpandedAxis;
            }
            // Build payload
            if (string.IsNullOrWhiteSpace(options.CustomData))
            {
                // Both templates get an empty first argument, the XML-encoded query with its CELL
                // PROPERTIES list, the catalog properties and the locale. The custom-data template
                // also gets the encoded CustomData before the timeout.
                payload = String.Format(strExecutePayloadTemplateNoCustData,
                    "", EncodeXml(options.MDXSelect + filterSelect + "\nCELL PROPERTIES " +
                    "CELL_ORDINAL, VALUE, FORMATTED_VALUE," +
                    "FORMAT_STRING, FORE_COLOR, BACK_COLOR, " +
                    "FONT_SIZE, ACTION_TYPE, FONT_NAME, " +
                    "FONT_FLAGS, UPDATEABLE"),
                    catalogProperties, LocaleIDXML, options.XmlaTimeout);
            }
            else
            {
                payload = String.Format(strExecutePayloadTemplate,
                    "", EncodeXml(options.MDXSelect + filterSelect + "\nCELL PROPERTIES " +
                    "CELL_ORDINAL, VALUE, FORMATTED_VALUE," +
                    "FORMAT_STRING, FORE_COLOR, BACK_COLOR, " +
                    "FONT_SIZE, ACTION_TYPE, FONT_NAME, " +
                    "FONT_FLAGS, UPDATEABLE"),
                    catalogProperties, LocaleIDXML, EncodeXml(customDataToEncode), options.XmlaTimeout);
            }
            return payload;
        }
        /// <summary>
        /// Builds one axis expression from its hierarchies, wrapped as Distinct({...}), or returns
        /// "" when no usable hierarchy exists. Each part may get AddCalculatedMembers and
        /// Hierarchize, and identical parts are kept once. Parts are joined with nested CrossJoin
        /// calls, optionally wrapped in empty-cell filters.
        /// </summary>
        static private string GetExpandedAxisString(AppOptions options, Dictionary<string, List<string>> v_levels, Dictionary<string, List<PanelItem>> hierachyLevels)
        {
            string ret = "";//{Members,Members} - CROSSJOIN

            List<string> axesExpanded = new List<string>();

            var keys = v_levels.Keys.ToList();
            int ignoreMeasuresCount=0;

            for (int x = 0; x < keys.Count; x++ )
            {
                string name = keys[x];
                // Empty names, [Measures] and [MeasureGroup] (any case) are skipped and counted,
                // so the position passed on counts only real hierarchies.
                if (String.IsNullOrEmpty(name) || name.ToLower() == "[measures]" || name.ToLower() == "[measuregroup]")
                {
                    ignoreMeasuresCount++;
                    continue;
                }

                // Hierarchies without level data are written as a bare set "{name}".
                string axisText = hierachyLevels.ContainsKey(name) ?
                    GetExpandedDimension(options, name, v_levels[name], x - ignoreMeasuresCount,
                    hierachyLevels[name]) : "{" + name + "}";

                if (axisText != "")
                {
                    bool isFound = false;
                    
                    // AddCalculatedMembers is applied when the option is on, unless the hierarchy
                    // has filtered members and a filter whose default level contains ".levels(0)".
                    string calcAxisText = options.AddCalculatedMembers && (!options.FilteredMembers.ContainsKey(name) || options.FilteredMembers[name].Count <= 0 || !options.Filters.ContainsKey(name) || options.Filters[name] == null || options.Filters[name].DefaultLevel == null || !options.Filters[name].DefaultLevel.ToLower().Contains(".levels(0)")) ?
                        "AddCalculatedMembers(" + axisText + ")"
                        : axisText;

                    // Hierarchies ordered by footer keep their order; the others are hierarchized,
                    // post-order when parents are not shown on top.
                    if (!options.OrderByFooterColumn.Contains(name) && !options.OrderByFooter.Contains(name))
                        calcAxisText = "Hierarchize(" + calcAxisText + (options.ShowParentOnTop.Value ? "" : ",post") + ")";

                    // Parts that differ only in "\n\t" breaks count as duplicates and are added
                    // once.
                    for (int y = 0; !isFound && y < axesExpanded.Count; y++)
                    {
                        isFound |= axesExpanded[y].Replace("\n\t", "") == calcAxisText.Replace("\n\t", "");
                    }
                    if (!isFound) axesExpanded.Add(calcAxisText);
                    // From the second key on, extra cross-join text from
                    // GetExpandedDimensionCreateCrossJoin is gathered. It is appended after the
                    // joined parts only when more than one part remains.
                    if (x > 0)
                        ret += hierachyLevels.ContainsKey(name) ? GetExpandedDimensionCreateCrossJoin(options, name, hierachyLevels[name]) : "";
                }
            }
            if (axesExpanded.Count() == 0) return "";
            
            // A single part is used alone, wrapped in Filter(... not IsEmpty(S.Current)) when
            // NonEmptyCrossjoin is set.
            if (axesExpanded.Count == 1)
                ret = options.NonEmptyCrossjoin ? 
                    "\n\tFilter({" + axesExpanded[0] + "}"+
                    " as S, not IsEmpty(S.Current))" :
                    axesExpanded[0];
            else
            {
                string sCrossJoin = "";
                
                // Parts are nested right to left, so A, B, C give CrossJoin(A,CrossJoin(B,C)).
                // With NonEmptyCrossjoin each level is filtered for empty cells.
                for (int i = axesExpanded.Count - 1; i >= 0; i-- )
                {
                    if (string.IsNullOrEmpty(sCrossJoin))
                        sCrossJoin = axesExpanded[i];
                    else
                        sCrossJoin = options.NonEmptyCrossjoin ? 
                            "\n\tFilter({" + String.Format("CrossJoin({0},{1})", axesExpanded[i], sCrossJoin) + "}"+
                        " as S, not IsEmpty(S.Current))" :
                        String.Format("CrossJoin({0},{1})", axesExpanded[i], sCrossJoin);
                }
                ret = sCrossJoin + ret;
            }
            return "Distinct({" + ret + "})";
        }

        /// <summary>
        /// Cuts a unique name after its second bracketed segment. "[Date].[Calendar].[Year]" gives
        /// "[Date].[Calendar]". A blank input gives "", and input with fewer than two "]."
        /// separators is returned unchanged.
        /// </summary>
        static private string GetHierarchyFromString(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return "";
            // The search starts at index 1; the second search begins just past the first
            // separator.
            int indx = s.IndexOf("].", 1);
            if (indx == -1) return s;
            indx = s.IndexOf("].", indx + 2);
            if (indx == -1) return s;
            return s.Substring(0, indx + 1);
        }

    }
}
