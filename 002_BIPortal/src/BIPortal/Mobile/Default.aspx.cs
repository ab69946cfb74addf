/*
 * Code-behind for the mobile home page: it shows the login status control only under forms
 * authentication and, on logout, hands the page address to the cross-domain SSRS sign-out
 * handling.
 */
using System;
using BIPortal.Library;

namespace BIPortal.Mobile
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            LoginStatus1.Visible = Global.IsFormsAuthentication;
        }

        protected void LoginStatus1_LoggedOut(object sender, EventArgs e)
        {
            // Handle Logout for SSRS CrossDomain authentication.
            if (Global.IsCrossDomainSSRS)
            {
                // AbsoluteUri is the full address of this page, including any query string.
                Global.CrossDomainSSRSUserLoggedOut(this.Request.Url.AbsoluteUri);
            }
        }
    }
}
