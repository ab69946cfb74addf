/*
 * Hosts a dashboard canvas that is either edited (Edit mode) or only displayed (Show mode), and
 * places grids, charts, gauges, maps, text and report viewers on it. The constructors bind the
 * toolbar, set translated tooltips and, outside Show mode, accept drops. AddDashboardElement wraps
 * each element in a Border. In Edit mode it also wraps the Border in a DropTarget that is
 * registered with the shared DragResizeManager, and in Show mode it puts the Border straight on
 * the canvas. The snap settings are all views of one SnapMode value, and the Mode setter decides
 * which editing panels are visible.
 */
using TeltaTia;
using SilverlightBI.Library;
using TalteVo = SilverlightBI.Library.TalteVo;
using SilverlightBI.Utils;
using SilverlightGauges;
using SilverlightMaps;
using SilverlightOlap;
using SilverlightSSRS;
using SLPropertyGrid;
using SLToolbar;
using Telerik.Windows.DragDrop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SilverlightBI
{
	public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, IViewer
	{
		/// <summary>
		/// Created in the instance constructor over MainCanvas.
		/// </summary>
		internal SilverlightBI.Library.ContextMenu contextMenu;

		public bool bMouseDown;

		/// <summary>
		/// Shared by all instances and created once in the static constructor; Edit mode uses it as
		/// the border brush of every wrapped element.
		/// </summary>
		internal static SolidColorBrush solidGray;

		/// <summary>
		/// Shared background for edit-mode borders.
		/// </summary>
		internal static SolidColorBrush solidTransparent;

		internal static LinearGradientBrush linearBorderBrush;

		internal static SolidColorBrush scaleBackgroundTemplate;

		internal static Thickness thickness08;

		/// <summary>
		/// Border width given to grids and text blocks in Edit mode; other elements keep the zero
		/// border.
		/// </summary>
		internal static Thickness thicknessOne;

		internal static Thickness thicknessThree;

		internal static Thickness thicknessEight;

		/// <summary>
		/// Defaults to true and is read and written only through UsePagination.
		/// </summary>
		private bool _UsePagination = true;

		/// <summary>
		/// Written through IsExecutingRequest, whose setter also updates the progress display.
		/// </summary>
		private bool _IsExecutingRequest;

		/// <summary>
		/// Starts as Show, but both constructors overwrite it through IsInShowMode. The
		/// parameterless constructor passes false, so that designer starts in Edit.
		/// </summary>
		private DashboardMode _Mode = DashboardMode.Show;

		private bool _UseContextFilter;

		private bool _IsAutoSize;

		/// <summary>
		/// Grid step for snapping; it defaults to 10 and is used only while SnapMode is Grid.
		/// </summary>
		private int _SnapToGridSize = 10;

		/// <summary>
		/// Snap distance to other objects; it defaults to 10 and is used only while SnapMode is
		/// Objects.
		/// </summary>
		private int _SnapToObjectDistance = 10;

		/// <summary>
		/// Single source for SnapToGrid and SnapToObject, so at most one kind of snapping is active
		/// at a time.
		/// </summary>
		private SnapType _SnapMode = SnapType.None;

		private Brush brushOriginal;

		private double prevGridSplitterPos;

		private List<Map> processedMaps = new List<Map>();

		private bool _CompressReportBeforeSaving = true;

		private Dictionary<FrameworkElement, string> CurrentObjects = new Dictionary<FrameworkElement, string>();

		/// <summary>
		/// Uniform 3-unit margin on every side.
		/// </summary>
		internal Thickness marginThickness = new Thickness(3.0, 3.0, 3.0, 3.0);

		private bool _NeedsReportDefinition = true;

		private bool _ShowMessages = true;

		private Point lastDroppedPoint;

		private Gauge gaugeDrop;

		private ChartControl chartDrop;

		private GridEx gridDrop;

		private Map mapDrop;

		private TalteVo.SetSnapshotModeDelegate setSnapshotModeCallback;

		private object setSnapshotModeCallbackUserState;

		private static string strExecutePayloadTemplate;

		private static string strExecutePayloadTemplateNoCustData;

		internal static SolidColorBrush DefaultForegroundColor;

		internal static SolidColorBrush DefaultBackgroundColor;

		private static string currencyFormat;

		private static string percentFormat;

		private static string numberFormat;

		/// <summary>
		/// Captured from CurrentCulture when the type is first initialized, so a later change of
		/// the thread culture does not change this instance.
		/// </summary>
		private static NumberFormatInfo ni;

		/// <summary>
		/// Taken from TalteVo.PartsSplitter2 in the static constructor.
		/// </summary>
		internal static string[] PartsSplitter2;

		/// <summary>
		/// Uniform 3-unit thickness set in the static constructor.
		/// </summary>
		internal static Thickness margin;

		/// <summary>
		/// Created in the constructor over DashboardCanvas and shared by every element added in
		/// Edit mode. It supplies the highest z-index, owns each element's DragResizeElementManager
		/// and is the DataContext of the layout toolbar.
		/// </summary>
		private DragResizeManager dragResizeManager;

		/// <summary>
		/// Read by both visibility properties; SaveReportVisibility also needs its ID to be
		/// non-empty.
		/// </summary>
		private ReportTreeItem _ReportItem;

		/// <summary>
		/// Set to true on the first Loaded event; Unloaded does not clear it.
		/// </summary>
		private bool isLoaded;

		private bool isBusy;

		// Backing fields of the PropertyChanged and IViewer events (DashboardCanvasDesigner.ExpandedDimensionsAndViewer.cs).
		private PropertyChangedEventHandler propertyChanged;

		/// <summary>
		/// Each stays null until a handler subscribes, so the raising code checks for null before
		/// invoking it.
		/// </summary>
		private MessageEventHandler onError, onMessage, onBusy, onIdle;

		private EventHandler onOpenReport, onSaveReport, onSaveAsReport, onSaveSnapshot, onLoadOptions, onSaveOptions;

		internal UserControl thisControl;

		/// <summary>
		/// The setter calls SetProgress on every assignment, even when the value is unchanged, and
		/// raises no PropertyChanged.
		/// </summary>
		public bool IsExecutingRequest
		{
			get
			{
				return this._IsExecutingRequest;
			}
			set
			{
				this._IsExecutingRequest = value;
				this.SetProgress(value);
			}
		}

		public bool UsePagination
		{
			get
			{
				return this._UsePagination;
			}
			set
			{
				this._UsePagination = value;
			}
		}

		public bool UseContextFilter
		{
			get
			{
				return this._UseContextFilter;
			}
			set
			{
				this._UseContextFilter = value;
			}
		}

		/// <summary>
		/// Has no equality check and raises no PropertyChanged, so assigning the same mode simply
		/// reapplies the visibilities. The toolbar, splitter and property grid are visible in every
		/// mode except Show.
		/// </summary>
		public DashboardMode Mode
		{
			get
			{
				return this._Mode;
			}
			set
			{
				this._Mode = value;
				this.DashboardToolbar.Visibility = ((this._Mode == DashboardMode.Show) ? Visibility.Collapsed : Visibility.Visible);
				this.DashboardGridSplitter.Visibility = ((this._Mode == DashboardMode.Show) ? Visibility.Collapsed : Visibility.Visible);
				this.DashboardPropertyGrid.Visibility = ((this._Mode == DashboardMode.Show) ? Visibility.Collapsed : Visibility.Visible);
			}
		}

		/// <summary>
		/// Setting false always selects Edit, and setting true always selects Show.
		/// </summary>
		public bool IsInShowMode
		{
			get
			{
				return this._Mode == DashboardMode.Show;
			}
			set
			{
				this.Mode = (value ? DashboardMode.Show : DashboardMode.Edit);
			}
		}

		/// <summary>
		/// Mirror of IsInShowMode: setting false always selects Show.
		/// </summary>
		public bool IsInEditMode
		{
			get
			{
				return this._Mode == DashboardMode.Edit;
			}
			set
			{
				this.Mode = (value ? DashboardMode.Edit : DashboardMode.Show);
			}
		}

		/// <summary>
		/// PropertyChanged is raised only when the value actually changes.
		/// </summary>
		public bool IsAutoSize
		{
			get
			{
				return this._IsAutoSize;
			}
			set
			{
				if (!object.Equals(this._IsAutoSize, value))
				{
					this._IsAutoSize = value;
					this.RaisePropertyChanged("IsAutoSize");
				}
			}
		}

		/// <summary>
		/// Setting true switches to Grid even from Objects. Setting false clears to None only when
		/// object snapping is not active. For example, with SnapMode Objects, assigning false here
		/// leaves it at Objects.
		/// </summary>
		public bool SnapToGrid
		{
			get
			{
				return this.SnapMode == SnapType.Grid;
			}
			set
			{
				if (value)
				{
					this.SnapMode = SnapType.Grid;
				}
				else if (!this.SnapToObject)
				{
					this.SnapMode = SnapType.None;
				}
			}
		}

		public int SnapToGridSize
		{
			get
			{
				return this._SnapToGridSize;
			}
			set
			{
				this._SnapToGridSize = value;
			}
		}

		/// <summary>
		/// Same rule the other way round: setting true replaces Grid, and setting false while
		/// SnapMode is Grid leaves Grid in place.
		/// </summary>
		public bool SnapToObject
		{
			get
			{
				return this.SnapMode == SnapType.Objects;
			}
			set
			{
				if (value)
				{
					this.SnapMode = SnapType.Objects;
				}
				else if (!this.SnapToGrid)
				{
					this.SnapMode = SnapType.None;
				}
			}
		}

		public int SnapToObjectDistance
		{
			get
			{
				return this._SnapToObjectDistance;
			}
			set
			{
				this._SnapToObjectDistance = value;
			}
		}

		/// <summary>
		/// Raises PropertyChanged only for "SnapMode", not for SnapToGrid or SnapToObject, and only
		/// on a real change.
		/// </summary>
		public SnapType SnapMode
		{
			get
			{
				return this._SnapMode;
			}
			set
			{
				if (!object.Equals(this._SnapMode, value))
				{
					this._SnapMode = value;
					this.RaisePropertyChanged("SnapMode");
				}
			}
		}

		/// <summary>
		/// Visible only when a report item with a non-empty ID exists and the viewer was opened
		/// from a dashboard or from objects. Because of the ID test, a report that has no ID yet
		/// offers Save As but not Save.
		/// </summary>
		public Visibility SaveReportVisibility
		{
			get
			{
				return (this.ReportItem != null && !string.IsNullOrEmpty((string)this._ReportItem.ID) && TeltaTia.Extensions.IsIn<ViewerOpenMode>(this.OpenMode, new ViewerOpenMode[]
				{
					ViewerOpenMode.ReportFromDashboard,
					ViewerOpenMode.ReportFromObjects
				})) ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Same test as SaveReportVisibility without the ID check. Neither property raises
		/// PropertyChanged here, so the bindings read them once unless a change is raised
		/// elsewhere.
		/// </summary>
		public Visibility SaveAsReportVisibility
		{
			get
			{
				return (this.ReportItem != null && TeltaTia.Extensions.IsIn<ViewerOpenMode>(this.OpenMode, new ViewerOpenMode[]
				{
					ViewerOpenMode.ReportFromDashboard,
					ViewerOpenMode.ReportFromObjects
				})) ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Runs once per application domain, before the first instance is created or any static
		/// member is used.
		/// </summary>
		static DashboardCanvasDesigner()
		{
			solidGray = new SolidColorBrush(Colors.Gray);
			solidTransparent = new SolidColorBrush(Colors.Transparent);
			scaleBackgroundTemplate = new SolidColorBrush(Colors.LightGray);
			thickness08 = new Thickness(0.8);
			thicknessOne = new Thickness(1.0);
			margin = new Thickness(3.0);
			ni = CultureInfo.CurrentCulture.NumberFormat;
			PartsSplitter2 = TalteVo.PartsSplitter2;
			// XMLA Execute envelope: {0} SOAP header, {1} statement, {2} catalog properties,
			// {3} locale, then CustomData and the timeout ({4} and {5}, or the timeout as {4}).
			strExecutePayloadTemplate = "<Envelope xmlns=\"http://schemas.xmlsoap.org/soap/envelope/\">{0}<Body><Execute xmlns=\"urn:schemas-microsoft-com:xml-analysis\"><Command><Statement>{1}</Statement></Command><Properties><PropertyList>{2}{3}<CustomData>{4}</CustomData><Timeout>{5}</Timeout></PropertyList></Properties></Execute></Body></Envelope>";
			strExecutePayloadTemplateNoCustData = "<Envelope xmlns=\"http://schemas.xmlsoap.org/soap/envelope/\">{0}<Body><Execute xmlns=\"urn:schemas-microsoft-com:xml-analysis\"><Command><Statement>{1}</Statement></Command><Properties><PropertyList>{2}{3}<Timeout>{4}</Timeout></PropertyList></Properties></Execute></Body></Envelope>";
		}

		/// <summary>
		/// Passes false, which gives Edit mode and enables dropping.
		/// </summary>
		public DashboardCanvasDesigner() : this(false)
		{
		}

		/// <summary>
		/// InitializeComponent must come first, because the named menus, toolbar and grids below
		/// are created by it.
		/// </summary>
		public DashboardCanvasDesigner(bool isInShowMode)
		{
			this.InitializeComponent();
			// Binds the Save and Save As buttons' Visibility to the two computed properties above.
			Extensions.SetBinding(this.menuSave, UIElement.VisibilityProperty, this, "SaveReportVisibility");
			Extensions.SetBinding(this.menuSaveAs, UIElement.VisibilityProperty, this, "SaveAsReportVisibility");
			// Goes through the Mode setter, which reads DashboardToolbar, DashboardGridSplitter
			// and DashboardPropertyGrid, so it has to follow InitializeComponent.
			this.IsInShowMode = isInShowMode;
			this.contextMenu = new SilverlightBI.Library.ContextMenu(this.MainCanvas);
			// Each tooltip text comes from TalteVo.Translate, given a resource key and English
			// text.
			ToolTipService.SetToolTip(this.menuNewGrid, TalteVo.Translate("rsNewGrid", "New Grid"));
			ToolTipService.SetToolTip(this.menuNewChart, TalteVo.Translate("rsNewChart", "New Chart"));
			ToolTipService.SetToolTip(this.menuNewGauge, TalteVo.Translate("rsNewGauge", "New Gauge"));
			ToolTipService.SetToolTip(this.menuNewMap, TalteVo.Translate("rsNewMap", "New Map"));
			ToolTipService.SetToolTip(this.menuNewHeatMap, TalteVo.Translate("rsNewHeatMap", "New Heat Map"));
			ToolTipService.SetToolTip(this.menuNewTextbox, TalteVo.Translate("rsNewTextbox", "New Textbox"));
			ToolTipService.SetToolTip(this.menuNewRectangle, TalteVo.Translate("rsNewRectangle", "New Rectangle"));
			ToolTipService.SetToolTip(this.menuAlignLefts, TalteVo.Translate("rsAlignLefts", "Align Lefts"));
			ToolTipService.SetToolTip(this.menuAlignCenters, TalteVo.Translate("rsAlignCenters", "Align Centers"));
			ToolTipService.SetToolTip(this.menuAlignRights, TalteVo.Translate("rsAlignRights", "Align Rights"));
			ToolTipService.SetToolTip(this.menuAlignTops, TalteVo.Translate("rsAlignTops", "Align Tops"));
			ToolTipService.SetToolTip(this.menuAlignMiddles, TalteVo.Translate("rsAlignMiddles", "Align Middles"));
			ToolTipService.SetToolTip(this.menuAlignBottoms, TalteVo.Translate("rsAlignBottoms", "Align Bottoms"));
			ToolTipService.SetToolTip(this.menuMakeSameWidth, TalteVo.Translate("rsMakeSameWidth", "Make Same Width"));
			ToolTipService.SetToolTip(this.menuMakeSameHeight, TalteVo.Translate("rsMakeSameHeight", "Make Same Height"));
			ToolTipService.SetToolTip(this.menuMakeSameSize, TalteVo.Translate("rsMakeSameSize", "Make Same Size"));
			ToolTipService.SetToolTip(this.menuMakeHorizontalSpacingEqual, TalteVo.Translate("rsMakeHorizontalSpacingEqual", "Make Horizontal Spacing Equal"));
			ToolTipService.SetToolTip(this.menuIncreaseHorizontalSpacing, TalteVo.Translate("rsIncreaseHorizontalSpacing", "Increase Horizontal Spacing"));
			ToolTipService.SetToolTip(this.menuDecreaseHorizontalSpacing, TalteVo.Translate("rsDecreaseHorizontalSpacing", "Decrease Horizontal Spacing"));
			ToolTipService.SetToolTip(this.menuRemoveHorizontalSpacing, TalteVo.Translate("rsRemoveHorizontalSpacing", "Remove Horizontal Spacing"));
			ToolTipService.SetToolTip(this.menuMakeVerticalSpacingEqual, TalteVo.Translate("rsMakeVerticalSpacingEqual", "Make Vertical Spacing Equal"));
			ToolTipService.SetToolTip(this.menuIncreaseVerticalSpacing, TalteVo.Translate("rsIncreaseVerticalSpacing", "Increase Vertical Spacing"));
			ToolTipService.SetToolTip(this.menuDecreaseVerticalSpacing, TalteVo.Translate("rsDecreaseVerticalSpacing", "Decrease Vertical Spacing"));
			ToolTipService.SetToolTip(this.menuRemoveVerticalSpacing, TalteVo.Translate("rsRemoveVerticalSpacing", "Remove Vertical Spacing"));
			ToolTipService.SetToolTip(this.menuBringToFront, TalteVo.Translate("rsBringToFront", "Bring To Front"));
			ToolTipService.SetToolTip(this.menuSendToBack, TalteVo.Translate("rsSendToBack", "Send To Back"));
			ToolTipService.SetToolTip(this.menuAlignToGrid, TalteVo.Translate("rsAlignToGrid", "Align To Grid"));
			ToolTipService.SetToolTip(this.menuSizeToGrid, TalteVo.Translate("rsSizeToGrid", "Size To Grid"));
			ToolTipService.SetToolTip(this.menuSnapNone, TalteVo.Translate("rsNoSnapping", "No Snapping"));
			ToolTipService.SetToolTip(this.menuSnapToGrid, TalteVo.Translate("rsSnapToGrid", "Snap To Grid"));
			ToolTipService.SetToolTip(this.menuSnapToObject, TalteVo.Translate("rsSnapToObject", "Snap To Object"));
			ToolTipService.SetToolTip(this.menuLockObject, TalteVo.Translate("rsLockObject", "Lock Selected Object(s)"));
			ToolTipService.SetToolTip(this.menuAutoSize, TalteVo.Translate("rsAutoResizeDashboard", "Auto resize dashboard to fit available viewing area"));
			ToolTipService.SetToolTip(this.menuChangeColor, TalteVo.Translate("rsChangeBackgroundColor", "Change Background Color"));
			ToolTipService.SetToolTip(this.menuClear, TalteVo.Translate("rsClear", "Clear"));
			ToolTipService.SetToolTip(this.menuRefresh, TalteVo.Translate("rsRefresh", "Refresh"));
			ToolTipService.SetToolTip(this.menuPreview, TalteVo.Translate("rsPreview", "Preview"));
			// Drop handling is attached only at construction, so switching Mode later neither adds
			// nor removes it.
			if (!isInShowMode)
			{
				base.AllowDrop = true;
				base.Drop += new System.Windows.DragEventHandler(this.CanvasReceiver_Drop);
			}
			// The default is copied from the application-wide setting.
			this.CompressReportBeforeSaving = App.TheApp.CompressReportBeforeSaving;
			this.OptionsInited = true;
			// Collapses the property column to zero pixels, so the property grid takes no width
			// even though Edit mode makes it visible.
			this.PropertiesColDefinition.Width = new GridLength(0.0, GridUnitType.Pixel);
			// Must exist before the next two lines and before any element is added, since
			// AddDashboardElement uses it.
			this.dragResizeManager = new DragResizeManager(this.DashboardCanvas);
			this.DashboardToolbar.DataContext = this;
			this.DashboardToolbarLayout.DataContext = this.dragResizeManager;
		}

		/// <summary>
		/// Removing the handler before adding it keeps exactly one subscription when Loaded fires
		/// more than once. Removing a handler that is not attached has no effect.
		/// </summary>
		private void DashboardCanvas_Loaded(object sender, RoutedEventArgs e)
		{
			this.dragResizeManager.SelectionChanged -= new SelectionChangedEventHandler(this.DragResizeManager_SelectionChanged);
			this.dragResizeManager.SelectionChanged += new SelectionChangedEventHandler(this.DragResizeManager_SelectionChanged);
			this.isLoaded = true;
		}

		/// <summary>
		/// Detaches from the manager so it does not call into the control while it is out of the
		/// tree; Loaded attaches it again.
		/// </summary>
		private void DashboardCanvas_Unloaded(object sender, RoutedEventArgs e)
		{
			this.dragResizeManager.SelectionChanged -= new SelectionChangedEventHandler(this.DragResizeManager_SelectionChanged);
		}

		private void LayoutRoot_SizeChanged(object sender, SizeChangedEventArgs e)
		{
		}

		public void SetPagination()
		{
		}

		/// <summary>
		/// Save and Save As are the host's: they raise OnSaveReport and OnSaveAsReport.
		/// </summary>
		private void menuSave_Click(object sender, RoutedEventArgs e)
		{
			if (this.onSaveReport != null)
				this.onSaveReport(this, EventArgs.Empty);
		}

		private void menuSaveAs_Click(object sender, RoutedEventArgs e)
		{
			if (this.onSaveAsReport != null)
				this.onSaveAsReport(this, EventArgs.Empty);
		}

		/// <summary>
		/// Returns the wrapper that was placed on the canvas (a DropTarget in Edit mode, a Border
		/// in Show mode). It returns null for a null element or for any other mode.
		/// </summary>
		internal FrameworkElement AddDashboardElement(FrameworkElement element, Point location = default(Point), double width = 400.0, double height = 300.0, int zIndex = -1, bool selectTheElement = true)
		{
			FrameworkElement result = null;
			if (element == null)
			{
				return result;
			}
			// An edit-mode element placed at the default (0,0) is moved to (30,30) so it does not
			// sit at the canvas corner.
			if (this.IsInEditMode && location.X == 0.0 && location.Y == 0.0)
			{
				location.X = (location.Y = 30.0);
			}
			// A negative zIndex means "on top". Any given value is then incremented: with a
			// maximum of 3 the element gets 4, and an explicit 5 becomes 6.
			if (zIndex < 0)
			{
				zIndex = this.dragResizeManager.GetMaxZIndex();
			}
			zIndex++;
			element.HorizontalAlignment = HorizontalAlignment.Stretch;
			element.VerticalAlignment = VerticalAlignment.Stretch;
			// Gauges and report viewers keep their own size and sit at the top left instead of
			// stretching.
			if (element is Gauge || element is ReportViewer)
			{
				element.HorizontalAlignment = HorizontalAlignment.Left;
				element.VerticalAlignment = VerticalAlignment.Top;
			}
			// A transparent brush, unlike a null one, lets the empty area of the border receive
			// mouse input.
			Border border = new Border();
			border.Background = new SolidColorBrush(Colors.Transparent);
			border.Child = element;
			if (element is ChartControl)
			{
				((ChartControl)element).RootChart.Background = new SolidColorBrush(Colors.Transparent);
			}
			// Every element starts borderless; only Edit mode may give grids and text blocks a
			// visible border.
			border.BorderThickness = DashboardCanvasDesigner.thicknessZero;
			if (this.IsInEditMode)
			{
				if (element is GridEx || element is TextBlock)
				{
					border.BorderThickness = DashboardCanvasDesigner.thicknessOne;
				}
				border.BorderBrush = DashboardCanvasDesigner.solidGray;
				border.Background = DashboardCanvasDesigner.solidTransparent;
				border.IsHitTestVisible = true;
				DropTarget dropTarget = new DropTarget();
				dropTarget.Content = border;
				dropTarget.IsHitTestVisible = true;
				// Only grids, charts, maps and gauges accept drops, through both the DropTarget
				// event and the Telerik drag-drop handler. Other elements get no drop and no hover
				// effect.
				if (element is GridEx || element is ChartControl || element is Map || element is Gauge)
				{
					dropTarget.DropTargetDropped += new DropEventHandler(this.dropTarget_DropTargetDropped);
					DragDropManager.AddDropHandler(dropTarget, new Telerik.Windows.DragDrop.DragEventHandler(this.dropTarget_TelerikItemDrop));
				}
				else
				{
					dropTarget.DropEnabled = false;
					dropTarget.ShowHoverEffect = false;
				}
				// In Edit mode the position, size and stacking order live on the DropTarget rather
				// than on the Border.
				dropTarget.Left = location.X;
				dropTarget.Top = location.Y;
				dropTarget.Width = width;
				dropTarget.Height = height;
				dropTarget.ZIndex = zIndex;
				dropTarget.ChildElement = element;
				this.AddEvents(dropTarget);
				this.DashboardCanvas.Children.Add(dropTarget);
				result = dropTarget;
				// Hooked only once per element: the handler detaches itself on the first size
				// change and then recalculates the canvas minimum size.
				result.SizeChanged += new SizeChangedEventHandler(this.addedDashboardElement_SizeChanged);
				// Registers the wrapper with the shared manager for dragging and resizing in all
				// directions; selectTheElement decides whether it becomes selected right away.
				DragResizeElementManager dragResizeElementManager = new DragResizeElementManager(this.dragResizeManager, dropTarget, selectTheElement, ResizeDirection.All);
				// For gauges and report viewers the wrapper takes the element's own Width and
				// Height, overriding the width and height arguments; gauges also resize
				// proportionally.
				if (element is Gauge || element is ReportViewer)
				{
					if (element is Gauge)
					{
						dragResizeElementManager.ResizeProportionally = true;
					}
					dropTarget.Width = element.Width;
					dropTarget.Height = element.Height;
				}
				// These handlers connect mouse presses, drag starts, position changes and manager
				// removal back to this control.
				dragResizeElementManager.MouseLeftButtonDown += new MouseButtonEventHandler(this.DragResizeManager_MouseLeftButtonDown);
				dragResizeElementManager.MouseLeftButtonUp += new MouseButtonEventHandler(this.DragResizeManager_MouseLeftButtonUp);
				dragResizeElementManager.DragResizeStarting += new DragResizeStartingEventHandler(this.DragResizeManager_DragResizeStarting);
				dragResizeElementManager.PositionChanging += new DragResizeChangingEventHandler(this.DragResizeManager_PositionChanging);
				dragResizeElementManager.PositionChanged += new DragResizeChangedEventHandler(this.DragResizeManager_PositionChanged);
				dragResizeElementManager.ManagerRemoved += new EventHandler(this.DragResizeManager_ManagerRemoved);
			}
			else if (this.IsInShowMode)
			{
				// In Show mode charts are switched to their display form, and the Border is
				// positioned with Canvas attached properties because no DropTarget is used.
				if (element is ChartControl)
				{
					((ChartControl)element).InShowMode();
				}
				Canvas.SetLeft(border, location.X);
				Canvas.SetTop(border, location.Y);
				border.Width = width;
				border.Height = height;
				Canvas.SetZIndex(border, zIndex);
				this.DashboardCanvas.Children.Add(border);
				result = border;
			}
			return result;
		}

		/// <summary>
		/// One-shot handler: after the first layout pass gives the element a size, it unsubscribes
		/// and grows the canvas minimum size to fit.
		/// </summary>
		private void addedDashboardElement_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			((FrameworkElement)sender).SizeChanged -= new SizeChangedEventHandler(this.addedDashboardElement_SizeChanged);
			this.AdjustDashboardCanvasMinSize();
		}
	}
}
