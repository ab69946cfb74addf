using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BIPortal.Admin {
	public partial class Login : System.Web.UI.Page {

		protected void Page_Load(object sender, EventArgs e) {
			if (!IsPostBack) {
				// The demo button's visibility is set only on first load and kept across
				// postbacks. Any casing of "true" turns demo mode on.
				bool demoMode = string.Equals(Global.BIPortalSettings["DemoMode"], "true", StringComparison.OrdinalIgnoreCase);
				btnUseDemoAccount.Visible = demoMode;
			}

			// This runs on every request, postbacks included, so a signed-out user never sees the
			// name panel or the login status.
			if (!Page.User.Identity.IsAuthenticated) {
				//If the user signs out and comes right back here			
				UpdateNamePanel.Visible = false;
				LoginStatusControl.Visible = false;
			}
		}

		protected void btnUseDemoAccount_Click(object sender, EventArgs e) {
			if (HttpContext.Current.User != null && HttpContext.Current.User.Identity.IsAuthenticated) {
				FormsAuthentication.SignOut();
			}

			if (Global.BIPortalSettings.ContainsKey("DemoAccount")) {
				// DemoAccount must read "user;password". Empty pieces are dropped, so " demo ; pw
				// " gives "demo" and "pw", and "demo;;pw" still gives two parts. Any other count
				// does nothing.
				string[] credentialsParts = Global.BIPortalSettings["DemoAccount"].Trim().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				if (credentialsParts.Length == 2) {
					string username = credentialsParts[0].Trim();
					string password = credentialsParts[1].Trim();
					if (Membership.ValidateUser(username, password)) {

						CheckBox chkRememberMe = LoginControl.FindControl("RememberMe") as CheckBox;
						bool rememberMe = (chkRememberMe != null && chkRememberMe.Checked);

						//This is needed to handle a situation when you have a salt-compatible forms auth enabled, loog off, then try
						// to use the demo account. The cookie has already been established with the old hash mechanism, but the validation now valiates against the salt.
						//To solve, delete the cookie and issue a new one.
						Response.Cookies.Remove(FormsAuthentication.FormsCookieName);

						//Create the new cookie
						HttpCookie cookie = FormsAuthentication.GetAuthCookie(username, rememberMe, FormsAuthentication.FormsCookiePath);

						//Create a ticket so we can set the value to be the encrypted ticket
						FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(1, username, DateTime.Now, DateTime.Now.Add(Global.FormsAuthenticationTimeout), rememberMe, string.Empty);
						// Replacing the value makes the cookie carry this ticket, which expires
						// after Global.FormsAuthenticationTimeout.
						cookie.Value = FormsAuthentication.Encrypt(ticket);

						//Add the FormsAuthentication cookie
						Response.Cookies.Add(cookie);

						//Set the CrossDomain Cookie if Cross Domain is enabled
						if (Global.IsCrossDomainSSRS) {
							// This branch issues no redirect itself.
							Global.CrossDomainSSRSUserLoggedIn(username, password);
						}
						else {
							string returnUrl = Request.QueryString["ReturnUrl"];
							// Only relative URLs are accepted. A leading "//", "/\" or "\" can be
							// read by browsers as a host, so those fall back to DefaultUrl.
							if (string.IsNullOrEmpty(returnUrl) || !Uri.IsWellFormedUriString(returnUrl, UriKind.Relative) || returnUrl.StartsWith("//") || returnUrl.StartsWith("/\\") || returnUrl.StartsWith("\\")) {
								returnUrl = FormsAuthentication.DefaultUrl;
							}
							Response.Redirect(returnUrl);
						}
					}
				}
			}
		}

		protected void LoginControl_LoggedIn(object sender, EventArgs e) {
			//After the form authentication completes and logs in the user, 
			//If cross domain is enabled then Set the cross domain cookie for the SSRS server.
			if (Global.IsCrossDomainSSRS) {
				// These keys are the rendered names of the Login control's fields. Renaming the
				// control changes them.
				string userName = Request.Form["LoginControl$UserName"];
				string password = Request.Form["LoginControl$Password"];
				Global.CrossDomainSSRSUserLoggedIn(userName, password);
			}
		}
	}
}
