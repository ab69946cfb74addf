/*
 * Declares the code-behind for a page with one form field and an empty load handler, so loading
 * the page runs no custom logic.
 */
namespace BIPortal.Admin
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    public class CompareAppSettings : System.Web.UI.Page
    {
        /// <summary>
        /// The CompareAppSettings form.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
