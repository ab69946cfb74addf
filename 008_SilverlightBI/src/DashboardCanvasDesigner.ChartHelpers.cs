/*
 * Builds a context menu when a chart data point is clicked, and provides static helpers for
 * numeric format strings and vertical gradient brushes. The click handler reads the point's tuples
 * from its Tag and the owning ChartControl from the chart element's Tag, then rebuilds the shared
 * contextMenu with drill-up items, drill-down items and a Chart Options entry. Drill-up removes an
 * expanded-members key, drill-down adds one through ExpandMembers, and both then call
 * MakeXmlaRequest(chart) to fetch data again. GetFormatString caches each of its three formats in
 * a static field on first use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;

using SilverlightBI.Library;

using SilverlightOlap;
using SilverlightCharts;

using Tuple = SilverlightOlap.Tuple;

namespace SilverlightBI
{
	/// <summary>
	/// Main Dashboard Canvas designer control.
	/// </summary>
	public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, SilverlightBI.Library.IViewer
	{
		#region Events
		private void chartFull_DataPointClicked(object sender, MouseButtonEventArgs e)
		{
			try
			{
				// Marks the routed click as handled so handlers further up the element tree treat
				// it as already handled.
				e.Handled = true;

				DataPoint obj = (DataPoint)sender;
				if (obj == null) { return; }
				Tuple[] tt = obj.Tag as Tuple[];
				DataSeries ser = obj.Parent;
				if (ser == null) { return; }
				// The chart element's Tag must hold the owning ChartControl; its ChartOptions
				// supply the axis item lists and the expanded-member state used below.
				ChartControl chart = (obj.Chart as FrameworkElement).Tag as ChartControl;
				if (chart == null) { return; }
				AppOptions options = chart.ChartOptions;

				if (ser == null) { return; }
				if (tt == null || tt.Length <= 0) { return; }
				if (options.RowList == null) { return; }
				if (options.ColumnList == null) { return; }

				int idxPos = chart.RootChart.Series.IndexOf(ser);
				// The menu is hidden and emptied on every click so items from an earlier point
				// never remain; its position is relative to this control.
				contextMenu.Hide();
				contextMenu.Items.Clear();
				contextMenu.Position = e.GetPosition(this);

				//roll up
				for (int i = 0; i < tt.Length; i++)
				{
					Tuple tuple = tt[i];
					if (tuple == null) { continue; }
					foreach (Member mem in tuple.Members)
					{
						if (mem.strHierarchy == "[Measures]") { continue; }
						if (!options.ExpandedMembers.ContainsKey(mem.strHierarchy)) { continue; }

						// A member can roll up when any expanded key for its hierarchy has a
						// '*'-separated part that, with '{' removed, starts with the member's
						// parent unique name. Example: key "{[A].[X]*[B].[Y]" splits into
						// "{[A].[X]" and "[B].[Y]"; with parent "[A].[X]" the first part matches.
						bool canRollUp = false;
						foreach (string key in options.ExpandedMembers[mem.strHierarchy].Keys)
						{
							string[] parts = key.Split('*');
							for (int j = 0; j < parts.Length; j++)
							{
								if (parts[j].Replace("{", "").StartsWith(mem.strParentMemberUName))
								{
									canRollUp = true;
									break;
								}
							}

							if (canRollUp) { break; }
						}

						if (canRollUp)
						{
							SilverlightBI.Library.MenuItem menuItem = new SilverlightBI.Library.MenuItem(
								mem.strCaption + ": " + SilverlightBI.Library.TalteVo.Translate("rsDrillLevelUp", "Drill One Level Up"), "drillerup.png", MainCanvas);
							menuItem.Tag = new object[] { tuple, mem };
							// The handler reads the member back from Tag, repeats the same match,
							// removes the first matching key and refetches; returning at once
							// means the key collection is not enumerated further after it was
							// changed.
							menuItem.Click += (s, a) =>
							{
								object[] nn = ((SilverlightBI.Library.MenuItem)s).Tag as object[];
								if (nn == null || nn.Length < 2) { return; }
								Member mmm = nn[1] as Member;
								foreach (string key in options.ExpandedMembers[mmm.strHierarchy].Keys)
								{
									string[] parts = key.Split('*');
									for (int j = 0; j < parts.Length; j++)
									{
										if (parts[j].Replace("{", "").StartsWith(mmm.strParentMemberUName))
										{
											options.ExpandedMembers[mmm.strHierarchy].Remove(key);
											MakeXmlaRequest(chart);
											return;
										}
									}
								}
							};
							contextMenu.Items.Add(menuItem);
						}
					}
				}



				// A divider is added only when the drill-up group produced items.
				if (contextMenu.Items.Count > 0) { contextMenu.Items.Add(new MenuDivider()); }

				//roll down
				for (int i = 0; i < tt.Length; i++)
				{
					Tuple tuple = tt[i];
					if (tuple == null) { continue; }
					foreach (Member mem in tuple.Members)
					{
						if (mem.strHierarchy == "[Measures]") { continue; }

						// Drill-down is blocked when a row item for this hierarchy, or failing
						// that a column item, has HighestLevel at or below the member's nLNum.
						// Example: HighestLevel 2 with nLNum 2 blocks it; nLNum 1 allows it.
						bool canDown = true;
						bool onaxis = false;
						foreach (PanelItem item in options.ItemsOnRow)
						{
							if (item == null) { continue; }
							if (item.UniqueName.StartsWith(mem.strHierarchy))
							{
								if (item.HighestLevel <= mem.nLNum)
								{
									canDown = false;
									onaxis = true;
									break;
								}
							}
						}
						if (canDown)
						{
							if (!onaxis)
							{
								foreach (PanelItem item in options.ItemsOnColumns)
								{
									if (item == null) { continue; }
									if (item.UniqueName.StartsWith(mem.strHierarchy))
									{
										if (item.HighestLevel <= mem.nLNum)
										{
											canDown = false;
											break;
										}
									}
								}
							}

							if (canDown)
							{
								SilverlightBI.Library.MenuItem menuItem = new SilverlightBI.Library.MenuItem(
									mem.strCaption + ": " + SilverlightBI.Library.TalteVo.Translate("rsDrillLevelDown", "Drill One Level Down"), "drillerdown.png", MainCanvas);
								menuItem.Tag = new object[] { tuple, mem };
								menuItem.Click += (s, a) =>
								{
									object[] nn = ((SilverlightBI.Library.MenuItem)s).Tag as object[];
									if (nn == null || nn.Length < 2) { return; }
									Member mmm = nn[1] as Member;
									// Finds the member's index in the clicked tuple by unique
									// name, staying at 0 when none matches.
									int j = 0;
									for (int j1 = 0; j1 < tuple.Members.Count; j1++)
									{
										if (tuple.Members[j1].strUName == mmm.strUName)
										{
											j = j1;
											break;
										}
									}

									// The ".DATAMEMBER" suffix is stripped for one argument, and
									// an empty parent name falls back to the member's own unique
									// name.
									SilverlightOlap.TalteVo.ExpandMembers(options, options.ExpandedMembers, tuple, mmm.strLName,
										mmm.strUName, mmm.strUName.Replace(".DATAMEMBER", ""), j, string.IsNullOrEmpty(mmm.strParentMemberUName) ? mmm.strUName : mmm.strParentMemberUName,
										false, mmm.strCaption);
									MakeXmlaRequest(chart);
								};
								contextMenu.Items.Add(menuItem);
							}
						}
					}
				}

				if (contextMenu.Items.Count > 0) { contextMenu.Items.Add(new MenuDivider()); }

				SilverlightBI.Library.MenuItem options2 = new SilverlightBI.Library.MenuItem(
					SilverlightBI.Library.TalteVo.Translate("rsChartOptions", "Chart Options"), "options2.png", MainCanvas);
				options2.Click += (s, a) =>
				{
					chart.ShowHideOptions(true);
				};
				contextMenu.Items.Add(options2);

				// The Chart Options item is always added, so the count is at least one here.
				if (contextMenu.Items.Count > 0) { contextMenu.ShowContextMenu(); }
			}
			catch (Exception err)
			{
				// Any failure while building the menu is reported through RaiseErrorEvent with its
				// message only.
				RaiseErrorEvent(err.Message);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Gets format string for double values
		/// </summary>
		public static string GetFormatString(string rawFormat)
		{
			// Matching ignores case; any value other than "currency" or "percent" gets the number
			// format, and a null rawFormat throws here.
			switch (rawFormat.ToLower())
			{
				case "currency":
					if (currencyFormat == null)
					{
						// One fewer '#' than the first group size follows the separator,
						// defaulting to 2. Example: group size 3, separator ",", decimal ".", 2
						// digits and symbol "$" give "$#,##0.##".
						int groupSize = (ni.CurrencyGroupSizes != null && ni.CurrencyGroupSizes.Length > 0 ? ni.CurrencyGroupSizes[0] - 1 : 2);
						currencyFormat =
								ni.CurrencySymbol + "#" + ni.CurrencyGroupSeparator + new string('#', groupSize) + "0" + ni.CurrencyDecimalSeparator + new string('#', ni.CurrencyDecimalDigits);
					}
					return currencyFormat;

				case "percent":
					if (percentFormat == null)
					{
						int groupSize = (ni.PercentGroupSizes != null && ni.PercentGroupSizes.Length > 0 ? ni.PercentGroupSizes[0] - 1 : 2);
						// The trailing literal "%" makes .NET custom formatting multiply the value
						// by 100.
						percentFormat =
								"#" + ni.PercentGroupSeparator + new string('#', groupSize) + "0" + ni.PercentDecimalSeparator + new string('#', ni.PercentDecimalDigits) + "%";
					}

					return percentFormat;

				default://number
					if (numberFormat == null)
					{
						int groupSize = (ni.NumberGroupSizes != null && ni.NumberGroupSizes.Length > 0 ? ni.NumberGroupSizes[0] - 1 : 2);
						numberFormat =
								"#" + ni.NumberGroupSeparator + new string('#', groupSize) + "0" + ni.NumberDecimalSeparator + new string('#', ni.NumberDecimalDigits);
					}
					return numberFormat;
			}
		}

		/// <summary>
		/// StartPoint (0.5,0) to EndPoint (0.5,1) are relative to the filled area, so colorStart
		/// sits at the top and fades to colorEnd at the bottom.
		/// </summary>
		public static LinearGradientBrush SetLinearGradient(Color colorStart, Color colorEnd)
		{
			LinearGradientBrush linearBrush = new LinearGradientBrush();
			linearBrush.StartPoint = new Point(0.5, 0);
			linearBrush.EndPoint = new Point(0.5, 1);

			GradientStopCollection gradientColor = new GradientStopCollection();

			GradientStop gs1 = new GradientStop();
			gs1.Color = colorStart;
			gs1.Offset = 0.0;

			gradientColor.Add(gs1);

			GradientStop gs2 = new GradientStop();
			gs2.Color = colorEnd;
			gs2.Offset = 1.0;
			gradientColor.Add(gs2);



			linearBrush.GradientStops = gradientColor;

			return linearBrush;
		}
		#endregion
	}
}
