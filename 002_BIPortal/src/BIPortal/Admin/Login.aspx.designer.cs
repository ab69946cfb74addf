namespace BIPortal.Admin {

	public partial class Login {

		protected global::System.Web.UI.HtmlControls.HtmlForm form1;

		protected global::System.Web.UI.WebControls.Panel UpdateNamePanel;

		protected global::System.Web.UI.WebControls.LoginName LoginName1;

		protected global::System.Web.UI.WebControls.LoginStatus LoginStatusControl;

		protected global::System.Web.UI.WebControls.Login LoginControl;

		protected global::System.Web.UI.WebControls.Button btnUseDemoAccount;
	}
}
