/*
 * Turns a report item that was picked or dropped onto the dashboard canvas into a dashboard
 * element, choosing a handler by the item's file extension or tree type: images, OLAP reports
 * bound to the current drop target, nested dashboards, SSRS or saved report viewers, data-mining
 * reports, TIFF viewers, looping media and loose XAML. OLAP reports also merge their saved
 * auto-filter states into the shared auto-filter panel, and selection changes there recompute the
 * gauges on the canvas. Two static helpers copy map appearance between a Map's Configuration and
 * AppOptions in opposite directions, so a map saved into options can be restored onto another map.
 * Image bytes go through the platform decoder, then a BMP decoder, then a GIF decoder.
 */
namespace SilverlightBI {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net;
	using System.Windows;
	using System.Windows.Markup;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Ink;
	using System.Windows.Shapes;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System.Windows.Media.Animation;
	using System.ComponentModel;
	using System.Windows.Browser;
	using System.Text;

	using SilverlightMaps;
	using SilverlightMaps.SlData;
	using SilverlightOlap;
	using SilverlightSSRS;
	using SilverlightCharts;
	using SilverlightGauges;

	using Telerik.Windows.Controls;

	using SilverlightBI.Library;
	using SilverlightBI.Utils;
	using SilverlightBI.Views;

	public partial class DashboardCanvasDesigner: UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, IViewer {

