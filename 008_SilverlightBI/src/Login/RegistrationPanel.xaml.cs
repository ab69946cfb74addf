/*
 * Backs a registration form whose input controls bind to a RegistrationInfo that the panel creates
 * and uses as its data context. The back button hands control to the parent window's
 * NavigateToLogin, and validation is delegated to the RegistrationInfo.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using TeltaTia;

namespace SilverlightBI.Login
{
    public partial class RegistrationPanel : StackPanel
    {
        public RegistrationInfo RegistrationInfo { get; set; }

        /// <summary>
        /// Can stay null, in which case the back button does nothing.
        /// </summary>
        public LoginRegistrationWindow ParentWindow { get; set; }

        // Constructor
        public RegistrationPanel()
        {
            InitializeComponent();

            // Create an instance of RegistrationInfo and set it as the page's DataContext.
            this.RegistrationInfo = new RegistrationInfo();
            // Bindings declared in the panel resolve against this instance, so user input lands in
            // RegistrationInfo.
            this.DataContext = this.RegistrationInfo;

            this.Loaded += new RoutedEventHandler(RegistrationPanel_Loaded);
        }

        void RegistrationPanel_Loaded(object sender, RoutedEventArgs e)
        {
        }
        
        private void btnBackToLogin_Click(object sender, RoutedEventArgs e)
        {
            if (ParentWindow != null)
                //Back to Login Screen
                ParentWindow.NavigateToLogin(null);

        }

        /// <summary>
        /// Selecting all on focus lets typing replace the existing text instead of appending to it.
        /// </summary>
        private void txtEmail_GotFocus(object sender, RoutedEventArgs e)
        {
            txtEmail.SelectAll();
        }

        private void txtPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            txtPassword.SelectAll();
        }

        private void txtConfirmPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            txtConfirmPassword.SelectAll();
        }

        /// <summary>
        /// Passes this panel to RegistrationInfo.ValidateObject and returns its result.
        /// </summary>
        public bool ValidateObject()
        {
            //Validation
            return RegistrationInfo.ValidateObject(this);
        }
        
        /// <summary>
        /// Pushes the controls' current values into RegistrationInfo explicitly, whatever their
        /// binding's own update timing.
        /// </summary>
        public void UpdateAllSource()
        {
            //Update all databindings
            var list = this.GetBindings();
            foreach (var x in list)
            {
                // Entries without a live binding expression are skipped.
                if (x.BindingExpression != null)
                    x.BindingExpression.UpdateSource();
            }
        }

        
    }
}
