/*
 * Hosts the portal's main page. In normal mode it signs the user in, loads that user's settings
 * through a chain of service calls, then fills a drag-dock host with tool panels. With a ReportID
 * or DashboardID query value it shows only that one report or dashboard view. Loaded wires the
 * login helper's events, and a successful sign-in reaches LoginHelper_LoginCompleted, which queues
 * the service calls on a ServiceCallsManager and calls AddPanels once they have finished. Panel
 * state changes go into a small back/forward history that Ctrl+Shift+Alt with Left or Right
 * replays, a timer keeps the server session alive, and the static BIControl_Connect lets an OLAP
 * control pick a named configuration and perspective.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Net.Browser;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using Telerik.Windows;
using Telerik.Windows.Controls;
using SilverlightBI.Library;
using TeltaTia;
using SilverlightOlap;
using SilverlightSSRS;
using SilverlightBI.MembershipService;
using SilverlightBI.Login;
using SilverlightDM;
using System.Globalization;
using System.Collections.Concurrent;
using SilverlightBI.Views;
using SilverlightBI.Helpers;
using SilverlightSSRS.ReportService;
using SilverlightSSRS.ReportExecutionService;

namespace SilverlightBI
{
	public partial class MainPage : UserControl
	{
		#region Fields

		/// <summary>
		/// Default for BackgroundBrush: an opaque gradient between two light greys. One instance is
		/// shared by every MainPage, and both the property setter and the change callback fall back
		/// to it whenever null is given.
		/// </summary>
		private static System.Windows.Media.Brush _defaultBackgroundBrush = new System.Windows.Media.LinearGradientBrush(
			new System.Windows.Media.GradientStopCollection
			{
				new System.Windows.Media.GradientStop { Color = System.Windows.Media.Color.FromArgb(255, 239, 239, 241) },
				new System.Windows.Media.GradientStop { Color = System.Windows.Media.Color.FromArgb(255, 214, 214, 215), Offset = 1 }
			}, 0)
		{
			// Going from (0.5, 0) to (0.5, 1) runs the gradient from top to bottom.
			StartPoint = new System.Windows.Point(0.5, 0),
			EndPoint = new System.Windows.Point(0.5, 1)
		};

		/// <summary>
		/// Identifies the <see cref="MainPage.BackgroundBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BackgroundBrushProperty =
			DependencyProperty.Register(
				"BackgroundBrush",
				typeof(System.Windows.Media.Brush),
				typeof(MainPage),
				new PropertyMetadata(_defaultBackgroundBrush, BackgroundBrushPropertyChanged));

		/// <summary>
		/// Default for BackgroundLightVBrush: the same two greys as the main background, but with
		/// alpha 102 of 255, which is about 40% opacity.
		/// </summary>
		private static System.Windows.Media.Brush _defaultBackgroundLightVBrush = new System.Windows.Media.LinearGradientBrush(
			new System.Windows.Media.GradientStopCollection
			{
				new System.Windows.Media.GradientStop { Color = System.Windows.Media.Color.FromArgb(102, 239, 239, 241) },
				new System.Windows.Media.GradientStop { Color = System.Windows.Media.Color.FromArgb(102, 214, 214, 215), Offset = 1 }
			}, 0)
		{
			// Going from (0, 0.5) to (1, 0.5) runs this gradient left to right, unlike the other
			// two defaults.
			StartPoint = new System.Windows.Point(0, 0.5),
			EndPoint = new System.Windows.Point(1, 0.5)
		};

		/// <summary>
		/// Identifies the <see cref="MainPage.BackgroundLightVBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BackgroundLightVBrushProperty =
			DependencyProperty.Register(
				"BackgroundLightVBrush",
				typeof(System.Windows.Media.Brush),
				typeof(MainPage),
				new PropertyMetadata(_defaultBackgroundLightVBrush, BackgroundLightVBrushPropertyChanged));

		/// <summary>
		/// Default for BackgroundLightBrush: the 40%-alpha greys of the V variant, running top to
		/// bottom like the main background.
		/// </summary>
		private static System.Windows.Media.Brush _defaultBackgroundLightBrush = new System.Windows.Media.LinearGradientBrush(
			new System.Windows.Media.GradientStopCollection
			{
				new System.Windows.Media.GradientStop { Color = System.Windows.Media.Color.FromArgb(102, 239, 239, 241) },
				new System.Windows.Media.GradientStop { Color = System.Windows.Media.Color.FromArgb(102, 214, 214, 215), Offset = 1 }
			}, 0)
		{
			// This is the vertical direction; it is the only difference from the V variant above.
			StartPoint = new System.Windows.Point(0.5, 0),
			EndPoint = new System.Windows.Point(0.5, 1)
		};

		/// <summary>
		/// Identifies the <see cref="MainPage.BackgroundLightBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BackgroundLightBrushProperty =
			DependencyProperty.Register(
				"BackgroundLightBrush",
				typeof(System.Windows.Media.Brush),
				typeof(MainPage),
				new PropertyMetadata(_defaultBackgroundLightBrush, BackgroundLightBrushPropertyChanged));

		/// <summary>
		/// Default for BorderBrush. The setter and the change callback substitute it for null.
		/// </summary>
		private static SolidColorBrush _dfaultBorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 214, 214, 215));

		/// <summary>
		/// Identifies the <see cref="MainPage.BorderBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderBrushProperty =
			DependencyProperty.Register(
				"BorderBrush",
				typeof(SolidColorBrush),
				typeof(MainPage),
				new PropertyMetadata(_dfaultBorderBrush, BorderBrushPropertyChanged));

		/// <summary>
		/// Default for BorderBrush2. It has the same opaque grey as BorderBrush but is a separate
		/// instance.
		/// </summary>
		private static SolidColorBrush _defaultBorderBrush2 = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 214, 214, 215));

		/// <summary>
		/// Identifies the <see cref="MainPage.BorderBrush2"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderBrush2Property =
			DependencyProperty.Register(
				"BorderBrush2",
				typeof(SolidColorBrush),
				typeof(MainPage),
				new PropertyMetadata(_defaultBorderBrush2, BorderBrush2PropertyChanged));

		/// <summary>
		/// Set by the constructor to the most recently created page, so that code without a
		/// reference to the page can reach it statically.
		/// </summary>
		public static MainPage ThePage;

		/// <summary>
		/// Holds the Administration panel while it is in panels. ShowHideAdminPanel sets it to null
		/// once the panel has been removed, and IsAdminPanelShown tests the list for it.
		/// </summary>
		private DragDockPanel AdminPanel;
		private DragDockPanel SSRSPanel;
		/// <summary>
		/// BI companion page. Logout clears its results and drops the reference; the next AddPanels
		/// creates a new one.
		/// </summary>
		internal BIC BICompanionPage;
		/// <summary>
		/// Active reports page of the panel view. Progress cancellation and the perspective
		/// dialog's Cancel both reach its report tabs through this field.
		/// </summary>
		internal ActiveReports ActiveReportsPage;
		internal ReportsBrowser ReportsBrowserPage;
		private DispatcherTimer timerMaintainSession;
		/// <summary>
		/// Backing value for Position; UpdatePosition reads it to lay out the header.
		/// </summary>
		private MinimizedPositions position;
		/// <summary>
		/// True when either a ReportID or a DashboardID query value is present. The page then shows
		/// a single item in LayoutRoot and never uses the panel host.
		/// </summary>
		private bool bViewItemOnly;
		private bool bViewReportOnly;
		private bool bViewDashboardOnly;
		/// <summary>
		/// These three flags remember which modifier keys are held between KeyDown and KeyUp, so
		/// that an arrow press can test for Ctrl+Shift+Alt.
		/// </summary>
		private bool _ctrlKeyIsDown;
		private bool _shiftKeyIsDown;
		private bool _altKeyIsDown;
		/// <summary>
		/// Built on the first AddPanels call and reused on later logins. showApplicationMenu treats
		/// null as meaning that the panels have not been built yet.
		/// </summary>
		private PanelDescription[] panelDescriptions;
		/// <summary>
		/// Report-only view created by AddPanels when ReportID is set. Progress cancellation also
		/// cancels the report tabs inside it.
		/// </summary>
		private ActiveReports viewReportsOnly;
		/// <summary>
		/// Data mining control of the DM panel. It is kept here so that dm_ReportSaved can hand the
		/// saved bytes back to it.
		/// </summary>
		private SilverlightDM.MainControl dm;

		#endregion Fields 

		#region Properties

		/// <summary>
		/// Runs after any BackgroundBrush change. A new value that is not a Brush, including null,
		/// is replaced with the default through the setter.
		/// </summary>
		private static void BackgroundBrushPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			MainPage MyMainWindow = obj as MainPage;
			if (MyMainWindow == null)
				return;
			var newValue = e.NewValue as System.Windows.Media.Brush;
			MyMainWindow.BackgroundBrush = newValue != null ? newValue : _defaultBackgroundBrush;
		}

		/// <summary>
		///  Background gradient brush used by the header control.
		/// </summary>
		public System.Windows.Media.Brush BackgroundBrush
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(MainPage.BackgroundBrushProperty);
			}
			// Null never reaches the dependency property: the setter swaps it for the shared
			// default first.
			set
			{
				if (value == null)
					value = _defaultBackgroundBrush;

				this.SetValue(MainPage.BackgroundBrushProperty, value);
			}
		}

		/// <summary>
		/// Same fallback as BackgroundBrushPropertyChanged, using the horizontal light default.
		/// </summary>
		private static void BackgroundLightVBrushPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			MainPage MyMainWindow = obj as MainPage;
			if (MyMainWindow == null)
				return;
			var newValue = e.NewValue as System.Windows.Media.Brush;
			MyMainWindow.BackgroundLightVBrush = newValue != null ? newValue : _defaultBackgroundLightVBrush;
		}

		/// <summary>
		///  Background vertical light brush used by the header control.
		/// </summary>
		public System.Windows.Media.Brush BackgroundLightVBrush
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(MainPage.BackgroundLightVBrushProperty);
			}
			set
			{
				if (value == null)
					value = _defaultBackgroundLightVBrush;

				this.SetValue(MainPage.BackgroundLightVBrushProperty, value);
			}
		}

		/// <summary>
		/// Same fallback, using the vertical light default.
		/// </summary>
		private static void BackgroundLightBrushPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			MainPage MyMainWindow = obj as MainPage;
			if (MyMainWindow == null)
				return;
			var newValue = e.NewValue as System.Windows.Media.Brush;
			MyMainWindow.BackgroundLightBrush = newValue != null ? newValue : _defaultBackgroundLightBrush;
		}

		/// <summary>
		///  Background light brush used by the header control.
		/// </summary>
		public System.Windows.Media.Brush BackgroundLightBrush
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(MainPage.BackgroundLightBrushProperty);
			}
			set
			{
				if (value == null)
					value = _defaultBackgroundLightBrush;

				this.SetValue(MainPage.BackgroundLightBrushProperty, value);
			}
		}

		/// <summary>
		/// Same fallback. Here the value must be a SolidColorBrush; any other brush type counts as
		/// missing and is replaced.
		/// </summary>
		private static void BorderBrushPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			MainPage MyMainWindow = obj as MainPage;
			if (MyMainWindow == null)
				return;
			var newValue = e.NewValue as SolidColorBrush;
			MyMainWindow.BorderBrush = newValue != null ? newValue : _dfaultBorderBrush;
		}

		/// <summary>
		///  Border brush used by the header control.
		/// </summary>
		public SolidColorBrush BorderBrush
		{
			get
			{
				return (SolidColorBrush)GetValue(MainPage.BorderBrushProperty);
			}
			set
			{
				if (value == null)
					value = _dfaultBorderBrush;

				this.SetValue(MainPage.BorderBrushProperty, value);
			}
		}

		/// <summary>
		/// Same fallback as BorderBrushPropertyChanged, with the BorderBrush2 default.
		/// </summary>
		private static void BorderBrush2PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			MainPage MyMainWindow = obj as MainPage;
			if (MyMainWindow == null)
				return;
			var newValue = e.NewValue as SolidColorBrush;
			MyMainWindow.BorderBrush2 = newValue != null ? newValue : _defaultBorderBrush2;
		}

		/// <summary>
		///  Border2 brush used by the header control.
		/// </summary>
		public SolidColorBrush BorderBrush2
		{
			get
			{
				return (SolidColorBrush)GetValue(MainPage.BorderBrush2Property);
			}
			set
			{
				if (value == null)
					value = _defaultBorderBrush2;

				this.SetValue(MainPage.BorderBrush2Property, value);
			}
		}

		/// <summary>
		/// Panels bound as the host's ItemsSource in normal mode. AddPanels, AddPanel, RemovePanel
		/// and ShowHideAdminPanel edit this collection, and the host follows the changes.
		/// </summary>
		internal ObservableCollection<DragDockPanel> panels = new ObservableCollection<DragDockPanel>();

		/// <summary>
		/// Back/forward history of panel state changes. dragDockPanelHost_PanelStateChanged fills
		/// it, and Ctrl+Shift+Alt+Left/Right walks it.
		/// </summary>
		private DragDockPanelQueue PanelQueue = new DragDockPanelQueue();

		/// <summary>
		/// Logo shown when a requested logo image fails to load. It is replaced by each logo that
		/// loads together with a readable link file.
		/// </summary>
		private ImageSource _prevAppLogoImageSource = new BitmapImage(new Uri("/SilverlightBI;component/Images/logosmall_telvilio.png", UriKind.RelativeOrAbsolute));

		/// <summary>
		/// Link put back on the logo button when a logo's link file cannot be read. It is replaced
		/// whenever a new link is read.
		/// </summary>
		private Uri _prevAppLogoNavigationUri = new Uri("http://www.bi-portal.example");

		[Category("Layout"), Description("Sets the minimized panels' position.")]
		public MinimizedPositions Position
		{
			get
			{
				return position;
			}
			set
			{
				// The host field is null until InitializeComponent has run. Setting Position
				// earlier only stores the value and moves the header parts.
				if (dragDockPanelHost != null)
				{
					dragDockPanelHost.MinimizedPosition = value;
				}
				position = value;
				// The header is realigned on every set, even when the value is unchanged.
				UpdatePosition(position);
			}
		}

		#endregion Properties 

		#region Constructors

		public MainPage()
		{
			ThePage = this;

			// All four companion libraries get their InBIPMode flag before InitializeComponent
			// builds any of their controls.
			SilverlightSSRS.ReportViewer.InBIPMode = SilverlightRSC.RSCompanion.InBIPMode = SilverlightOlap.MainControl.InBIPMode = SilverlightDM.MainControl.InBIPMode = true;
			SilverlightRSC.RSCompanion.UseContextFilter = App.TheApp.UseContextFilter;


			InitializeComponent();

			// The existing label text serves as the fallback when no translation exists.
			lbBIPortal.Text = SilverlightBI.Library.TalteVo.Translate("rsSilverlightBIPortal", lbBIPortal.Text);

			#region Get report view mode parameter from query string
			// A non-blank ReportID switches to report-only mode and a non-blank DashboardID to
			// dashboard-only mode. If both are given, AddPanels shows the report.
			var reportUrl = App.GetQueryStringValue("ReportID");
			bViewReportOnly = !string.IsNullOrWhiteSpace(reportUrl);

			var dashboardUrl = App.GetQueryStringValue("DashboardID");
			bViewDashboardOnly = !string.IsNullOrWhiteSpace(dashboardUrl);

			bViewItemOnly = (bViewReportOnly || bViewDashboardOnly);
			#endregion Get report view mode parameter from query string

			#region Custom code

			// The progress control is shared through App.TheApp so that SetProgress and logout can
			// reach it. It stays active from here until the panels are built or the user logs out.
			App.TheApp.ProgressBarControl = progressReport;

			if (App.TheApp.ProgressBarControl != null)
			{
				App.TheApp.ProgressBarControl.IsActive = true;
			}

			// The rest of the startup waits for Loaded, where the login helper events are wired.
			Loaded += MainPage_Loaded;

			// Registered with handledEventsToo set to true. Key presses that child controls have
			// already handled therefore still update the modifier flags and can drive the panel
			// history.
			AddHandler(KeyDownEvent, new KeyEventHandler(MainPage_KeyDown), true);

			AddHandler(KeyUpEvent, new KeyEventHandler(MainPage_KeyUp), true);

			ToolTipService.SetToolTip(LoginStatus, SilverlightBI.Library.TalteVo.Translate("rsLogout", "Logout"));
			ToolTipService.SetToolTip(ShowOptions, SilverlightBI.Library.TalteVo.Translate("rsOptions", "Options"));
			ToolTipService.SetToolTip(ShowAbout, SilverlightBI.Library.TalteVo.Translate("rsAboutBIPortal", "About BI Portal"));

			#region Enable BIPortal navigation button
			// Reads the config value BIPortalNavigationButtonIsEnabled, which defaults to true
			// when absent.
			HeaderLeft.IsEnabled = App.TheApp.GetAppConfigValue<bool>("BIPortalNavigationButtonIsEnabled", true);
			#endregion Enable BIPortal navigation button

			if (!bViewItemOnly)
			{
				// The header user info, the login button and the host all bind to the shared
				// LoginHelper.
				UserInfoGrid.DataContext = App.TheApp.LoginHelper;

				LoginStatus.DataContext = App.TheApp.LoginHelper;

				dragDockPanelHost.ItemsSource = panels;

				dragDockPanelHost.DataContext = App.TheApp.LoginHelper;
				// The host is visible only while the current user's IsApproved is true, through
				// the boolean-to-visibility converter.
				dragDockPanelHost.SetBinding(DragDockPanelHost.VisibilityProperty, App.TheApp.LoginHelper.User, "IsApproved", new TeltaTia.BooleanToVisibilityConverter());

				// Loads the general logo. A customer-specific logo may replace it once the user's
				// customer is known.
				loadAppLogo("AppSettings/Logo.png", "AppSettings/LogoUrl.txt");
			}
			else
			{
				// Single-item mode removes the whole portal layout. AddPanels later adds the
				// report or dashboard view in its place.
				LayoutRoot.Children.Clear();
			}
			#endregion Custom code
		}

		#endregion Constructors 

		#region Methods

		/// <summary>
		/// Has an empty body; calling it has no effect.
		/// </summary>
		public void Init()
		{
		}

		private void MainPage_Loaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribes first so that the wiring below runs only once, even if the page is
			// loaded again.
			Loaded -= new RoutedEventHandler(MainPage_Loaded);

			dragDockPanelHost.PanelStateChanged += new EventHandler<DragDockPanelHost.PanelStateChangedEventArgs>(dragDockPanelHost_PanelStateChanged);

			// These subscriptions are made before the session check below, so that the check's
			// results reach these handlers.
			App.TheApp.LoginHelper.PropertyChanged += LoginHelper_PropertyChanged;
			App.TheApp.LoginHelper.LoginCompleted += LoginHelper_LoginCompleted;
			App.TheApp.LoginHelper.IsLoggedInCompleted += LoginHelper_IsLoggedInCompleted;
			App.TheApp.LoginHelper.LogoutCompleted += LoginHelper_LogoutCompleted;

			// A "hash" query value opens the change-password window in place of the session check;
			// the log-in window that follows the reset leads to the panels through the handlers above.
			var hashValue = App.GetQueryStringValue("hash");
			if (!string.IsNullOrWhiteSpace(hashValue))
			{
				App.TheApp.LoginHelper.ShowChangePasswordWindow(false);
			}
			else
			{
				App.TheApp.LoginHelper.IsLoggedIn(true);
			}
		}

		/// <summary>
		/// Records a state change only when it differs from the current history entry. An event for
		/// the same panel as that entry is dropped, and so is a minimize that follows a minimize.
		/// Example: with the current entry {Reports, Maximized}, a new Reports event is skipped
		/// while a Cube event is appended.
		/// </summary>
		private void dragDockPanelHost_PanelStateChanged(object sender, DragDockPanelHost.PanelStateChangedEventArgs e)
		{
			var changeArgs = PanelQueue.GetCurrentItem();
			if (changeArgs != null)
			{
				if (object.Equals(changeArgs.Panel, e.Panel))
				{
					return;
				}
				else if (changeArgs.State == PanelState.Minimized && e.State == PanelState.Minimized)
				{
					return;
				}
			}

			// Add first cuts off any entries ahead of the current position, as a browser history
			// does.
			PanelQueue.Add(e);
		}

		/// <summary>
		/// Ctrl, Shift and Alt only set their flags. Left or Right with all three held steps back
		/// or forward through the history and replays the recorded state. All other keys are
		/// ignored.
		/// </summary>
		private void MainPage_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.Key)
			{
				// Each when guard compares e.Key directly, so these cases behave like constant
				// cases on the same value.
				case var _ when e.Key == Key.Ctrl:
					_ctrlKeyIsDown = true;
					break;
				case var _ when e.Key == Key.Shift:
					_shiftKeyIsDown = true;
					break;
				case var _ when e.Key == Key.Alt:
					_altKeyIsDown = true;
					break;
				case Key.Left:
				case Key.Right:
					if (_ctrlKeyIsDown && _shiftKeyIsDown && _altKeyIsDown)
					{
						// Left moves to the previous entry and Right to the next. At either end
						// the queue returns null, and nothing happens.
						var item = (e.Key == Key.Left) ? PanelQueue.GetPrevItem() : PanelQueue.GetNextItem();
						if (item == null || item.Panel == null)
							break;

						// A recorded maximize is replayed as Maximize and a recorded minimize as
						// Restore. Entries in any other state are skipped.
						if (item.State == PanelState.Maximized)
						{
							item.Panel.Maximize();
						}
						else if (item.State == PanelState.Minimized)
						{
							item.Panel.Restore();
						}
					}
					break;
			}
		}

		/// <summary>
		/// Clears the flag of a released modifier; other keys change nothing.
		/// </summary>
		private void MainPage_KeyUp(object sender, KeyEventArgs e)
		{
			switch (e.Key)
			{
				case var _ when e.Key == Key.Ctrl:
					_ctrlKeyIsDown = false;
					break;
				case var _ when e.Key == Key.Shift:
					_shiftKeyIsDown = false;
					break;
				case var _ when e.Key == Key.Alt:
					_altKeyIsDown = false;
					break;
			}
		}

		/// <summary>
		/// On a User change the host's Visibility is bound again. The binding source is the
		/// IsApproved value read at this moment, converted to Visibility.
		/// </summary>
		private void LoginHelper_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "User")
			{
				var binding = new System.Windows.Data.Binding();
				var bitovc = new TeltaTia.BooleanToVisibilityConverter();

				binding.Source = App.TheApp.LoginHelper.User.IsApproved;
				binding.Converter = bitovc;
				binding.Mode = BindingMode.OneWay;

				// The host is looked up by name. If it is not found, nothing is rebound.
				var ddph = this.FindName("dragDockPanelHost") as DragDockPanelHost;

				if (ddph != null)
				{
					ddph.DataContext = App.TheApp.LoginHelper;
					ddph.SetBinding(DragDockPanelHost.VisibilityProperty, binding);
				}
			}
		}

		/// <summary>
		/// Decides how to finish sign-in from the authentication mode. Any mode other than Windows
		/// or Forms does nothing here.
		/// </summary>
		private void LoginHelper_IsLoggedInCompleted(object sender, EventArgs e)
		{
			// Windows mode hides the login button and the user info. With SQL Server storage the
			// NT user is logged in through the helper. Otherwise the current user is taken as
			// signed in at once, by calling LoginHelper_LoginCompleted with null args.
			if (App.TheApp.AuthenticationMode == App.AuthenticationModeEnum.Windows)
			{
				if (LoginStatus != null)
				{
					LoginStatus.Visibility = System.Windows.Visibility.Collapsed;
				}

				if (UserInfoGrid != null)
				{
					UserInfoGrid.Visibility = System.Windows.Visibility.Collapsed;
				}

				if (App.TheApp.IsSQLServerStorage)
				{
					App.TheApp.LoginHelper.LoginNTUser();
				}
				else
				{
					LoginHelper_LoginCompleted(App.TheApp.LoginHelper, null);
				}
			}
			else if (App.TheApp.AuthenticationMode == App.AuthenticationModeEnum.Forms)
			{
				// Forms mode shows the logout button according to the ShowLogoutButton config,
				// which defaults to true, and shows the user info grid.
				if (LoginStatus != null)
				{
					LoginStatus.Visibility = (App.TheApp.GetAppConfigValue<bool>("ShowLogoutButton", true)) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				}

				if (UserInfoGrid != null)
				{
					UserInfoGrid.Visibility = System.Windows.Visibility.Visible;
				}

				// An unapproved user gets the login window through LoginStatus_Click. With a null
				// user, LoginStatus_Click returns without showing anything.
				if (App.TheApp.LoginHelper.User == null || !App.TheApp.LoginHelper.User.IsApproved)
				{
					LoginStatus_Click(sender, null);
				}
				else
				{
					LoginHelper_LoginCompleted(App.TheApp.LoginHelper, null);
				}
			}
		}

		/// <summary>
		/// Runs after a sign-in. It clears the old panels, then loads the user's settings through
		/// the service calls below, and builds the panels once all of those calls have finished.
		/// </summary>
		private void LoginHelper_LoginCompleted(object sender, LoginHelper.MembershipActionEventArgs args)
		{
			var user = App.TheApp.LoginHelper.User;
			// Null args keep the helper's current user. Otherwise the user from the args becomes
			// the helper's current user.
			if (args != null)
			{
				user = args.User;
				App.TheApp.LoginHelper.User = user;
			}

			// The previous session's panels are removed before any check, so an unapproved login
			// leaves an empty host.
			panels.Clear();

			UserInfoGrid.Visibility = System.Windows.Visibility.Collapsed;

			// A missing or unapproved user stops here: no service calls run and the progress
			// indicator is not switched on.
			if (user == null || !user.IsApproved)
				return;

			SetProgress(true);

			#region ...get user's app settings...
			// Each callback below starts one service call. Its completion handler sets e.Completed
			// = true on every path, error paths included.
			var getUserAppSettings = new ServiceCallsManager.CallbackFunction(delegate(object s, ServiceCallsManager.ServiceCallsManagerEventArgs e)
			{
				var membershipServiceSoapClient = App.CreateMembershipServiceSoapClient();
				membershipServiceSoapClient.GetUserAppSettingsCompleted += delegate(object s1, GetUserAppSettingsCompletedEventArgs e1)
				{
					// A transport error and a non-empty Message both count as failure and show a
					// warning. AppConfigs then stays as it was.
					if (e1.Error != null || e1.Message.IsNotNullNorEmpty())
					{
						MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), "Get User's App Settings");
					}
					else
					{
						try
						{
							if (e1.Result != null)
							{
								// The result is XML for a dictionary keyed by config number, where
								// each entry is a name/value map. It replaces all existing
								// configs.
								App.TheApp.AppConfigs = SilverlightOlap.TalteVo.CreateObjectFromXml<Dictionary<int, Dictionary<string, string>>>(e1.Result.ToString());
							}

							#region Display or hide "Logout" button
							// The logout button is shown or hidden again here, because the config
							// that controls it has just been replaced.
							if (App.TheApp.IsFormsAuthenticationMode && LoginStatus != null)
							{
								LoginStatus.Visibility = (App.TheApp.GetAppConfigValue<bool>("ShowLogoutButton", true)) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
							}
							#endregion Display or hide "Logout" button
						}
						catch (Exception ex)
						{
							MessageWindow.ShowError(ex, "Get User's App Settings");
						}
					}
					e.Completed = true;
				};
				membershipServiceSoapClient.GetUserAppSettingsAsync(user.UserName);
			});
			#endregion ...get user's app settings...

			#region ...get user's customer...
			// Reads SetDefaultCustomerOnUserRegistration, which defaults to false, and passes it
			// with the user name to the customer lookup.
			var getUserCustomer = new ServiceCallsManager.CallbackFunction(delegate(object s, ServiceCallsManager.ServiceCallsManagerEventArgs e)
			{
				var bSetDefaultCustomerOnUserRegistration = App.TheApp.GetAppConfigValue<bool>("SetDefaultCustomerOnUserRegistration", false);
				var sqlStorageDataServiceSoapClient = App.CreateSqlStorageDataServiceSoapClient();
				sqlStorageDataServiceSoapClient.GetUserCustomerCompleted += delegate(object s1, SilverlightBI.SqlStorageDataService.GetUserCustomerCompletedEventArgs e1)
				{
					if (e1.Error != null || e1.Message.IsNotNullNorEmpty())
					{
						MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), "Get User's Customer");
					}
					else
					{
						user.Customer = LoginHelper.ConvertFromMembershipCustomer(e1.Result);

						// The logo change is marshalled to the UI thread. The customer folder is
						// AppSettings/Customers/<customer name>; for example, customer X loads
						// AppSettings/Customers/X/Logo.png and LogoUrl.txt.
						Dispatcher.BeginInvoke(() =>
							{
								var folderPathCustomer = string.Format("AppSettings/Customers/{0}", user.Customer.Name);
								loadAppLogo(folderPathCustomer + "/Logo.png", folderPathCustomer + "/LogoUrl.txt");
							});
					}
					e.Completed = true;
				};
				sqlStorageDataServiceSoapClient.GetUserCustomerAsync(user.UserName, bSetDefaultCustomerOnUserRegistration);
			});
			#endregion ...get user's customer...

			#region ...get user's roles...
			var getUserRoles = new ServiceCallsManager.CallbackFunction(delegate(object s, ServiceCallsManager.ServiceCallsManagerEventArgs e)
			{
				var membershipServiceSoapClient = App.CreateMembershipServiceSoapClient();
				membershipServiceSoapClient.GetUserRolesCompleted += delegate(object s1, GetUserRolesCompletedEventArgs e1)
				{
					if (e1.Error != null || e1.Message.IsNotNullNorEmpty())
					{
						MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), "Get User's Roles");
					}
					else
					{
						if (e1.Result != null)
						{
							// A null result leaves the user's roles unchanged.
							user.Roles = new ObservableCollection<string>(e1.Result);
						}
					}
					e.Completed = true;
				};
				membershipServiceSoapClient.GetUserRolesAsync();
			});
			#endregion ...get user's roles...

			#region ...get user's enabled keys...
			var getUserEnabledKeys = new ServiceCallsManager.CallbackFunction(delegate(object s, ServiceCallsManager.ServiceCallsManagerEventArgs e)
			{
				// Admins skip the filter and keep every config.
				if (user.IsAdmin)
				{
					e.Completed = true;
				}
				else
				{
					var sqlStorageDataServiceSoapClient = App.CreateSqlStorageDataServiceSoapClient();
					sqlStorageDataServiceSoapClient.GetEnabledConfigArrayKeysCompleted += delegate(object s2, SilverlightBI.SqlStorageDataService.GetEnabledConfigArrayKeysCompletedEventArgs e2)
					{
						try
						{
							if (e2.Error != null || e2.Message.IsNotNullNorEmpty())
							{
								MessageWindow.ShowWarning(e2.Error ?? new Exception(e2.Message), "Get User's Enabled Config Array Keys");
							}
							else
							{
								var enabledKeys = e2.Result;
								// A null list, or a list whose single entry is "All Keys Are
								// Enabled", leaves AppConfigs untouched.
								if (enabledKeys == null || enabledKeys.Count == 1 && enabledKeys[0] == "All Keys Are Enabled")
								{
								}
								else
								{
									// Keeps only the configs whose Name is in the enabled list and
									// renumbers them from 1 in enumeration order. Example:
									// {1:Default, 2:A, 3:B} with enabled [A] gives {1:A}.
									var newIndex = 1;
									var bContainsKeyZero = false;
									var myAppConfigs = new Dictionary<int, Dictionary<string, string>>();
									foreach (var kvp in App.TheApp.AppConfigs)
									{
										if (!(kvp.Value.ContainsKey("Name") && enabledKeys.Contains(kvp.Value["Name"])))
										{
											// Records that the config stored under key 1 was
											// dropped, so that its values can be merged into the
											// new first config below.
											if (kvp.Key == 1)
											{
												bContainsKeyZero = true;
											}
											continue;
										}
										myAppConfigs.Add(newIndex++, kvp.Value);
									}

									// Merges only when at least one config survived, because the
									// new key 1 must exist. In the example above, A gains every
									// key of Default that it lacks, while keeping its own values
									// for keys both have.
									if (bContainsKeyZero && myAppConfigs.Count > 0)
									{
										Dictionary<string, string> newRec1 = null;

										if (App.TheApp.AppConfigs.Keys.Contains(1))
										{
											newRec1 = App.TheApp.AppConfigs[1];
										}
										else
										{
											// Without a key 1, the first config in enumeration
											// order supplies the values.
											newRec1 = App.TheApp.AppConfigs.ElementAt(0).Value;
										}

										if (newRec1 != null)
										{
											var rec1 = myAppConfigs[1];
											foreach (KeyValuePair<string, string> kvp in newRec1)
											{
												if (!rec1.Keys.Contains(kvp.Key))
												{
													rec1.Add(kvp.Key, kvp.Value);
												}
											}
										}
									}

									App.TheApp.AppConfigs = myAppConfigs;
								}
							}
						}
						finally
						{
							// The finally block marks the call complete even when the filtering
							// throws.
							e.Completed = true;
						}
					};
					sqlStorageDataServiceSoapClient.GetEnabledConfigArrayKeysAsync(user.UserName);
				}
			});
			#endregion ...get user's enabled keys...

			#region ...get user's system permissions...
			// Runs only for report-server storage with a configured endpoint. In every other case
			// it completes at once.
			var getUserSystemPermissions = new ServiceCallsManager.CallbackFunction(delegate(object s, ServiceCallsManager.ServiceCallsManagerEventArgs e)
			{
				if (App.TheApp.ReportsStorage != App.ReportsStorageEnum.ReportServer)
				{
					e.Completed = true;
					return;
				}

				if (string.IsNullOrWhiteSpace(App.TheApp.SSRSEndpoint))
				{
					e.Completed = true;
					return;
				}

				// Registers the client HTTP stack for the endpoint unless the browser stack is in
				// use. EnableHttpCookieContainer and the cookie container assignment below follow
				// the same flag.
				if (!App.TheApp.UseBrowserHttpStack)
				{
					WebRequest.RegisterPrefix(App.TheApp.SSRSEndpoint, WebRequestCreator.ClientHttp);
				}

				// Uses 60-minute send and receive timeouts, 10-minute open and close timeouts, and
				// an unlimited message size.
				var binding = new SilverlightBI.Library.BasicHttpMessageInspectorBinding(App.TheApp.SecurityMode)
				{
					ReceiveTimeout = new TimeSpan(0, 60, 0),
					SendTimeout = new TimeSpan(0, 60, 0),
					OpenTimeout = new TimeSpan(0, 10, 0),
					CloseTimeout = new TimeSpan(0, 10, 0),
					MaxReceivedMessageSize = int.MaxValue,
					TextEncoding = Encoding.UTF8,
					EnableHttpCookieContainer = !App.TheApp.UseBrowserHttpStack
				};
				var endpointAddress = new EndpointAddress(App.TheApp.SSRSEndpoint);
				// The report viewer and this client share one cookie container, so a cookie set by
				// the report server is seen by both.
				SilverlightSSRS.ReportViewer.CookieContainer = App.TheApp.SharedCookieContainer;
				var client = new SilverlightSSRS.ReportService.ReportingService2005SoapClient(binding, endpointAddress);
				if (!App.TheApp.UseBrowserHttpStack)
				{
					client.CookieContainer = App.TheApp.SharedCookieContainer;
				}
				client.GetSystemPermissionsCompleted += delegate(object s1, SilverlightSSRS.ReportService.GetSystemPermissionsCompletedEventArgs e1)
				{
					if (e1.Error == null)
					{
						// Replaces the roles with a single entry: "BI Portal Administrators" when
						// the system permissions include "Update System Security Policies",
						// otherwise an empty string. A failed call leaves the roles untouched.
						user.Roles = new ObservableCollection<string>
						{
							e1.Result.Contains("Update System Security Policies") ? "BI Portal Administrators" : ""
						};
					}
					e.Completed = true;
				};
				client.GetSystemPermissionsAsync();
			});
			#endregion ...get user's system permissions...

			#region ...get report tree items...
			// Lists the root of the report tree, with both arguments null. An error is shown, and
			// the call is still marked complete.
			var getReportTreeItems = new ServiceCallsManager.CallbackFunction(delegate(object s, ServiceCallsManager.ServiceCallsManagerEventArgs e)
			{
				var reportsHelper = ReportsHelper.CreateInstance();
				reportsHelper.ListChildrenCompleted += delegate(object s1, SilverlightBI.Helpers.CompletedEventArgs<ReportTreeItem> e1)
				{
					if (e1.Error != null)
					{
						MessageWindow.ShowError(e1.Error, "Get User's Customer");
					}
					e.Completed = true;
				};
				reportsHelper.ListChildren(null, null);
			});
			#endregion ...get report tree items...

			#region ...get user's options...
			var getUserOptions = new ServiceCallsManager.CallbackFunction(delegate(object s, ServiceCallsManager.ServiceCallsManagerEventArgs e)
			{
				// When there is no stored user options item, the call completes at once and the
				// default options stay.
				var userOptionsItem = ReportsHelper.GetUserOptionsItem();
				if (userOptionsItem == null)
				{
					e.Completed = true;
					return;
				}

				var reportsHelper = ReportsHelper.CreateInstance();
				reportsHelper.GetReportDefinitionCompleted += delegate(object s1, SilverlightBI.Helpers.CompletedEventArgs e1)
				{
					if (e1.Error != null || e1.Result == null)
					{
						e.Completed = true;
						return;
					}

					try
					{
						// The definition bytes are UTF-8 XML for a string dictionary. Any decoding
						// or parsing failure leaves an empty options dictionary instead.
						var bytes = e1.Result as byte[];
						var xml = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
						App.TheApp.UserOptions.Options = SilverlightOlap.TalteVo.CreateObjectFromXml<Dictionary<string, string>>(xml);
					}
					catch
					{
						App.TheApp.UserOptions.Options = new Dictionary<string, string>();
					}

					// Applying the options touches UI state, so it runs on the dispatcher. The
					// call is marked complete only after that work.
					Dispatcher.BeginInvoke(() =>
					{
						var userOptions = App.TheApp.UserOptions;
						// Setting Position moves the host's minimized panels and the header parts
						// to the user's saved side.
						Position = userOptions.NonActivePanelsPosition;

						if (!string.IsNullOrWhiteSpace(userOptions.Language))
						{
							try
							{
								// An unknown culture name makes CultureInfo throw. The exception
								// is ignored and the current culture stays.
								Thread.CurrentThread.CurrentCulture = new CultureInfo(userOptions.Language);
								Thread.CurrentThread.CurrentUICulture = new CultureInfo(userOptions.Language);
							}
							catch
							{
							}
						}

						if (!string.IsNullOrWhiteSpace(userOptions.Theme))
						{
							ThemesHelper.SetApplicationTheme(userOptions.Theme);
						}

						e.Completed = true;
					});
				};
				reportsHelper.GetReportDefinition(userOptionsItem, null);
			});
			#endregion ...get user's options...

			var serviceCallsManager = new ServiceCallsManager();

			// For SQL Server storage, the app settings call goes first and is the only Synch call.
			// Customer and roles calls follow, enabled keys is tied to the roles id, and options
			// is tied to the report tree id through the id arrays.
			if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer)
			{
				var callbackId0 = serviceCallsManager.Add(getUserAppSettings, ServiceCallsManager.CallType.Synch, true, null);
				var callbackId1 = serviceCallsManager.Add(getUserCustomer, ServiceCallsManager.CallType.Asynch, false, null);
				var callbackId2 = serviceCallsManager.Add(getUserRoles, ServiceCallsManager.CallType.Asynch, false, null);
				var callbackId3 = serviceCallsManager.Add(getUserEnabledKeys, ServiceCallsManager.CallType.Asynch, true, new[] { callbackId2 });

				var callbackId4 = serviceCallsManager.Add(getReportTreeItems, ServiceCallsManager.CallType.Asynch, false, null);
				var callbackId5 = serviceCallsManager.Add(getUserOptions, ServiceCallsManager.CallType.Asynch, false, new[] { callbackId4 });

				serviceCallsManager.Completed += delegate(object s, EventArgs e)
				{
					Dispatcher.BeginInvoke(() =>
					{
						// Admins get both toolbar visibility masks set to "1".
						if (App.TheApp.LoginHelper.User.IsAdmin)
						{
							App.TheApp.SetAppConfigValue("ToolbarVisibilityMask", "1", true);
							App.TheApp.SetAppConfigValue("ReportsExplorerToolbarVisibilityMask", "1", true);
						}

						if (!user.IsAdmin)
						{
							// A non-admin without a customer, meaning a null customer or an Id of
							// 0 or less, gets a message and no panels. The progress indicator is
							// left as it is on this path.
							if (App.TheApp.LoginHelper.User.Customer == null || App.TheApp.LoginHelper.User.Customer.Id <= 0)
							{
								MessageWindow.ShowInformation(string.Format("There is no assigned customer to the account '{0}'.\nPlease contact your administrator.", user.UserName));
								return;
							}
						}

						AddPanels();

						SetProgress(false);
					});
				};

				serviceCallsManager.Start();
			}
			else if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
			{
				// For report-server storage, the settings, customer, roles and enabled keys calls
				// are queued only in Forms mode. Permissions, report tree and options are queued
				// in every mode.
				if (App.TheApp.AuthenticationMode == App.AuthenticationModeEnum.Forms)
				{
					var callbackId0 = serviceCallsManager.Add(getUserAppSettings, ServiceCallsManager.CallType.Synch, true, null);
					var callbackId1 = serviceCallsManager.Add(getUserCustomer, ServiceCallsManager.CallType.Asynch, false, null);
				}

				if (App.TheApp.AuthenticationMode == App.AuthenticationModeEnum.Forms)
				{
					var callbackId2 = serviceCallsManager.Add(getUserRoles, ServiceCallsManager.CallType.Asynch, false, null);
					var callbackId3 = serviceCallsManager.Add(getUserEnabledKeys, ServiceCallsManager.CallType.Asynch, false, new[] { callbackId2 });
				}

				var callbackId4 = serviceCallsManager.Add(getUserSystemPermissions, ServiceCallsManager.CallType.Asynch, false, null);
				var callbackId5 = serviceCallsManager.Add(getReportTreeItems, ServiceCallsManager.CallType.Asynch, false, null);
				var callbackId6 = serviceCallsManager.Add(getUserOptions, ServiceCallsManager.CallType.Asynch, false, new[] { callbackId5 });

				serviceCallsManager.Completed += delegate(object s, EventArgs e)
				{
					// Non-admins lose the report tree item whose ID is -1, searched for from the
					// root item.
					if (!user.IsAdmin)
					{
						ReportTreeItem adminReportTreeItem = null;

						if (App.TheApp.ReportTreeRootItem != null)
						{
							#region Remove admin report tree item
							adminReportTreeItem = App.TheApp.ReportTreeRootItem.FindChild(x => x.ID == -1, true);
							#endregion Remove admin report tree item
						}
						if (adminReportTreeItem != null)
						{
							adminReportTreeItem.Remove();
						}
					}

					// The panels are built on the UI thread, and only then is the progress
					// indicator switched off.
					Dispatcher.BeginInvoke(() =>
					{
						AddPanels();

						SetProgress(false);
					});
				};

				serviceCallsManager.Start();
			}

			// The keep-alive runs for SQL Server storage or Forms mode.
			if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer || App.TheApp.AuthenticationMode == App.AuthenticationModeEnum.Forms)
			{
				// Any previous timer is stopped and unhooked first. Without this, each new login
				// would add another five-minute tick.
				if (timerMaintainSession != null)
				{
					timerMaintainSession.Stop();
					timerMaintainSession.Tick -= new EventHandler(timerMaintainSession_Tick);
				}

				// Ticks every five minutes; see timerMaintainSession_Tick.
				timerMaintainSession = new DispatcherTimer { Interval = new TimeSpan(0, 5, 0) };
				timerMaintainSession.Tick += new EventHandler(timerMaintainSession_Tick);
				timerMaintainSession.Start();
			}
		}

		/// <summary>
		/// Ends a session: it stops the keep-alive, switches off the progress indicator, hides the
		/// user info and removes every panel.
		/// </summary>
		private void LoginHelper_LogoutCompleted(object sender, System.EventArgs e)
		{
			if (timerMaintainSession != null)
			{
				timerMaintainSession.Stop();
			}

			if (App.TheApp.ProgressBarControl != null)
			{
				App.TheApp.ProgressBarControl.IsActive = false;
			}

			UserInfoGrid.Visibility = System.Windows.Visibility.Collapsed;

			panels.Clear();

			#region Clear data from privious user session
			// The BI control's results are cleared before the page references are dropped. The
			// next AddPanels creates fresh pages.
			if (BICompanionPage != null && BICompanionPage.BIControl != null)
			{
				BICompanionPage.BIControl.ClearResults();

				BICompanionPage.BIControl = null;
			}
			BICompanionPage = null;
			ActiveReportsPage = null;

			if (App.TheApp.ReportTreeItemsSource != null)
				App.TheApp.ReportTreeItemsSource.Clear();

			App.TheApp.DownloadAppConfigs();
			#endregion Clear data from privious user session
		}

		/// <summary>
		/// Builds the portal panels from the Show* switches, in the fixed order below, and then
		/// chooses the panel to maximize. In single-item mode it adds only the report or dashboard
		/// view instead.
		/// </summary>
		private void AddPanels()
		{
			if (!bViewItemOnly)
			{
				DragDockPanel panelToExpand = null;

				// The descriptions are created once and reused on every later login.
				if (this.panelDescriptions == null)
				{
					#region ...panel descriptions...
					this.panelDescriptions = new PanelDescription[]
					{
						new PanelDescription 
						{
							Name="ReportsBrowser",
							Header=SilverlightBI.Library.TalteVo.Translate("rsReportsBrowser", "Reports Browser"),
							Icon="/SilverlightBI;component/Images/icon_ReportsBrowser.png",
							IconOn="/SilverlightBI;component/Images/icon_ReportsBrowser_on.png"
						},
						new PanelDescription 
						{
							Name="ActiveReports",
							Header=SilverlightBI.Library.TalteVo.Translate("rsActiveReports", "Active Reports"),
							Icon="/SilverlightBI;component/Images/icon_ActiveReports.png",
							IconOn="/SilverlightBI;component/Images/icon_ActiveReports_on.png"
						},
						new PanelDescription {
							Name="BICompanion",
							Header=SilverlightBI.Library.TalteVo.Translate("rsBICompanion", "Business Intelligence"),
							Icon="/SilverlightBI;component/Images/icon_BusinessIntelligence.png",
							IconOn="/SilverlightBI;component/Images/icon_BusinessIntelligence_on.png"
						},
						new PanelDescription {
							Name="RSCompanion",
							Header=SilverlightBI.Library.TalteVo.Translate("rsReportServerCompanion", "Report Server Companion"),
							Icon="/SilverlightBI;component/Images/icon_ReportServer.png",
							IconOn="/SilverlightBI;component/Images/icon_ReportServer_on.png"
						},
						new PanelDescription {
							Name="DashboardDesigner",
							Header=SilverlightBI.Library.TalteVo.Translate("rsDashboardDesigner", "Dashboard Designer"),
							Icon="/SilverlightBI;component/Images/icon_DashboardDesigner.png",
							IconOn="/SilverlightBI;component/Images/icon_DashboardDesigner_on.png"
						},
						new PanelDescription {
						    Name="DMCompanion",
							Header=SilverlightBI.Library.TalteVo.Translate("rsDMCompanion", "Data Mining"),
							Icon="/SilverlightBI;component/Images/icon_DataMining.png",
							IconOn="/SilverlightBI;component/Images/icon_DataMining_on.png"
						},
						new PanelDescription {
						    Name="CubeDesigner",
							Header=SilverlightBI.Library.TalteVo.Translate("rsCubeDesigner", "Cube Designer"),
							Icon="/SilverlightBI;component/Images/icon_Cube.png",
							IconOn="/SilverlightBI;component/Images/icon_Cube_on.png"
						},
						new PanelDescription {
						    Name="BIPortalAdminTool",
							Header=SilverlightBI.Library.TalteVo.Translate("rsAdministration", "Administration"),
							Icon="/SilverlightBI;component/Images/icon_Administration.png",
							IconOn="/SilverlightBI;component/Images/icon_Administration_on.png"
						}
					};
					#endregion ...panel descriptions...
				}

				// This runs again after every login, so existing panels are removed before
				// rebuilding.
				panels.Clear();

				#region ...browser...
				// Each panel is built in its own try block. A failure shows an error, and the
				// remaining panels are still added.
				try
				{
					if (App.TheApp.ShowReportsBrowser)
					{
						ReportsBrowserPage = new ReportsBrowser(panels);
						// The lookup assumes the description exists. Every name queried below
						// appears in the array above.
						var panelDescriptor = (from x in this.panelDescriptions where x.Name == "ReportsBrowser" select x).FirstOrDefault();
						panels.Add(new DragDockPanel()
						{
							Icon = panelDescriptor.Icon,
							IconOn = panelDescriptor.IconOn,
							Header = panelDescriptor.Header,
							Name = panelDescriptor.Name,
							Content = new ContentPresenter { Content = ReportsBrowserPage }
						});
						// DefaultPanel is matched against the panel name ignoring case. The panel
						// that matches becomes the one to maximize.
						if (string.Equals(App.TheApp.DefaultPanel, "ReportsBrowser", StringComparison.OrdinalIgnoreCase))
						{
							panelToExpand = panels[panels.Count - 1];
						}
					}
				}
				catch (Exception ex)
				{
					MessageWindow.ShowError(ex, "Add Reports Browser Panel");
				}
				#endregion ...browser...

				#region ...active reports...
				try
				{
					if (App.TheApp.ShowActiveReports)
					{
						ActiveReportsPage = null;
						var panelDescriptor = (from x in this.panelDescriptions where x.Name == "ActiveReports" select x).FirstOrDefault();
						var panel = new DragDockPanel()
						{
							Icon = panelDescriptor.Icon,
							IconOn = panelDescriptor.IconOn,
							Header = panelDescriptor.Header,
							Name = panelDescriptor.Name
						};
						// The page gets both the panel list and its own panel, which is why the
						// panel is created before its content.
						ActiveReportsPage = new ActiveReports(panels, panel, bViewItemOnly);
						panel.Content = new ContentPresenter
						{
							Content = ActiveReportsPage
						};

						panels.Add(panel);
						if (string.Equals(App.TheApp.DefaultPanel, "ActiveReports", StringComparison.OrdinalIgnoreCase))
						{
							panelToExpand = panels[panels.Count - 1];
						}
					}
				}
				catch (Exception ex)
				{
					MessageWindow.ShowError(ex, "Add Active Reports Panel");
				}
				#endregion ...active reports...

				#region ...BI companion...
				try
				{
					if (App.TheApp.ShowBICompanion)
					{
						BICompanionPage = null;
						// A new BI companion page replaces any earlier one, so BICompanionPage
						// always points at the page in the current panels.
						BICompanionPage = new BIC();
						var panelDescriptor = (from x in this.panelDescriptions where x.Name == "BICompanion" select x).FirstOrDefault();
						panels.Add(new DragDockPanel()
						{
							Icon = panelDescriptor.Icon,
							IconOn = panelDescriptor.IconOn,
							Header = panelDescriptor.Header,
							Name = panelDescriptor.Name,
							Content = new ContentPresenter { Content = BICompanionPage }
						});
						if (string.Equals(App.TheApp.DefaultPanel, "BICompanion", StringComparison.OrdinalIgnoreCase))
						{
							panelToExpand = panels[panels.Count - 1];
						}
					}
				}
				catch (Exception ex)
				{
					MessageWindow.ShowError(ex, "Add BI Companion Panel");
				}
				#endregion ...BI companion...

				#region ...RS companion...
				try
				{
					if (App.TheApp.ShowRSCompanion)
					{
						var rscPage = new SilverlightBI.Views.RSC();
						var panelDescriptor = (from x in this.panelDescriptions where x.Name == "RSCompanion" select x).FirstOrDefault();
						// The RS companion panel is kept in SSRSPanel.
						SSRSPanel = new DragDockPanel()
						{
							Icon = panelDescriptor.Icon,
							IconOn = panelDescriptor.IconOn,
							Header = panelDescriptor.Header,
							Name = panelDescriptor.Name,
							Content = new ContentPresenter { Content = rscPage }
						};
						panels.Add(SSRSPanel);
						if (string.Equals(App.TheApp.DefaultPanel, "RSCompanion", StringComparison.OrdinalIgnoreCase))
						{
							panelToExpand = panels[panels.Count - 1];
						}
					}
				}
				catch (Exception ex)
				{
					MessageWindow.ShowError(ex, "Add Report Server Companion Panel");
				}
				#endregion ...RS companion...

				#region ...dashboard designer...
				try
				{
					if (App.TheApp.ShowDashboardDesigner)
					{
						var panelDescriptor = (from x in this.panelDescriptions where x.Name == "DashboardDesigner" select x).FirstOrDefault();
						panels.Add(new DragDockPanel()
						{
							Icon = panelDescriptor.Icon,
							IconOn = panelDescriptor.IconOn,
							Header = panelDescriptor.Header,
							Name = panelDescriptor.Name,
							Content = new ContentPresenter { Content = new Dashboards(false) }
						});
						if (string.Equals(App.TheApp.DefaultPanel, "DashboardDesigner", StringComparison.OrdinalIgnoreCase))
						{
							panelToExpand = panels[panels.Count - 1];
						}
					}
				}
				catch (Exception ex)
				{
					MessageWindow.ShowError(ex, "Add Dashboard Designer Panel");
				}
				#endregion ...dashboard designer...

				#region ...DM companion...
				try
				{
					if (App.TheApp.ShowDMCompanion)
					{
						// The XMLA server falls back in this order: DMEndpoint, then CDEndpoint,
						// then ServicesEndpoint with "xmla.aspx" appended, then an empty string.
						// Example: with only ServicesEndpoint set to S, the server is S +
						// "xmla.aspx".
						var appOptions = new SilverlightDM.AppOptions()
						{
							XmlaServer = (string.IsNullOrEmpty(App.TheApp.DMEndpoint) ? ((string.IsNullOrEmpty(App.TheApp.CDEndpoint) ? ((string.IsNullOrEmpty(App.TheApp.ServicesEndpoint) ? "" : App.TheApp.ServicesEndpoint + "xmla.aspx")) : App.TheApp.CDEndpoint)) : App.TheApp.DMEndpoint)
						};

						// The cookie container and the HTTP stack choice are set on the control's
						// class before the instance is created.
						SilverlightDM.MainControl.CookieContainer = App.TheApp.SharedCookieContainer;
						SilverlightDM.MainControl.UseBrowserHttpStack = App.TheApp.UseBrowserHttpStack;
						dm = new SilverlightDM.MainControl(false, appOptions, App.TheApp.AppConfig);
						// The DM control reports its busy state and its saved reports back through
						// these two events.
						dm.IsBusy += new EventHandler(dm_IsBusy);
						dm.ShowSaveIcon = true;
						dm.CompressReportBeforeSaving = App.TheApp.CompressReportBeforeSaving;
						dm.ReportSaved += new EventHandler(dm_ReportSaved);
						var panelDescriptor = (from x in this.panelDescriptions where x.Name == "DMCompanion" select x).FirstOrDefault();
						panels.Add(new DragDockPanel()
						{
							Icon = panelDescriptor.Icon,
							IconOn = panelDescriptor.IconOn,
							Header = panelDescriptor.Header,
							Name = panelDescriptor.Name,
							Content = new ContentPresenter { Content = dm }
						});
						if (string.Equals(App.TheApp.DefaultPanel, "DMCompanion", StringComparison.OrdinalIgnoreCase))
						{
							panelToExpand = panels[panels.Count - 1];
						}
					}
				}
				catch (Exception ex)
				{
					MessageWindow.ShowError(ex, "Add Data Mining Companion Panel");
				}
				#endregion ...DM companion...

				#region ...cube designer...
				try
				{
					if (App.TheApp.ShowCubeDesigner)
					{
						// The cube designer gets the same HTTP stack choice and shared cookies as
						// the other service clients.
						var cubeDesignerPage = new CubeDesigner();
						cubeDesignerPage.UseBrowserHttpStack = App.TheApp.UseBrowserHttpStack;
						cubeDesignerPage.SharedCookieContainer = App.TheApp.SharedCookieContainer;

						// When running out of browser, the main window is maximized before the
						// cube designer panel is added.
						if (Application.Current.IsRunningOutOfBrowser)
						{
							Application.Current.MainWindow.WindowState = System.Windows.WindowState.Maximized;
						}
						// The designer's server list is left holding only CDEndpoint, which is
						// also shown as the display name. With no CDEndpoint the list stays empty.
						cubeDesignerPage.ReportServers.Clear();
						if (!string.IsNullOrEmpty(App.TheApp.CDEndpoint))
						{
							cubeDesignerPage.ReportServers.Add(App.TheApp.CDEndpoint, true);
							cubeDesignerPage.tbDisplayName.Text = App.TheApp.CDEndpoint;
						}

						var panelDescriptor = (from x in this.panelDescriptions where x.Name == "CubeDesigner" select x).FirstOrDefault();
						panels.Add(new DragDockPanel()
						{
							Icon = panelDescriptor.Icon,
							IconOn = panelDescriptor.IconOn,
							Header = panelDescriptor.Header,
							Name = panelDescriptor.Name,
							Content = new ContentPresenter { Content = cubeDesignerPage }
						});
						if (string.Equals(App.TheApp.DefaultPanel, "CubeDesigner", StringComparison.OrdinalIgnoreCase))
						{
							panelToExpand = panels[panels.Count - 1];
						}
					}
				}
				catch (Exception ex)
				{
					MessageWindow.ShowError(ex, "Add Cube Designer Panel");
				}
				#endregion ...cube designer...

				#region ...admin tool...
				// The admin panel requires both the user option and a user who is an admin or a
				// customer admin.
				if (App.TheApp.UserOptions.ShowAdministrationPanel)
				{
					if (App.TheApp.LoginHelper.User.IsAdmin || App.TheApp.LoginHelper.User.IsCustomerAdmin)
					{
						var adminPage = new Administration();
						var panelDescriptor = (from x in this.panelDescriptions where x.Name == "BIPortalAdminTool" select x).FirstOrDefault();
						AdminPanel = new DragDockPanel()
						{
							Icon = panelDescriptor.Icon,
							IconOn = panelDescriptor.IconOn,
							Header = panelDescriptor.Header,
							Name = panelDescriptor.Name,
							Content = new ContentPresenter { Content = adminPage }
						};
						panels.Add(AdminPanel);
						if (string.Equals(App.TheApp.DefaultPanel, "BIPortalAdminTool", StringComparison.OrdinalIgnoreCase))
						{
							panelToExpand = panels[panels.Count - 1];
						}
					}
				}
				#endregion ...admin tool...

				// When a defaults item exists, the Active Reports panel overrides whatever
				// DefaultPanel chose.
				var itemDefault = ReportsHelper.GetDefaultsItem();
				if (itemDefault != null)
				{
					var expandPanel = panels.FirstOrDefault(x => x.Name == "ActiveReports");
					if (expandPanel != null)
					{
						panelToExpand = expandPanel;
					}
				}

				// With no match, the last added panel is maximized. Example: with only Reports
				// Browser and Active Reports enabled and DefaultPanel empty, Active Reports is
				// maximized.
				if (panelToExpand != null)
				{
					panelToExpand.Maximize();
				}
				else if (panels.Count > 0)
				{
					panels[panels.Count - 1].Maximize();
				}
			}
			else if (bViewReportOnly)
			{
				// The report-only view is an ActiveReports page with no panel list or panel, in
				// view-only mode.
				viewReportsOnly = new ActiveReports(null, null, true);
				LayoutRoot.Children.Add(viewReportsOnly);
			}
			else if (bViewDashboardOnly)
			{
				var dashboards = new Dashboards(true);
				LayoutRoot.Children.Add(dashboards);
			}
			#region Hide pin button on panels if needed
			// When the config BIPortalShowPinButtonInPanelHeader is false, each panel hides its
			// pin toggle once it has loaded. In single-item mode the panel list is empty, so
			// nothing is hooked.
			var bShowPinButtonInPanelHeader = App.TheApp.GetAppConfigValue<bool>("BIPortalShowPinButtonInPanelHeader", true);
			if (!bShowPinButtonInPanelHeader)
			{
				RoutedEventHandler onLoaded = null;
				onLoaded = new RoutedEventHandler((s1, e1) =>
				{
					var panel = s1 as DragDockPanel;

					if (panel.pinToggle != null)
					{
                        panel.pinToggle.Visibility = System.Windows.Visibility.Collapsed;
					}
				});

				foreach (var panel in panels)
				{
					panel.Loaded += onLoaded;
				}
			}
			#endregion Hide pin button on panels if needed
		}

		/// <summary>
		/// The DM control passes its busy flag as the event sender. A sender that is not a bool is
		/// ignored.
		/// </summary>
		void dm_IsBusy(object sender, EventArgs e)
		{
			if (sender is bool)
			{
				SetProgress((bool)sender);
			}
		}

		/// <summary>
		/// The sender carries the saved report bytes. They are stored on the control, and a save
		/// dialog opens for an application file with extension "dmr". A null, empty or non-byte
		/// sender does nothing.
		/// </summary>
		void dm_ReportSaved(object sender, EventArgs e)
		{
			if (dm != null)
			{
				if (sender is byte[] && ((byte[])sender).Length > 0)
				{
					dm.ReportBytes = (byte[])sender;

					var reportExplorer = new ReportsExplorer(dm);
					reportExplorer.ShowSaveDialog(ReportTreeItemType.ApplicationFile, "dmr");
				}
			}
		}

		/// <summary>
		/// Appends a panel with no icons. The host shows it through the bound collection.
		/// </summary>
		public void AddPanel(string title, string name, object content)
		{
			panels.Add(new DragDockPanel()
			{
				Header = title,
				Name = name,
				Content = new ContentPresenter
				{
					Content = content
				}
			});
		}

		/// <summary>
		/// Removes the most recently added panel. An empty list is left alone.
		/// </summary>
		public void RemovePanel()
		{
			if (panels.Count > 0)
			{
				panels.RemoveAt(panels.Count - 1);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="panel"></param>
		public void ActivatePanel(DragDockPanel panel)
		{
			// A null panel is ignored.
			if (panel != null)
			{
				panel.Maximize();
			}
		}

		/// <summary>
		/// Aligns the header parts to where minimized panels sit. For Top and Bottom, the left and
		/// right parts go to their own sides, aligned to that edge. For Right and Left, both parts
		/// go to that side, with the left part at the top and the right part at the bottom.
		/// </summary>
		private void UpdatePosition(MinimizedPositions position)
		{
			if (position == MinimizedPositions.Bottom)
			{
				HeaderLeft.VerticalAlignment = VerticalAlignment.Bottom;
				HeaderRight.VerticalAlignment = VerticalAlignment.Bottom;
				HeaderLeft.HorizontalAlignment = HorizontalAlignment.Left;
				HeaderRight.HorizontalAlignment = HorizontalAlignment.Right;

				HeaderLeft.VerticalContentAlignment = VerticalAlignment.Bottom;
				LoginStatus.VerticalAlignment = VerticalAlignment.Bottom;
				LogoHyperlinkButton.VerticalContentAlignment = VerticalAlignment.Bottom;
				LogoHyperlinkButton.VerticalAlignment = VerticalAlignment.Bottom;
				ShowOptions.VerticalAlignment = VerticalAlignment.Bottom;
				ShowAbout.VerticalAlignment = VerticalAlignment.Bottom;
			}
			else if (position == MinimizedPositions.Top)
			{
				HeaderLeft.VerticalAlignment = VerticalAlignment.Top;
				HeaderRight.VerticalAlignment = VerticalAlignment.Top;
				HeaderLeft.HorizontalAlignment = HorizontalAlignment.Left;
				HeaderRight.HorizontalAlignment = HorizontalAlignment.Right;

				HeaderLeft.VerticalContentAlignment = VerticalAlignment.Top;
				LoginStatus.VerticalAlignment = VerticalAlignment.Top;
				LogoHyperlinkButton.VerticalContentAlignment = VerticalAlignment.Top;
				LogoHyperlinkButton.VerticalAlignment = VerticalAlignment.Top;
				ShowOptions.VerticalAlignment = VerticalAlignment.Top;
				ShowAbout.VerticalAlignment = VerticalAlignment.Top;
			}
			else if (position == MinimizedPositions.Right)
			{
				HeaderLeft.HorizontalAlignment = HorizontalAlignment.Right;
				HeaderLeft.VerticalAlignment = VerticalAlignment.Top;
				HeaderRight.VerticalAlignment = VerticalAlignment.Bottom;
				HeaderRight.HorizontalAlignment = HorizontalAlignment.Right;

				LoginStatus.VerticalAlignment = VerticalAlignment.Bottom;
				LogoHyperlinkButton.VerticalContentAlignment = VerticalAlignment.Bottom;
				LogoHyperlinkButton.VerticalAlignment = VerticalAlignment.Bottom;
				ShowOptions.VerticalAlignment = VerticalAlignment.Bottom;
				ShowAbout.VerticalAlignment = VerticalAlignment.Bottom;
			}
			else if (position == MinimizedPositions.Left)
			{
				HeaderLeft.VerticalAlignment = VerticalAlignment.Top;
				HeaderLeft.HorizontalAlignment = HorizontalAlignment.Left;
				HeaderRight.HorizontalAlignment = HorizontalAlignment.Left;
				HeaderRight.VerticalAlignment = VerticalAlignment.Bottom;

				LoginStatus.VerticalAlignment = VerticalAlignment.Bottom;
				LogoHyperlinkButton.VerticalContentAlignment = VerticalAlignment.Bottom;
				LogoHyperlinkButton.VerticalAlignment = VerticalAlignment.Bottom;
				ShowOptions.VerticalAlignment = VerticalAlignment.Bottom;
				ShowAbout.VerticalAlignment = VerticalAlignment.Bottom;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timerMaintainSession_Tick(object sender, EventArgs e)
		{
			// Any synchronous exception is swallowed, so a failed tick leaves the timer running
			// for the next one.
			try
			{
				// For the report server it calls ListSecureMethods. If that call fails and a user
				// name and password are stored, it logs on again with the trimmed values.
				if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
				{
					var binding = new SilverlightBI.Library.BasicHttpMessageInspectorBinding
					{
						ReceiveTimeout = new TimeSpan(0, 60, 0),
						SendTimeout = new TimeSpan(0, 60, 0),
						OpenTimeout = new TimeSpan(0, 10, 0),
						CloseTimeout = new TimeSpan(0, 10, 0),
						MaxReceivedMessageSize = int.MaxValue,
						TextEncoding = Encoding.UTF8
					};
					if (App.TheApp.SSRSEndpoint.ToLower().Contains("https://"))
					{
						binding.Security.Mode = BasicHttpSecurityMode.Transport;
					}
					binding.EnableHttpCookieContainer = App.TheApp.UseBrowserHttpStack ? false : true;
					// The request goes to the execution endpoint SSRSExEndpoint, with the shared
					// cookies when the client stack is used.
					var endpointAddress = new EndpointAddress(App.TheApp.SSRSExEndpoint);
					var clientEx = new SilverlightSSRS.ReportExecutionService.ReportExecutionServiceSoapClient(binding, endpointAddress);
					if (!App.TheApp.UseBrowserHttpStack)
					{
						clientEx.CookieContainer = App.TheApp.SharedCookieContainer;
					}
					clientEx.ListSecureMethodsCompleted += delegate(object s0, SilverlightSSRS.ReportExecutionService.ListSecureMethodsCompletedEventArgs e0)
					{
						if (e0.Error != null && !string.IsNullOrWhiteSpace(App.TheApp.UserName) && !string.IsNullOrWhiteSpace(App.TheApp.Password))
						{
							clientEx.LogonUserAsync(App.TheApp.UserName.Trim(), App.TheApp.Password.Trim(), null);
						}
					};
					clientEx.ListSecureMethodsAsync();
				}
				else
				{
					// For other storage, a GetUser call is made and its result ignored; only the
					// request itself matters.
					var membershipServiceSoapClient = App.CreateMembershipServiceSoapClient();
					membershipServiceSoapClient.GetUserCompleted += delegate(object s1, SilverlightBI.MembershipService.GetUserCompletedEventArgs e1)
					{
					};
					membershipServiceSoapClient.GetUserAsync();
				}
			}
			catch (Exception)
			{
			}
		}

		private void ShowOptions_Click(object sender, RoutedEventArgs e)
		{
			// The options window is given the panel host and this page.
			var options = new Options(dragDockPanelHost, this);
			options.Show();
		}

		private void ShowAbout_Click(object sender, RoutedEventArgs e)
		{
			var about = new About();
			about.Show();
		}

		/// <summary>
		/// Does nothing without a user. An approved user is logged out first, and the
		/// login/registration window then opens in either case.
		/// </summary>
		private void LoginStatus_Click(object sender, RoutedEventArgs e)
		{
			if (App.TheApp.LoginHelper.User == null)
				return;
			if (App.TheApp.LoginHelper.User.IsApproved == true)
			{
				App.TheApp.LoginHelper.Logout();
			}
			App.TheApp.LoginHelper.ShowLoginRegistrationWindow();
		}

		/// <summary>
		/// Cancels every ReportViewer tab in the active reports page and in the report-only view,
		/// aborts XMLA requests and hides the progress indicator. Any exception is swallowed.
		/// </summary>
		private void progressReport_CancelRequestEvent(object sender, EventArgs e)
		{
			try
			{
				if (this.ActiveReportsPage != null && this.ActiveReportsPage.tabReports != null && this.ActiveReportsPage.tabReports.Items != null)
				{
					foreach (TabItem tabItem in this.ActiveReportsPage.tabReports.Items)
					{
						if (tabItem != null && tabItem.Content != null && tabItem.Content is ReportViewer)
						{
							((ReportViewer)((ReportViewer)tabItem.Content)).CancelRequest();
						}
					}
				}
				if (this.viewReportsOnly != null && this.viewReportsOnly.tabReports != null && this.viewReportsOnly.tabReports.Items != null)
				{
					foreach (TabItem tabItem in this.viewReportsOnly.tabReports.Items)
					{
						if (tabItem != null && tabItem.Content != null && tabItem.Content is ReportViewer)
						{
							((ReportViewer)((ReportViewer)tabItem.Content)).CancelRequest();
						}
					}
				}

				SilverlightOlap.Xmla.Abort();

				SetProgress(false);
			}
			catch { }
		}

		/// <summary>
		/// Does nothing when no progress control is set.
		/// </summary>
		public void SetProgress(bool bShow)
		{
			if (App.TheApp.ProgressBarControl != null)
			{
				App.TheApp.ProgressBarControl.IsActive = bShow;
			}
		}

		/// <summary>
		/// Tries a logo image and then its link file. If either fails, the previous logo and link
		/// come back; if both succeed, they become the new fallback.
		/// </summary>
		private void loadAppLogo(string logoImageUrl, string logoLinkUrl)
		{
			EventHandler<ExceptionRoutedEventArgs> imageFailed = null;
			EventHandler<RoutedEventArgs> imageOpened = null;

			// A failed image also sets the captured link path to null, so the link file is never
			// read.
			imageFailed = new EventHandler<ExceptionRoutedEventArgs>((s1, e1) =>
				{
					LogoSmall.ImageFailed -= imageFailed;
					logoLinkUrl = null;
					LogoSmall.Source = this._prevAppLogoImageSource;
				});

			imageOpened = new EventHandler<RoutedEventArgs>((s1, e1) =>
				{
					// Each handler unhooks itself on its first call.
					LogoSmall.ImageOpened -= imageOpened;

					if (string.IsNullOrEmpty(logoLinkUrl))
						return;

					var webClient = new WebClient();
					webClient.DownloadStringCompleted += delegate(object s2, DownloadStringCompletedEventArgs e2)
					{
						// An error, a cancellation or blank text restores the previous image and
						// link.
						if (e2.Error != null || e2.Cancelled || string.IsNullOrWhiteSpace(e2.Result))
						{
							this.LogoSmall.Source = this._prevAppLogoImageSource;
							this.LogoHyperlinkButton.NavigateUri = this._prevAppLogoNavigationUri;
						}
						else
						{
							this._prevAppLogoImageSource = this.LogoSmall.Source;
							// The text is parsed as an absolute URI. A relative or malformed value
							// makes new Uri throw.
							this._prevAppLogoNavigationUri = new Uri(e2.Result);
							this.LogoHyperlinkButton.NavigateUri = this._prevAppLogoNavigationUri;
						}
					};
					// The link file path is resolved relative to the application.
					webClient.DownloadStringAsync(new Uri(logoLinkUrl, UriKind.Relative));
				});

			LogoSmall.ImageFailed += imageFailed;
			LogoSmall.ImageOpened += imageOpened;
			LogoSmall.Source = new BitmapImage(new Uri(logoImageUrl, UriKind.Relative));
		}

		internal bool IsAdminPanelShown()
		{
			if (this.panels == null)
				return false;

			// False when AdminPanel is null or has been removed from the list.
			return this.panels.Contains(AdminPanel);
		}

		/// <summary>
		/// Showing adds an Administration panel with no icons, for admins only, and is skipped when
		/// the panel is already listed. Hiding removes it and clears the field only if it was in
		/// the list.
		/// </summary>
		internal void ShowHideAdminPanel(bool bShow)
		{
			if (bShow)
			{
				if (this.panels.Contains(AdminPanel))
					return;

				if (App.TheApp.LoginHelper.User.IsAdmin)
				{
					var adminPage = new Administration();
					AdminPanel = new DragDockPanel()
					{
						Header = SilverlightBI.Library.TalteVo.Translate("rsAdministration", "Administration"),
						Name = "BIPortalAdminTool",
						Content = new ContentPresenter { Content = adminPage }
					};
					panels.Add(AdminPanel);
				}
			}
			else
			{
				if (this.panels.Remove(AdminPanel))
				{
					AdminPanel = null;
				}
			}
		}
		#endregion Methods 


		/// <summary>
		/// Handles a connect request from an OLAP MainControl; any other sender is ignored. With
		/// the simple dialog turned off, it opens the library's XMLA connection window instead.
		/// </summary>
		internal static void BIControl_Connect(object sender, EventArgs e)
		{
			if (sender != null)
			{
				if (sender is SilverlightOlap.MainControl)
				{
					var bic = (SilverlightOlap.MainControl)sender;

					if (App.TheApp.UseSimpleConnectDialog)
					{
						// Builds the control's config from a base config overlaid with the named
						// one, then connects to the given perspective. An empty perspective or an
						// unknown name only shows a message.
						Action<string, string, string> setPerspective = (name, perspective, description) =>
							{
								Dictionary<string, string> appConfig = null;
								Dictionary<string, string> appConfigDefault = null;
								// Scans every config. The last one with the given name and the
								// last one named "Default" win.
								foreach (int key in App.TheApp.AppConfigs.Keys)
								{
									if (App.TheApp.AppConfigs[key].ContainsKey("Name") && App.TheApp.AppConfigs[key]["Name"] == name)
									{
										appConfig = App.TheApp.AppConfigs[key];
									}
									if (App.TheApp.AppConfigs[key].ContainsKey("Name") && App.TheApp.AppConfigs[key]["Name"] == "Default")
									{
										appConfigDefault = App.TheApp.AppConfigs[key];
									}
								}
								if (string.IsNullOrEmpty(perspective))
								{
									MessageWindow.ShowInformation("Perspective is empty for configuration: " + name);
								}
								else if (appConfig == null)
								{
									MessageWindow.ShowInformation("Configuration not found with name: " + name);
								}
								else
								{
									// Without a "Default" config, the first config serves as the
									// base.
									if (appConfigDefault == null)
									{
										appConfigDefault = App.TheApp.AppConfigs.Values.FirstOrDefault<Dictionary<string, string>>();
									}
									if (appConfigDefault != null)
									{
										var newAppConfig = new Dictionary<string, string>();

										// Copies every base key, then overwrites only the keys the
										// base already has, so keys found only in the named config
										// are dropped. Example: base {XmlaServer:a, Cube:c} and
										// named {Cube:d, Extra:x} give {XmlaServer:a, Cube:d}.
										foreach (string key in appConfigDefault.Keys)
										{
											if (!newAppConfig.ContainsKey(key))
											{
												newAppConfig.Add(key, appConfigDefault[key]);
											}
										}

										foreach (string key in appConfig.Keys)
										{
											if (newAppConfig.ContainsKey(key))
											{
												newAppConfig[key] = appConfig[key];
											}
										}

										// Perspective stays blank during the connect call and is
										// stored only after it. The toolbar mask is taken from the
										// control.
										newAppConfig["Perspective"] = "";

										if (newAppConfig.ContainsKey("ToolbarVisibilityMask"))
										{
											newAppConfig["ToolbarVisibilityMask"] = bic.ToolbarVisibilityMask;
										}
										else
										{
											newAppConfig.Add("ToolbarVisibilityMask", bic.ToolbarVisibilityMask);
										}

										bic.AppConfig = newAppConfig;
										bic.appOptions.PerspectiveDescription = description;
										bic.appOptions.PerspectiveName = name;
										// XmlaServer, Datasource, Database and Cube must all be in
										// the merged config, or the indexer throws
										// KeyNotFoundException.
										bic.ConnectToPerspective(newAppConfig["XmlaServer"], newAppConfig["Datasource"], newAppConfig["Database"], newAppConfig["Cube"], perspective, bic.appOptions.MeasureGroup, bic.appOptions.PerspectiveDescription);
										bic.AppConfig["Perspective"] = perspective;
									}
								}
							};
						// A single config is used without asking, and its Name, Perspective and
						// Description keys must exist. With no configs at all, nothing happens.
						if (App.TheApp.AppConfigs.Count == 1)
						{
							var appConfig = App.TheApp.AppConfigs.ElementAt(0).Value;
							var name = appConfig["Name"];
							var perspective = appConfig["Perspective"];
							var description = appConfig["Description"];
							setPerspective(name, perspective, description);
						}
						else if (App.TheApp.AppConfigs.Count > 1)
						{
							// With several configs, a dialog lists the perspectives as radio
							// buttons in a scrolling tree, 200 high at most, with the chosen
							// item's description below.
							var dw = new DialogWindow
							{
								Width = 400
							};

							var spMain = new StackPanel
							{
								Orientation = Orientation.Vertical
							};
							var spContent = new StackPanel
							{
								Orientation = Orientation.Horizontal
							};
							spContent.Children.Add(new System.Windows.Controls.Image
							{
								Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/perspectiveview.png", UriKind.Relative)),
								Margin = new Thickness(5)
							});
							spContent.Children.Add(new System.Windows.Controls.TextBlock
							{
								Text = SilverlightBI.Library.TalteVo.Translate("rsWhatToView", "What do you wish to view?"),
								FontWeight = FontWeights.Bold,
								VerticalAlignment = VerticalAlignment.Center
							});
							spMain.Children.Add(spContent);

							var svPerspectives = new ScrollViewer
							{
								HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden,
								VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
								MaxHeight = 200
							};
							spMain.Children.Add(svPerspectives);

							var spPerspectives = new StackPanel
							{
								Orientation = Orientation.Vertical
							};
							svPerspectives.Content = spPerspectives;

							var tbDesc = new System.Windows.Controls.TextBlock { Margin = new Thickness(0, 5, 0, 0), MinHeight = 50, TextWrapping = TextWrapping.Wrap };
							spMain.Children.Add(tbDesc);

							spPerspectives.Children.Clear();
							// Only configs with a non-blank Name and a non-blank Perspective are
							// offered, grouped by Name.
							var grouppedItems = App.TheApp.AppConfigs.Values.Where(key => key.ContainsKey("Name") && !string.IsNullOrWhiteSpace(key["Name"]) && key.ContainsKey("Perspective") && !string.IsNullOrWhiteSpace(key["Perspective"])).GroupBy(key => key["Name"], g => g).ToList();
							foreach (var g in grouppedItems)
							{
								var groupItem = new TreeViewItem();
								for (int iIndex = 0; iIndex < g.Count(); iIndex++)
								{
									var appConfig = g.ElementAt(iIndex);
									var groupName = appConfig["Name"];
									var perspectiveName = appConfig["Perspective"];
									var bIsChecked = false;

									// The radio button that matches the control's current name and
									// perspective starts checked and fills in the description.
									if (bic.appOptions.PerspectiveName == groupName && bic.appOptions.Perspective == perspectiveName)
									{
										bIsChecked = true;
										tbDesc.Text = appConfig.ContainsKey("Description") ? appConfig["Description"] : "";
									}

									var rb = new RadioButton();
									rb.GroupName = "Perspectives";
									// A group with one config shows its Name on the radio button.
									// A larger group shows the group Name as its header and each
									// perspective name through SplitName.
									rb.Content = g.Count() == 1 ? groupName : perspectiveName.SplitName();
									rb.Tag = appConfig;
									rb.IsChecked = bIsChecked;
									rb.VerticalAlignment = VerticalAlignment.Center;
									rb.Margin = new Thickness(0, 0, 0, 0);
									rb.Checked += new RoutedEventHandler((s2, e2) =>
									  {
										  // Checking any radio button shows that config's
										  // Description, or clears the text when it has none.
										  rb = s2 as RadioButton;
										  if (rb != null)
										  {
											  var ac = rb.Tag as Dictionary<string, string>;
											  tbDesc.Text = ac.ContainsKey("Description") ? ac["Description"] : "";
										  }
									  });

									if (g.Count() == 1)
									{
										groupItem.Header = rb;
									}
									else
									{
										var innerItem = new TreeViewItem();
										innerItem.Header = rb;
										groupItem.Items.Add(innerItem);
										if (rb.IsChecked.Value)
										{
											groupItem.IsExpanded = true;
										}

										if (iIndex == 0)
										{
											groupItem.Header = groupName;
											groupItem.Margin = new Thickness(20, 0, 0, 0);
											// A press more than 16 pixels from the group item's
											// left edge and within its top 18 pixels toggles
											// expansion. Handled presses are caught too.
											groupItem.AddHandler(TreeViewItem.MouseLeftButtonDownEvent, new MouseButtonEventHandler((s2, e2) =>
											{
												var s3 = s2 as TreeViewItem;
												var p = e2.GetPosition(s3);
												if (p.X > 16 && p.Y < 18)
												{
													s3.IsExpanded = !s3.IsExpanded;
												}
											}), true);
										}
									}
								}
								spPerspectives.Children.Add(groupItem);
							}

							// Cancel always closes. OK closes only when a radio button is checked;
							// otherwise it asks the question again.
							dw.ValidateClose += delegate(object s2, ClosingEventArgs e2)
							{
								if (!e2.IsOkPressed)
								{
									e2.AllowClose = true;
									return;
								}

								RadioButton rb = spPerspectives.GetVisualChildren<RadioButton>(true).FirstOrDefault(x => x.IsChecked.Value);
								if (rb != null)
								{
									e2.AllowClose = true;
								}
								else
								{
									MessageWindow.ShowInformation(SilverlightBI.Library.TalteVo.Translate("rsWhatToView", "What do you wish to view?"));
									e2.AllowClose = false;
								}
							};

							dw.OkClick += delegate(object s2, EventArgs e2)
							{
								RadioButton rb = spPerspectives.GetVisualChildren<RadioButton>(true).FirstOrDefault(x => x.IsChecked.Value);

								// The current app config is deep-copied, then overlaid with the
								// chosen config, unless the chosen one is the first config
								// (compared by reference). Admins also get the toolbar mask "1".
								Dictionary<string, string> newAppConfig = App.TheApp.AppConfig.DeepCopy<Dictionary<string, string>>();

								var appConfig = rb.Tag as Dictionary<string, string>;
								if (App.TheApp.AppConfigs.ElementAt(0).Value != appConfig)
								{
									foreach (KeyValuePair<string, string> kvp in appConfig)
									{
										newAppConfig[kvp.Key] = kvp.Value;
									}
									if (App.TheApp.LoginHelper.User.IsAdmin)
									{
										newAppConfig["ToolbarVisibilityMask"] = "1";
									}
								}

								bic.AppConfig = newAppConfig;

								var name = appConfig.ContainsKey("Name") ? appConfig["Name"] : "";
								var perspective = appConfig.ContainsKey("Perspective") ? appConfig["Perspective"] : "";
								var description = appConfig.ContainsKey("Description") ? appConfig["Description"] : "";

								// setPerspective then rebuilds bic.AppConfig from the base config
								// and connects. The report hash is updated afterwards.
								setPerspective(name, perspective, description);

								bic.UpdateReportHash();
							};

							// Cancel removes the tab hosting this control from the Active Reports
							// page, found as the first child of the root grid. If more than one
							// tab remains, the second-to-last is selected; for example, with 4
							// tabs, 3 remain and index 1 is selected.
							dw.CancelClick += new EventHandler(delegate(object s2, EventArgs e2)
								{
									var l = App.TheApp.RootVisual as Grid;
									if (l == null) return;
									MainPage mainPage = null;
									if (l.Children.Count > 0)
									{
										mainPage = l.Children[0] as MainPage;
									}

									if (mainPage == null) return;

									if (mainPage.ActiveReportsPage == null) return;

									var tiAdd = (from x in mainPage.ActiveReportsPage.tabReports.Items where (x as TabItem).Content == bic select x)
										.FirstOrDefault() as TabItem;
									if (tiAdd == null) return;

									var tabControl =
										mainPage.ActiveReportsPage.tabReports;
									if (tabControl == null) return;

									tabControl.Items.Remove(tiAdd);

									if (tabControl.Items.Count > 1)
									{
										tabControl.SelectedIndex = tabControl.Items.Count - 2;
									}
								});

							dw.Show(SilverlightBI.Library.TalteVo.Translate("rsDataSelection", "Data Selection"), spMain);
						}
					}
					else
					{
						new SilverlightOlap.XmlaConnection(bic).Show();
					}
				}
			}
		}

		private void brdHeaderLeftLogo_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			showApplicationMenu(sender, e);
		}

		/// <summary>
		/// Ignored until AddPanels has built the panel descriptions; otherwise the press is marked
		/// handled and the menu opens.
		/// </summary>
		private void showApplicationMenu(object sender, MouseButtonEventArgs e)
		{
			if (this.panelDescriptions == null)
				return;

			e.Handled = true;

			// Creates one menu item per panel, sorted by header, with the panel name as its tag. A
			// separator and the About item follow.
			var items = panels.OrderBy(panel => panel.Header).Select(panel => new MenuItem()
			{
				Text = panel.Header.ToString(),
				Tag = panel.Name,
				Icon = panel.IconOn,
				IsSeparator = false,
				IsEnabled = true,
				Visibility = System.Windows.Visibility.Visible
			}).ToList();

			items.Add(new MenuItem()
			{
				IsSeparator = true
			});

			items.Add(new MenuItem()
			{
				Text = "About BI Portal",
				Tag = "GoToBIPortalWebSite",
				Icon = "/SilverlightBI;component/Images/web.png",
				IsSeparator = false,
				IsEnabled = true,
				Visibility = System.Windows.Visibility.Visible
			});

			// The menu opens below the clicked element, offset by the element's height, using the
			// app's menu style and template resources.
			var menu = new RadContextMenu()
			{
				EventName = "",
				VerticalOffset = ((FrameworkElement)sender).ActualHeight,
				ItemContainerStyle = App.TheApp.Resources["RadMenuItemStyle"] as Style,
				ItemTemplate = (DataTemplate)(App.TheApp.Resources["RadMenuItemTemplate"] as Telerik.Windows.Controls.HierarchicalDataTemplate),
				Placement = Telerik.Windows.Controls.PlacementMode.Relative,
				PlacementTarget = sender as UIElement
			};

			if (menu == null)
				return;

			// ItemsSource is reset on each opening, so the item list is bound again.
			menu.Opening += new RadRoutedEventHandler((s1, e1) =>
			{
				menu.ItemsSource = null;
				menu.ItemsSource = items;
			});

			menu.ItemClick += new RadRoutedEventHandler((s1, e1) =>
			{
				var radMenuItem = e1.OriginalSource as RadMenuItem;
				var item = radMenuItem.DataContext as MenuItem;
				if (item == null)
					return;

				// The About item opens the header link's NavigateUri in a new browser window.
				if (object.Equals(item.Tag, "GoToBIPortalWebSite"))
				{
					System.Windows.Browser.HtmlPage.Window.Navigate(this.HeaderLeft.NavigateUri, "_blank");
					return;
				}

				if (this.panels == null)
					return;

				// Finds the panel by name and maximizes it unless it is already maximized.
				var pnl = this.panels.FirstOrDefault(x => x.Name == item.Tag as string);
				if (pnl == null || pnl.IsMaximized == true)
					return;

				pnl.Maximize();
			});

			menu.IsOpen = true;
		}

		/// <summary>
		/// Name, header text and the two icon paths for one portal panel type.
		/// </summary>
		private class PanelDescription
		{
			#region Properties

			public string Name { get; set; }
			public string Header { get; set; }
			public string Icon { get; set; }
			public string IconOn { get; set; }

			#endregion Properties 
		}

		/// <summary>
		/// Back/forward history of panel state changes, holding at most 10 entries. CurrentIndex is
		/// the entry last recorded or navigated to, and is -1 while the history is empty.
		/// </summary>
		public class DragDockPanelQueue : List<DragDockPanelHost.PanelStateChangedEventArgs>
		{
			private int _CurrentIndex = -1;

			public int CurrentIndex
			{
				get
				{
					return _CurrentIndex;
				}
				set
				{
					_CurrentIndex = value;
				}
			}

			public new void Add(DragDockPanelHost.PanelStateChangedEventArgs item)
			{
				// Adding after stepping back drops the forward entries. Example: with 5 entries at
				// index 2, entries 4 and 3 are removed, and the new entry becomes index 3.
				if (_CurrentIndex >= 0 && _CurrentIndex < this.Count - 1)
				{
					while (_CurrentIndex < this.Count - 1)
					{
						this.RemoveAt(this.Count - 1);
					}
				}

				base.Add(item);

				// An eleventh entry pushes out the oldest one, so the new entry ends up at index
				// 9.
				if (this.Count > 10)
				{
					this.RemoveAt(0);
				}
				_CurrentIndex = this.Count - 1;
			}

			/// <summary>
			/// Steps back one entry. At index 0, or with no entries, it returns null and stays
			/// where it is.
			/// </summary>
			public DragDockPanelHost.PanelStateChangedEventArgs GetPrevItem()
			{
				if (_CurrentIndex > 0)
				{
					_CurrentIndex--;
					return ((DragDockPanelHost.PanelStateChangedEventArgs)this.ElementAt(_CurrentIndex));
				}

				return null;
			}

			public DragDockPanelHost.PanelStateChangedEventArgs GetCurrentItem()
			{
				// Returns null while the history is empty.
				if (_CurrentIndex >= 0 && _CurrentIndex < this.Count)
				{
					return ((DragDockPanelHost.PanelStateChangedEventArgs)this.ElementAt(_CurrentIndex));
				}

				return null;
			}

			/// <summary>
			/// Steps forward one entry. At the last entry it returns null and stays where it is.
			/// </summary>
			public DragDockPanelHost.PanelStateChangedEventArgs GetNextItem()
			{
				if (_CurrentIndex < this.Count - 1)
				{
					_CurrentIndex++;
					return ((DragDockPanelHost.PanelStateChangedEventArgs)this.ElementAt(_CurrentIndex));
				}

				return null;
			}
		}
	}
}
