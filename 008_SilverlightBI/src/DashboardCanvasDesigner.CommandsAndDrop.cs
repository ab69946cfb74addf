using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.ComponentModel;
using System.Windows.Media;
using SilverlightOlap;
using System.Xml.Linq;
using SilverlightGauges;
using System.Collections;
using SilverlightMaps;
using System.IO;
using SilverlightBI.Library;
using TalteVo = SilverlightBI.Library.TalteVo;
using SilverlightBI.Utils;
using SilverlightBI.Helpers;
using SLPropertyGrid;
using PropertyTools = SLPropertyGrid.PropertyTools;
using SilverlightSSRS;

namespace SilverlightBI
{
	/// <summary>
	/// Implements Dashboard Designer interface.
	/// It can design dashboard elements by drag & drop operations and
	/// display properties of any element in the dashboard in
	/// the associated Property Grid.
	/// </summary>
	public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, IViewer
	{
		#region Commands
		// Change dashboard element's color
		private void menuChangeColor_Click(object sender, RoutedEventArgs e)
		{
			ColorPicker colPicker = new ColorPicker();
			colPicker.OkClicked += (p, m) =>
			{
				// The default brush is captured only on first use, so it survives later colour
				// changes.
				if (brushOriginal == null)
					brushOriginal = grdMain.Background;
				// Alpha 0 restores the captured default instead of painting a transparent
				// background.
				if ((colPicker.SelectedColor.A == 0) && (brushOriginal != null)) // transparent color selected for brush means take default color again
					grdMain.Background = brushOriginal;
				else
					grdMain.Background = new SolidColorBrush(colPicker.SelectedColor);
			};
			// The picker starts at white when no background is set. For a gradient background, the
			// first gradient stop is used.
			Color clrOrig = Colors.White;
			if (grdMain.Background != null)
			{
				if (grdMain.Background is SolidColorBrush)
				{
					clrOrig = ((SolidColorBrush)grdMain.Background).Color;
				}
				else
				{
					clrOrig = ((LinearGradientBrush)grdMain.Background).GradientStops[0].Color;
				}
			}
			colPicker.Show(clrOrig);
		}

		private void menuRefresh_Click(object sender, RoutedEventArgs e)
		{
			// foreach object on dashboard...
			foreach (FrameworkElement element in DashboardCanvas.Children)
			{
				// Object must be within a Drop Target.
				if (!(element is DropTarget)) { continue; }

				// Content can be either a border or the element.
				var content = ((DropTarget)element).Content;

				if (!(content is Border)) { continue; }

				// If present, remove border to get element.
				var border = ((Border)content).Child;

				// If object is valid dashboard element, refresh.
				if (border is GridEx
					|| border is Gauge
					|| border is ChartControl
					|| border is Map)
				{
					// Only grids, gauges, charts and maps get a new XMLA request. Other content
					// keeps the data it already has.
					FrameworkElement _element = border as FrameworkElement;
					MakeXmlaRequest(_element);
				}
			}
		}

		/// <summary>
		/// Return all Bingmaps from the dashboard.
		/// </summary>
		/// <returns>List of Bingmaps on the current dashboard</returns>
		public List<Map> GetBingMaps()
		{
			List<Map> bingMaps = new List<Map>();

			if (DashboardCanvas != null)
			{
				foreach (FrameworkElement element in DashboardCanvas.Children)
				{
					// A Border is from grid/map export or to hide the white background (when there's no maintain aspect ratio).
					Border border = element as Border;
					// A child is either a bare Border or a DropTarget whose Content is a Border.
					// Any other child yields no border and is skipped.
					DropTarget dropTarget = null;
					
					// No border, maybe white background box (no maintain aspect ratio).
					if (border == null)
					{
						dropTarget = element as DropTarget;
					}

					if ((dropTarget != null) && (dropTarget.Content is Border))
					{
						border = dropTarget.Content as Border;
					}

					if (border != null)
					{
						// Filter the grid/map from the border.
						// The Grid has no border.
						Map map = border.Child as Map;

						// Maps already in snapshot mode are left out, so the list holds only maps
						// that still need switching.
						if (map != null && map.UseBingMaps && !map.IsSnapshotMode)
						{
							bingMaps.Add(map);
						}
					}
				}
			}

			return bingMaps;
		}


		/// <summary>
		/// Callback from SetSnapshotMode.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="imgEx">The img ex.</param>
		/// <param name="userState">State of the user.</param>
		private void OnSetSnapshotMode(object sender, Exception imgEx, object userState)
		{
			try
			{
				Map map = userState as Map;

				// userState is the Map that SetSnapshotMode passed in, so it tells which pending
				// map has finished.
				if (processedMaps.Contains(map))
				{
					processedMaps.Remove(map);
				}

				// The caller's callback fires once, when the last pending map reports back. A map
				// that never calls back keeps the batch open, so the callback is not raised.
				if ((processedMaps.Count == 0) && (setSnapshotModeCallback != null))
				{
					setSnapshotModeCallback(this, null, setSnapshotModeCallbackUserState);
				}
			}
			catch (Exception ex)
			{
				// On failure the caller is still told, with the exception, so it is not left
				// waiting.
				if (setSnapshotModeCallback != null)
				{
					setSnapshotModeCallback(this, ex, setSnapshotModeCallbackUserState);
				}
			}
		}

		/// <summary>
		/// SetBingmapMode for the Map(s) of the dashboard.
		/// </summary>
		public void SetBingmapMode()
		{
			if (DashboardCanvas != null)
			{
				foreach (FrameworkElement element in DashboardCanvas.Children)
				{
					// A Border is from grid/map export or to hide the white background (when there's no maintain aspect ratio).
					Border border = element as Border;
					DropTarget dropTarget = null;

					// No border, maybe white background box (no maintain aspect ratio).
					if (border == null)
					{
						dropTarget = element as DropTarget;
					}

					if ((dropTarget != null) && (dropTarget.Content is Border))
					{
						border = dropTarget.Content as Border;
					}

					if (border != null)
					{
						// Filter the grid/map from the border.
						// The Grid has no border.
						Map map = border.Child as Map;

						// Unlike GetBingMaps, maps already in snapshot mode are included here, so
						// every Bing map is switched back.
						if (map != null && map.UseBingMaps)
						{
							map.SetBingmapMode();
						}
					}
				}
			}
		}

		/// <summary>
		/// SetSnapshotMode for the Map(s) of the list.
		/// </summary>
		/// <param name="callback">The callback.</param>
		/// <param name="userState">State of the user.</param>
		public void SetSnapshotMode(List<Map> bingMaps, TalteVo.SetSnapshotModeDelegate callback, object userState)
		{
			try
			{
				if (bingMaps == null) { return; }
				// Starting a new batch drops any maps still pending from an earlier call, and
				// their late callbacks are then ignored by the Contains check.
				processedMaps.Clear();

				// Callback and state are stored before any map is started, so they are in place
				// when OnSetSnapshotMode reads them.
				this.setSnapshotModeCallbackUserState = userState;
				this.setSnapshotModeCallback = callback;

				// If no map qualifies, processedMaps stays empty and the caller's callback is
				// never invoked.
				foreach (Map map in bingMaps)
				{
					if (map != null && map.UseBingMaps)
					{
						processedMaps.Add(map);
						TalteVo.SetSnapshotModeDelegate map_SetSnapshotModeCallback = new TalteVo.SetSnapshotModeDelegate(OnSetSnapshotMode);
						// The map itself is passed as userState so OnSetSnapshotMode can remove it
						// from processedMaps.
						map.SetSnapshotMode(map_SetSnapshotModeCallback, map);
					}
				}
			}
			catch (Exception ex)
			{
				if (setSnapshotModeCallback != null)
				{
					setSnapshotModeCallback(this, ex, setSnapshotModeCallbackUserState);
				}
			}
		}

		/// <summary>
		/// Displays a preview fo the dashboard
		/// </summary>
		private void menuPreview_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The designer's offset in root coordinates, so the preview window opens exactly
				// over the designer at the same size.
				GeneralTransform gTransform = this.TransformToVisual(Application.Current.RootVisual);
				Point offset = gTransform.Transform(new Point(0, 0));
				double cTop = offset.Y;
				double cLeft = offset.X;

				DialogWindow dw = new DialogWindow();
				Canvas.SetLeft(dw, cLeft);
				Canvas.SetTop(dw, cTop);
				dw.Width = this.ActualWidth;
				dw.Height = this.ActualHeight;
				dw.HorizontalContentAlignment = HorizontalAlignment.Stretch;
				dw.VerticalContentAlignment = VerticalAlignment.Stretch;
				dw.Title = TalteVo.Translate("rsDashboard", "Dashboard Preview"); ;

				// The preview is built from the current state serialized by SaveReportToBytes, so
				// unsaved edits are shown.
				var dash = Dashboard.LoadDashboardFromBytes(null, this.Tag as ReportTreeItem, SaveReportToBytes(false), false, true);
				dw.Content = dash;

				dw.Show();

				dw.Closed += (s2, e2) =>
				{
					DashboardCanvas.Children.Remove((DialogWindow)s2);
				};
			}
			catch (Exception ex)
			{
				this.RaiseErrorEvent(ex.Message);
			}
		}

		/// <summary>
		/// Clears the dashboard
		/// </summary>
		private void menuClear_Click(object sender, RoutedEventArgs e)
		{
			DialogWindow dw = new DialogWindow();
			dw.OkClick += (s2, e2) =>
			{
				// The auto-filter panel is emptied too, so no filters remain for elements that
				// have been removed.
				spAutoFilter.Children.Clear();

				DashboardCanvas.Children.Clear();
			};
			dw.ShowWarning(
				new TextBlock
				{
					Text = TalteVo.Translate("rsClearDashboard", "Do you want to clear the dashboard?")
				}
			);
		}
		#endregion

		#region Drag & resize manager events
		/// <summary>
		/// Tuncate mouse event on certain elements when mouse down happens.
		/// </summary>
		/// <param name="sender">The object rised the event</param>
		/// <param name="args">The event arguments</param>
		private void DragResizeManager_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Handled by default so clicks do not reach the element underneath while designing. It
			// is released only for splitters and scrollbars inside charts and maps, so they keep
			// working.
			e.Handled = true;

			var mgr = sender as DragResizeElementManager;
			var designerElement = GetDashboardElement(mgr);

			// If it's a chart, deal with any mouse event necessary.
			if ((designerElement is ChartControl) || (designerElement is Map))
			{
				// GetPosition(null) gives host coordinates, which is what
				// FindElementsInHostCoordinates expects.
				var mousePoint = e.GetPosition(null);
				var eles = VisualTreeHelper.FindElementsInHostCoordinates(new Point(mousePoint.X, mousePoint.Y), designerElement);

				foreach (var ele in eles)
				{
					// Continue scrolling in grids.
					if ((ele is ExtendedGridSplitter) || (ele is ScrollBar))
					{
						e.Handled = false;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Tuncate mouse event on certain elements when mouse up happens.
		/// </summary>
		/// <param name="sender">The object rised the event</param>
		/// <param name="args">The event arguments</param>
		private void DragResizeManager_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;

			var mgr = sender as DragResizeElementManager;
			var designerElement = GetDashboardElement(mgr);
			var db = mgr.ContentElement;

			// If it's a chart, deal with any mouse event necessary.
			if ((designerElement is ChartControl) || (designerElement is Map))
			{
				var mousePoint = e.GetPosition(null);
				var eles = VisualTreeHelper.FindElementsInHostCoordinates(new Point(mousePoint.X, mousePoint.Y), designerElement);

				foreach (var ele in eles)
				{
					// Continue scrolling in grids.
					if ((ele is ExtendedGridSplitter) || (ele is ScrollBar))
					{
						e.Handled = false;
						break;
					}
				}
			}

			// Check and add scrollbars to anything that needs it.
			AdjustDashboardCanvasMinSize();
		}

		/// <summary>
		/// Adjust the ResizeDragElementManager movement
		/// </summary>
		/// <param name="sender">The object raised the event</param>
		/// <param name="e">The event arguments</param>
		private void DragResizeManager_DragResizeStarting(object sender, DragResizeStartingEventArgs e)
		{
			// set behavior
			e.SnapTo = SnapToGrid ?
								 SnapType.AvailableSpace :
								 SnapToObject ?
								 SnapType.ObjectOrAvailableSpace :
								 SnapType.None;

			// Grid snapping takes priority over object snapping. With both off, the type is None
			// and the distance is 0.
			e.SnapToDistance = SnapToGrid ? SnapToGridSize : SnapToObject ? SnapToObjectDistance : 0;
		}

		/// <summary>
		/// The event received when manager's position is changing
		/// </summary>
		/// <param name="sender">The object raised the event</param>
		/// <param name="e">The event arguments</param>
		private void DragResizeManager_PositionChanging(object sender, DragResizeChangingEventArgs e)
		{
		}

		/// <summary>
		/// The event received when manager's position is changed.
		/// </summary>
		/// <param name="sender">The object raised the event</param>
		/// <param name="e">The event arguments</param>
		private void DragResizeManager_PositionChanged(object sender, DragResizeChangedEventArgs e)
		{
			var mgr = sender as DragResizeElementManager;
			if (mgr == null) { return; }

			var designerElement = mgr.ContentElement as DropTarget;
			if (designerElement == null) { return; }

			var border = designerElement.Content as Border;
			if (border == null || border.Child == null) { return; }

			// Refresh the values shown in the property grid.
			var bop = DashboardPropertyGrid.SelectedObject as BaseObjectProperties;
            // Property values are re-read after a move or resize so the panel shows the new
            // position and size.
            if(bop != null) bop.GetPropertyValues();
            
			var fw = border.Child as FrameworkElement;
            // Gauges and report viewers are sized explicitly to their border. Other children are
            // left to their own layout.
            if (fw is Gauge || fw is ReportViewer)
			{
				fw.Width = border.Width;
				fw.Height = border.Height;
			}
		}

		/// <summary>
		/// The event raised when the manager was removed for a dashboard element
		/// </summary>
		/// <param name="sender">The object raised the event</param>
		/// <param name="e">The event arguments</param>
		private void DragResizeManager_ManagerRemoved(object sender, EventArgs e)
		{
			DashboardPropertyGrid.SelectedObject = null;
			var mgr = sender as DragResizeElementManager;

			// Every handler is detached so the manager no longer holds references to this
			// designer.
			mgr.MouseLeftButtonDown -= DragResizeManager_MouseLeftButtonDown;
			mgr.MouseLeftButtonUp -= DragResizeManager_MouseLeftButtonUp;
			mgr.DragResizeStarting -= DragResizeManager_DragResizeStarting;
			mgr.PositionChanging -= DragResizeManager_PositionChanging;
			mgr.PositionChanged -= DragResizeManager_PositionChanged;
			mgr.ManagerRemoved -= DragResizeManager_ManagerRemoved;
		}

		/// <summary>
		/// Occurs when selected item (selected manager) change.
		/// </summary>
		/// <param name="sender">The object raised the event</param>
		/// <param name="e">The event arguments</param>
		private void DragResizeManager_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var DashboardManagersHost = sender as Canvas;
			if (DashboardManagersHost != DashboardCanvas) { return; }

			// An empty or multiple selection clears the grid, because the grid shows exactly one
			// object.
			if (e.AddedItems == null || e.AddedItems.Count != 1)
			{
				DashboardPropertyGrid.SelectedObject = null;
				return;
			}

			var ele = e.AddedItems[0] as DropTarget;			
			if (ele == null) { return; }
			var mgr = dragResizeManager.GetElementManager(ele);
			if (mgr == null) { return; }

			SetPropertyGridSelectedObject(mgr);
		}

		/// <summary>
		/// Set PropertyGrid selected object by the manager object
		/// </summary>
		/// <param name="mngr">The new selected object</param>
		private void SetPropertyGridSelectedObject(DragResizeElementManager mngr)
		{
			if (mngr == null) { return; }

			// Get the element from the manager
			var ele = mngr.ContentElement as DropTarget;

			if (ele == null) { return; }
			var designerElement = GetDashboardElement(ele);

			if (designerElement == null)
			{
				return;
			}

			// Create the instance of BaseObjProperties object with the designer element
			// It will display the common object's common properties in the Property Grid
			BaseObjectProperties bop = BaseObjectProperties.CreateInstance(mngr);
			
			DashboardPropertyGrid.SelectedObject = bop;
		}
		#endregion

        #region Element drop into canvas
        /// <summary>
		/// Handles the Dropped event of the dropTarget control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="DropEventArgs"/> instance containing the event data.</param>
		private void dropTarget_DropTargetDropped(object sender, DropEventArgs args)
        {
            var dropTarget = sender as DropTarget;
            if (dropTarget == null) { return; }

            // is an item being dragged?
            if (args.DragSource == null || args.DragSource.DraggingItems == null || args.DragSource.DraggingItems.Count == 0) { return; }

			// Get report from object.
			var reportItem = args.DragSource.DraggingItems[0] as ReportTreeItem;

            // is this one of our own objects that we're dragging?
            if (reportItem == null) { return; }

            // save location for later
			lastDroppedPoint = args.MouseEventArgs == null ? new Point() : args.MouseEventArgs.GetPosition(this);

            // lastDroppedPoint is relative to this control and is used for placement. pt is in
            // root coordinates and is used to hit-test what lies under the cursor.
            Point pt = args.MouseEventArgs == null ? new Point() : args.MouseEventArgs.GetPosition(null);

            // now process the dropped item
            processDroppedItem(dropTarget, reportItem, pt);
        }

		/// <summary>
		/// Handles the item drop of the dropTarget control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event data.</param>
		private void dropTarget_TelerikItemDrop(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
		{
			var dropTarget = sender as DropTarget;
			if (dropTarget == null) { return; }

			// Get report from the dragged data.
			var reportItem = ((IEnumerable<object>)e.Data).ElementAt(0) as ReportTreeItem;
			if (reportItem == null) { return; }

			// save location for later
			lastDroppedPoint = e.GetPosition(this);

			// As with the other drop path, pt is in root coordinates and is used for hit-testing.
			Point pt = e.GetPosition(App.TheApp.RootVisual);

			// now process the dropped item
			processDroppedItem(dropTarget, reportItem, pt);
		}

		/// <summary>
		/// Processes a dropped item, dropping it into an appropriate panel
		/// </summary>
		/// <param name="reportItem">The report item to process.</param>
		/// <param name="parent">The parent element.</param>
		/// <param name="pt">The mouse's coordinates.</param>
		private void processDroppedItem(DropTarget dropTarget, ReportTreeItem reportItem, Point pt)
        {
            if (dropTarget == null) { return; }

            FrameworkElement ctrl = dropTarget.ChildElement;

            // Each field is null unless the drop target already hosts that kind of control.
            gridDrop = ctrl as GridEx;
            chartDrop = ctrl as ChartControl;
            gaugeDrop = ctrl as Gauge;
            mapDrop = ctrl as Map;
            
            if (reportItem == null) { return; }

			// Load previously exported reports as dashboard elements.
			if (reportItem.Type == ReportTreeItemType.Datafile)
			{
				// Datafiles already hold results, so no report-definition request is made.
				LoadDashboardElementFromReportResults(reportItem, null, lastDroppedPoint, true);

				return;
			}
            else if(reportItem.Type == ReportTreeItemType.SSRS_Report || reportItem.Extension == "asr")
            {
                // don't add it because we don't know which control is below - find out!
                if (gridDrop == null
					&& chartDrop == null
					&& mapDrop == null
					&& gaugeDrop == null
                    )
                {
                    // have to find out what is below here.
                    IEnumerable<UIElement> eles = VisualTreeHelper.FindElementsInHostCoordinates(pt, this);
                    // The first grid, chart, gauge or map under the point wins. If there is none,
                    // the drop is ignored.
                    foreach (UIElement ele in eles)
                    {
                        gridDrop = ele as GridEx;
                        chartDrop = ele as ChartControl;
                        gaugeDrop = ele as Gauge;
                        mapDrop = ele as Map;
						
						if (gridDrop != null
							|| chartDrop != null
							|| mapDrop != null
							|| gaugeDrop != null
							)
						{
							break;
						}
                    }
					
					if (gridDrop == null && chartDrop == null && mapDrop == null && gaugeDrop == null)
					{
						return;
					}
                }
            }
			{
				#region get report definition
				// Every other item type reaches here, including SSRS and asr items once a target
				// control is known.
				var reportService = ReportsHelper.CreateInstance();
				this.SetProgress(true);

				// event handler for the bytes
				EventHandler<CompletedEventArgs> reportService_GetReportDefinitionCompleted = (s1, e1) =>
				{
					this.SetProgress(false);

					if (e1.Error != null)
					{
						MessageWindow.ShowError(e1.Error);

						return;
					}

					// A null result means an empty report. It is shown as information, not as an
					// error.
					if (e1.Result == null)
					{
						DialogWindow dw = new DialogWindow();
						dw.btCancel.Visibility = Visibility.Collapsed;
						dw.Show(
							TalteVo.Translate("rsInformation", "Information"),
							new TextBlock
							{
								Text = TalteVo.Translate("rsReportIsEmpty", "The Report is empty")
							}
						);

						return;
					}

					// The position is read when the reply arrives, so it is whatever
					// lastDroppedPoint holds at that moment.
					LoadDashboardElementFromReportResults(reportItem, (byte[])e1.Result, lastDroppedPoint, true);
				};
				reportService.GetReportDefinitionCompleted += reportService_GetReportDefinitionCompleted;

				// fire off request
				reportService.GetReportDefinition(reportItem);
				#endregion
			}
        }

        #region Drop files into the dashboard form from outside Silverlight

        /// <summary>
        /// Handles the Drop event of the CanvasReceiver control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.DragEventArgs"/> instance containing the event data.</param>
        private void CanvasReceiver_Drop(object sender, DragEventArgs e)
        {
            // make sure it's meant for us
			if (e.Data == null || !e.Data.GetDataPresent(DataFormats.FileDrop)) { return; }

            // Only the first file of a multi-file drop is handled, because the loop always exits
            // after one pass.
            FileInfo[] files = e.Data.GetData(DataFormats.FileDrop) as FileInfo[];
            if (files == null) { return; }

            // where to put them?
            Point pt = e.GetPosition(this);

			// foreach file...
			foreach (FileInfo file in files)
			{
				// Prepare some data.
				string extension = file.Extension.ToLower();

				try
				{
					using (Stream s = file.OpenRead())
					{
						// files are allowed to be added in dashboard
						if (extension == ".mp3" || extension == ".wma")
						{
							MediaElement music = new MediaElement();
							// The whole file is read into memory. The same bytes feed playback and
							// the base64 copy kept in the tree item.
							byte[] data = new byte[s.Length];
							s.Read(data, 0, data.Length);
							music.AutoPlay = true;
							// Restarting on end makes the media loop.
							music.MediaEnded += (s1, e1) =>
							{
								if ((s1 == null) || !(s1 is MediaElement))
									return;
								((MediaElement)s1).Stop();
								((MediaElement)s1).Play();
							};
							music.SetSource(new MemoryStream(data));

							this.AddDashboardElement(music, pt, 400, 300);

							// set data as the file and add the object as the data as well
							music.Tag = new DashboardElementTag
							{
								TypeID = ReportTreeItemType.Audio,
								Content = data
							};
						}
						else if (extension == ".wmv")
						{
							MediaElement video = new MediaElement();
							byte[] data = new byte[s.Length];
							s.Read(data, 0, data.Length);
							video.AutoPlay = true;
							video.MediaEnded += (s1, e1) =>
							{
								if ((s1 == null) || !(s1 is MediaElement))
									return;
								((MediaElement)s1).Stop();
								((MediaElement)s1).Play();
							};
							video.SetSource(new MemoryStream(data));

							this.AddDashboardElement(video, pt, 400, 300);

							// set data as the file and add the object as the data as well
							video.Tag = new DashboardElementTag
							{
								TypeID = ReportTreeItemType.Video,
								Content = data
							};
						}
						else if (extension == ".xaml")
						{
							using (StreamReader reader = new StreamReader(s))
							{
								// get XAML
								string xaml = reader.ReadToEnd();

								// Invalid markup throws and is reported by the catch below. A root
								// that is not a FrameworkElement is not added.
								FrameworkElement result = XamlReader.Load(xaml) as FrameworkElement;
								if (result != null)
								{
									// The source XAML text is kept in the tag so the element can
									// be saved and reloaded.
									result.Tag = new DashboardElementTag
									{
										TypeID = ReportTreeItemType.Xaml,
										Content = xaml
									};
									result.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
									result.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

									this.AddDashboardElement(result, pt, 400, 300);
								}
							}
						}
						else if (extension == ".jpg" || extension == ".jpeg" || extension == ".gif" || extension == ".png" || extension == ".bmp")
						{
							// read bytes from file
							s.Position = 0;
							byte[] data = new byte[s.Length];
							s.Read(data, 0, data.Length);

							// get image
							Image imgNew = GetImage(data);

							// A null image means the bytes could not be decoded, and a warning is
							// shown instead.
							if (imgNew != null)
							{
								// add image to the canvas
								this.AddDashboardElement(imgNew, pt, 400, 300);
							}
							else
							{
								// unknown
								MessageWindow.ShowWarning("Unsupported file format: " + (file.Extension ?? "unknown"));
							}
						}
						else if (extension == ".tiff" || extension == ".tif")
						{
							s.Position = 0;
							byte[] data = new byte[s.Length];
							s.Read(data, 0, data.Length);

							var tiffV = new TiffViewer(false);
							tiffV.Background = new SolidColorBrush(Colors.White);
							tiffV.OnBusy += new MessageEventHandler(reportViewer_ControlIsBusyEvent);
							tiffV.OnIdle += new MessageEventHandler(reportViewer_ControlIsIdleEvent);
							tiffV.ShowMessages = false;
							tiffV.OnError += new MessageEventHandler(reportViewer_ErrorEvent);
							tiffV.OnMessage += new MessageEventHandler(reportViewer_MessageEvent);
					
							tiffV.LoadReportFromBytes(data, false, file.Name, null, null);
							tiffV.Tag = new DashboardElementTag
							{
								TypeID = ReportTreeItemType.ImageTIFF, 
								Content = data,
							};
							// The viewer follows the designer's current show mode.
							tiffV.InDashboardMode = IsInShowMode;
							this.AddDashboardElement(tiffV, pt, 400, 300);
						}
						else // Unknown file type.
						{
							RaiseErrorEvent("Unsupported file format");
						}
					}

					// The drop is marked handled only when no exception was thrown.
					e.Handled = true;
				}
				catch (Exception ex)
				{
					RaiseErrorEvent(ex.Message);
				}

				// Exit.
				break;
			}
        }
        #endregion
        #endregion
    }
}
