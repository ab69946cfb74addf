namespace BIPortal.Mobile
{
    public partial class Reports
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.LoginName LoginName1;

        protected global::System.Web.UI.WebControls.LoginStatus LoginStatus1;
    }
}
