/*
 * Offers forms-authentication login, logout, login-state and credential checks as SOAP web
 * methods, each reporting errors through an out Message string rather than a fault. Login and
 * ValidateUser share one private routine that first raises the static Authenticating event and
 * falls back to the membership provider only when no subscriber marked authentication complete.
 * After a successful Login it raises CreatingCookie and writes the standard forms cookie unless a
 * subscriber set one. A helper class resolves the current principal from the HTTP context or the
 * thread.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Security.Principal;
using System.Web.Services;
using System.Threading;
using BIPortal.Library;

namespace BIPortal.Services
{
    [WebService(Namespace = "http://services.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class AuthenticationService : WebService
    {

        #region [ Events ]
        // coding pattern used from http://msdn.microsoft.com/en-us/library/aa645739%28VS.71%29.aspx

        private static object _authenticatingEventHandlerLock = new object();
        /// <summary>
        /// Each static event has its own lock, so subscribers can be added or removed from several
        /// threads at once; the handlers are process-wide and shared by every service instance.
        /// </summary>
        private static object _creatingCookieEventHandlerLock = new object();
        private static EventHandler<AuthenticatingEventArgs> _authenticating;
        private static EventHandler<CreatingCookieEventArgs> _creatingCookie;

        /// <summary>
        /// Subscribers may decide the login themselves by setting Authenticated and
        /// AuthenticationIsComplete on the arguments.
        /// </summary>
        public static event EventHandler<AuthenticatingEventArgs> Authenticating
        {
            add
            {
                lock (_authenticatingEventHandlerLock) { _authenticating += value; }
            }
            remove
            {
                lock (_authenticatingEventHandlerLock) { _authenticating -= value; }
            }
        }

        /// <summary>
        /// Subscribers may write their own cookie and set CookieIsSet to stop the default forms
        /// cookie.
        /// </summary>
        public static event EventHandler<CreatingCookieEventArgs> CreatingCookie
        {
            add
            {
                lock (_creatingCookieEventHandlerLock) { _creatingCookie += value; }
            }
            remove
            {
                lock (_creatingCookieEventHandlerLock) { _creatingCookie -= value; }
            }
        }
        #endregion

        #region Web Methods
        /// <summary>
        /// Signs the user in and sets the forms cookie; bad credentials, including locked or
        /// unapproved accounts, come back as false with the reason in Message instead of a SOAP
        /// fault.
        /// </summary>
        [WebMethod]
        public bool Login(string username, string password, string customCredential, bool isPersistent, out string Message)
        {
            // modified from System.Web.ApplicationServices.AuthenticationService.Login

            Message = string.Empty;
            try
            {
                return login(username, password, customCredential, isPersistent, true);
            }
            catch (Exception e)
            {
                Message = e.Message;  // default returns a valid error message
            }
            
            // Reached only after an exception, so the result is false whenever that exception
            // carried message text.
            return string.IsNullOrEmpty(Message);
        }


        /// <summary>
        /// Shared by Login and ValidateUser; setCookie decides whether a successful check also
        /// signs the user in. A rejected login always ends in an exception, never in a false
        /// return.
        /// </summary>
        private bool login(string username, string password, string customCredential, bool isPersistent, bool setCookie)
        {
            if (username == null)
            {
                throw new ArgumentNullException("username");
            }
            if (password == null)
            {
                throw new ArgumentNullException("password");
            }

            AuthenticatingEventArgs e = new AuthenticatingEventArgs(username, password, customCredential);
            if (_authenticating != null)
            {
                // Handlers run in subscription order on the same arguments, so a later handler
                // sees and can override the flags an earlier one set.
                _authenticating(this, e);
            }
            // With no handlers, or none that marked completion, both flags are still false and the
            // membership provider decides.
            if (!e.AuthenticationIsComplete)
            {
                e.Authenticated = Membership.ValidateUser(username, password);
            }

            if (!e.Authenticated)
            {
                // Log the user out to clear cookies set by other authentication schemes and sub-calls that precede the failed authentication call, later causing an error.
                string logginOutMessage = string.Empty;
                // Logout catches its own errors, so this call cannot replace the login error
                // thrown below.
                this.Logout(out logginOutMessage);

                // check to see if the user exists but is locked out or unapproved, if so, give an appropriate login error...
                MembershipUser user = Membership.GetUser(username);
                if (user == null)
                {
                    throw new Exception("Invalid user name and/or password. Please try again.");
                }
                else
                {
                    // Approval is checked before lockout, so an account that is both unapproved
                    // and locked out gets the unapproved message.
                    if (!user.IsApproved)
                    {
                        throw new Exception("Unapproved account or invalid password. Please contact your BI Portal administrator.");
                    }
                    else
                    {
                        if (user.IsLockedOut)
                        {
                            throw new Exception("Locked out account or invalid password. Please contact your BI Portal administrator.");
                        }
                        else
                        {
                            throw new Exception("Invalid user name and/or password. Please try again.");
                        }
                    }
                }
            }

            // Every failure path above throws, so this branch runs for each call that reaches it.
            if (e.Authenticated)
            {
                if (setCookie)
                {
                    CreatingCookieEventArgs createCookieArgs = new CreatingCookieEventArgs(username, password, isPersistent, customCredential);
                    if (_creatingCookie != null)
                    {
                        _creatingCookie(this, createCookieArgs);
                    }
                    if (!createCookieArgs.CookieIsSet)
                    {
                        // With isPersistent false, as ValidateUser passes and Login may, this
                        // writes a session cookie that ends with the browser session.
                        FormsAuthentication.SetAuthCookie(username, isPersistent);
                        createCookieArgs.CookieIsSet = true;
                    }
                }
            }

            return e.Authenticated;
        }


        [WebMethod]
        public bool Logout(out string Message)
        {
            Message = string.Empty;
            try
            {
                FormsAuthentication.SignOut();
            }
            catch (Exception e)
            {
                Message = e.Message;  // default returns a valid error message
            }
            
            return string.IsNullOrEmpty(Message);
        }

        [WebMethod]
        public bool IsLoggedIn(out string Message)
        {
            Message = string.Empty;
            try
            {
                // If there is no current HttpContext this throws, and the error text goes to
                // Message.
                return HttpContext.Current.User.Identity.IsAuthenticated;
            }
            catch (Exception e)
            {
                Message = e.Message;  // default returns a valid error message
            }

            return string.IsNullOrEmpty(Message);
        }

        [WebMethod]
        public bool ValidateUser(string username, string password, string customCredential, out string Message)
        {
            Message = string.Empty;
            try
            {
                // Passes setCookie false, so no cookie is written on success; a failed check still
                // calls Logout inside login and so clears the caller's forms cookie.
                return login(username, password, customCredential, false, false);
            }
            catch (Exception e)
            {
                Message = e.Message;  // default returns a valid error message
            }

            return string.IsNullOrEmpty(Message);
        }
        #endregion
    }



    /// <summary>
    /// Arguments for Authenticating: handlers can only read the credentials, while the two flags
    /// are theirs to set.
    /// </summary>
    public class AuthenticatingEventArgs : EventArgs
    {
        public bool Authenticated { get; set; }
        public bool AuthenticationIsComplete { get; set; }
        public string CustomCredential { get; private set; }
        public string Password { get; private set; }
        public string UserName { get; private set; }

        /// <summary>
        /// Private, so the arguments can only be built with credentials, through the internal
        /// constructor.
        /// </summary>
        private AuthenticatingEventArgs()
        {
        }

        internal AuthenticatingEventArgs(string username, string password, string customCredential)
        {
            this.Authenticated = false;
            this.AuthenticationIsComplete = false;
            this.UserName = username;
            this.Password = password;
            this.CustomCredential = customCredential;
        }

    }

    /// <summary>
    /// Arguments for CreatingCookie; a handler that writes its own cookie sets CookieIsSet to true.
    /// </summary>
    public class CreatingCookieEventArgs : EventArgs
    {
        public bool CookieIsSet { get; set; }
        public string CustomCredential { get; private set; }
        public bool IsPersistent { get; private set; }
        public string Password { get; private set; }
        public string UserName { get; private set; }

        private CreatingCookieEventArgs()
        {
        }

        internal CreatingCookieEventArgs(string username, string password, bool isPersistent, string customCredential)
        {
            this.CookieIsSet = false;
            this.UserName = username;
            this.Password = password;
            this.IsPersistent = isPersistent;
            this.CustomCredential = customCredential;
        }

    }

    /// <summary>
    /// Resolves the current principal with fallbacks and returns an empty or false value instead of
    /// throwing when a part is null.
    /// </summary>
    internal static class ApplicationServiceHelper
    {
        internal static IPrincipal GetCurrentUser(HttpContext context)
        {
            if (context != null)
            {
                return context.User;
            }
            // Outside a request, the thread's principal is used.
            return Thread.CurrentPrincipal;
        }

        internal static string GetUserName(IPrincipal user)
        {
            if ((user != null) && (user.Identity != null))
            {
                return user.Identity.Name;
            }
            return string.Empty;
        }

        internal static bool IsAuthenticated(HttpContext context)
        {
            bool authenticated = false;
            IPrincipal user = ApplicationServiceHelper.GetCurrentUser(context);
            if (user != null)
            {
                IIdentity identity = user.Identity;
                if (identity != null)
                {
                    authenticated = identity.IsAuthenticated;
                }
            }
            return authenticated;
        }

    }
}