		/// <summary>
		/// Copies the map's appearance into the options. Each gradient brush must hold at least two
		/// stops: stop 0 gives the start colour and stop 1 the end colour. Any exception, such as a
		/// brush that is not a GradientBrush, is swallowed, and the fields assigned before the
		/// failure keep their new values.
		/// </summary>
		internal static void SaveMapStateToOptions (SilverlightMaps.Map map, SilverlightOlap.AppOptions options)
		{
			try {
				options.LegendPositiveColor = map.Configuration.LegendPositiveColor;
				options.LegendNegativeColor = map.Configuration.LegendNegativeColor;
				options.UseLegendEndColor = map.Configuration.UseLegendEndColor;
				options.LegendPosEndColor = map.Configuration.LegendPosEndColor;
				options.LegendNegEndColor = map.Configuration.LegendNegEndColor;

				options.MapBGColor = (map.Configuration.BGColor as GradientBrush).GradientStops [0].Color;
				options.MapBGColorEnd = (map.Configuration.BGColor as GradientBrush).GradientStops [1].Color;
				options.MapHoverColor = (map.Configuration.HoverColor as GradientBrush).GradientStops [0].Color;
				options.MapHoverColorEnd = (map.Configuration.HoverColor as GradientBrush).GradientStops [1].Color;
				options.MapFillColor = (map.Configuration.FillColor as GradientBrush).GradientStops [0].Color;
				options.MapFillColorEnd = (map.Configuration.FillColor as GradientBrush).GradientStops [1].Color;
				options.MapBorderColor = map.Configuration.BorderColor.Color;

				options.MapAnimate = map.Configuration.Animation;
				options.MapFillOpacity = map.Configuration.FillAlpha;
				options.MapBorderOpacity = map.Configuration.BorderAlpha;
				options.MapBGOpacity = map.Configuration.BGAlpha;

				options.MapShadow = map.Configuration.ShowShadowControl;
				options.ShowShadowOnMap = map.Configuration.ShowShadowOnMap;
				options.ShowShadowOnPath = map.Configuration.ShowShadowOnPath;
				options.ShadowDirection = map.Configuration.ShadowDirection;
				options.ShadowDepth = map.Configuration.ShadowDepth;
				options.ShadowBlurRadius = map.Configuration.ShadowBlurRadius;

				options.GeoHierarchy = map.Configuration.GeoHierarchy;

				options.MapLegend = map.Configuration.ShowLegend;
				options.MapSmallLabels = map.Configuration.UseSNameInLabels;
				options.MapSmallTooltips = map.Configuration.UseSNameInToolTip;
				options.MapNameInLabel = map.Configuration.IncludeNameInLabels;
				options.MapValueInLabel = map.Configuration.IncludeValueInLabels;
				options.MapUseHoverColor = map.Configuration.UseHoverColor;
				options.MapBaseFontFamily = map.Configuration.BaseFont.Source;
				options.ShowMapTitle = map.Configuration.ShowMapTitle;
				options.BaseFontSize = map.Configuration.BaseFontSize;
				options.BaseFontColor = map.Configuration.LabelFontColor.Color;
				options.FontBolded = map.Configuration.LabelFontWeight;

				options.RotationX = map.Configuration.RotationX;
				options.RotationY = map.Configuration.RotationY;
				options.RotationZ = map.Configuration.RotationZ;
				options.ShowMap3D = map.Configuration.ShowMap3D;
				options.Depth3D = map.Configuration.Depth3D;

				// Without GIS the visible title lives in MapName, so it is saved as MapTitle.
				// RestoreMapStateFromOptions reverses this mapping.
				if (options.UseGIS)
					options.MapTitle = map.Configuration.MapTitle;
				else
					options.MapTitle = map.Configuration.MapName;
				options.MapSubtitle = map.Configuration.MapSubtitle;
			} catch (Exception) {
			}
		}
		/// <summary>
		/// Writes the options back onto the map's Configuration. Exceptions are swallowed here too,
		/// so a failure leaves the map partly updated.
		/// </summary>
		internal static void RestoreMapStateFromOptions (SilverlightMaps.Map map, SilverlightOlap.AppOptions options)
		{
			try {
				map.Configuration.LegendPositiveColor = options.LegendPositiveColor;
				map.Configuration.LegendNegativeColor = options.LegendNegativeColor;
				map.Configuration.UseLegendEndColor = options.UseLegendEndColor;
				map.Configuration.LegendPosEndColor = options.LegendPosEndColor;
				map.Configuration.LegendNegEndColor = options.LegendNegEndColor;

				map.Configuration.Animation = options.MapAnimate;
				map.Configuration.FillAlpha = options.MapFillOpacity;
				map.Configuration.BorderAlpha = options.MapBorderOpacity;
				map.Configuration.BGAlpha = options.MapBGOpacity;

				map.Configuration.ShowShadowControl = options.MapShadow;
				map.Configuration.ShowShadowOnMap = options.ShowShadowOnMap;
				map.Configuration.ShowShadowOnPath = options.ShowShadowOnPath;
				map.Configuration.ShadowDirection = options.ShadowDirection;
				map.Configuration.ShadowDepth = options.ShadowDepth;
				map.Configuration.ShadowBlurRadius = options.ShadowBlurRadius;

				map.Configuration.GeoHierarchy = options.GeoHierarchy;
				map.Configuration.ShowLegend = options.MapLegend;
				map.Configuration.UseSNameInLabels = options.MapSmallLabels;
				map.Configuration.UseSNameInToolTip = options.MapSmallTooltips;
				map.Configuration.IncludeNameInLabels = options.MapNameInLabel;
				map.Configuration.IncludeValueInLabels = options.MapValueInLabel;
				map.Configuration.UseHoverColor = options.MapUseHoverColor;
				map.Configuration.BaseFont = new FontFamily (options.MapBaseFontFamily);
				// These title fields are set here and then overwritten by the UseGIS branch
				// further down, which decides whether the saved MapTitle lands in MapTitle or in
				// MapName.
				map.Configuration.MapName = options.MapName;
				map.Configuration.MapTitle = options.MapTitle;
				map.Configuration.MapSubtitle = options.MapSubtitle;
				// Applies the legend visibility to the map straight after the flag is set, instead
				// of only storing it.
				map.ShowLegend (map.Configuration.ShowLegend);
				map.Configuration.ShowMapTitle = options.ShowMapTitle;
				map.Configuration.BaseFontSize = options.BaseFontSize;
				map.Configuration.LabelFontColor.Color = options.BaseFontColor;
				map.Configuration.LabelFontWeight = options.FontBolded;

				map.Configuration.RotationX = options.RotationX;
				map.Configuration.RotationY = options.RotationY;
				map.Configuration.RotationZ = options.RotationZ;
				map.Configuration.ShowMap3D = options.ShowMap3D;
				map.Configuration.Depth3D = options.Depth3D;

				if (options.UseGIS)
					map.Configuration.MapTitle = options.MapTitle;
				else
					map.Configuration.MapName = options.MapTitle;
				map.Configuration.MapSubtitle = options.MapSubtitle;

				// Replaces BGColor with a new LinearGradientBrush that copies the current two
				// stops, start and end points and opacity. The stop colour edits below then go to
				// this new brush rather than to the brush that was there before.
				map.Configuration.BGColor = new LinearGradientBrush (new GradientStopCollection {
					new GradientStop { Color = (map.Configuration.BGColor as GradientBrush).GradientStops [0].Color, Offset = (map.Configuration.BGColor as GradientBrush).GradientStops [0].Offset },
					new GradientStop { Color = (map.Configuration.BGColor as GradientBrush).GradientStops [1].Color, Offset = (map.Configuration.BGColor as GradientBrush).GradientStops [1].Offset }
				}, 0) { StartPoint = new Point (map.Configuration.BGColor.StartPoint.X, map.Configuration.BGColor.StartPoint.Y), EndPoint = new Point (map.Configuration.BGColor.EndPoint.X, map.Configuration.BGColor.EndPoint.Y), Opacity = map.Configuration.BGColor.Opacity };
				// AppOptions always holds these colours (its defaults when a saved report had none).
				if (options.MapBGColor != null)
					(map.Configuration.BGColor as GradientBrush).GradientStops [0].Color = options.MapBGColor;
				if (options.MapBGColorEnd != null)
					(map.Configuration.BGColor as GradientBrush).GradientStops [1].Color = options.MapBGColorEnd;
				if (options.MapHoverColor != null)
					(map.Configuration.HoverColor as GradientBrush).GradientStops [0].Color = options.MapHoverColor;
				if (options.MapHoverColorEnd != null)
					(map.Configuration.HoverColor as GradientBrush).GradientStops [1].Color = options.MapHoverColorEnd;
				if (options.MapFillColor != null)
					(map.Configuration.FillColor as GradientBrush).GradientStops [0].Color = options.MapFillColor;
				if (options.MapFillColorEnd != null)
					(map.Configuration.FillColor as GradientBrush).GradientStops [1].Color = options.MapFillColorEnd;
				if (options.MapBorderColor != null)
					map.Configuration.BorderColor.Color = options.MapBorderColor;
			} catch (Exception) {
			}
		}
		/// <summary>
		/// Loads one report item into the dashboard. Extensions are compared case-sensitively
		/// against lowercase literals, so "JPG" with no matching Type ends in the unknown-type
		/// warning. The isFromDrop flag only affects gauge targets. Any exception is reported
		/// through RaiseErrorEvent with its message alone.
		/// </summary>
		void LoadDashboardElementFromReportResults (ReportTreeItem source, byte [] bytes, Point pt, bool isFromDrop)
		{
			// The progress indicator is cleared both before and after loading, so it is off
			// whichever branch runs.
			SetProgress (false);
			try {
				if (source.Extension == "jpg"
					|| source.Extension == "jpeg"
					|| source.Extension == "gif"
					|| source.Extension == "png"
					|| source.Extension == "bmp") {
					// GetImage returns null when no decoder accepts the bytes. Otherwise the Tag
					// set here replaces the one GetImage set, so the element keeps the original
					// file bytes even when a GIF frame was decoded.
					Image img = GetImage (bytes);

					if (img != null) {
						img.Tag = bytes;
						AddDashboardElement (img, pt, 400, 300, -1, true);
					} else {
						MessageWindow.ShowWarning ("Unsupported file format: " + ((source.Extension ?? "unknown").ToString()), null);
					}
				} else if (source.Type == ReportTreeItemType.Olap || source.Extension == "asr") {
					// The OLAP branch returns silently, adding nothing, when the bytes cannot be
					// parsed, when MDX or cube is missing, or when none of the four drop-target
					// fields is set.
					var repOlap = Report.CreateObjectFromBytes (bytes, source.IsCompressed);
					if (repOlap == null || repOlap.Options == null || String.IsNullOrEmpty (repOlap.Options.MDXSelect) || String.IsNullOrEmpty (repOlap.Options.Cube))
						return;
					if (gaugeDrop == null && chartDrop == null && gridDrop == null && mapDrop == null)
						return;

					// Moves the report's layout state into Options because only Options is handed
					// to the target control. Null filter or level maps become empty dictionaries.
					repOlap.Options.ExpandedMembers = repOlap.ExpandedMembers;
					repOlap.Options.ItemsOnRow = repOlap.ItemsOnRow;
					repOlap.Options.ItemsOnColumns = repOlap.ItemsOnColumns;
					repOlap.Options.ItemsOnFilter = repOlap.ItemsOnFilter;
					repOlap.Options.FilteredMembers = (repOlap.FilteredItems != null) ? repOlap.FilteredItems : new Dictionary<string, Dictionary<string, string>> ();
					repOlap.Options.Levels = (repOlap.Levels != null) ? repOlap.Levels : new Dictionary<string, Dictionary<string, int>> ();
					// A report without a database or an XMLA server also stops here, before any
					// auto-filter is touched.
					if (String.IsNullOrWhiteSpace(repOlap.Options.Database) || String.IsNullOrWhiteSpace(repOlap.Options.XmlaServer))
						return;
					// Load autofilters
					if (spAutoFilter.Children.Count == 0)
						nudAutoPlayInterval.Value = repOlap.Options.PlayInterval;
					if (repOlap.Options.AutoFiltersState == null) {
						repOlap.Options.AutoFiltersState = new List<AutoFilterState> ();
						spPlayInterval.Visibility = Visibility.Collapsed;
					} else {
						var result = false;
						// A saved state matches an existing filter when hierarchy, server, data
						// source, database and cube are all equal. A non-empty subspace that is
						// not already contained is appended in braces: existing "A" plus new "B"
						// gives "{A,B}", and a later "C" gives "{{A,B},C}".
						foreach (var state in repOlap.Options.AutoFiltersState) {
							var toAdd = true;
							foreach (var child in spAutoFilter.Children) {
								var autoFilter = child as AutoFilter;
								if (autoFilter != null
									&& autoFilter.State.Hierarchy == state.Hierarchy
									&& autoFilter.appOptions.XmlaServer == repOlap.Options.XmlaServer
									&& autoFilter.appOptions.DataSource == repOlap.Options.DataSource
									&& autoFilter.appOptions.Database == repOlap.Options.Database
									&& autoFilter.appOptions.Cube == repOlap.Options.Cube) {
									toAdd = false;
									if ((autoFilter.State.filterSubspace != state.filterSubspace)
										& !String.IsNullOrWhiteSpace(state.filterSubspace)
										&& !autoFilter.State.filterSubspace.Contains(state.filterSubspace)) {
										autoFilter.State.filterSubspace = "{" + (String.IsNullOrWhiteSpace (autoFilter.State.filterSubspace) ? "" : autoFilter.State.filterSubspace + ",") + state.filterSubspace + "}";
										autoFilter.Refresh ();
									}
									break;
								}
							}
							if (toAdd) {
								// A state with no match becomes a new AutoFilter. It is wired to
								// selection changes and play-interval changes, then loads its
								// hierarchy members, and result records that a filter was added.
								var af = new AutoFilter (this as IMainPage, repOlap.Options, state, state.filterSubspace, (int)nudAutoPlayInterval.Value);
								af.SelectionChanged += AutoFilter_SelectionChanged;
								af.chkShowScrollbar.Visibility = Visibility.Visible;
								spAutoFilter.Children.Add (af);
								nudAutoPlayInterval.ValueChanged += af.AutoPlayIntervalChanged;
								af.GetHierarchyMembers ();
								result = true;
							}
						}
						// When the panel already had filters and nothing new was added, tooltips
						// and the MDX query are rebuilt at once.
						if (spAutoFilter.Children.Count > 0 && !result) {
							spPlayInterval.Visibility = Visibility.Visible;
							SetAllFilterTooltip ();
							BuildAndExecuteMdx ();
						}
						spPlayInterval.Visibility = Visibility.Collapsed;
					}

					// Refresh TargetControl
					FrameworkElement el = (gaugeDrop != null) ? (FrameworkElement)gaugeDrop :
											((chartDrop != null) ? (FrameworkElement)chartDrop :
												((mapDrop != null) ? (FrameworkElement)mapDrop :
													(FrameworkElement)gridDrop));
					// The target is the first non-null of gaugeDrop, chartDrop, mapDrop and
					// gridDrop, in that order. Gauges keep options in a GaugeDefinition Tag, which
					// is created when the Tag holds anything else.
					if (el is SilverlightGauges.Gauge) {
						if (el.Tag is GaugeDefinition)
							((GaugeDefinition)el.Tag).Options = repOlap.Options;
						else
							el.Tag = new GaugeDefinition { Options = repOlap.Options };
						
						// A fresh drop marks the gauge definition as not initialised. Loading the
						// same report without a drop leaves the flag as it was.
						if (isFromDrop)
							((GaugeDefinition) el.Tag).IsInited = false;
					} else if (el is SilverlightOlap.ChartControl) {
						(el as ChartControl).RefreshChart (repOlap.Options);
					} else if (el is SilverlightOlap.GridEx) {
						(el as GridEx).Tag = repOlap.Options;
					} else if (el is SilverlightMaps.Map) {
						// Maps get the names mapping and markers only when the report has them, so
						// existing values survive null ones. The application's maps URL always
						// overrides the saved one.
						SilverlightMaps.Map map = el as SilverlightMaps.Map;
						if (map == null)
							return;
						if (!repOlap.Options.UseGIS)
							map.LoadXmlMapsList ();
						if (repOlap.Options.MapNamesMapping != null)
							map.Configuration.NamesMapping = repOlap.Options.MapNamesMapping;
						if (repOlap.Options.MapMarkers != null)
							map.Configuration.MapMarkers = repOlap.Options.MapMarkers;
						repOlap.Options.MapsLocationURL = App.TheApp.MapsLocationURL;
						map.Tag = repOlap.Options;
						// Runs after the Tag is set, so the map carries the same options object
						// that its appearance was restored from.
						RestoreMapStateFromOptions (map, repOlap.Options);
					}
					// One XMLA request is issued for whichever target was chosen above.
					MakeXmlaRequest (el);
				} else if (source.Type == ReportTreeItemType.Dashboard || source.Extension == "dbr") {
					// A nested dashboard keeps its raw bytes in the Tag and gets a larger 640 by
					// 480 default size.
					FrameworkElement elem = SilverlightBI.Utils.Dashboard.LoadDashboardFromBytes (this, source, bytes, source.IsCompressed, true);
					elem.Tag = new DashboardElementTag { TypeID = ReportTreeItemType.Dashboard, Content = bytes };
					this.AddDashboardElement (elem, pt, 640, 480, -1, true);
				} else if (source.Type == ReportTreeItemType.Rsr || source.Extension == "rsr" || source.Type == ReportTreeItemType.SSRSReport) {
					// r stays null for plain SSRS server reports. The endpoint then comes from the
					// application setting, lowercased with the service file name removed, so
					// "ReportServer/ReportService2005.asmx" becomes "reportserver/".
					RSReportDefinition r = null;
					if (source.Type == ReportTreeItemType.Rsr || source.Extension == "rsr")
						r = RSReportDefinition.CreateObjectFromBytes (bytes, source.IsCompressed);

					ReportViewer rViewer = new ReportViewer (r != null ? r.SSRSEndpoint : App.TheApp.SSRSEndpoint.ToLower ().Replace ("ReportService2005.asmx".ToLower (), ""), true);
					rViewer.Background = new SolidColorBrush (Colors.White);
					rViewer.OnBusy += this.reportViewer_ControlIsBusyEvent;
					rViewer.OnIdle += this.reportViewer_ControlIsIdleEvent;
					rViewer.ShowMessages = false;
					rViewer.OnError += this.reportViewer_ErrorEvent;
					rViewer.OnMessage += this.reportViewer_MessageEvent;

					// A saved definition restores zoom, parameters and page, and keeps its bytes
					// in the Tag. A server report instead keeps its path and opens at zoom 1.0.
					if (r != null) {
						rViewer.SetZoomLevel (r.ZoomFactor);
						rViewer.LoadReport (r.ReportURL, r.Parameters);
						rViewer.CurrentPage = r.CurrentPage;
						rViewer.Tag = new DashboardElementTag { TypeID = ReportTreeItemType.Rsr, Content = bytes };
					} else {
						if (String.IsNullOrWhiteSpace(App.TheApp.SSRSEndpoint)) {
							SetProgress(false);
							MessageWindow.ShowWarning("Please, configure the SSRSEndpoint option in the xap.xml file", null);
							return;
						}
						rViewer.SetZoomLevel (1.0);
						rViewer.Tag = new DashboardElementTag { TypeID = ReportTreeItemType.SSRSReport, Content = source.Path };
						rViewer.LoadReport (source.Path);
					}
					// In dashboard mode the parameter panel and toolbar collapse to zero height,
					// leaving only the rendered report.
					if (rViewer.InDashboardMode) {
						rViewer.pnlParameters.Visibility = Visibility.Collapsed;
						rViewer.SaveButtonVisibility = Visibility.Collapsed;
						rViewer.Toolbar.Height = new GridLength (0);
						rViewer.Parameters.Height = new GridLength (0);
					}
					rViewer.Width = 600;
					rViewer.Height = 500;
					AddDashboardElement (rViewer, pt, 400, 300, -1, true);
				} else if (source.Type == ReportTreeItemType.DM || source.Extension == "dmr") {
					// When OpenReport returns null nothing is added and no warning is shown.
					SilverlightDM.AppOptions options = SilverlightDM.AppOptions.CreateObjectFromBytes (bytes, source.IsCompressed);
					var result = SilverlightDM.MainControl.OpenReport (this, options);
					if (result != null) {
						result.Tag = new DashboardElementTag { TypeID = ReportTreeItemType.DM, Content = options };
						AddDashboardElement (result, pt, 400, 300, -1, true);
					}
				} else if (source.Extension == "tiff" || source.Extension == "tif") {
					// Clears the compression flag on the tree item itself, so the item stays
					// marked uncompressed after this load.
					source.IsCompressed = false;
					TiffViewer viewer = new TiffViewer (false);
					viewer.Background = new SolidColorBrush (Colors.White);
					viewer.OnBusy += this.reportViewer_ControlIsBusyEvent;
					viewer.OnIdle += this.reportViewer_ControlIsIdleEvent;
					viewer.ShowMessages = false;
					viewer.OnError += this.reportViewer_ErrorEvent;
					viewer.OnMessage += this.reportViewer_MessageEvent;
					viewer.LoadReportFromBytes (bytes, false, source.DisplayName, source.Description, source);
					// The viewer's dashboard mode follows the designer's current show mode at load
					// time.
					viewer.InDashboardMode = IsInShowMode;

					viewer.Tag = new DashboardElementTag { TypeID = ReportTreeItemType.Tiff, Content = bytes };
					AddDashboardElement (viewer, pt, 640, 480, -1, true);
				} else if (source.Extension == "mp3" || source.Extension == "wma" || source.Extension == "wmv") {
					// Media loops: each MediaEnded stops and replays the element from the start.
					// Its Tag carries only the type, with no content.
					MediaElement el = new MediaElement ();
					el.AutoPlay = true;
					el.MediaEnded += delegate (object s1, RoutedEventArgs e1) {
						if (s1 == null || !(s1 is MediaElement))
							return;
						MediaElement f = s1 as MediaElement;
						f.Stop ();
						f.Play ();
					};
					el.SetSource (new System.IO.MemoryStream (bytes));
					el.Tag = new DashboardElementTag { TypeID = ReportTreeItemType.Media };
					AddDashboardElement (el, pt, 400, 300, -1, true);
				} else if (source.Extension == "xaml") {
					// The XAML is decoded as UTF-8. A root that is not a FrameworkElement adds
					// nothing, and the element is placed at the origin rather than at the drop
					// point.
					string str = Encoding.UTF8.GetString (bytes, 0, bytes.Length);
					FrameworkElement elem = System.Windows.Markup.XamlReader.Load (str) as FrameworkElement;
					if (elem != null) {
						elem.HorizontalAlignment = HorizontalAlignment.Stretch;
						elem.VerticalAlignment = VerticalAlignment.Stretch;
						elem.Tag = new DashboardElementTag { TypeID = ReportTreeItemType.Xaml, Content = str };
						AddDashboardElement (elem, new Point (), 400, 300, -1, true);
					}
				}
					else
					MessageWindow.ShowWarning ("Unkwown Type: " + source.Type.ToString () + "; Ext: " + source.Extension, null);
 				SetProgress (false);
			} catch (Exception exc) {
				this.RaiseErrorEvent (exc.Message);
			}
		}
		/// <summary>
		/// Returns an empty string whatever the hierarchy.
		/// </summary>
		public string GetFilterForHierarchy (string hierarchy)
		{
			return "";
		}
		/// <summary>
		/// Recomputes values for every gauge on the canvas that is wrapped in a Border, has a
		/// GaugeDefinition with options and is not being edited. Other children are left untouched.
		/// </summary>
		public void AutoFilter_SelectionChanged(object sender, EventArgs e)
		{
			foreach (var child in DashboardCanvas.Children) {
				var elem = child as FrameworkElement;
				if (elem is Border && (elem as Border).Child is Gauge && ((elem as Border).Child as Gauge).Tag is GaugeDefinition) {
					var res = ((elem as Border).Child as Gauge).Tag as GaugeDefinition;
					if (res.Options != null && !res.IsEdited)
						SetGaugeValues ((elem as Border).Child as Gauge);
				}
			}
		}
		/// <summary>
		/// Decodes image bytes into an Image whose Tag holds the bytes it was built from. Null or
		/// empty input throws inside the try block, and the method returns null.
		/// </summary>
		internal static Image GetImage (byte [] bytes)
		{
			try {
				bool isSet = false;
				Image imgWhole = new Image ();
				BitmapImage img = new BitmapImage ();
				bool isValidImg = true;
				System.IO.Stream strmImg = new System.IO.MemoryStream (bytes);

				// Bytes that start with the fixed signature checked here skip the platform and BMP
				// decoders and go straight to the GIF decoder.
				if (bytes [0] == (byte)71 && bytes [1] == 73 && bytes [2] == 70) {
					isValidImg = false;
				}
				if (isValidImg) {
					try {
						img.SetSource (strmImg);
						isSet = true;
					} catch {
						// The platform decoder may have moved the stream, so the BMP attempt
						// rewinds it first.
						try {
							// try load BMP.
							strmImg.Position = 0;
							var bmp = BMPDecoder.Decode (strmImg);
							if (bmp != null) {
								img.SetSource (bmp.GetStream ());
								isSet = true;
							} else {
								isValidImg = false;
							}
						} catch {
							isValidImg = false;
						}
					}
				}
				if (!isValidImg) {
					// try load GIF.
					strmImg.Position = 0;
					var gif = GIFDecoder.Decode (strmImg);
					// Only the first GIF frame is used. bytes is replaced with that frame's
					// encoded data so the Tag matches what is displayed. Reading moves the first
					// stream to its end, so SetSource gets a second GetStream result.
					if (gif.Frames.Count > 0) {
						var stream = gif.Frames [0].Image.GetStream ();
						bytes = new byte[stream.Length];
						stream.Read (bytes, 0, bytes.Length);
						img.SetSource (gif.Frames [0].Image.GetStream ());
						isSet = true;
					}
				}
				// Returns null when no decoder produced a source.
				if (isSet) {
					imgWhole.Source = img;
					imgWhole.Tag = bytes;
					return imgWhole;
				}
			} catch (Exception) {
			}
			return null;
		}
		/// <summary>
		/// Re-queries a grid from the AppOptions stored in its Tag by the OLAP load path. Grids
		/// without such a Tag are ignored. IsExecutingRequest is set before the request is sent.
		/// </summary>
		void gridex_Rebuild (object sender, EventArgs e)
		{
			var grid = sender as GridEx;
			if (grid == null)
				return;
			var options = grid.Tag as SilverlightOlap.AppOptions;
			if (options == null)
				return;
			var url = options.XmlaServer;
			var rq = BuildRequest (options, false);
			IsExecutingRequest = true;
			MakeXmlaRequest (url, grid, rq);
		}
	}
}
