/*
 * Runs the post-login startup of the home page, handles logout and the session keep-alive timer,
 * opens drill-through action links, and loads or saves report definitions through document panes.
 * On login completion a set of service callbacks is built, each closing over the same user object.
 * They are queued on a ServiceCallsManager whose make-up depends on App.TheApp.ReportsStorage and
 * AuthenticationMode. Each callback signals its own end by setting e.Completed. The manager's
 * Completed handler builds the panels and reveals the docking control, and a five-minute
 * DispatcherTimer then keeps the server session alive until logout stops it.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Browser;
using TeltaTia;
using SilverlightBI.Library;

namespace SilverlightBI {
	
	
	/// <summary>
	/// HomePage
	/// </summary>
	public partial class HomePage : System.Windows.Controls.UserControl, SilverlightBI.Library.IOpenSave {
		
		/// <summary>
		/// When args is null the user already held by LoginHelper is reused. Otherwise the user
		/// carried by args replaces it there, so later code reading App.TheApp.LoginHelper.User
		/// sees the same object that these callbacks fill in.
		/// </summary>
		private void LoginHelper_LoginCompleted(object sender, SilverlightBI.Login.LoginHelper.MembershipActionEventArgs args) {
            
            SilverlightBI.Library.MembershipServiceUser user = App.TheApp.LoginHelper.User;
            if (args != null)
            {
                user = args.User;
                App.TheApp.LoginHelper.User = user;
            }

            // A null or unapproved user gets no settings, panels or timer. The method ends here
            // without showing the progress window.
            if (user == null || !user.IsApproved)
                return;

            // The progress window is hidden only in the manager's Completed handlers, after
            // AddPanels runs.
            ProgressWindow.Show();

            // Downloads the user's app settings as XML and deserializes them into the int-keyed
            // dictionary of setting groups held in App.TheApp.AppConfigs. The enabled-keys filter
            // below later reads and replaces that dictionary.
            ServiceCallsManager.CallbackFunction sc_GetUserAppSettings = (s, e) =>
            {
                MembershipService.MembershipServiceSoapClient msSoapClient = App.CreateMembershipServiceSoapClient();
                msSoapClient.GetUserAppSettingsCompleted += 
                    (s1, e1) =>
                    {
                        // A service fault and a non-empty server message are both reported as a
                        // warning and leave AppConfigs unchanged. A null Result also leaves it
                        // unchanged.
                        if (e1.Error != null || !String.IsNullOrEmpty(e1.Message))
                        {
                            MessageWindow.ShowWarning((e1.Error != null) ? e1.Error : new Exception(e1.Message),
                                "Get User's App Settings");
                        }
                        else
                        {
                            try
                            {
                                if (e1.Result != null)
                                    App.TheApp.AppConfigs = SilverlightOlap.TalteVo.CreateObjectFromXml<Dictionary<int, Dictionary<string, string>>>(e1.Result.ToString());
                            }
                            catch (Exception ex)
                            {
                                MessageWindow.ShowError(ex, "Get User's App Settings");
                            }
                        }

                        // Set on every path, including after a warning or a deserialization error.
                        // That is how this call reports back to scManager, so a failed download
                        // does not hold up the calls queued after it.
                        e.Completed = true;
                    };
                msSoapClient.GetUserAppSettingsAsync(user.UserName);
            };

            
            // Asks for the user's customer, passing whether a default customer may be assigned.
            // That flag comes from the SetDefaultCustomerOnUserRegistration setting and falls back
            // to false, so it depends on the settings already loaded into AppConfigs.
            ServiceCallsManager.CallbackFunction sc_GetUserCustomer =
                delegate(object s, ServiceCallsManager.ServiceCallsManagerEventArgs e)
                {
                    bool bSetDefaultCustomer = App.TheApp.GetAppConfigValue<bool>("SetDefaultCustomerOnUserRegistration", false);

                    SqlStorageDataService.SqlStorageDataServiceSoapClient sdsSoapClient = App.CreateSqlStorageDataServiceSoapClient();
                    sdsSoapClient.GetUserCustomerCompleted +=
                        delegate(object s1, SqlStorageDataService.GetUserCustomerCompletedEventArgs e1)
                        {
                            if (e1.Error != null || !String.IsNullOrEmpty(e1.Message))
                            {
                                MessageWindow.ShowWarning((e1.Error != null) ? e1.Error : new Exception(e1.Message),
                                    "Get User's Customer");
                            }
                            else
                            {
                                // The converted customer is stored on the shared user. The SQL
                                // Server Completed handler later checks it for null or a
                                // non-positive Id.
                                user.Customer = SilverlightBI.Login.LoginHelper.ConvertFromMembershipCustomer(e1.Result);
                                // Logo loading is queued on the UI dispatcher. For a customer
                                // named North the paths become
                                // AppSettings/Customers/North/Logo.png and
                                // AppSettings/Customers/North/LogoUrl.txt.
                                Dispatcher.BeginInvoke(() =>
                                {
                                    string rootFolderPath = String.Format("AppSettings/Customers/{0}",
                                        user.Customer.Name);
                                    loadAppLogo(rootFolderPath + "/Logo.png", rootFolderPath + "/LogoUrl.txt");
                                });
                            }

                            e.Completed = true;
                        };
                    sdsSoapClient.GetUserCustomerAsync(user.UserName, bSetDefaultCustomer);
                };


            // Fetches the signed-in user's roles. GetUserRolesAsync takes no user name, so the
            // service decides whose roles these are.
            ServiceCallsManager.CallbackFunction sc_GetUserRoles = (s, e) =>
            {
                MembershipService.MembershipServiceSoapClient msSoapClient = App.CreateMembershipServiceSoapClient();
                msSoapClient.GetUserRolesCompleted +=
                    (s1, e1) =>
                    {
                        if (e1.Error != null || !String.IsNullOrEmpty(e1.Message))
                        {
                            MessageWindow.ShowWarning((e1.Error != null) ? e1.Error : new Exception(e1.Message),
                                "Get User's Roles");
                        }
                        else
                        {
                            // A null result keeps whatever Roles the user already had, rather than
                            // clearing them.
                            if (e1.Result != null)
                                user.Roles = new System.Collections.ObjectModel.ObservableCollection<string>(e1.Result);
                        }

                        e.Completed = true;
                    };
                msSoapClient.GetUserRolesAsync();
            };

            
            // Narrows AppConfigs to the setting groups the user is granted. It is queued with the
            // roles call's id, and its first step reads user.IsAdmin.
            ServiceCallsManager.CallbackFunction sc_GetUserAppSettingsKeys = (s, e) =>
            {
                // Administrators keep the full AppConfigs and skip the service call entirely.
                if (user.IsAdmin)
                {
                    e.Completed = true;
                    return;
                }

                SqlStorageDataService.SqlStorageDataServiceSoapClient sdsSoapClient = App.CreateSqlStorageDataServiceSoapClient();
                sdsSoapClient.GetEnabledConfigArrayKeysCompleted +=
                    (s2, e2) =>
                    {
                        try
                        {
                            if (e2.Error != null || !String.IsNullOrEmpty(e2.Message))
                            {
                                MessageWindow.ShowWarning((e2.Error != null) ? e2.Error : new Exception(e2.Message),
                                    "Get User's Enabled Config Array Keys");
                            }
                            else
                            {
                                // A null list, or the single marker entry All Keys Are Enabled,
                                // returns early and leaves AppConfigs untouched. The finally block
                                // still marks the call completed.
                                List<string> enabledArrayKeys = e2.Result;
                                if (enabledArrayKeys == null)
                                    return;
                                if (enabledArrayKeys.Count == 1 && enabledArrayKeys[0] == "All Keys Are Enabled")
                                    return;

                                // Kept groups are renumbered from 1 in AppConfigs iteration order,
                                // whatever their original keys were. bIsFirst records only that
                                // key 1 existed and was not granted.
                                int index = 1;
                                bool bIsFirst = false;
                                Dictionary<int, Dictionary<string, string>> selectedItems = new Dictionary<int, Dictionary<string, string>>();
                                // Example: AppConfigs {1:{Name=Default,A=x}, 2:{Name=Sales},
                                // 3:{Name=HR}} with granted [Sales,HR] gives selected {1:Sales
                                // group, 2:HR group}, and bIsFirst becomes true because key 1 was
                                // skipped. A group without a Name entry is never kept.
                                foreach (KeyValuePair<int, Dictionary<string, string>> d in App.TheApp.AppConfigs)
                                {
                                    // Check if item is in user's granted array, and add it
                                    if (d.Value.ContainsKey("Name") && enabledArrayKeys.Contains(d.Value["Name"]))
                                    {
                                        selectedItems.Add(index, d.Value);
                                        index += 1;
                                    }
                                    else
                                    {
                                        // In case it's 'Default', then record it's existance
                                        if (d.Key == 1)
                                            bIsFirst = true;
                                    }
                                }
                                // In case the default is not included, then add it as default with the remaining keys
                                if (bIsFirst && selectedItems.Count > 0)
                                {
                                    // The ungranted default group supplies fallback values. In the
                                    // example, A=x is copied into the new group 1 while its
                                    // existing Name=Sales is kept, so new group 1 ends up as
                                    // {Name=Sales,A=x}.
                                    Dictionary<string, string> defaultDic = null;
                                    if (App.TheApp.AppConfigs.Keys.Contains(1))
                                        defaultDic = App.TheApp.AppConfigs[1];
                                    else
                                        defaultDic = App.TheApp.AppConfigs.ElementAt(0).Value;

                                    if (defaultDic != null)
                                    {
                                        // selectedDic is the very dictionary instance taken from
                                        // AppConfigs, not a copy. The merged keys are therefore
                                        // added to that shared object.
                                        Dictionary<string, string> selectedDic = selectedItems[1];
                                        foreach (KeyValuePair<string, string> kv in defaultDic)
                                        {
                                            if (!selectedDic.Keys.Contains(kv.Key))
                                                selectedDic.Add(kv.Key, kv.Value);
                                        }
                                    }
                                }

                                // Replaces the whole config set. If nothing was granted,
                                // selectedItems is empty and AppConfigs becomes empty too.
                                App.TheApp.AppConfigs = selectedItems;
                            }
                        }
                        finally
                        {
                            // Placed in finally so the early returns above and any exception
                            // thrown while filtering still report completion to scManager.
                            e.Completed = true;
                        }
                    };
                sdsSoapClient.GetEnabledConfigArrayKeysAsync(user.UserName);
            };
           

            
            // Report-server variant of role lookup. It asks the report server for system
            // permissions and turns the result into a one-entry role list.
            ServiceCallsManager.CallbackFunction sc_GetUserRole = (s, e) =>
                {
                    // Only meaningful with ReportServer storage and a configured SSRSEndpoint.
                    // Otherwise it completes immediately without a call.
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

                    // Outside the browser HTTP stack, the endpoint prefix is routed through the
                    // client HTTP stack. The cookie container set below applies there and lets
                    // this client share cookies with the report viewer.
                    if (!App.TheApp.UseBrowserHttpStack)
                        System.Net.WebRequest.RegisterPrefix(App.TheApp.SSRSEndpoint, System.Net.Browser.WebRequestCreator.ClientHttp);
                    // Send and receive timeouts are 60 minutes, open and close 10 minutes. The
                    // message size cap is Int32.MaxValue so large responses are accepted.
                    BasicHttpMessageInspectorBinding binding = new BasicHttpMessageInspectorBinding(App.TheApp.SecurityMode);
                    binding.ReceiveTimeout = new TimeSpan(0, 60, 0);
                    binding.SendTimeout = new TimeSpan(0, 60, 0);
                    binding.OpenTimeout = new TimeSpan(0, 10, 0);
                    binding.CloseTimeout = new TimeSpan(0, 10, 0);
                    binding.MaxReceivedMessageSize = Int32.MaxValue;
                    binding.TextEncoding = System.Text.Encoding.UTF8;
                    binding.EnableHttpCookieContainer = !App.TheApp.UseBrowserHttpStack;

                    EndpointAddress endpoint = new EndpointAddress(App.TheApp.SSRSEndpoint);

                    SilverlightSSRS.ReportViewer.CookieContainer = App.TheApp.SharedCookieContainer;
                    SilverlightSSRS.ReportService.ReportingService2005SoapClient rsClient = new SilverlightSSRS.ReportService.ReportingService2005SoapClient(binding, endpoint);

                    // Get System Permissions
                    if (!App.TheApp.UseBrowserHttpStack)
                        rsClient.CookieContainer = App.TheApp.SharedCookieContainer;
                    rsClient.GetSystemPermissionsCompleted += (s1, e1) =>
                    {
                        // Holding Update System Security Policies maps to the role BI Portal
                        // Administrators. Without it the list holds one empty string. On error
                        // Roles is left unchanged, but completion is still signalled.
                        if (e1.Error == null)
                            user.Roles = new System.Collections.ObjectModel.ObservableCollection<string>()
                                {
                                    (e1.Result.Contains("Update System Security Policies") ? "BI Portal Administrators" : "")
                                };
                        e.Completed = true;
                    };

                    rsClient.GetSystemPermissionsAsync();
                };

            // Lists the report tree starting from its root by passing null. Errors are shown, and
            // completion is signalled either way.
            ServiceCallsManager.CallbackFunction sc_LoadReports =
                delegate(object s, ServiceCallsManager.ServiceCallsManagerEventArgs e)
                {
                    SilverlightBI.Helpers.IReportsHelper reportHelper = SilverlightBI.Helpers.ReportsHelper.CreateInstance();
                    reportHelper.ListChildrenCompleted +=
                        (s1, e1) =>
                        {
                            if (e1.Error != null)
                            {
                                MessageWindow.ShowError(e1.Error, "Get User's Customer");
                            }

                            e.Completed = true;
                        };
                    reportHelper.ListChildren(null);
                };

            // Loads the per-user options document stored as a report item and applies its language
            // and theme. It is queued with the reports call's id and ends at once when
            // GetUserOptionsItem finds no such item.
            ServiceCallsManager.CallbackFunction sc_LoadUserOptions = (s, e) =>
                {
                    ReportTreeItem userOptionsItem = SilverlightBI.Helpers.ReportsHelper.GetUserOptionsItem();
                    if (userOptionsItem == null)
                    {
                        e.Completed = true;
                        return;
                    }

                    SilverlightBI.Helpers.IReportsHelper reportHelper = SilverlightBI.Helpers.ReportsHelper.CreateInstance();
                    reportHelper.GetReportDefinitionCompleted +=
                        delegate(object s1, SilverlightBI.Helpers.CompletedEventArgs e1)
                        {
                            // A missing definition keeps the current UserOptions and skips the
                            // culture and theme steps.
                            if (e1.Error != null || e1.Result == null)
                            {
                                e.Completed = true;
                                return;
                            }

                            try
                            {
                                // The definition bytes are read as UTF-8 XML and deserialized into
                                // a string-to-string options dictionary.
                                byte[] rdf = (e1.Result as byte[]);
                                string sXmlDefinition = System.Text.Encoding.UTF8.GetString(rdf, 0, rdf.Length);
                                App.TheApp.UserOptions.Options = SilverlightOlap.TalteVo.CreateObjectFromXml<System.Collections.Generic.Dictionary<string, string>>(sXmlDefinition);
                            }
                            catch
                            {
                                // Any decoding or parsing failure resets the options to an empty
                                // dictionary instead of failing the login sequence.
                                App.TheApp.UserOptions.Options = new Dictionary<string, string>();
                            }

                            // Culture and theme are applied on the UI dispatcher. Completion is
                            // signalled only inside this action, so scManager finishes only after
                            // they are applied.
                            Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    UserOptions options = App.TheApp.UserOptions;
                                    if (!string.IsNullOrWhiteSpace(options.Language))
                                    {
                                        try
                                        {
                                            // Both the formatting culture and the UI culture are
                                            // set. An invalid language name throws here, and the
                                            // empty catch lets startup go on with the previous
                                            // culture.
                                            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(options.Language);
                                            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(options.Language);

                                            // Initial items are re-localized only for a language
                                            // other than en, compared without regard to case.
                                            if (!options.Language.EqualsX("en", StringComparison.OrdinalIgnoreCase))
                                                LocalizeInitialItems();
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (!string.IsNullOrWhiteSpace(options.Theme))
                                        SilverlightBI.Helpers.ThemesHelper.SetApplicationTheme(options.Theme);

                                    e.Completed = true;
                                }));
                        };
                    reportHelper.GetReportDefinition(userOptionsItem, null);
                };


            // Calls are registered in order and Add returns an id. Passing an id array ties a
            // later call to earlier ones: the keys filter to roles, and user options to reports.
            ServiceCallsManager scManager = new ServiceCallsManager();

            // SQL Server
            if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer)
            {
                // App settings go first as the only Synch call, since the customer flag and the
                // keys filter both read AppConfigs.
                scManager.Add(sc_GetUserAppSettings, ServiceCallsManager.CallType.Synch, true);
                scManager.Add(sc_GetUserCustomer, ServiceCallsManager.CallType.Asynch);

                int idUserRoles = scManager.Add(sc_GetUserRoles, ServiceCallsManager.CallType.Asynch);
                scManager.Add(sc_GetUserAppSettingsKeys, ServiceCallsManager.CallType.Asynch, true, new[] { idUserRoles });

                int idLoadReports = scManager.Add(sc_LoadReports, ServiceCallsManager.CallType.Asynch);
                scManager.Add(sc_LoadUserOptions, ServiceCallsManager.CallType.Asynch, false, new[] { idLoadReports });

                // Runs once the queued calls have reported completion and moves the panel work
                // onto the UI dispatcher.
                scManager.Completed += (s, e) => Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Special case for a user having the 'administrator' role
                    // NOTE: At that point, the user's role should be already configured
                    if (App.TheApp.LoginHelper.User.IsAdmin)
                    {
                        // Activate all toolbar buttons
                        App.TheApp.SetAppConfigValue("ToolbarVisibilityMask", "1", true);
                        // For an administrator both toolbar visibility masks are forced to 1, with
                        // the third argument set to true.
                        App.TheApp.SetAppConfigValue("ReportsExplorerToolbarVisibilityMask", "1", true);
                    }

                    // A non-admin user without a customer, or whose customer Id is 0 or less, gets
                    // an information message. No panels are added and the progress window stays
                    // up.
                    if (!user.IsAdmin && (App.TheApp.LoginHelper.User.Customer == null || App.TheApp.LoginHelper.User.Customer.Id <= 0))
                    {
                        MessageWindow.ShowInformation(
                            String.Format("There is no assigned customer to the account '{0}'.\nPlease contact your administrator.", user.UserName), null);
                        return;
                    }

                    AddPanels();

                    ProgressWindow.Hide();
                    if (DockingControl != null)
                        DockingControl.Visibility = System.Windows.Visibility.Visible;

                }));
                scManager.Start();
            }
            // SQL Server Reporting Services
            else if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
            {
                // Under Forms authentication the SQL settings, customer, roles and key filter are
                // added ahead of the report-server calls. Under other modes only the report-server
                // calls are queued.
                if (App.TheApp.AuthenticationMode == App.AuthenticationModeEnum.Forms)
                {
                    scManager.Add(sc_GetUserAppSettings, ServiceCallsManager.CallType.Synch, true);
                    scManager.Add(sc_GetUserCustomer, ServiceCallsManager.CallType.Asynch);
                }

                if (App.TheApp.AuthenticationMode == App.AuthenticationModeEnum.Forms)
                {
                    int idUserRoles = scManager.Add(sc_GetUserRoles, ServiceCallsManager.CallType.Asynch);
                    scManager.Add(sc_GetUserAppSettingsKeys, ServiceCallsManager.CallType.Asynch, false, new[] { idUserRoles });
                }
                // Queued for every authentication mode. When it succeeds it overwrites Roles with
                // the permission-derived list, whatever the roles call stored.
                scManager.Add(sc_GetUserRole, ServiceCallsManager.CallType.Asynch);

                int idLoadReports = scManager.Add(sc_LoadReports, ServiceCallsManager.CallType.Asynch);
                scManager.Add(sc_LoadUserOptions, ServiceCallsManager.CallType.Asynch, false, new[] { idLoadReports });

                // Before the UI is built, a non-admin user has the tree item with ID -1 removed,
                // searching the tree when a root exists.
                scManager.Completed += (s, e) => 
                    {
                        // Remove the item with ID -1 when the user is not an administrator
                        if (!user.IsAdmin)
                        {
                            ReportTreeItem rti = null;
                            if (App.TheApp.ReportTreeRootItem != null)
                                rti = App.TheApp.ReportTreeRootItem.FindChild(x => x.ID == -1, true);
                            if (rti != null)
                                rti.Remove();
                        }

                        // The docking control is shown unconditionally here, while the SQL Server
                        // branch checks it for null first.
                        Dispatcher.BeginInvoke(new Action(() =>
                            {
                                AddPanels();

                                ProgressWindow.Hide();
                                DockingControl.Visibility = System.Windows.Visibility.Visible;
                            }));
                    };
                scManager.Start();


                // System properties are fetched alongside the queued calls and are not part of the
                // scManager sequence. Only errors are surfaced.
                SilverlightBI.Helpers.ReportsHelperSSRS reportHelper = new SilverlightBI.Helpers.ReportsHelperSSRS();
                reportHelper.GetSystemPropertiesCompleted +=
                    (s1, e1) =>
                    {
                        if (e1.Error != null)
                        {
                            MessageWindow.ShowError(e1.Error, "Get System Properties");
                        }
                    };
                reportHelper.GetSystemProperties();
            }

            // Initialize timer
            if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer ||
                App.TheApp.AuthenticationMode == App.AuthenticationModeEnum.Forms)
            {
                // A repeated login unhooks and stops the previous timer before creating a new one,
                // so ticks are never doubled.
                if (timerMaintainSession != null)
                {
                    timerMaintainSession.Stop();
                    timerMaintainSession.Tick -= new System.EventHandler(timerMaintainSession_Tick);
                }
                // The keep-alive runs every five minutes, and only for SQL Server storage or Forms
                // authentication.
                timerMaintainSession = new System.Windows.Threading.DispatcherTimer();
                timerMaintainSession.Interval = new TimeSpan(0, 5, 0);
                timerMaintainSession.Tick += new System.EventHandler(timerMaintainSession_Tick);
                timerMaintainSession.Start();
            }
        }
		
		/// <summary>
		/// Stops the keep-alive, turns off the progress bar, empties the report tree source and
		/// downloads the app configs again, so a following login starts from fresh settings.
		/// </summary>
		private void LoginHelper_LogoutCompleted(object sender, System.EventArgs e) {
            if (timerMaintainSession != null)
                timerMaintainSession.Stop();

            if (App.TheApp.ProgressBarControl != null)
                App.TheApp.ProgressBarControl.IsActive = false;

            if (App.TheApp.ReportTreeItemsSource != null)
                App.TheApp.ReportTreeItemsSource.Clear();

            // Refresh system configurations
            App.TheApp.DownloadAppConfigs();
        }
		
		/// <summary>
		/// Keep-alive tick. It makes a small authenticated request so the server session does not
		/// lapse, and any exception it throws is swallowed.
		/// </summary>
		private void timerMaintainSession_Tick(object sender, System.EventArgs e) {

            try
            {
                // Report-server mode calls ListSecureMethods on the execution endpoint. Other
                // modes call GetUserAsync on the membership service and ignore its result.
                if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
                {
                    // Call a service function in order to maintain the read / write calls
                    // SSRS 2005
                    string sEndpointAddress = App.TheApp.SSRSExEndpoint;
                    BasicHttpMessageInspectorBinding binding = new BasicHttpMessageInspectorBinding();
                    binding.ReceiveTimeout = new TimeSpan(0, 60, 0);
                    binding.SendTimeout = new TimeSpan(0, 60, 0);
                    binding.OpenTimeout = new TimeSpan(0, 10, 0);
                    binding.CloseTimeout = new TimeSpan(0, 10, 0);
                    binding.MaxReceivedMessageSize = Int32.MaxValue;
                    binding.TextEncoding = System.Text.Encoding.UTF8;
                    binding.EnableHttpCookieContainer = !App.TheApp.UseBrowserHttpStack;

                    if (App.TheApp.SSRSEndpoint.ToLower().Contains("https://"))
                        binding.Security.Mode = BasicHttpSecurityMode.Transport;

                    EndpointAddress endpointEx = new EndpointAddress(sEndpointAddress);
                    SilverlightSSRS.ReportExecutionService.ReportExecutionServiceSoapClient clientEx =
                        new SilverlightSSRS.ReportExecutionService.ReportExecutionServiceSoapClient(binding, endpointEx);

                    if (!App.TheApp.UseBrowserHttpStack)
                        clientEx.CookieContainer = App.TheApp.SharedCookieContainer;

                    // A failed call is taken as a lost session. If a stored user name and password
                    // exist, it logs on again with both values trimmed.
                    clientEx.ListSecureMethodsCompleted += (s0, e0) =>
                    {
                        if (e0.Error != null)
                        {
                            if (!string.IsNullOrWhiteSpace(App.TheApp.UserName) && !string.IsNullOrWhiteSpace(App.TheApp.Password))
                            {
                                clientEx.LogonUserAsync(App.TheApp.UserName.Trim(), App.TheApp.Password.Trim(), null);
                            }
                        }
                    };

                    clientEx.ListSecureMethodsAsync();
                }
                else
                {
                    MembershipService.MembershipServiceSoapClient msSoapClient = App.CreateMembershipServiceSoapClient();
                    msSoapClient.GetUserAsync();
                }
            }
            catch (Exception)
            {
            }
        }
		
		/// <summary>
		/// sender carries the action as a string array of at least five entries, and entry 3 holds
		/// the target URL. Report-server links open inside the app, and any other link is navigated
		/// to.
		/// </summary>
		private void olapControl_ActionWebInvoked(object sender, System.EventArgs e) {
            string[] args = sender as string[];
            if (sender == null || args.Length < 5)
                return;

            if (string.IsNullOrWhiteSpace(args[3]))
                return;

            // Special case: Handle drill-through actions invoked on SQL Server Reporting Services reports
            if (args[3].ToLower().Contains("reportserver"))
            {
                string[] items = args[3].Split('/');
                if (items.Length > 5)
                {
                    // The report's full path string follows the schema pattern:
                    // ex: http://localhost/ReportServer/Pages/ReportViewer.aspx?%2fAdventure+Works+2008+Sales+(SSRS)%2fSales+by+Territory+(Monthly)&Month=July&Year=2001
                    string[] arrayItems = new string[items.Length - (4 + (items[4].ToLower().Contains(".asmx") ? -1 : 0))];
                    // When items[4] contains .asmx the copy starts one part earlier, at index 3.
                    // In the example, parts 4 and 5 are joined, giving
                    // /Pages/ReportViewer.aspx?X&Month=July.
                    Array.Copy(items, (4 + (items[4].ToLower().Contains(".asmx") ? -1 : 0)), arrayItems, 0, arrayItems.Length);
                    string sReportFullPath = '/' + String.Join("/", arrayItems);

                    // Now retrieve the selected report plus the parameters passed in (in relative order)
                    string[] arrayItems2 = sReportFullPath.Split('&');
                    Dictionary<string, SilverlightSSRS.ReportService.ParameterValue> dicParamValues = new Dictionary<string, SilverlightSSRS.ReportService.ParameterValue>();
                    // Segment 0 is the path itself. Each later segment split on & is a name=value
                    // pair, so Month=July becomes Name and Label Month with Value July.
                    for (int i = 1; i < arrayItems2.Length; i++)    // start from item # 1, not from 0!
                    {
                        // Blank segments and segments containing a colon are skipped. Names and
                        // values are URL-decoded, a name without = gets a null value, and for a
                        // repeated name the first value is kept.
                        if (!String.IsNullOrWhiteSpace(arrayItems2[i]) && !arrayItems2[i].Contains(":"))
                        {
                            arrayItems = arrayItems2[i].Split('=');
                            if (!dicParamValues.ContainsKey(HttpUtility.UrlDecode(arrayItems[0])))
                                dicParamValues.Add(HttpUtility.UrlDecode(arrayItems[0]),
                                    new SilverlightSSRS.ReportService.ParameterValue()
                                    {
                                        Label = HttpUtility.UrlDecode(arrayItems[0]),
                                        Name = HttpUtility.UrlDecode(arrayItems[0]),
                                        Value = HttpUtility.UrlDecode((arrayItems.Length > 1) ? arrayItems[1] : null)
                                    });
                        }
                    }

                    // The report is looked up by exact Path match against this first segment. In
                    // the example that is /Pages/ReportViewer.aspx?X.
                    string fullPath = arrayItems2[0];

                    SilverlightSSRS.ReportService.ParameterValue[] rparams = dicParamValues.Values.ToArray();

                    // Now try to Load the selected report
                    SilverlightBI.Library.ReportTreeItem rtItem = SilverlightBI.Helpers.ReportsHelper.RootItem.FindChild(x => x.Path == fullPath, true);
                    if (rtItem != null)
                    {
                        // Pass the parameter values to be applied to the report
                        rtItem.UserState = rparams;

                        // The parameters travel on UserState for the opened viewer. When no tree
                        // item matches, nothing opens, and the method still returns without
                        // navigating.
                        CreateDocumentPane(rtItem, SilverlightBI.Library.ViewerOpenMode.View);
                    }
                    return;
                }
            }

            // In the browser the link opens in _parent when it has no http in it and in _blank
            // otherwise. Spaces are encoded as %20 in both modes.
            if (!Application.Current.IsRunningOutOfBrowser)
            {
                // Open page in the same window if required
                HtmlPage.Window.Navigate(new Uri(args[3].Replace(" ", "%20"), UriKind.RelativeOrAbsolute), (args[3].ToLower().IndexOf("http") == -1) ? "_parent" : "_blank");
            }
            else    // Application is running out of browser
            {
                // Out of browser the page cannot be navigated, so a NavigationButton performs the
                // navigation instead.
                new SilverlightBI.Library.NavigationButton(args[3].Replace(" ", "%20")).Navigate();
            }

        }
		
		/// <summary>
		/// Set the Progress bar information
		/// </summary>
		/// <param name="bShow"></param>
		public void SetProgress(bool bShow) {
        }
		
		/// <summary>
		/// Loads the report from bytes than can be compressed.
		/// </summary>
		/// <param name="bytes">The byte array.</param>
		/// <param name="isCompressed">Indicates if the array is a compressed byte array.</param>
		/// <param name="reportName">Name of the report.</param>
		/// <param name="reportDescription">The report description.</param>
		/// <param name="state"></param>
		public void LoadReportFromBytes(byte[] bytes, bool isCompressed, string reportName, string reportDescription, object state) {
            // state must be the ReportTreeItem being opened. Any other value makes the call a
            // no-op.
            SilverlightBI.Library.ReportTreeItem rtItem = state as SilverlightBI.Library.ReportTreeItem;
            if (rtItem == null)
                return;

            // Check if the report belongs to an opened document panel
            Telerik.Windows.Controls.RadPane pane = FindPane(rtItem);

            // A report that is already open is brought to the front rather than opened in a second
            // pane.
            if (pane != null)
            {
                pane.IsSelected = true;
                return;
            }

            // The incoming bytes are handed to the new pane as the report's definition.
            CreateDocumentPane(rtItem, SilverlightBI.Library.ViewerOpenMode.View, bytes);
        }
		
		/// <summary>
		/// Saves the report to a byte array than can be compressed.
		/// </summary>
		/// <param name="isCompressed">Indicates if compression should be used</param>
		/// <param name="state"></param>
		/// <returns></returns>
		public byte[] SaveReportToBytes(bool isCompressed, object state = null) {
            // The viewer comes from state when one is supplied. Otherwise it comes from the active
            // pane, but only when that pane is a document pane.
            SilverlightBI.Library.IViewer viewer = state as SilverlightBI.Library.IViewer;

            // Because this method is also called by document level user options
            if (viewer == null)
            {
                Telerik.Windows.Controls.RadPane pane = DockingControl.ActivePane;
                if (!(pane is Telerik.Windows.Controls.RadDocumentPane))
                    return null;

                viewer = GetViewer(pane);
            }

            if (viewer == null)
                return null;

            // A failure while building the definition is shown to the user and null is returned,
            // the same result as when there is no viewer.
            byte[] data = null;
            try
            {
                data = viewer.GetReportDefinition(isCompressed);
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex, "Save");
            }

            return data;
        }
		
		/// <summary>
		/// Gets or sets a Boolean value that indicates if the report should be compressed before saving.
		/// </summary>
		/// <value></value>
		/// <returns>True if compression should be used.</returns>
		public bool CompressReportBeforeSaving {
			// Always reports false, and the setter keeps no value.
			get {
                return false;
            }
			set {
            }
		}
	}
}
#pragma warning restore 1591
