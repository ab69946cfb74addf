/*
 * Builds and handles the home page header: a catalog of main menu entries, the drop-down opened
 * from the portal logo, the user-info menu and tooltip, logout, and loading of the application
 * logo with its link. InitializeMainMenuItems must run before the logo is clicked, because the
 * drop-down picks its entries from MainMenuItems by their MainMenuOperations tag. The click
 * handler then maps the chosen tag to a pane, a page, an editor or a window. Each menu is a new
 * RadContextMenu built on every click and bound to a MenuItemsCollection, and its ItemClick
 * handler routes by the item's Tag. Logout tears down the current view before showing the login
 * window, and the logo loader keeps the last good image and link in fields so it can fall back to
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Windows.Controls.Primitives;
using TeltaTia;
using Telerik.Windows;
using Telerik.Windows.Controls;
using ResizeMode = Telerik.Windows.Controls.ResizeMode;
using Telerik.Windows.Controls.Docking;
using System.Dynamic;
using SilverlightBI.Library;
using System.Windows.Media.Imaging;
using System.Net;

namespace SilverlightBI
{
    public partial class HomePage : UserControl, IOpenSave
    {
        void InitializeMainMenuItems()
        {
            // Every Tag in this array is a MainMenuOperations value, and the logo menu finds
            // entries with First, which throws if a tag it asks for is missing here. Removing an
            // entry therefore means removing its lookup too. NewReportsExplorer and
            // NewReportsExplorer2 share text and icon but have separate tags, so the same command
            // can sit both in the New group and at the top level. The About and Logout texts are
            // not passed through Translate.
            MainMenuItems = new MenuItem[]{
                new MenuItem() { Tag = MainMenuOperations.NewSSRSReport, Text = TalteVo.Translate( "rsNewSQLReport", "New SSRS Report using MS SQL Services" ), Icon = "/SilverlightRSC;component/Images/reportnewsql.png" } ,
                new MenuItem() { Tag = MainMenuOperations.NewSSRSReportBuilder, Text = TalteVo.Translate( "rsNewSQLReportBuilder", "New SSRS Report using ReportBuilder" ), Icon = "/SilverlightRSC;component/Images/reportnewsql.png" } ,
                new MenuItem() { Tag = MainMenuOperations.NewOLAPReport, Text = TalteVo.Translate( "rsNewOLAPReport", "New SSRS Report using MS Analysis Services" ), Icon = "/SilverlightRSC;component/Images/reportnewolap.png" } ,
                new MenuItem() { Tag = MainMenuOperations.NewBICReport, Text = TalteVo.Translate( "rsNewSSASReport", "New Ad-Hoc Report using MS Analysis Services" ), Icon = "/SilverlightRSC;component/Images/reportnewolap.png" } ,
                new MenuItem() { Tag = MainMenuOperations.NewDashboard, Text = TalteVo.Translate( "rsNewDashboard", "New Dashboard" ), Icon = "/SilverlightBI;component/Images/icon_DashboardDesigner_on.png" } ,
                new MenuItem() { Tag = MainMenuOperations.NewDMReport, Text = TalteVo.Translate( "rsDMReport", "Data Mining Report" ), Icon = "/SilverlightBI;component/Images/dm.png" } , 
                new MenuItem() { Tag = MainMenuOperations.NewReportsExplorer, Text = TalteVo.Translate( "rsNavigationTree", "New Navigation Tree" ), Icon = "/SilverlightBI;component/Images/treeview.png" } ,
                // Open
                new MenuItem() { Tag = MainMenuOperations.OpenReportsBrowser, Text = TalteVo.Translate( "rsReportsBrowser", "Reports Browser" ), Icon = "/SilverlightBI;component/Images/icon_ReportsBrowser_on.png" } ,
                new MenuItem() { Tag = MainMenuOperations.OpenDMCompanion
                    , Text = TalteVo.Translate("rsDMCompanion", "Data Mining Companion")
                    , Icon = "/SilverlightBI;component/Images/dm.png" } ,
                new MenuItem() { Tag = MainMenuOperations.OpenCubeDesigner, Text = TalteVo.Translate( "rsCubeDesigner", "Cube Designer" ), Icon = "/SilverlightBI;component/Images/icon_Cube_on.png" } ,
                new MenuItem() { Tag = MainMenuOperations.OpenAdministration, Text = TalteVo.Translate( "rsAdministration", "Administration" ), Icon = "/SilverlightBI;component/Images/icon_Administration_on.png" } ,
                new MenuItem() { Tag = MainMenuOperations.OpenReportsPreviewer, Text = TalteVo.Translate( "rsReportsPreviewer", "Reports Previewer" ), Icon = "/SilverlightBI;component/Images/reportpsreviewer.png" } ,
                // Subscriptions
                new MenuItem() { Tag = MainMenuOperations.SubscriptionsMySubscriptions, Text = TalteVo.Translate( "rsMySubscriptions", "My Subscriptions" ), Icon = "/SilverlightBI;component/Images/mysubscriptions.png" },
                new MenuItem() { Tag = MainMenuOperations.SubscriptionsSharedSchedules, Text = TalteVo.Translate( "rsSharedSchedules", "Shared Schedules" ), Icon = "/SilverlightRSC;component/Images/schedule.png" },
                new MenuItem() { Tag = MainMenuOperations.NewReportsExplorer2, Text = TalteVo.Translate( "rsNavigationTree", "New Navigation Tree" ), Icon = "/SilverlightBI;component/Images/treeview.png" } ,
                new MenuItem() { Tag = MainMenuOperations.About, Text = "About BI Portal", Icon = "/SilverlightBI;component/Images/web.png" } ,
                new MenuItem() { Tag = MainMenuOperations.Logout, Text = "Logout", Icon = "/SilverlightBI;component/Images/icon_Logoff_on.png" }
            };
        }

        void BIPortalLogo_Click( object sender, RoutedEventArgs e )
        {
            // If the catalog has not been built or is empty, no menu opens.
            if( this.MainMenuItems == null || this.MainMenuItems.Count() == 0 ) return;

            RadContextMenu menu = new RadContextMenu();
            menu.EventName = string.Empty;
            // Uses the logo's height minus 5, so the relatively placed menu opens just under the
            // logo and overlaps it by five pixels.
            menu.VerticalOffset = ( sender as FrameworkElement ).ActualHeight - 5;
            // The item container style comes from this page's resources, while the item template
            // below comes from the application's resources.
            menu.ItemContainerStyle = this.Resources[ "RadMenuItemStyle" ] as Style;
            menu.ItemTemplate = App.TheApp.Resources[ "RadMenuItemTemplate" ] as Telerik.Windows.Controls.HierarchicalDataTemplate;
            menu.Placement = Telerik.Windows.Controls.PlacementMode.Relative;
            menu.PlacementTarget = sender as UIElement;
            menu.Style = this.Resources[ "HomePageRadContextMenu" ] as Style;
            MenuItemsCollection MenuItems = new MenuItemsCollection();
            // mi is reused for each group header; headers carry a null Tag, so clicking one is
            // ignored by the item click handler.
            MenuItem mi = null;

            {
                // создать новый
                mi = new MenuItem() {
                    Tag = null,
                    Text = TalteVo.Translate( "rsNew", "New" )
                    , Icon = "/SilverlightBI;component/Images/reportnew.png"
                };
                // The three entries for the report server are offered only when reports are stored
                // on the report server.
                if( App.TheApp.IsReportServerStorage )
                {
                    // New SQL Report (old one)
                    mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.NewSSRSReport ) );
                    // New SQL Report using ReportBuilder
                    mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.NewSSRSReportBuilder ) );
                    // New OLAP Report
                    mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.NewOLAPReport ) );
                }
                if( true )
                {
                    // New BIC Report
                    mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.NewBICReport ) );
                    // New Dashboard
                    mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.NewDashboard ) );
                    // New DM Report
                    mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.NewDMReport ) );
                    // A separator sets the navigation tree apart from the report and dashboard
                    // creation entries.
                    mi.SubItems.Add( new MenuItem() { IsSeparator = true } );
                    // New Reports Explorer
                    mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.NewReportsExplorer ) );
                }
                // The New group always holds at least the entries of the block above, so it is
                // never empty.
                MenuItems.Add( mi );
            }

            {
                // просмотр (открыть)
                mi = new MenuItem() {
                    Tag = null,
                    Text = TalteVo.Translate( "rsOpen", "Open" )
                    , Icon = "/SilverlightBI;component/Images/open_document.png"
                };
                // Administration is offered only to admin users and, when present, is the first
                // entry of the Open group.
                if( App.TheApp.LoginHelper.User.IsAdmin )
                {
                    mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.OpenAdministration ) );
                }
                if( App.TheApp.ShowReportsBrowser )
                {
                    // Reports Browser
                    mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.OpenReportsBrowser ) );
                }
                // Reports Previewer
                mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.OpenReportsPreviewer ) );
                if( App.TheApp.ShowDMCompanion )
                {
                    // Data Mining Companion
                    mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.OpenDMCompanion ) );
                }
                if( App.TheApp.ShowCubeDesigner )
                {
                    // Cube Designer
                    mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.OpenCubeDesigner ) );
                }
                // Reports Previewer is added unconditionally, so the Open group always has at
                // least one entry.
                MenuItems.Add( mi );
            }
            {
                // подписки
                mi = new MenuItem() {
                    Tag = null,
                    Text = TalteVo.Translate( "rsSubscriptions", "Subscriptions" )
                    , Icon = "/SilverlightRSC;component/Images/newsubscriptiondd.png"
                };
                {
                    // My Subscriptions is always listed; Shared Schedules is added only for
                    // admins.
                    mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.SubscriptionsMySubscriptions ) );
                    if( App.TheApp.LoginHelper.User.IsAdmin )
                    {
                        mi.SubItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.SubscriptionsSharedSchedules ) );
                    }
                }
                MenuItems.Add( mi );
            }

            // Resulting top level: New, Open, Subscriptions, separator, Reports Explorer,
            // separator, About, then a separator and Logout under forms authentication only.
            MenuItems.Add( new MenuItem() { IsSeparator = true } );
            // Reports Explorer
            MenuItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.NewReportsExplorer2 ) );

            MenuItems.Add( new MenuItem() { IsSeparator = true } );
            // about
            MenuItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.About ) );

            if( App.TheApp.IsFormsAuthenticationMode )
            {
                MenuItems.Add( new MenuItem() { IsSeparator = true } );
                // logout
                MenuItems.Add( this.MainMenuItems.First( x => (MainMenuOperations)x.Tag == MainMenuOperations.Logout ) );
            }

            // The handler is attached to this new menu instance, and the click handler detaches it
            // again.
            menu.ItemClick += new RadRoutedEventHandler( this.BIPortalLogo_MainMenu_ItemClick );

            menu.ItemsSource = MenuItems;
            // No reference to the menu is kept; it lives only as the open popup.
            menu.IsOpen = true;
        }


        void BIPortalLogo_MainMenu_ItemClick( object sender, RadRoutedEventArgs e )
        {
            RadContextMenu menu = sender as RadContextMenu;
            // Detaching on the first click releases this handler from the menu; if the sender is
            // not a RadContextMenu, nothing is detached.
            if( menu != null ) menu.ItemClick -= this.BIPortalLogo_MainMenu_ItemClick;

            // The clicked container's DataContext is the MenuItem bound through ItemsSource. Group
            // headers and separators have no MainMenuOperations tag and end at the checks below.
            MenuItem mi = ( ( e.OriginalSource as RadMenuItem ).DataContext as MenuItem );
            if( mi == null ) return;
            if( !( mi.Tag is MainMenuOperations ) ) return;

            MainMenuOperations operation = (MainMenuOperations)mi.Tag;

            switch( operation )
            {
            // Tags with no case below are ignored.
            default:
                break;

            // These creation commands open a document pane built from the clicked item.
            case MainMenuOperations.NewDashboard:
            case MainMenuOperations.NewSSRSReport:
            case MainMenuOperations.NewOLAPReport:
            case MainMenuOperations.NewBICReport:
                CreateDocumentPane( mi );
                break;

            case MainMenuOperations.NewSSRSReportBuilder:
                // The ReportBuilder command opens the report builder with a null argument instead
                // of a pane.
                openReportBuilder( null );
                break;

            case MainMenuOperations.NewReportsExplorer:
            case MainMenuOperations.NewReportsExplorer2:
                // Both explorer tags map to NewReportsExplorer, so the same tool pane opens from
                // either menu position.
                CreateToolPane( MainMenuOperations.NewReportsExplorer );
                break;

            // The data mining report and the Open commands are shown as pages built from the
            // clicked item.
            case MainMenuOperations.NewDMReport:
            case MainMenuOperations.OpenReportsBrowser:
            case MainMenuOperations.OpenAdministration:
            case MainMenuOperations.OpenReportsPreviewer:
            case MainMenuOperations.OpenRSCompanion:
            case MainMenuOperations.OpenDMCompanion:
            case MainMenuOperations.OpenCubeDesigner:
                CreatePage( mi );
                break;

            // subscriptions
            case MainMenuOperations.SubscriptionsMySubscriptions:
                // The subscription commands open editors through ReportsExplorer instead of panes.
                ReportsExplorer.showSubscriptionsEditor( null, SubscriptionsEditorModeEnum.None );
                break;

            case MainMenuOperations.SubscriptionsSharedSchedules:
                ReportsExplorer.showSchedulesEditor();
                break;

            case MainMenuOperations.About:
                About aboutWindow = new About();
                aboutWindow.Show();
                break;

            case MainMenuOperations.Logout:
                Logout();
                break;
            }
        }

        private void btnUserInfo_Click( object sender, RoutedEventArgs e )
        {
            // The user-info menu is rebuilt on every click; its items use string tags handled by
            // btnUserInfo_MenuItem_Click.
            RadContextMenu menu = new RadContextMenu();
            menu.EventName = string.Empty;
            menu.ItemContainerStyle = App.TheApp.Resources[ "RadMenuItemStyle" ] as Style;
            menu.ItemTemplate = App.TheApp.Resources[ "RadMenuItemTemplate" ] as Telerik.Windows.Controls.HierarchicalDataTemplate;
            // move popup below to the button just a little bit
            Point ButtonLeftBottomCorner = new Point( this.btnUserInfo.ActualWidth / 2, this.btnUserInfo.ActualHeight );
            // The offsets put the menu's left edge at the button's horizontal center, just below
            // its bottom. The SizeChanged handler then shifts it left by half the menu width.
            // Example: a button 80 by 24 gives offsets (40, 24); a menu 120 wide then gets a
            // horizontal offset of 40 - 60 = -20, so it is centered under the button.
            menu.HorizontalOffset = ButtonLeftBottomCorner.X;
            menu.VerticalOffset = ButtonLeftBottomCorner.Y;
            menu.Placement = Telerik.Windows.Controls.PlacementMode.Relative;
            menu.PlacementTarget = this.btnUserInfo;
            menu.MinWidth = 100;

            MenuItemsCollection MenuItems = new MenuItemsCollection();

            // Roles is offered only when admin features are enabled.
            if( IsAdminFeaturesEnabled ) MenuItems.Add( new MenuItem() { Tag = "Roles", Text = TalteVo.Translate( "rsRoles", "Roles" ) } );

            // The separator is added in all cases, so the count check below sees at least this
            // item.
            MenuItems.Add( new MenuItem() { IsSeparator = true } );

            if( App.TheApp.IsFormsAuthenticationMode ) MenuItems.Add( new MenuItem() { Tag = "Logout", Text = TalteVo.Translate( "rsLogout", "Logout" ), Icon = "/SilverlightBI;component/Images/logoff.png" } );

            if( MenuItems.Count > 0 )
            {
                // Separators are normalized before binding, since Roles and Logout may each be
                // absent.
                MenuItems.NormalizeMenuSeparators();
                menu.ItemsSource = MenuItems;
                menu.ItemClick += new RadRoutedEventHandler( this.btnUserInfo_MenuItem_Click );

                // correct the location of the popup menu so that it's centered horizontally
                menu.SizeChanged += ( s1, e1 ) => { menu.HorizontalOffset -= menu.ActualWidth / 2; };

                menu.IsOpen = true;
            }
        }

        private void btnUserInfo_MenuItem_Click( object sender, RadRoutedEventArgs e )
        {
            // Tags here are strings, not MainMenuOperations values, so this handler is kept apart
            // from the logo menu's handler.
            MenuItem MenuItem = ( ( e.OriginalSource as RadMenuItem ).DataContext as MenuItem );
            if( MenuItem == null ) return;

            string strTag = MenuItem.Tag as string;
            if( strTag == null ) return;

            switch( strTag )
            {
            case "Roles":
                // Lists the user's roles one per line, then makes the message window fixed in
                // size.
                MessageWindow msgWnd = MessageWindow.ShowInformation( App.TheApp.LoginHelper.User.Roles.ToArray().Join(Environment.NewLine), "User's Roles" );
                msgWnd.ResizeMode = ResizeMode.NoResize;
                break;

            case "Logout":
                Logout();
                break;
            }
        }

        private void btnUserInfo_ToolTip_Opened( object sender, RoutedEventArgs e )
        {
            ToolTip toolTip = sender as ToolTip;

            // A new ExpandoObject is set as DataContext each time the tooltip opens, so its
            // bindings show the current user name, storage kind and authentication mode. Example:
            // IsSQLServerStorage false gives "SSRS Server Storage".
            dynamic obj = new ExpandoObject();
            obj.UserName = App.TheApp.LoginHelper.User.UserName;
            obj.ReportsStorage = App.TheApp.IsSQLServerStorage ? "SQL Server Storage" : "SSRS Server Storage";
            obj.Authentication = App.TheApp.IsFormsAuthenticationMode ? "Forms authentication" : "Windows authentication";

            toolTip.DataContext = obj;
        }

        private void btnSettings_Click( object sender, RoutedEventArgs e )
        {
            // The options window is opened with both arguments null.
            Options optionsWindow = new Options( null, null );
            optionsWindow.Show();
        }

        private void btnAbout_Click( object sender, RoutedEventArgs e )
        {
            About aboutWindow = new About();
            aboutWindow.Show();
        }


        private void btnLogout_Click( object sender, RoutedEventArgs e )
        {
            Logout();
        }


        /// <summary>
        /// Shared by the logo menu, the user-info menu and the logout button.
        /// </summary>
        private void Logout()
        {
            // With no current user nothing happens, and the login window is not shown.
            if( App.TheApp.LoginHelper.User == null ) return;

            // The server-side logout runs only for an approved user; the view teardown and the
            // login window below run either way.
            if( App.TheApp.LoginHelper.User.IsApproved ) App.TheApp.LoginHelper.Logout();

            if( this.IsStandardViewMode )
            {
                // close all
                for( int i = this.DockingControl.Panes.Count() - 1; i >= 0 && i < this.DockingControl.Panes.Count(); i = this.DockingControl.Panes.Count() - 1 )
                {
                    // Panes are removed from last to first, and the index is recomputed from the
                    // current count after each removal. Example: with 3 panes, i goes 2, 1, 0,
                    // then -1, which ends the loop.
                    RadPane pane = this.DockingControl.Panes.ElementAt( i );
                    if( pane != null ) this.RemovePane( pane );
                }
                // The docking control is hidden once it is empty.
                this.DockingControl.Visibility = Visibility.Collapsed;
            }
            else
            {
                // remove and dispose view-mode panels
                Grid Pane = this.LayoutRoot.Children.FirstOrDefault( x => x is FrameworkElement ? ( x as FrameworkElement ).Name == "grdSingleItemView" : false ) as Grid;
                // In single-item view the content lives in a Grid named grdSingleItemView among
                // LayoutRoot's children. Its first child is disposed as an IViewer before the grid
                // is removed.
                if( Pane != null )
                {
                    if( Pane.Children != null && Pane.Children.Count > 0 ) DisposeViewer( Pane.Children[ 0 ] as IViewer );

                    this.LayoutRoot.Children.Remove( Pane );
                }
            }

            // The login window is shown after either kind of teardown.
            App.TheApp.LoginHelper.ShowLoginRegistrationWindow();
        }

        /// <summary>
        /// The handlers are declared null first so each lambda can remove itself, making them
        /// one-shot for this load.
        /// </summary>
        void loadAppLogo( string logoImageUrl, string logoLinkUrl )
        {
            EventHandler<ExceptionRoutedEventArgs> imageFailed = null;
            EventHandler<RoutedEventArgs> imageOpened = null;
            imageFailed = ( s1, e1 ) =>
            {
                // On a failed load the link URL is cleared and the last good image is restored.
                this.imgLogo.ImageFailed -= imageFailed;

                logoLinkUrl = null;
                this.imgLogo.Source = this._prevAppLogoImageSource;
            };
            imageOpened = ( s1, e1 ) =>
            {
                this.imgLogo.ImageOpened -= imageOpened;

                // Without a link URL the new image stays shown, but it is not stored as the
                // fallback and the hyperlink keeps its target.
                if( System.String.IsNullOrEmpty( logoLinkUrl ) ) return;

                // download link
                WebClient client = new WebClient();
                // The downloaded text is the hyperlink target. On error, cancellation or blank
                // text, both image and link go back to the previous values, so a new logo stays
                // only if its link resolves.
                client.DownloadStringCompleted += ( s2, e2 ) =>
                {
                    if( e2.Error != null || e2.Cancelled || System.String.IsNullOrWhiteSpace( e2.Result ) )
                    {
                        this.imgLogo.Source = this._prevAppLogoImageSource;
                        this.btnLogoHyperlink.NavigateUri = this._prevAppLogoNavigationUri;
                    }
                    else
                    {
                        // On success the image now shown and its link become the fallback for the
                        // next call.
                        this._prevAppLogoImageSource = this.imgLogo.Source;
                        this._prevAppLogoNavigationUri = new Uri( e2.Result );
                        this.btnLogoHyperlink.NavigateUri = this._prevAppLogoNavigationUri;
                    }
                };
                // The link text is fetched from a relative URI.
                client.DownloadStringAsync( new Uri( logoLinkUrl, UriKind.Relative ) );
            };
            // The handlers are attached before Source is set, so they catch the events of this
            // load.
            this.imgLogo.ImageFailed += imageFailed;
            this.imgLogo.ImageOpened += imageOpened;
            this.imgLogo.Source = new BitmapImage( new Uri( logoImageUrl, UriKind.Relative ) );
        }

        private void ThemesHelper_ThemeChanging( object sender, EventArgs e )
        {
            IEnumerable<RadPane> panes = this.DockingControl.Panes.Where( pane => !( pane is RadDocumentPane ) );
        }

        private void ThemesHelper_ThemeChanged( object sender, EventArgs e )
        {
            IEnumerable<RadPane> panes = this.DockingControl.Panes.Where( pane => !( pane is RadDocumentPane ) );
        }

        private void RadPaneDocHeaderImageBorder_MouseEnter( object sender, MouseEventArgs e )
        {
            Border image = sender as Border;
        }

        private void RadPaneDocHeaderImageBorder_MouseLeave( object sender, MouseEventArgs e )
        {
            Border image = sender as Border;
        }
    }
}
