/*
 * Handles sign-in, sign-out and self-registration against one of two back ends chosen by
 * App.TheApp: a report server reached through a SOAP execution client, or SQL-based membership and
 * authentication services. The public entry points (IsLoggedIn, Login, LoginNTUser, Logout,
 * CreateUser) start asynchronous service calls. Their results go out through the Started/Completed
 * events and the User property, and User's change notification keeps LoginStatus in step. The Show
 * methods create the login/registration child window and keep it in _childWindow. That window's
 * Closing handler collects the typed credentials, stores or clears remember-me data in isolated
 * storage, and hands off to Login or CreateUser. Names that log in are kept in an observable list
 * mirrored to an isolated-storage text file, and static helpers copy user and customer data
 * between service proxy types and the client's own types.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using SilverlightBI.Library;
using SilverlightBI.MembershipService;
using TeltaTia;
using Telerik.Windows.Controls;
using SilverlightOlap;
using ReportExecutionService = SilverlightSSRS.ReportExecutionService;

namespace SilverlightBI.Login 
{
    /// <summary>
    /// Login state exposed for data binding, plus the shared _childWindow reference. Completion
    /// handlers that re-enable or close a window act on whatever _childWindow refers to when they
    /// run. That is the window most recently created by a Show method, by IsLoggedIn or by
    /// LoadReportDefintion.
    /// </summary>
    public class LoginHelper : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The setter compares by reference, so assigning the same instance again raises nothing.
        /// Any new instance raises PropertyChanged("User"), and LoginHelper_PropertyChanged turns
        /// that into a LoginStatus update.
        /// </summary>
        public MembershipServiceUser User
        {
            get { return _user; }
            set
            {
                if (!object.ReferenceEquals(_user, value))
                {
                    _user = value;
                    RaisePropertyChanged("User");
                }
            }
        }

        /// <summary>
        /// Caption for the login/logout button, switched between the two LocStrings values by
        /// LoginHelper_PropertyChanged; only this class can set it.
        /// </summary>
        public string LoginStatus
        {
            get { return _loginStatus; }
            private set
            {
                if (!object.ReferenceEquals(_loginStatus, value))
                {
                    _loginStatus = value;
                    RaisePropertyChanged("LoginStatus");
                }
            }
        }

        /// <summary>
        /// ObservableCollection does not override Equals, so this comparison is by reference. Each
        /// LoadRoles success builds a new collection and therefore raises PropertyChanged.
        /// </summary>
        public ObservableCollection<string> Roles
        {
            get { return _Roles; }
            set
            {
                if (!object.Equals(_Roles, value))
                {
                    _Roles = value;
                    RaisePropertyChanged("Roles");
                }
            }
        }

        /// <summary>
        /// Compared by reference like Roles; each successful LoadCustomers assigns a new collection
        /// and raises PropertyChanged.
        /// </summary>
        public ObservableCollection<MembershipServiceCustomer> Customers
        {
            get { return _Customers; }
            set
            {
                if (!object.Equals(_Customers, value))
                {
                    _Customers = value;
                    RaisePropertyChanged("Customers");
                }
            }
        }

        #endregion

        #region Private variables

        /// <summary>
        /// The current login, registration or re-logon prompt. It is replaced whenever one of those
        /// windows is created, and async completion handlers later use it to re-enable or close the
        /// window.
        /// </summary>
        private LoginRegistrationWindow _childWindow;
        /// <summary>
        /// Names that logged in successfully. The constructor fills it from isolated storage, and
        /// _savedLoginUserNames_CollectionChanged writes it back after every change. The same
        /// instance is handed to each new window as SavedLoginUserNames.
        /// </summary>
        private ObservableCollection<string> _savedLoginUserNames = new ObservableCollection<string>();
        /// <summary>
        /// File in the application's isolated user store that holds one saved user name per line.
        /// </summary>
        private string _savedLoginUserNamesFileName = "LoginUserNames.txt";
        /// <summary>
        /// Starts as a new, empty user object rather than null.
        /// </summary>
        private MembershipServiceUser _user = new MembershipServiceUser();
        /// <summary>
        /// Starts with the login caption, matching the state before any login check has run.
        /// </summary>
        private string _loginStatus = Resources.LocStrings.LoginButton;

        private ObservableCollection<string> _Roles;
        private ObservableCollection<MembershipServiceCustomer> _Customers;

        #endregion

        #region Constructor
        /// <summary>
        /// Saved names are loaded before the CollectionChanged subscription, so filling the list
        /// from the file does not at once write the file back. The instance also listens to its own
        /// PropertyChanged so that LoginStatus stays derived from User.
        /// </summary>
        public LoginHelper()
        {
            loadSavedLoginUserNames();

            PropertyChanged += new PropertyChangedEventHandler(LoginHelper_PropertyChanged);
            _savedLoginUserNames.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_savedLoginUserNames_CollectionChanged);
        }

        private void LoginHelper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only User changes matter here. LoginStatus changes also arrive in this handler and
            // are ignored, which keeps the handler from reacting to its own update.
            if (e.PropertyName == "User")
            {
                // IsApproved alone picks the caption. For example, the user built with IsApproved
                // = false after a failed report-definition load shows the login text.
                if (User.IsApproved)
                {
                    LoginStatus = Resources.LocStrings.LogoutButton;
                }
                else
                {
                    LoginStatus = Resources.LocStrings.LoginButton;
                }
            }
        }

        #endregion

        #region Event IsLoggedIn

        #region IsLoggedInStarted
        /// <summary>
        /// Raised synchronously as IsLoggedIn begins, before any service call is started.
        /// </summary>
        public event EventHandler IsLoggedInStarted;

        #endregion

        #region IsLoggedInCompleted
        /// <summary>
        /// Raised when IsLoggedIn, Login or LoadReportDefintion settle on a user. It is not raised
        /// on paths that end by showing only a warning or a login window.
        /// </summary>
        public event EventHandler IsLoggedInCompleted;
        #endregion

        /// <summary>
        /// Checks for an existing session and sets User if one is found. With report-server storage
        /// it probes with ListSecureMethods and, on failure, falls back to a stored-credential
        /// logon or a login window; the identity is then read by rendering a tiny report. With SQL
        /// storage it asks the membership service for the current user. fireEvent gates
        /// IsLoggedInCompleted only in the SQL branch.
        /// </summary>
        public void IsLoggedIn(bool fireEvent)
        {
            if (IsLoggedInStarted != null)
            {
                IsLoggedInStarted(this, new EventArgs());
            }

            // Report-server storage is tested first. When neither storage flag is set, the method
            // only raises IsLoggedInStarted.
            if (App.TheApp.IsReportServerStorage)
            {
                try
                {
                    // Minimal report whose single textbox holds the =User!UserID expression.
                    // Rendering it returns the identity the report server assigns to this session,
                    // and LoadReportDefintion turns that into User.
                    String reportDef =
                        "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                        "<Report xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition\" xmlns:rd=\"http://schemas.microsoft.com/SQLServer/reporting/reportdesigner\">" +
                        "<Width>6.5in</Width>" +
                        "<Body>" +
                        "<ReportItems>" +
                        "<Textbox Name=\"UserName\"><Value>=User!UserID</Value></Textbox>" +
                        "</ReportItems>" +
                        "<Height>2in</Height>" +
                        "</Body>" +
                        "<TopMargin>1in</TopMargin>" +
                        "</Report>";

                    // Send/receive limits of 60 minutes, open/close limits of 10 minutes and an
                    // Int32.MaxValue message size let slow or large report responses through. The
                    // binding's cookie container is enabled only when the browser HTTP stack is
                    // not used, because then the client stack must carry the session cookie
                    // itself.
                    var binding = new BasicHttpMessageInspectorBinding
                    {
                        ReceiveTimeout = new TimeSpan(0, 60, 0),
                        SendTimeout = new TimeSpan(0, 60, 0),
                        OpenTimeout = new TimeSpan(0, 10, 0),
                        CloseTimeout = new TimeSpan(0, 10, 0),
                        MaxReceivedMessageSize = System.Int32.MaxValue,
                        TextEncoding = System.Text.Encoding.UTF8,
                        EnableHttpCookieContainer = !App.TheApp.UseBrowserHttpStack,
                    };

                    if (App.TheApp.SSRSEndpoint.ToLower().Contains("https://"))
                    {
                        binding.Security.Mode = BasicHttpSecurityMode.Transport;
                    }

                    var endpoint = new EndpointAddress(App.TheApp.SSRSExEndpoint);

                    var clientEx = new ReportExecutionService.ReportExecutionServiceSoapClient(binding, endpoint);
                    // With the client HTTP stack, the shared container makes this client send and
                    // store the same cookies as everything else given
                    // App.TheApp.SharedCookieContainer, including MainControl after an approved
                    // login.
                    if (!App.TheApp.UseBrowserHttpStack)
                    {
                        clientEx.CookieContainer = App.TheApp.SharedCookieContainer;
                    }

                    // ListSecureMethods acts as an authentication probe. Success means the server
                    // already accepts this session; an error in Forms mode leads to a logon
                    // attempt.
                    clientEx.ListSecureMethodsCompleted += delegate(object s0, ReportExecutionService.ListSecureMethodsCompletedEventArgs e0)
                    {
                        if (e0.Error != null && App.TheApp.AuthenticationMode == App.AuthenticationModeEnum.Forms)
                        {
                            // Credentials left in App.TheApp by an earlier Login or by
                            // childWindow_Closing are tried silently first. If either is blank,
                            // the user is prompted instead.
                            if (!String.IsNullOrWhiteSpace(App.TheApp.UserName) && !String.IsNullOrWhiteSpace(App.TheApp.Password))
                            {
                                // d is declared before it is assigned so it can be handed to
                                // ExecuteAsyncRepeatedly as the handler subscribed to
                                // LogonUserCompleted.
                                EventHandler<AsyncCompletedEventArgs> d = null;
                                d = delegate(object s2, AsyncCompletedEventArgs e2)
                                {
                                    // A cancelled logon ends the attempt with no UI and no events.
                                    if (e2.Cancelled)
                                    {
                                        return;
                                    }
                                    // A failed silent logon discards the stored credentials so a
                                    // later check does not try them again. It then opens a login
                                    // window with remember-me hidden, and the user's next submit
                                    // runs through childWindow_Closing and Login.
                                    if (e2.Error != null)
                                    {
                                        App.TheApp.UserName = "";
                                        App.TheApp.Password = "";

                                        _childWindow = new LoginRegistrationWindow();
                                        _childWindow.LoginPanel.RememberMeStackPanel.Visibility = Visibility.Collapsed;
                                        _childWindow.Closing += new EventHandler<CancelEventArgs>(childWindow_Closing);
                                        _childWindow.Show();
                                        return;
                                    }

                                    // When IsFormsAuthenticationMode is set, a successful logon is
                                    // enough to build an approved User from the stored name.
                                    // Otherwise the identity is read from the server by loading
                                    // and rendering the report definition.
                                    if (App.TheApp.IsFormsAuthenticationMode)
                                    {
                                        // - Successfully logged into Analysis server (or without Cube Security) by calling LoginAsync() from AuthenticationService

                                        MembershipServiceUser membershipServiceUser = new MembershipServiceUser
                                        {
                                            IsApproved = true,
                                            UserName = App.TheApp.UserName,
                                        };

                                        User = membershipServiceUser;

                                        // The pattern puts into group domain whatever follows the
                                        // first dot of the host, up to the next slash. A host
                                        // written a.b.c gives b.c; a host with no dot gives no
                                        // domain group. If the two hosts differ in this part
                                        // (ignoring case), the services side gets its own
                                        // LoginAsync with the trimmed stored credentials and a
                                        // persistent flag of true.
                                        String domainPattern = "http[s]?://(.*?)(\\.(?<domain>(.*?)))?/";
                                        String ssrsExEndpointDomain = App.TheApp.SSRSExEndpoint.MatchValues(domainPattern).GetValue("domain");
                                        String servicesEndpointDomain = App.TheApp.ServicesEndpoint.MatchValues(domainPattern).GetValue("domain");
                                        if (!String.Equals(ssrsExEndpointDomain, servicesEndpointDomain, StringComparison.OrdinalIgnoreCase))
                                        {
                                            AuthenticationService.AuthenticationServiceSoapClient client = App.CreateAuthenticationServiceSoapClient();
                                            client.LoginAsync(App.TheApp.UserName.Trim(), App.TheApp.Password.Trim(), null, true);
                                        }

                                        // Raised without waiting for the extra LoginAsync, which
                                        // has no completion handler here.
                                        if (IsLoggedInCompleted != null)
                                        {
                                            IsLoggedInCompleted(this, new EventArgs());
                                        }
                                    }
                                    else
                                    {
                                        LoadReportDefintion(clientEx, binding, reportDef);
                                    }
                                };
                                // Starts LogonUser with the trimmed name and password and an empty
                                // third argument. ExecuteAsyncRepeatedly receives the start
                                // action, a way to subscribe d to LogonUserCompleted, the event
                                // name and a final argument of 2.
                                clientEx.ExecuteAsyncRepeatedly(
                                    () =>
                                    {
                                        clientEx.LogonUserAsync(App.TheApp.UserName.Trim(), App.TheApp.Password.Trim(), "");
                                    },
                                    handler => clientEx.LogonUserCompleted += handler,
                                    d,
                                    "LogonUserCompleted",
                                    2);
                            }
                            else
                            {
                                // With no stored credentials, the full login window is shown; what
                                // the user enters there returns through childWindow_Closing.
                                _childWindow = new LoginRegistrationWindow();
                                _childWindow.Closing += new EventHandler<CancelEventArgs>(childWindow_Closing);
                                _childWindow.Show();
                            }
                        }
                        else
                        {
                            // - Successfully logged into Report Server by calling ListSecureMethodsAsync()
                            if (e0.Error == null)
                            {
                                LoadReportDefintion(clientEx, binding, reportDef);
                            }
                            else
                            {
                                // Outside Forms mode a failed probe has no fallback. The progress
                                // indicator stops and the error is shown, while User stays
                                // unchanged and no completion event is raised.
                                if (App.TheApp.ProgressBarControl != null) 
                                {
                                    App.TheApp.ProgressBarControl.IsActive = false; 
                                }
                                MessageWindow.ShowWarning(e0.Error, Library.TalteVo.Translate("rsLogin", "Login"));
                            }
                        }
                    };
                    // The probe starts only after its completion handler is attached, so the
                    // result cannot arrive unobserved.
                    clientEx.ListSecureMethodsAsync();
                }
                catch (Exception exp)
                {
                    // Catches only exceptions thrown while building the binding and client or
                    // starting the call; failures that come back later arrive through the
                    // completion handlers.
                    MessageWindow.ShowWarning(exp, Library.TalteVo.Translate("rsLogin", "Login"));
                }
            }

            else if (App.TheApp.IsSQLServerStorage)
            {
                // SQL storage: GetUser is called with no arguments, and a null result is treated
                // as not logged in.
                var client = App.CreateMembershipServiceSoapClient();
                client.GetUserCompleted += new EventHandler<GetUserCompletedEventArgs>((s2, e2) =>
                {
                    if (App.TheApp.ProgressBarControl != null) 
                    {
                        App.TheApp.ProgressBarControl.IsActive = false; 
                    }
                    // Either an error or a non-empty Message counts as failure. The warning shows
                    // the exception if there is one, otherwise Message wrapped in a new Exception,
                    // and no completion event follows.
                    if (e2.Error != null || e2.Message.IsNotNullNorEmpty())
                    {
                        MessageWindow.ShowWarning(e2.Error ?? new Exception(e2.Message), Library.TalteVo.Translate("rsLogin", "Login"));
                        return;
                    }
                    var u = e2.Result;
                    if (u != null)
                    {
                        User = ConvertFromMembershipUser(u);
                    }
                    else
                    {
                        // With a null result, User keeps its previous value, but callers still get
                        // IsLoggedInCompleted when fireEvent is true.
                        if (fireEvent && IsLoggedInCompleted != null)
                        {
                            IsLoggedInCompleted(this, new EventArgs());
                        }
                        return;
                    }
                    if (fireEvent && IsLoggedInCompleted != null)
                    {
                        IsLoggedInCompleted(this, new EventArgs());
                    }
                });
                client.GetUserAsync();
            }
        }

        /// <summary>
        /// Loads the identity report into a server execution, renders it as tab-delimited CSV and
        /// sets User to an approved user named by the rendered text. On a load error in Forms mode
        /// it repeats the stored-credential logon used by IsLoggedIn. In other modes a load error
        /// sets an unapproved User and still raises IsLoggedInCompleted. A logon that succeeds
        /// while IsFormsAuthenticationMode is false calls back into this method with the same
        /// client and binding.
        /// </summary>
        private void LoadReportDefintion(ReportExecutionService.ReportExecutionServiceSoapClient clientEx, BasicHttpMessageInspectorBinding binding, String reportDef)
        {
            clientEx.LoadReportDefinitionCompleted += new EventHandler<ReportExecutionService.LoadReportDefinitionCompletedEventArgs>(delegate(object s1, ReportExecutionService.LoadReportDefinitionCompletedEventArgs e1)
            {
                try
                {
                    if (e1.Error != null)
                    {
                        // AuthenticationMode == Forms chooses the logon retry.
                        // IsFormsAuthenticationMode is a separate switch, tested only after the
                        // logon succeeds.
                        if (App.TheApp.AuthenticationMode == App.AuthenticationModeEnum.Forms)
                        {
                            if (!String.IsNullOrWhiteSpace(App.TheApp.UserName) && !String.IsNullOrWhiteSpace(App.TheApp.Password))
                            {
                                EventHandler<AsyncCompletedEventArgs> d = null;
                                d = delegate(object s2, AsyncCompletedEventArgs e2)
                                {
                                    if (e2.Cancelled)
                                    {
                                        return;
                                    }
                                    // Same handling as in IsLoggedIn: the stored credentials are
                                    // cleared and a login window without remember-me is shown.
                                    if (e2.Error != null)
                                    {
                                        App.TheApp.UserName = "";
                                        App.TheApp.Password = "";

                                        _childWindow = new LoginRegistrationWindow();
                                        _childWindow.LoginPanel.RememberMeStackPanel.Visibility = Visibility.Collapsed;
                                        _childWindow.Closing += new EventHandler<CancelEventArgs>(childWindow_Closing);
                                        _childWindow.Show();
                                        return;
                                    }

                                    if (App.TheApp.IsFormsAuthenticationMode)
                                    {
                                        // - Successfully logged into Analysis server (or without Cube Security) by calling LoginAsync() from AuthenticationService

                                        MembershipServiceUser membershipServiceUser = new MembershipServiceUser
                                        {
                                            IsApproved = true,
                                            UserName = App.TheApp.UserName,
                                        };

                                        User = membershipServiceUser;

                                        // Same domain comparison as in IsLoggedIn, deciding
                                        // whether the services side needs its own LoginAsync.
                                        String domainPattern = "http[s]?://(.*?)(\\.(?<domain>(.*?)))?/";
                                        String ssrsExEndpointDomain = App.TheApp.SSRSExEndpoint.MatchValues(domainPattern).GetValue("domain");
                                        String servicesEndpointDomain = App.TheApp.ServicesEndpoint.MatchValues(domainPattern).GetValue("domain");
                                        if (!String.Equals(ssrsExEndpointDomain, servicesEndpointDomain, StringComparison.OrdinalIgnoreCase))
                                        {
                                            AuthenticationService.AuthenticationServiceSoapClient client = App.CreateAuthenticationServiceSoapClient();
                                            client.LoginAsync(App.TheApp.UserName.Trim(), App.TheApp.Password.Trim(), null, true);
                                        }

                                        if (IsLoggedInCompleted != null)
                                        {
                                            IsLoggedInCompleted(this, new EventArgs());
                                        }
                                    }
                                    else
                                    {
                                        LoadReportDefintion(clientEx, binding, reportDef);
                                    }
                                };
                                clientEx.ExecuteAsyncRepeatedly(
                                    () =>
                                    {
                                        clientEx.LogonUserAsync(App.TheApp.UserName.Trim(), App.TheApp.Password.Trim(), "");
                                    },
                                    handler => clientEx.LogonUserCompleted += handler,
                                    d,
                                    "LogonUserCompleted",
                                    2);
                            }
                            else
                            {
                                _childWindow = new LoginRegistrationWindow();
                                _childWindow.Closing += new EventHandler<CancelEventArgs>(childWindow_Closing);
                                _childWindow.Show();
                            }
                        }
                        else
                        {
                            // Outside Forms mode a load error ends with an unapproved user, which
                            // switches LoginStatus to the login caption, and callers are still
                            // told the check finished.
                            MembershipServiceUser membershipServiceUser = new MembershipServiceUser
                            {
                                IsApproved = false,
                            };

                            User = membershipServiceUser;

                            if (IsLoggedInCompleted != null)
                            {
                                IsLoggedInCompleted(this, new EventArgs());
                            }
                        }
                    }
                    else
                    {
                        var executionInfo = e1.Result; //The result value 

                        // Only a BasicHttpMessageInspectorBinding carries extra SOAP headers. The
                        // cast points the local binding at the instance the client actually uses,
                        // and RenderCompleted later reads its ServerVersion.
                        if (clientEx.Endpoint.Binding is BasicHttpMessageInspectorBinding)
                        {
                            binding = (BasicHttpMessageInspectorBinding)clientEx.Endpoint.Binding;
                            binding.LastExecutionID = executionInfo.ExecutionID; //must persist the ExecutionID because we create a new channel

                            //from now on the following headers will get accompany the requests to server (until change....).
                            var includedSoapHeader = new BasicHttpMessageInspectorBinding.SoapHeader("ExecutionID", "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", binding.LastExecutionID);
                            // Clearing first leaves exactly one ExecutionHeader, holding the
                            // single ExecutionID child, so no header from an earlier execution is
                            // sent alongside the new one.
                            binding.SoapHeaders.Clear();
                            binding.SoapHeaders.Add(new BasicHttpMessageInspectorBinding.SoapHeader("ExecutionHeader", "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", "",
                                new List<BasicHttpMessageInspectorBinding.SoapHeader>() { includedSoapHeader }));
                        }

                        clientEx.RenderCompleted += new EventHandler<ReportExecutionService.RenderCompletedEventArgs>(delegate(object s2, ReportExecutionService.RenderCompletedEventArgs e2)
                        {
                            if (e2.Error != null)
                            {
                                MessageWindow.ShowWarning(e2.Error, Library.TalteVo.Translate("rsLogin", "Login"));
                                return;
                            }
                            // The rendered bytes are decoded as UTF-8 when ServerVersion contains
                            // .100. and as UTF-16 (Encoding.Unicode) otherwise, then split on CRLF
                            // with empty lines dropped. For a render of a header line UserName and
                            // a value line svc1, the array is [UserName, svc1].
                            var results = (binding.ServerVersion.Contains(".100.") ?
                                Encoding.UTF8.GetString(e2.Result, 0, e2.Result.Length) :
                                Encoding.Unicode.GetString(e2.Result, 0, e2.Result.Length)).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                            // With two or more lines the second is used (the value under the
                            // textbox header, svc1 in the example above); a single line is used as
                            // it is.
                            MembershipServiceUser membershipServiceUser = new MembershipServiceUser
                            {
                                IsApproved = true,
                                UserName = results.Length > 1 ? results[1] : results[0], //return not only the name, but also other info, e.g. Domain\Name, we need only name.
                            };

                            User = membershipServiceUser;

                            if (IsLoggedInCompleted != null)
                            {
                                IsLoggedInCompleted(this, new EventArgs());
                            }
                        });
                        // Renders as CSV with a tab as the field delimiter. The RenderCompleted
                        // handler is attached before the call, so the result is caught.
                        clientEx.RenderAsync("CSV", "<DeviceInfo><FieldDelimiter>\t</FieldDelimiter></DeviceInfo>");
                    }
                }
                catch (Exception exp)
                {
                    MessageWindow.ShowWarning(exp, "Load Report Definition");
                }
            });
            // The definition is sent as UTF-8 bytes, matching the encoding named in its XML
            // declaration.
            clientEx.LoadReportDefinitionAsync(Encoding.UTF8.GetBytes(reportDef));
        }

        #endregion

        #region Event Login

        #region LoginStarted
        /// <summary>
        /// Raised synchronously by Login once the user name is known to be non-blank, before any
        /// service call.
        /// </summary>
        public event EventHandler LoginStarted;

        #endregion

        #region LoginCompleted
        /// <summary>
        /// Carries the user from a login, NT login or registration to LoginCompleted and
        /// RegistrationCompleted handlers. User is null after a failed registration.
        /// </summary>
        public class MembershipActionEventArgs : EventArgs
        {
            public MembershipServiceUser User { get; set; }

            public MembershipActionEventArgs() { }
        }

        public delegate void MembershipActionEventHandler(object sender, MembershipActionEventArgs args);

        /// <summary>
        /// In this class it is raised by the SQL branch of Login and by LoginNTUser, and only for
        /// an approved user. The report-server branch of Login reports through IsLoggedInCompleted
        /// instead.
        /// </summary>
        public event MembershipActionEventHandler LoginCompleted;
        #endregion

        /// <summary>
        /// Signs in with typed credentials. They are copied to App.TheApp before the blank-name
        /// check, so even an abandoned attempt replaces the stored ones; a blank or whitespace name
        /// returns without events. Report-server storage logs on through the execution service. SQL
        /// storage logs in through the authentication service and then fetches the user record from
        /// the membership service.
        /// </summary>
        public void Login(string username, string password, bool rememberMe)
        {
            App.TheApp.UserName = username;
            App.TheApp.Password = password;

            if (String.IsNullOrWhiteSpace(username))
            {
                return;
            }
            
            if (LoginStarted != null)
            {
                LoginStarted(this, new EventArgs());
            }

            // Built once per call. Each {0} in the text becomes Environment.NewLine, so every
            // listed reason appears on its own line.
            string loginFailedMessage = string.Format(Library.TalteVo.Translate("rsErrorLoginFailed", "Login Failed. Possible reasons are:{0}- User Name and/or Password are incorrect;{0}- The User is not yet approved;{0}- The User is locked out;{0}- The User has no permission to access the application{0}Please contact your administrator for more information."), Environment.NewLine);
      
            if (App.TheApp.IsReportServerStorage)
            {
                // Same identity report as in IsLoggedIn, used when the logon leaves the identity
                // to be read from the server.
                String reportDef =
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                    "<Report xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition\" xmlns:rd=\"http://schemas.microsoft.com/SQLServer/reporting/reportdesigner\">" +
                    "<Width>6.5in</Width>" +
                    "<Body>" +
                    "<ReportItems>" +
                    "<Textbox Name=\"UserName\"><Value>=User!UserID</Value></Textbox>" +
                    "</ReportItems>" +
                    "<Height>2in</Height>" +
                    "</Body>" +
                    "<TopMargin>1in</TopMargin>" +
                    "</Report>";

                // Configured as in IsLoggedIn, including the shared cookie container when the
                // client HTTP stack is in use.
                var binding = new BasicHttpMessageInspectorBinding
                {
                    ReceiveTimeout = new TimeSpan(0, 60, 0),
                    SendTimeout = new TimeSpan(0, 60, 0),
                    OpenTimeout = new TimeSpan(0, 10, 0),
                    CloseTimeout = new TimeSpan(0, 10, 0),
                    MaxReceivedMessageSize = System.Int32.MaxValue,
                    TextEncoding = System.Text.Encoding.UTF8,
                    EnableHttpCookieContainer = !App.TheApp.UseBrowserHttpStack,
                };

                if (App.TheApp.SSRSEndpoint.ToLower().Contains("https://"))
                {
                    binding.Security.Mode = BasicHttpSecurityMode.Transport;
                }

                var endpoint = new EndpointAddress(App.TheApp.SSRSExEndpoint);

                var clientEx = new ReportExecutionService.ReportExecutionServiceSoapClient(binding, endpoint);
                if (!App.TheApp.UseBrowserHttpStack)
                {
                    clientEx.CookieContainer = App.TheApp.SharedCookieContainer;
                }

                EventHandler<AsyncCompletedEventArgs> d = null;
                d = delegate(object s2, AsyncCompletedEventArgs e2)
                {
                    if (e2.Cancelled)
                    {
                        return;
                    }
                    // A failed logon leaves the window open. The progress indicator stops, the
                    // window content is re-enabled through the window's Dispatcher so the change
                    // runs on its UI thread, and a generic message lists possible reasons.
                    if (e2.Error != null)
                    {
                        if (App.TheApp.ProgressBarControl != null) 
                        {
                            App.TheApp.ProgressBarControl.IsActive = false; 
                        }
                        _childWindow.Dispatcher.BeginInvoke(() =>
                            {
                                _childWindow.LayoutContentControl.IsEnabled = true;
                            });

                        MessageWindow.ShowWarning(loginFailedMessage, Library.TalteVo.Translate("rsLoginFailed", "Login Failed"));
                        return;
                    }

                    // The Closing handler must be removed first, because it always cancels closing
                    // and would keep the window open. A new delegate for the same method and
                    // instance compares equal, so -= removes the one attached earlier. With it
                    // gone, DialogResult = false closes the window.
                    _childWindow.Closing -= new EventHandler<CancelEventArgs>(childWindow_Closing);
                    _childWindow.DialogResult = false;

                    if (App.TheApp.IsFormsAuthenticationMode)
                    {
                        // - Successfully logged into Analysis server (or without Cube Security) by calling LoginAsync() from AuthenticationService

                        MembershipServiceUser membershipServiceUser = new MembershipServiceUser
                        {
                            IsApproved = true,
                            UserName = App.TheApp.UserName,
                        };

                        User = membershipServiceUser;

                        // The name is added only when no saved entry matches it ignoring case.
                        // Adding raises CollectionChanged, which rewrites the saved-names file.
                        if (!_savedLoginUserNames.FirstOrDefault(x => x.Equals(username, StringComparison.OrdinalIgnoreCase)).IsNotNullNorEmpty())
                        {
                            _savedLoginUserNames.Add(username);
                        }

                        String domainPattern = "http[s]?://(.*?)(\\.(?<domain>(.*?)))?/";
                        String ssrsExEndpointDomain = App.TheApp.SSRSExEndpoint.MatchValues(domainPattern).GetValue("domain");
                        String servicesEndpointDomain = App.TheApp.ServicesEndpoint.MatchValues(domainPattern).GetValue("domain");
                        if (!String.Equals(ssrsExEndpointDomain, servicesEndpointDomain, StringComparison.OrdinalIgnoreCase))
                        {
                            AuthenticationService.AuthenticationServiceSoapClient client = App.CreateAuthenticationServiceSoapClient();
                            // The services login here receives the user's own rememberMe choice,
                            // whereas the silent re-logon in IsLoggedIn always passes true.
                            client.LoginAsync(username.Trim(), password.Trim(), null, rememberMe);
                        }

                        // Raised without waiting for the services LoginAsync; LoginCompleted is
                        // not raised on this path.
                        if (IsLoggedInCompleted != null)
                        {
                            IsLoggedInCompleted(this, new EventArgs());
                        }
                    }
                    else
                    {
                        LoadReportDefintion(clientEx, binding, reportDef);
                    }
                };

                clientEx.ExecuteAsyncRepeatedly(
                    () =>
                    {
                        // rememberMe is passed in its string form, True or False, where IsLoggedIn
                        // passes an empty string.
                        clientEx.LogonUserAsync(username.Trim(), password.Trim(), rememberMe.ToString());
                    },
                    handler => clientEx.LogonUserCompleted += handler,
                    d,
                    "LogonUserCompleted",
                    2);
            }
            else if (App.TheApp.IsSQLServerStorage)
            {
                // SQL storage: the authentication login runs first, then GetUser reads whether the
                // account is approved or locked.
                var client = App.CreateAuthenticationServiceSoapClient();
                client.LoginCompleted += new EventHandler<AuthenticationService.LoginCompletedEventArgs>(delegate(object s1, AuthenticationService.LoginCompletedEventArgs e1)
                {
                    if (App.TheApp.ProgressBarControl != null)
                    {
                        App.TheApp.ProgressBarControl.IsActive = false;
                    }
                    // A login error or a non-empty Message re-enables the window and shows the
                    // failure, and GetUser is not called.
                    if (e1.Error != null || e1.Message.IsNotNullNorEmpty())
                    {
                        _childWindow.Dispatcher.BeginInvoke(() =>
                        {
                            _childWindow.LayoutContentControl.IsEnabled = true;
                        });

                        MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), Library.TalteVo.Translate("rsLoginFailed", "Login Failed"));
                        return;
                    }
                    // The name is saved as soon as the authentication call reports no error,
                    // before the user record is fetched.
                    if (!_savedLoginUserNames.FirstOrDefault(x => x.Equals(username, StringComparison.OrdinalIgnoreCase)).IsNotNullNorEmpty())
                    {
                        _savedLoginUserNames.Add(username);
                    }

                    var t = App.CreateMembershipServiceSoapClient();
                    t.GetUserCompleted += new EventHandler<GetUserCompletedEventArgs>((s2, e2) =>
                    {
                        if (App.TheApp.ProgressBarControl != null)
                        {
                            App.TheApp.ProgressBarControl.IsActive = false;
                        }
                        // Starts as an empty user and stays that way when the result is null.
                        MembershipServiceUser u = new MembershipServiceUser();
                        if (e2.Error != null || e2.Message.IsNotNullNorEmpty())
                        {
                            _childWindow.Dispatcher.BeginInvoke(() =>
                            {
                                _childWindow.LayoutContentControl.IsEnabled = true;
                            });

                            MessageWindow.ShowWarning(e2.Error ?? new Exception(e2.Message), Library.TalteVo.Translate("rsLoginFailed", "Login Failed"));
                            return;
                        }
                        var result = e2.Result;
                        // A null record after a successful login call is shown as wrong
                        // credentials, and the window is re-enabled for another try.
                        if (result == null)
                        {
                            if (App.TheApp.ProgressBarControl != null)
                            {
                                App.TheApp.ProgressBarControl.IsActive = false;
                            }
                            _childWindow.Dispatcher.BeginInvoke(() =>
                            {
                                _childWindow.LayoutContentControl.IsEnabled = true;
                            });

                            MessageWindow.ShowWarning("Login Failed. User Name and/or Password are incorrect.", Library.TalteVo.Translate("rsLoginFailed", "Login Failed"));
                        }
                        else
                        {
                            u = ConvertFromMembershipUser(result);
                        }
                        // When the attempt came from childWindow_Closing, this reaches
                        // LoginHelper_LoginCompleted, which closes the window.
                        if (LoginCompleted != null && e2.Result != null && e2.Result.IsApproved == true)
                        {
                            LoginCompleted(this, new MembershipActionEventArgs { User = u });
                        }
                    });
                    t.GetUserAsync();
                });
                // Started after the handler is attached. Name and password are passed untrimmed
                // here, unlike in the report-server branch.
                client.LoginAsync(username, password, null, rememberMe);
            }
        }

        /// <summary>
        /// One-shot handler subscribed by childWindow_Closing before each login. It detaches the
        /// window's Closing handler so the window can close, then either accepts the user or puts a
        /// validation error on the login panel. Finally it unsubscribes itself, so the next attempt
        /// subscribes afresh.
        /// </summary>
        private void LoginHelper_LoginCompleted(object sender, MembershipActionEventArgs e)
        {
            _childWindow.Closing -= new EventHandler<CancelEventArgs>(childWindow_Closing);

            MembershipServiceUser membershipServiceUser = e.User;
            if (membershipServiceUser.IsApproved)
            {
                // An approved user's cookie container is handed to MainControl before User is set;
                // the window is then closed through DialogResult.
                MainControl.CookieContainer = App.TheApp.SharedCookieContainer;
                User = membershipServiceUser;
                _childWindow.DialogResult = false;
            }
            else
            {
                // The default message is bad name or password, and a locked-out user gets the
                // lockout message instead. The error is tied to both UserName and Password and
                // replaces earlier summary entries.
                String ErrorMessage = Resources.LocStrings.ErrorBadUserNameOrPassword;
                if (membershipServiceUser.IsLockedOut)
                {
                    ErrorMessage = Resources.LocStrings.ErrorUserIsLockedOut;
                }
                var validationSummaryItem = CreateValidationSummaryItem(new ValidationResult(ErrorMessage, new List<String> { "UserName", "Password" }), _childWindow.LoginPanel);
                _childWindow.LoginPanel.ValidationSummary.Errors.Clear();
                _childWindow.LoginPanel.ValidationSummary.Errors.Add(validationSummaryItem);
            }
            LoginCompleted -= new MembershipActionEventHandler(LoginHelper_LoginCompleted);
            if (App.TheApp.ProgressBarControl != null)
            {
                App.TheApp.ProgressBarControl.IsActive = false;
            }
        }

        #endregion

        #region Login NTUser
        /// <summary>
        /// Calls the membership service's LoginNTUser with no credentials sent from here. An
        /// approved result goes out through LoginCompleted; errors are shown but raise nothing.
        /// </summary>
        public void LoginNTUser()
        {
            var client = App.CreateMembershipServiceSoapClient();
            client.LoginNTUserCompleted += new EventHandler<LoginNTUserCompletedEventArgs>((s1, e1) =>
            {
                if (App.TheApp.ProgressBarControl != null)
                {
                    App.TheApp.ProgressBarControl.IsActive = false;
                }
                MembershipServiceUser membershipServiceUser = new MembershipServiceUser();
                if (e1.Error != null || e1.Message.IsNotNullNorEmpty())
                {
                    MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), "LoginNTUser");
                }
                else
                {
                    // loged in already
                    var result = e1.Result;
                    // The converter returns an empty user for a null result, so
                    // membershipServiceUser is never null here.
                    membershipServiceUser = ConvertFromMembershipUser(result);
                }
                if (LoginCompleted != null && e1.Result != null && e1.Result.IsApproved == true)
                {
                    LoginCompleted(this, new MembershipActionEventArgs { User = membershipServiceUser });
                }
            });
            client.LoginNTUserAsync();
        }

        #endregion

        #region ShowLoginRegistrationWindow
        /// <summary>
        /// Opens the combined login/registration window with the saved names offered and
        /// childWindow_Closing attached. Outside Forms authentication the register and
        /// forgot-password areas are hidden.
        /// </summary>
        public void ShowLoginRegistrationWindow()
        {
            _childWindow = new LoginRegistrationWindow();
            _childWindow.SavedLoginUserNames = _savedLoginUserNames;
            _childWindow.Closing += new EventHandler<CancelEventArgs>(childWindow_Closing);
            if (!App.TheApp.IsFormsAuthenticationMode)
            {
                _childWindow.LoginPanel.SetRegisterStackPanelVisibility(Visibility.Collapsed);
                _childWindow.LoginPanel.SetForgotPasswordStackPanelVisibility(Visibility.Collapsed);
            }
            _childWindow.Show();
        }

        #endregion

        #region ShowLoginWindow
        /// <summary>
        /// Login window whose register link is shown only when canSwitchToRegistrationWindow is
        /// true. userName, empty by default, is passed on to Show.
        /// </summary>
        public void ShowLoginWindow(bool canSwitchToRegistrationWindow, String userName = "")
        {
            _childWindow = new LoginRegistrationWindow();
            _childWindow.SavedLoginUserNames = _savedLoginUserNames;
            _childWindow.LoginPanel.SetRegisterStackPanelVisibility(canSwitchToRegistrationWindow ? Visibility.Visible : Visibility.Collapsed);
            _childWindow.Closing += new EventHandler<CancelEventArgs>(childWindow_Closing);
            _childWindow.Show(userName);
        }

        #endregion

        #region ShowRegistrationWindow
        /// <summary>
        /// Opens the same window at its registration panel; the link back to login is shown only
        /// when canSwitchToLoginWindow is true. Saved names are not assigned here.
        /// </summary>
        public void ShowRegistrationWindow(bool canSwitchToLoginWindow)
        {
            _childWindow = new LoginRegistrationWindow();
            _childWindow.InitialState = LoginRegistrationWindowState.AtRegistration;
            _childWindow.RegistrationPanel.LoginStackPanel.Visibility = canSwitchToLoginWindow ? Visibility.Visible : Visibility.Collapsed;
            _childWindow.Closing += new EventHandler<CancelEventArgs>(childWindow_Closing);
            _childWindow.Show();
        }

        #endregion

        #region ShowChangePasswordWindow
        /// <summary>
        /// Opens a separate change-password window with the saved names. It is neither kept in
        /// _childWindow nor given the Closing handler, so none of the login flow reacts when it
        /// closes.
        /// </summary>
        public void ShowChangePasswordWindow(bool canSwitchToLoginWindow)
        {
            var childWindow = new ChangePasswordWindow();
            childWindow.SavedLoginUserNames = _savedLoginUserNames;
            childWindow.Show();
        }

        #endregion

        #region childWindow_Closing
        /// <summary>
        /// Handles every close attempt on a login/registration window, and it always cancels the
        /// close so the window stays open while a request runs. The window goes away only after a
        /// completion handler detaches this handler and sets DialogResult. Only DialogResult true
        /// is acted on: at login, credentials are validated, stored and passed to Login or
        /// LoginFunction; at registration, they go to CreateUser or RegistrationFunction.
        /// </summary>
        private void childWindow_Closing(object sender, CancelEventArgs e)
        {
            LoginRegistrationWindow childWindow = (LoginRegistrationWindow)sender;
            LoginRegistrationWindowState childWindowState = childWindow.State;

            e.Cancel = true;

            // Now know if user click ok or cancel
            if (childWindow.DialogResult.HasValue)
            {
                if (childWindow.DialogResult.Value)
                {
                    if (childWindowState == LoginRegistrationWindowState.AtLogin)
                    {
                        childWindow.LoginPanel.ValidationSummary.Errors.Clear();
                        // After old errors are cleared, UpdateAllSource pushes the panel's values,
                        // and any displayed error keeps the window at the login panel.
                        childWindow.LoginPanel.UpdateAllSource();
                        if (childWindow.LoginPanel.ValidationSummary.HasDisplayedErrors)
                        {
                            // Cancel closing and stay at login
                            return;
                        }

                        LoginInfo loginInfo = childWindow.LoginInfo;

                        // Settings keys are prefixed with the string hash of the application's
                        // source URI. tId:n holds the remembered user name, and in this class
                        // tId:p is only ever removed.
                        String tId = Application.Current.Host.Source.AbsoluteUri.GetHashCode().ToString();

                        App.TheApp.UserName = loginInfo.UserName;
                        App.TheApp.Password = loginInfo.Password;

                        // With remember-me in Forms authentication the name is stored and no
                        // password is kept. Without remember-me both keys are cleared. Remember-me
                        // outside Forms authentication touches neither key. Storage failures are
                        // swallowed, so the login proceeds either way.
                        if (App.TheApp.IsFormsAuthenticationMode && loginInfo.RememberMe && IsolatedStorageFile.IsEnabled)
                        {
                            try
                            {
                                if (!IsolatedStorageSettings.ApplicationSettings.Contains(tId + ":n"))
                                {
                                    IsolatedStorageSettings.ApplicationSettings.Add(tId + ":n", loginInfo.UserName);
                                }
                                else
                                {
                                    IsolatedStorageSettings.ApplicationSettings[tId + ":n"] = loginInfo.UserName;
                                }
                                // No password is kept: the persistent log-in cookie remembers the user.
                                if (IsolatedStorageSettings.ApplicationSettings.Contains(tId + ":p"))
                                {
                                    IsolatedStorageSettings.ApplicationSettings.Remove(tId + ":p");
                                }
                                IsolatedStorageSettings.ApplicationSettings.Save();
                            }
                            catch
                            {
                            }
                        }
                        else if (!loginInfo.RememberMe && IsolatedStorageFile.IsEnabled)
                        {
                            try
                            {
                                if (IsolatedStorageSettings.ApplicationSettings.Contains(tId + ":n"))
                                {
                                    IsolatedStorageSettings.ApplicationSettings.Remove(tId + ":n");
                                }
                                if (IsolatedStorageSettings.ApplicationSettings.Contains(tId + ":p"))
                                {
                                    IsolatedStorageSettings.ApplicationSettings.Remove(tId + ":p");
                                }
                                IsolatedStorageSettings.ApplicationSettings.Save();
                            }
                            catch
                            {
                            }
                        }
                        // Removing and then adding leaves exactly one subscription, even when an
                        // earlier attempt left one in place.
                        LoginCompleted -= new MembershipActionEventHandler(LoginHelper_LoginCompleted);
                        LoginCompleted += new MembershipActionEventHandler(LoginHelper_LoginCompleted);
                        
                        // A window may supply its own LoginFunction; otherwise the built-in Login
                        // runs.
                        if (childWindow.LoginFunction == null)
                        {
                            Login(loginInfo.UserName, loginInfo.Password, loginInfo.RememberMe);
                        }
                        else
                        {
                            childWindow.LoginFunction(loginInfo.UserName, loginInfo.Password, loginInfo.RememberMe);
                        }
                    }
                    else if (childWindowState == LoginRegistrationWindowState.AtRegistration)
                    {
                        // Same validation gate as at login: any displayed error keeps the window
                        // at the registration panel.
                        childWindow.RegistrationPanel.ValidationSummary.Errors.Clear();
                        childWindow.RegistrationPanel.UpdateAllSource();
                        if (childWindow.RegistrationPanel.ValidationSummary.HasDisplayedErrors)
                        {
                            // Cancel closing and stay at registration
                            return;
                        }

                        RegistrationInfo registrationInfo = childWindow.RegistrationInfo;

                        App.TheApp.UserName = registrationInfo.UserName;
                        App.TheApp.Password = registrationInfo.Password;

                        // Only the built-in CreateUser path gets the one-shot registration
                        // handler. A custom RegistrationFunction reports however it chooses.
                        if (childWindow.RegistrationFunction == null)
                        {
                            RegistrationCompleted -= new MembershipActionEventHandler(LoginHelper_RegistrationCompleted);
                            RegistrationCompleted += new MembershipActionEventHandler(LoginHelper_RegistrationCompleted);

                            CreateUser(registrationInfo.UserName, registrationInfo.Password, registrationInfo.Email);
                        }
                        else
                        {
                            childWindow.RegistrationFunction(registrationInfo.UserName, registrationInfo.Password, registrationInfo.Email);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds a property-error item for the validation summary and links it to each control in
        /// the given panel whose binding targets a property named in MemberNames. For the login
        /// error this links the UserName and Password inputs; controls bound to other properties
        /// are left out.
        /// </summary>
        private ValidationSummaryItem CreateValidationSummaryItem(ValidationResult validationResult, FrameworkElement control)
        {
            ValidationSummaryItem summaryItem = new ValidationSummaryItem(validationResult.ErrorMessage, null, ValidationSummaryItemType.PropertyError, null, this);

            List<BindingInfo> bindings = control.GetBindings();
            foreach (BindingInfo bindingInfo in bindings)
            {
                PropertyInfo pi = bindingInfo.BindingExpression.GetPropertyInfo();
                if (validationResult.MemberNames.Contains(pi.Name))
                {
                    summaryItem.Sources.Add(new ValidationSummaryItemSource(pi.Name, bindingInfo.Element as Control));
                }
            }

            return summaryItem;
        }

        #region Event Logout

        #region LogoutStarted
        /// <summary>
        /// Raised after the stored remember-me keys are cleared and before the sign-out call
        /// starts.
        /// </summary>
        public event EventHandler LogoutStarted;

        #endregion

        #region LogoutCompleted
        /// <summary>
        /// Raised after User is replaced by a new empty user. Neither Logoff nor LogoutCompleted
        /// results are checked for errors before this.
        /// </summary>
        public event EventHandler LogoutCompleted;
        #endregion

        /// <summary>
        /// Signs out. In Forms authentication it first erases the remembered name and any tId:p
        /// entry from isolated storage. It then logs off the report server, plus the authentication
        /// service when its host's domain differs, or only the authentication service for other
        /// storage.
        /// </summary>
        public void Logout()
        {
            if (App.TheApp.IsFormsAuthenticationMode)
            {
                if (IsolatedStorageFile.IsEnabled)
                {
                    try
                    {
                        var tId = Application.Current.Host.Source.AbsoluteUri.GetHashCode().ToString();
                        if (IsolatedStorageSettings.ApplicationSettings.Contains(tId + ":n"))
                        {
                            IsolatedStorageSettings.ApplicationSettings.Remove(tId + ":n");
                        }
                        if (IsolatedStorageSettings.ApplicationSettings.Contains(tId + ":p"))
                        {
                            IsolatedStorageSettings.ApplicationSettings.Remove(tId + ":p");
                        }
                        IsolatedStorageSettings.ApplicationSettings.Save();
                    }
                    catch
                    {
                    }
                }
            }

            if (LogoutStarted != null)
            {
                LogoutStarted(this, new EventArgs());
            }

            // Report-server logoff uses the same binding and cookie set-up as logon, so it carries
            // the session cookie that logon stored.
            if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
            {
                var binding = new BasicHttpMessageInspectorBinding
                {
                    ReceiveTimeout = new TimeSpan(0, 60, 0),
                    SendTimeout = new TimeSpan(0, 60, 0),
                    OpenTimeout = new TimeSpan(0, 10, 0),
                    CloseTimeout = new TimeSpan(0, 10, 0),
                    MaxReceivedMessageSize = System.Int32.MaxValue,
                    TextEncoding = System.Text.Encoding.UTF8,
                    EnableHttpCookieContainer = !App.TheApp.UseBrowserHttpStack,
                };

                if (App.TheApp.SSRSEndpoint.ToLower().Contains("https://"))
                {
                    binding.Security.Mode = BasicHttpSecurityMode.Transport;
                }

                var endpoint = new EndpointAddress(App.TheApp.SSRSExEndpoint);

                var clientEx = new ReportExecutionService.ReportExecutionServiceSoapClient(binding, endpoint);
                if (!App.TheApp.UseBrowserHttpStack)
                {
                    clientEx.CookieContainer = App.TheApp.SharedCookieContainer;
                }

                clientEx.LogoffCompleted += new EventHandler<AsyncCompletedEventArgs>((s2, e2) =>
                {
                    User = new MembershipServiceUser();

                    // Logout AuthenticationService only when domains differ
                    String domainPattern = "http[s]?://(.*?)(\\.(?<domain>(.*?)))?/";
                    String ssrsExEndpointDomain = App.TheApp.SSRSExEndpoint.MatchValues(domainPattern).GetValue("domain");
                    String servicesEndpointDomain = App.TheApp.ServicesEndpoint.MatchValues(domainPattern).GetValue("domain");
                    // Mirrors the extra LoginAsync made after logon: the same domain comparison
                    // decides both.
                    if (!String.Equals(ssrsExEndpointDomain, servicesEndpointDomain, StringComparison.OrdinalIgnoreCase))
                    {
                        AuthenticationService.AuthenticationServiceSoapClient client = App.CreateAuthenticationServiceSoapClient();
                        client.LogoutAsync();
                    }

                    if (LogoutCompleted != null)
                    {
                        LogoutCompleted(this, new EventArgs());
                    }
                });
                clientEx.LogoffAsync();
            }
            else
            {
                // Other storage signs out through the authentication service alone, and User is
                // reset once that completes.
                var client = App.CreateAuthenticationServiceSoapClient();
                client.LogoutCompleted += new EventHandler<AuthenticationService.LogoutCompletedEventArgs>(delegate(object s1, AuthenticationService.LogoutCompletedEventArgs e1)
                {
                    User = new MembershipServiceUser();
                    if (LogoutCompleted != null)
                    {
                        LogoutCompleted(this, new EventArgs());
                    }
                });
                client.LogoutAsync();
            }
        }
        #endregion

        #region Event CreateUser

        #region RegistrationStarted
        /// <summary>
        /// A public delegate field, not an event, so outside code can also assign or invoke it.
        /// CreateUser invokes it synchronously before the service call.
        /// </summary>
        public EventHandler RegistrationStarted;

        #endregion

        #region RegistrationCompleted
        /// <summary>
        /// Also a public delegate field. The handler that childWindow_Closing subscribes removes
        /// itself on its first call.
        /// </summary>
        public MembershipActionEventHandler RegistrationCompleted;
        #endregion

        /// <summary>
        /// Registers a new membership user, with approval at creation taken from the
        /// ApproveUserOnUserRegistration setting (fallback false). In DemoMode the part of the
        /// email after @ also becomes a customer linked to the user. The outcome goes to
        /// RegistrationCompleted with the converted user, or with null after an error.
        /// </summary>
        public void CreateUser(String username, String password, String email)
        {
            // Credentials go into App.TheApp before the service call, as in Login.
            App.TheApp.UserName = username;
            App.TheApp.Password = password;
            
            if (RegistrationStarted != null)
            {
                RegistrationStarted(this, new EventArgs());
            }
            
            bool isApproved = App.TheApp.GetAppConfigValue<bool>("ApproveUserOnUserRegistration", false);
            var client = App.CreateMembershipServiceSoapClient();
            client.CreateUser3Completed += new EventHandler<CreateUser3CompletedEventArgs>((s1, e1) =>
            {
                // Stays null on error, which LoginHelper_RegistrationCompleted reports as a failed
                // registration.
                MembershipServiceUser membershipServiceUser = null;
                if (e1.Error != null || e1.Message.IsNotNullNorEmpty())
                {
                    MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), Library.TalteVo.Translate("rsCreateUser", "Create User"));
                }
                else
                {
                    var result = e1.Result;
                    membershipServiceUser = ConvertFromMembershipUser(result);

                    bool demoMode = App.TheApp.GetAppConfigValue<bool>("DemoMode", false);
                    if (demoMode)
                    {
                        // The email is split on @ with empty pieces dropped, and only exactly two
                        // pieces with a non-blank second give a customer name. For example, text
                        // ending in @ leaves one piece, and two @ signs leave three, so both skip
                        // customer creation.
                        string[] emailSplit = email.Split(new Char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                        if (emailSplit.Length == 2 && !String.IsNullOrWhiteSpace(emailSplit[1]))
                        {
                            string customerName = emailSplit[1];

                            var sqlSvc = App.CreateSqlStorageDataServiceSoapClient();
                            sqlSvc.CreateCustomerCompleted += delegate(object s2, SqlStorageDataService.CreateCustomerCompletedEventArgs e2)
                            {
                                if (e2.Error != null || e2.Message.IsNotNullNorEmpty())
                                {
                                    MessageWindow.ShowWarning(e2.Error ?? new Exception(e2.Message), Library.TalteVo.Translate("rsCreateUser", "Create User"));
                                }
                                else
                                {
                                    // Linking user and customer waits for customer creation to
                                    // succeed. A failed link is warned about, but
                                    // RegistrationCompleted is still raised in this handler.
                                    sqlSvc.SetUserCustomerCompleted += delegate(object s3, SqlStorageDataService.SetUserCustomerCompletedEventArgs e3)
                                    {
                                        if (e3.Error != null || e3.Message.IsNotNullNorEmpty())
                                        {
                                            MessageWindow.ShowWarning(e3.Error ?? new Exception(e3.Message), "Set User Customer");
                                        }
                                        if (RegistrationCompleted != null)
                                        {
                                            RegistrationCompleted(this, new MembershipActionEventArgs { User = membershipServiceUser });
                                        }
                                    };
                                    sqlSvc.SetUserCustomerAsync(username, customerName);
                                }
                                if (RegistrationCompleted != null)
                                {
                                    RegistrationCompleted(this, new MembershipActionEventArgs { User = membershipServiceUser });
                                }
                            };
                            sqlSvc.CreateCustomerAsync(customerName);
                        }
                    }
                }
                if (RegistrationCompleted != null)
                {
                    RegistrationCompleted(this, new MembershipActionEventArgs { User = membershipServiceUser });
                }
            });
            // Starts after the handler is attached, with the configured approval flag as the last
            // argument.
            client.CreateUser3Async(username, password, email, null, null, isApproved);
        }

        /// <summary>
        /// One-shot handler for the built-in registration path: it unsubscribes itself, sets
        /// DialogResult false on the window and reports the outcome. A null user gives a failure
        /// message. Otherwise the success text asks the user to log in (approved) or to wait for
        /// approval. Pressing the message's button re-enables the window and moves it to the login
        /// panel with the new name filled in.
        /// </summary>
        private void LoginHelper_RegistrationCompleted(object sender, MembershipActionEventArgs e)
        {
            RegistrationCompleted -= new MembershipActionEventHandler(LoginHelper_RegistrationCompleted);

            string message = String.Empty;

            _childWindow.DialogResult = false;

            MembershipServiceUser user = e.User;
            // Name handed later to NavigateToLogin; it is empty when registration failed.
            var userName = (user == null ? String.Empty : user.UserName);

            if (user == null)
            {
                // {1} and {2} are the two translated sentences, and {0} is the line break between
                // them.
                message = String.Format("{1}{0}{2}", Environment.NewLine, Library.TalteVo.Translate("rsRegistrationFailed", "Registration failed."), Library.TalteVo.Translate("rsPleaseContactYourAdministratorForMoreInformation.", "Please contact your administrator for more information."));
                MessageWindow.ShowWarning(message, "Registration Failed");
                return;
            }
            else
            {
                if (user.IsApproved)
                {
                    message = String.Format("{1}{0}{2}", Environment.NewLine, Library.TalteVo.Translate("rsYouHaveSuccessfullyRegistered", "You have successfully registered."), Library.TalteVo.Translate("rsPleaseLoginToBeginYourApplication", "Please log in to begin your application."));
                }
                else
                {
                    message = String.Format("{1}{0}{2}", Environment.NewLine, Library.TalteVo.Translate("rsYouHaveSuccessfullyRegistered", "You have successfully registered."), Library.TalteVo.Translate("rsPleaseContactYourAdministratorToApproveYourAccount", "Please contact your administrator to approve your account."));
                }
                // ShowSuccess returns the message window, so its button click can be hooked to
                // continue at the login panel.
                var wnd = MessageWindow.ShowSuccess(message, "Registraton Completed");
                wnd.Button1Clicked += (s1, e1) =>
                {
                    wnd.Close();

                    // Application UI is responsive
                    _childWindow.Dispatcher.BeginInvoke(() =>
                    {
                        _childWindow.LayoutContentControl.IsEnabled = true;
                    });

                    _childWindow.NavigateToLogin(userName);
                };
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name when anyone listens. After construction the
        /// class's own LoginHelper_PropertyChanged is always among the listeners.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Useful Functions

        /// <summary>
        /// Copies a membership-service user into the client type, and null input yields an empty
        /// user. ProviderUserKey arrives as a string and is parsed into a Guid, which throws
        /// FormatException for text that is not a GUID. A null key leaves the field unset.
        /// </summary>
        public static MembershipServiceUser ConvertFromMembershipUser(MembershipService.MembershipUserEx user)
        {
            MembershipServiceUser u = new MembershipServiceUser();
            if (user != null)
            {
                if (user.ProviderUserKey != null)
                {
                    u.ProviderUserKey = new Guid(user.ProviderUserKey);
                }
                u.UserName = user.UserName;
                u.Email = user.Email;
                u.Comment = user.Comment;
                u.CreationDate = user.CreationDate;
                u.IsApproved = user.IsApproved;
                u.IsLockedOut = user.IsLockedOut;
                u.LastActivityDate = user.LastActivityDate;
                u.LastLockoutDate = user.LastLockoutDate;
                u.LastLoginDate = user.LastLoginDate;
                u.LastPasswordChangedDate = user.LastPasswordChangedDate;
                u.PasswordQuestion = user.PasswordQuestion;
                u.ProviderName = user.ProviderName;
            }
            return u;
        }

        /// <summary>
        /// Reverse copy for sending to the membership service. ProviderUserKey becomes its string
        /// form, or an empty string when null, and null input yields an empty proxy object.
        /// </summary>
        public static MembershipService.MembershipUserEx ConvertFromMembershipServiceUser(MembershipServiceUser user)
        {
            var u = new MembershipService.MembershipUserEx();
            if (user != null)
            {
                u.ProviderUserKey = user.ProviderUserKey != null ? user.ProviderUserKey.ToString() : String.Empty;
                u.UserName = user.UserName;
                u.Email = user.Email;
                u.Comment = user.Comment;
                u.CreationDate = user.CreationDate;
                u.IsApproved = user.IsApproved;
                u.IsLockedOut = user.IsLockedOut;
                u.LastActivityDate = user.LastActivityDate;
                u.LastLockoutDate = user.LastLockoutDate;
                u.LastLoginDate = user.LastLoginDate;
                u.LastPasswordChangedDate = user.LastPasswordChangedDate;
                u.PasswordQuestion = user.PasswordQuestion;
                u.ProviderName = user.ProviderName;
            }
            return u;
        }

        /// <summary>
        /// The same copy for the SQL storage service's user type, which also carries IsAdmin.
        /// </summary>
        public static MembershipServiceUser ConvertFromMembershipUser(SqlStorageDataService.MembershipUserWrap user)
        {
            MembershipServiceUser u = new MembershipServiceUser();
            if (user != null)
            {
                if (user.ProviderUserKey != null)
                {
                    u.ProviderUserKey = new Guid(user.ProviderUserKey);
                }
                u.UserName = user.UserName;
                u.Email = user.Email;
                u.Comment = user.Comment;
                u.CreationDate = user.CreationDate;
                u.IsApproved = user.IsApproved;
                u.IsLockedOut = user.IsLockedOut;
                u.LastActivityDate = user.LastActivityDate;
                u.LastLockoutDate = user.LastLockoutDate;
                u.LastLoginDate = user.LastLoginDate;
                u.LastPasswordChangedDate = user.LastPasswordChangedDate;
                u.PasswordQuestion = user.PasswordQuestion;
                u.ProviderName = user.ProviderName;
                u.IsAdmin = user.IsAdmin;
            }
            return u;
        }

        #endregion

        /// <summary>
        /// Loads every role name from the membership service into Roles. On an error or a non-empty
        /// Message, Roles keeps its old value. onComplete, when given, runs in every case, so
        /// callers continue even after a failure.
        /// </summary>
        public void LoadRoles(Action onComplete)
        {
            var client = App.CreateMembershipServiceSoapClient();
            client.GetAllRolesCompleted += new EventHandler<GetAllRolesCompletedEventArgs>((s1, e1) =>
            {
                if (e1.Error == null && !e1.Message.IsNotNullNorEmpty())
                {
                    Roles = new ObservableCollection<string>(e1.Result);
                }
                if (onComplete != null)
                {
                    onComplete();
                }
            });
            client.GetAllRolesAsync();
        }

        /// <summary>
        /// Same pattern for customers: each proxy customer is converted, and the new collection
        /// replaces Customers only on success. onComplete runs in every case.
        /// </summary>
        public void LoadCustomers(Action onComplete)
        {
            var client = App.CreateSqlStorageDataServiceSoapClient();
            client.GetAllCustomersCompleted += delegate(object s1, SqlStorageDataService.GetAllCustomersCompletedEventArgs e1)
                {
                    if (e1.Error == null && !e1.Message.IsNotNullNorEmpty())
                    {
                        var cs = new ObservableCollection<MembershipServiceCustomer>();
                        foreach (SqlStorageDataService.MembershipCustomerEx customer in e1.Result)
                        {
                            cs.Add(ConvertFromMembershipCustomer(customer));
                        }
                        Customers = cs;
                    }
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                };
            client.GetAllCustomersAsync();
        }

        /// <summary>
        /// Copies Id and Name; null input gives an empty customer.
        /// </summary>
        public static MembershipServiceCustomer ConvertFromMembershipCustomer(SqlStorageDataService.MembershipCustomerEx customer)
        {
            MembershipServiceCustomer c = new MembershipServiceCustomer();
            if (customer != null)
            {
                c.Id = customer.Id;
                c.Name = customer.Name;
            }
            return c;
        }

        /// <summary>
        /// Reverse copy of Id and Name for the SQL storage service; null input gives an empty proxy
        /// customer.
        /// </summary>
        public static SqlStorageDataService.MembershipCustomerEx ConvertFromMembershipServiceCustomer(MembershipServiceCustomer customer)
        {
            var c = new SqlStorageDataService.MembershipCustomerEx();
            if (customer != null)
            {
                c.Id = customer.Id;
                c.Name = customer.Name;
            }
            return c;
        }

        #region Saved Login Usernames
        /// <summary>
        /// Reads one saved name per line from isolated storage, sorts them and replaces the list
        /// contents through AddRangeUnique. Any failure is swallowed, including the exception
        /// FileMode.Open throws when the file does not exist yet. DebuggerStepThrough keeps the
        /// debugger from stepping into this method.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void loadSavedLoginUserNames()
        {
            try
            {
                if (!IsolatedStorageFile.IsEnabled) return;
                using (IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    List<String> items = new List<string>();

                    using (System.IO.StreamReader reader = new System.IO.StreamReader(userStore.OpenFile(_savedLoginUserNamesFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read)))
                    {
                        while (!reader.EndOfStream)
                        {
                            items.Add(reader.ReadLine());
                        }
                        items.Sort();
                        _savedLoginUserNames.Clear();
                        _savedLoginUserNames.AddRangeUnique(items);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the current names in sorted order, one per line, to the same isolated-storage
        /// file. Failures are swallowed, so a storage problem never interrupts a login.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void saveSavedLoginUserNames()
        {
            try
            {
                if (!IsolatedStorageFile.IsEnabled) return;
                using (IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (var writer = new System.IO.StreamWriter(userStore.OpenFile(_savedLoginUserNamesFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write)))
                    {
                        var items = _savedLoginUserNames.OrderBy(item => item);
                        foreach (var item in items)
                        {
                            writer.WriteLine(item);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Every add, remove or reset of the list triggers a full rewrite of the file.
        /// </summary>
        private void _savedLoginUserNames_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            saveSavedLoginUserNames();
        }

        #endregion

    }
}
