/*
 * Backs a modal options dialog that changes the user's portal settings live and then saves or
 * rolls them back. Init localizes the labels, loads each control from the shared
 * App.TheApp.UserOptions, hides rows according to a config mask and attaches the change handlers.
 * Panel position and theme changes apply at once through the panel host, MainPage and
 * ThemesHelper. OK writes the control values into UserOptions and saves them as an XML item
 * through the reports service. Cancel restores the dictionary snapshot taken when the dialog was
 * built and reapplies the earlier position and theme.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SilverlightBI.Helpers;
using System.Collections.Generic;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Linq;
using SilverlightBI.Library;
using System.Text;
using SilverlightOlap;
using TalteVo = SilverlightBI.Library.TalteVo;

namespace SilverlightBI
{
    /// <summary>
    /// User's application options
    /// </summary>
    public partial class Options : ChildWindow
    {
        /// <summary>
        /// One entry in the language combo box; on save, Locale is what is stored in
        /// userOptions.Language.
        /// </summary>
        public class LanguageItem
        {
            public string Name { get; set; }
            public string Locale { get; set; }
            public string LocaleID { get; set; }
        }

        /// <summary>
        /// Panel host passed to the constructor, kept as FrameworkElement and cast back to
        /// DragDockPanelHost wherever it is used; null when the designer constructor is used.
        /// </summary>
        private FrameworkElement MainParent;
        private MainPage MainPage;
        private Activity progressReport;
        private bool IsLoaded;
        /// <summary>
        /// Same object as App.TheApp.UserOptions, so writes to it in SaveUserOptions change the
        /// application-wide options directly.
        /// </summary>
        private UserOptions userOptions = App.TheApp.UserOptions;
        private SilverlightBI.Helpers.ThemeItem currentApplicationThemeItem;
        /// <summary>
        /// Copy of the option entries taken when the dialog is built, so later edits to the live
        /// dictionary don't reach it; btCancel_Click puts it back.
        /// </summary>
        Dictionary<string, string> prevUserOptions = new Dictionary<string, string>(App.TheApp.UserOptions.Options);
        /// <summary>
        /// The first entry has an empty Locale; it is selected when the stored language is empty
        /// and is the target of the language reset.
        /// </summary>
        private LanguageItem[] languages = {
                                               new LanguageItem() { Name = "[Application Default]", Locale = string.Empty, LocaleID = string.Empty },
                                               new LanguageItem() { Name = "English", Locale = "en", LocaleID = "1033" },
                                               new LanguageItem() { Name = "Español (Spanish)", Locale = "es", LocaleID = "1034" },
                                               new LanguageItem() { Name = "Български (Bulgarian)", Locale = "bg", LocaleID = "1026" },
                                               new LanguageItem() { Name = "Português (Portuguese)", Locale = "pt", LocaleID = "2070" }
                                           };

      
        public Options(DragDockPanelHost dragDockPanelHost, MainPage MainPage)
        {
            // Only stored here; every use casts it back with as or is, so a host of another type
            // just disables those features.
            MainParent = (FrameworkElement)dragDockPanelHost;
            this.MainPage = MainPage;
            Init();
        }

        /// <summary>
        /// Default constructor only for XAML designer
        /// </summary>
        public Options()
        {
            // MainParent and MainPage stay null here, so the handlers that need them return early.
            Init();
        }

        private void Init()
        {
            this.InitializeComponent();

            // Must run after InitializeComponent because the check boxes are created there;
            // resetCheckBox_Click scans this array.
            resetCheckBoxes = new CheckBox[] { chkMinimizedPanelsPositionReset, chkLanguageReset, chkThemesReset, chkClearDefaultReport };

            base.Title = TalteVo.Translate("rsOptions", (string)base.Title);
            lbThemes.Text = TalteVo.Translate("rsThemes", lbThemes.Text);
            lbPosition.Text = TalteVo.Translate("rsPostion", lbPosition.Text);
            lbLanguage.Text = string.Format("{0} *", TalteVo.Translate("rsLanguage", lbLanguage.Text));
            lbInstallApp.Text = TalteVo.Translate("rsInstallLocally", lbInstallApp.Text);
            btInstallApp.Content = TalteVo.Translate("rsStartInstallation", (string)btInstallApp.Content);
            tbShowAdminPanel.Text = TalteVo.Translate("rsShowAdministration", tbShowAdminPanel.Text);
            stpShowAdminPanel.Visibility = App.TheApp.LoginHelper.User.IsAdmin ? Visibility.Visible : Visibility.Collapsed;
            chkShowAdminPanelAlways.IsChecked = userOptions.ShowAdministrationPanel;
            txbReloadNotation.Text = string.Format("* {0}", TalteVo.Translate("rsTakesEffectAfterReload", txbReloadNotation.Text));
            btCancel.Content = TalteVo.Translate("rsCancel", (string)btCancel.Content);
            btOK.Content = TalteVo.Translate("rsOK", (string)btOK.Content);
            lbClearDefaultReport.Text = TalteVo.Translate("rsClearDefaultReport", lbClearDefaultReport.Text);

            // Subscribed before the initial selection is set, so selecting the current position
            // below already runs the handler and reapplies that same position.
            cmbMinimizedPanelsPosition.SelectionChanged += cmbMinimizedPanelsPosition_SelectionChanged;
            if (MainPage != null)
            {
                // Finds the item whose text equals the enum name of MainPage.Position; with no
                // match SelectedItem becomes null.
                cmbMinimizedPanelsPosition.SelectedItem = cmbMinimizedPanelsPosition.Items.FirstOrDefault(x => ((ComboBoxItem)x).Content.ToString() == MainPage.Position.ToString());
            }

            addPanelButton.Click += AddPanelButton_Click;
            
            removePanelButton.Click += RemovePanelButton_Click;
            
            maxRows.TextChanged += MaxRows_TextChanged;
            
            maxColumns.TextChanged += MaxColumns_TextChanged;


            // Sets the starting state of the install button; the two InstallStateChanged handlers
            // keep it updated while the dialog is open.
            if (Application.Current.InstallState == InstallState.Installed)
            {
                btInstallApp.IsEnabled = false;
            }
            else
            {
                btInstallApp.IsEnabled = true;
            }

            // MainPage_Loaded unsubscribes itself, so IsLoaded is set only once.
            this.Loaded += MainPage_Loaded;
            Application.Current.InstallStateChanged += App_InstallStateChanged;
            App.TheApp.InstallStateChanged += TheApp_InstallStateChanged;

            // Administration Panel
            chkShowAdminPanel.IsChecked = MainPage != null ? MainPage.IsAdminPanelShown() : false;
            
            // language
            cmbLanguage.ItemsSource = languages;
            // Compares each Locale to the stored language, ignoring case; if none matches, nothing
            // is selected.
            var lang = (from x in languages
                        where string.Equals(x.Locale, userOptions.Language, StringComparison.CurrentCultureIgnoreCase)
                        select x).FirstOrDefault();
            cmbLanguage.SelectedItem = lang;
            // Attached after the initial selection so loading the dialog doesn't count as a
            // change.
            cmbLanguage.SelectionChanged += cmbLanguage_SelectionChanged;

            // Each character of the mask maps to the grid row with the same index; '0' collapses
            // that row to zero height. An empty mask or "1" means all visible, and short masks are
            // padded with '1': "101" becomes "10111", so only row 1 is hidden.
            var mask = App.TheApp.GetAppConfigValue<string>("UserOptionsVisibilityMask", string.Empty);
            if (string.IsNullOrWhiteSpace(mask) || mask == "1") mask = "11111";
            while (mask.Length < 5) mask += "1";
            for (int i = 0; i < mask.Length; i++)
            {
                if (mask[i] == '0')
                {
                    OptionsLayoutGrid.RowDefinitions[i].Height = new GridLength(0);
                }
            }

            // load themes collection
            if (lstThemes.ItemsSource == null)
            {
                // Filled only on the first call while ItemsSource is null, and the handler is
                // attached after the current theme is selected so the initial selection doesn't
                // apply a theme.
                lstThemes.ItemsSource = SilverlightBI.Helpers.ThemesHelper.Catalog;
                lstThemes.SelectedItem = SilverlightBI.Helpers.ThemesHelper.GetApplicationTheme();
                lstThemes.ScrollIntoView(lstThemes.SelectedItem);

                lstThemes.SelectionChanged += lstThemes_SelectionChanged;
            }

            KeyDown += Options_KeyDown;
            KeyUp += Options_KeyUp;
        }

        /// <summary>
        /// Modifier state and typed keys for the hidden key sequence; updated by Options_KeyDown
        /// and Options_KeyUp.
        /// </summary>
        private bool _CtrlIsDown = false;
        private bool _ShiftIsDown = false;
        private string _KeyCombination = string.Empty;

        void Options_KeyDown(object sender, KeyEventArgs e)
        {
            // While both Ctrl and Shift are held, each other key name is appended; any other key
            // pressed without both clears the buffer. Holding Ctrl+Shift and pressing A then R
            // builds "A", then "AR".
            if( e.Key == Key.Ctrl )
                _CtrlIsDown = true;
            else if( e.Key == Key.Shift )
                _ShiftIsDown = true;
            else if( _CtrlIsDown && _ShiftIsDown )
                _KeyCombination += e.Key.ToString();
            else 
                _KeyCombination = string.Empty;

            if (_KeyCombination == "AR") // {Shift+Ctrl+A R} - Show logged on user roles
            {
                _KeyCombination = string.Empty;

                // Opens a closable popup the width of LayoutRoot and 300 high, listing the current
                // user's roles in a scrolling list box.
                PopupWindow pw = new PopupWindow(true);
                pw.PopupClosed += (s2, e2) =>
                {
                    // Closing the popup removes it from its parent only when that parent is a
                    // Canvas.
                    pw = s2 as PopupWindow; 
                    if( pw == null )
                        return;

                    if (pw.Parent is Canvas) // floating popup
                        ((Canvas)pw.Parent).Children.Remove(pw);
                    return;
                };
                pw.CloseButtonVisibility = Visibility.Visible;
                pw.PinButtonVisibility = Visibility.Collapsed;

                pw.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                pw.VerticalContentAlignment = VerticalAlignment.Stretch;
                pw.IsEnabled = true;
                pw.IsHitTestVisible = true;
                pw.Width = LayoutRoot.ActualWidth;
                pw.Height = 300d;
                pw.OffsetX = 0d;
                pw.OffsetY = 0d;
                pw.Title = "User's Roles";
                LayoutRoot.Children.Add(pw);
                pw.OriginalParent = LayoutRoot;

                ListBox lb = new ListBox();
                lb.ItemsSource = App.TheApp.LoginHelper.User.Roles.Select(item => item);

                ScrollViewer sv = new ScrollViewer();
                sv.Content = lb;
                sv.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                sv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

                pw.Content = sv; 

                pw.Show();
            }
        }

        void Options_KeyUp(object sender, KeyEventArgs e)
        {
            if( e.Key == Key.Ctrl )
                _CtrlIsDown = false;
            else if( e.Key == Key.Shift )
                _ShiftIsDown = false;
            // Releasing either modifier clears the buffer, so the sequence must be typed in one
            // Ctrl+Shift hold.
            if( !_CtrlIsDown || !_ShiftIsDown )
                _KeyCombination = string.Empty;
        }

        /// <summary>
        /// Set the position of the minimized panels
        /// </summary>
        private void cmbMinimizedPanelsPosition_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;
            if (cmb == null) return;
            // The cast relies on the item order Top, Right, Bottom, Left matching the
            // MinimizedPositions values.
            setMinimizedPanelsPosition((MinimizedPositions)cmb.SelectedIndex);
        }

        private void setMinimizedPanelsPosition(MinimizedPositions position)
        {
            // Does nothing unless both MainPage and a DragDockPanelHost were passed in, keeping
            // the host and the page's Position in step.
            if (this.MainPage == null) return;
            
            var dragDockPanelHost = this.MainParent as DragDockPanelHost;
            if (dragDockPanelHost == null)
                return;

            dragDockPanelHost.MinimizedPosition = position;
            this.MainPage.Position = position;
        }

        /// <summary>
        /// Language was changed
        /// </summary>
        private void cmbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lang = cmbLanguage.SelectedItem as LanguageItem;
        }

        /// <summary>
        /// Theme was changed
        /// </summary>
        private void lstThemes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            setApplicationTheme(lstThemes.SelectedItem as ThemeItem);
        }

        private void setApplicationTheme(ThemeItem themeItem)
        {
            // Skips null, such as when the list selection is cleared, and skips an item equal to
            // currentApplicationThemeItem.
            if (themeItem != null && themeItem != currentApplicationThemeItem)
            {
                SilverlightBI.Helpers.ThemesHelper.SetApplicationTheme(themeItem);
            }
        }

        /// <summary>
        /// Save user's options to the database
        /// </summary>
        private void SaveUserOptions()
        {
            var iris = ReportsHelper.CreateInstance();
            // Copies the control values into the shared options before they are serialized; the
            // stored value is the position's combo index cast to MinimizedPositions.
            userOptions.NonActivePanelsPosition = (MinimizedPositions)cmbMinimizedPanelsPosition.SelectedIndex;
            var lang = cmbLanguage.SelectedItem as LanguageItem;
            if (lang != null)
                userOptions.Language = lang.Locale;
            userOptions.ShowAdministrationPanel = chkShowAdminPanelAlways.IsChecked.Value;
            var theme = lstThemes.SelectedItem as ThemeItem;
            if (theme != null)
                userOptions.Theme = theme.DisplayName;

            // The whole option dictionary is written to XML and saved below as UTF-8 bytes under
            // the user-options report item.
            string szongleOptions = SilverlightOlap.TalteVo.WriteObjectToXml<Dictionary<string, string>>(userOptions.Options);

            // The progress indicator stays active until the completed handler hides it, and that
            // handler also shows any save error.
            SetProgress(true, "Saving User's Options. Please wait...");

            EventHandler<CompletedEventArgs<ReportTreeItem>> completed = (s1, e1) =>
            {
                SetProgress(false);
                if (e1.Error != null)
                {
                    MessageWindow.ShowError(e1.Error, "Save Options");
                }
            };

            var myReportsItem = ReportsHelper.GetMyReportsItem();
            var userOptionsItem = ReportsHelper.GetUserOptionsItem();
            // The completion handler is attached before SaveReport starts, so the result is
            // handled however soon the call finishes.
            iris.SaveReportCompleted += completed;
            iris.SaveReport(userOptionsItem, myReportsItem, 0, "BIPortalOptions", string.Empty, Encoding.UTF8.GetBytes(szongleOptions), ReportTreeItemType.QueryReport, true, false, false, "xml");
        }

        void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= MainPage_Loaded;
            IsLoaded = true;
        }

        void TheApp_InstallStateChanged(object sender, EventArgs e)
        {
            // Reads the install state from App.TheApp, while App_InstallStateChanged reads
            // Application.Current.
            btInstallApp.IsEnabled = App.TheApp.InstallState != InstallState.Installed;
        }

        void App_InstallStateChanged(object sender, EventArgs e)
        {
            // Other states, such as during an install, leave the button as it is.
            if (Application.Current.InstallState == InstallState.Installed)
            {
                btInstallApp.IsEnabled = false;
            }
            else if (Application.Current.InstallState == InstallState.NotInstalled)
            {
                btInstallApp.IsEnabled = true;
            }
        }

        void MaxColumns_TextChanged( object sender, TextChangedEventArgs e )
        {
            if( MainParent == null ) return;
            
            if( MainParent is DragDockPanelHost ) {
                DragDockPanelHost ddph = MainParent as DragDockPanelHost;
                int i = 0;
                // When parsing fails, i stays 0, so empty or non-numeric text sets MaxColumns to
                // 0.
                int.TryParse( maxColumns.Text, out i );
                ddph.MaxColumns = i;
            }
        }

        void MaxRows_TextChanged( object sender, TextChangedEventArgs e )
        {
            if( MainParent == null ) return;

            if( MainParent is DragDockPanelHost ) {
                DragDockPanelHost ddph = MainParent as DragDockPanelHost;
                int i = 0;
                // As with columns, text that doesn't parse sets MaxRows to 0.
                int.TryParse( maxRows.Text, out i );
                ddph.MaxRows = i;
            }
        }

        void AddPanelButton_Click( object sender, RoutedEventArgs e )
        {
            if( MainParent == null ) return;
        }

        void RemovePanelButton_Click( object sender, RoutedEventArgs e )
        {
            if( MainParent == null ) return;

            // Removes a panel through MainPage only when the dialog was opened with a panel host
            // and a main page.
            if( MainParent is DragDockPanelHost && MainPage != null)
            {
                if (MainPage == null) return;
                MainPage.RemovePanel();
            }
        }
        
        /// <summary>
        /// Installs application
        /// </summary>
        private void btInstallApp_Click(object sender, RoutedEventArgs e)
        {
            if (Application.Current.InstallState == InstallState.NotInstalled)
            {
                // Install returns true when the install request is accepted; only then is the
                // button disabled here.
                if (Application.Current.Install())
                {
                    btInstallApp.IsEnabled = false;
                }
            }
        }

        #region OK/Cancel buttons

        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            // Set first, then the admin panel is shown or hidden and the options are saved.
            this.DialogResult = true;
            if (this.MainPage != null)
            {
                // The panel is shown only if the admin row is visible, which Init allows only for
                // admins, and its box is checked.
                this.MainPage.ShowHideAdminPanel(stpShowAdminPanel.Visibility == Visibility.Visible && chkShowAdminPanel.IsChecked.Value);
            }
            SaveUserOptions();
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            // Puts back the snapshot from construction, which undoes any edits made to the option
            // dictionary, then reapplies the earlier panel position and theme.
            App.TheApp.UserOptions.Options = prevUserOptions;
            userOptions = App.TheApp.UserOptions;
            setMinimizedPanelsPosition(userOptions.NonActivePanelsPosition);
            // Looks up the theme by display name ignoring case, then falls back to the first
            // ThemeName starting with the stored text. A stored "Blue" matches a "Blue" display
            // name, or else a theme name that begins with "Blue".
            var theme = SilverlightBI.Helpers.ThemesHelper.Catalog.FirstOrDefault(x => string.Equals(x.DisplayName, userOptions.Theme, StringComparison.CurrentCultureIgnoreCase));
            if (theme == null) theme = SilverlightBI.Helpers.ThemesHelper.Catalog.FirstOrDefault(x => x.ThemeName.StartsWith(userOptions.Theme, StringComparison.CurrentCultureIgnoreCase));
            setApplicationTheme(theme);
            this.DialogResult = false;
        }
        #endregion


        #region Reset functionality

        /// <summary>
        /// The four reset check boxes, built in Init; the reset button is enabled only while at
        /// least one is checked.
        /// </summary>
        private CheckBox[] resetCheckBoxes;

        private void resetCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // A null IsChecked counts as unchecked.
            btResetValues.IsEnabled = resetCheckBoxes.FirstOrDefault(x => x.IsChecked ?? false) != null;
        }

        /// <summary>
        /// Each checked reset is done and then unchecked. Position, language and theme only change
        /// the controls; the position and theme handlers apply those changes at once, and they are
        /// saved only when OK is pressed.
        /// </summary>
        private void btResetValues_Click(object sender, RoutedEventArgs e)
        {
            if (chkMinimizedPanelsPositionReset.IsChecked ?? false)
            {
                // Index 0 is the first position item.
                cmbMinimizedPanelsPosition.SelectedIndex = 0;
                chkMinimizedPanelsPositionReset.IsChecked = false;
            }

            if (chkLanguageReset.IsChecked ?? false)
            {
                cmbLanguage.SelectedItem = languages[0];
                chkLanguageReset.IsChecked = false;
            }

            if (chkClearDefaultReport.IsChecked ?? false)
            {
                var report = ReportsHelper.GetDefaultsItem();
                if (report != null)
                {
                    var ccds = ReportsHelper.CreateInstance();
                    // Unlike the other resets, this deletes the stored defaults item through the
                    // reports service straight away, even if the dialog is later cancelled.
                    ccds.DeleteItem(report, true);
                }
                chkClearDefaultReport.IsChecked = false;
            }

            if (chkThemesReset.IsChecked ?? false)
            {
                // The configured application theme, defaulting to "Blue", found with the same
                // two-step lookup as in btCancel_Click.
                var themeName = App.TheApp.GetAppConfigValue<string>("Theme", "Blue");
                var theme = SilverlightBI.Helpers.ThemesHelper.Catalog.FirstOrDefault(x => string.Equals(x.DisplayName, themeName, StringComparison.CurrentCultureIgnoreCase));
                if (theme == null) theme = SilverlightBI.Helpers.ThemesHelper.Catalog.FirstOrDefault(x => x.ThemeName.StartsWith(themeName, StringComparison.CurrentCultureIgnoreCase));
                // Setting the selection raises lstThemes_SelectionChanged, which applies the theme
                // right away; a null theme applies nothing.
                lstThemes.SelectedItem = theme;               
                chkThemesReset.IsChecked = false;
            }
        }

        #endregion


        /// <summary>
        /// Set the global progress indicator
        /// </summary>
        /// <param name="bShow">show or hide</param>
        /// <param name="activityContent">text</param>
        private void SetProgress(bool bShow, string activityContent = null)
        {
            // Does nothing if the application has no progress control.
            var progressControl = App.TheApp.ProgressBarControl;
            if (progressControl == null) return;
            // Hiding, or showing without text, resets the text to the translated please-wait
            // message, so SetProgress(false) leaves the generic text in place for the next use.
            if (activityContent == null || !bShow) activityContent = TalteVo.Translate("rsPleaseWait", "Please, wait while the request is being processed...");
            progressControl.ActiveContent = activityContent;
            App.TheApp.ProgressBarControl.IsActive = bShow;
        }
        
        
    }
}
