using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SilverlightSSRS
{
    /// <summary>
    /// Asks for the user name and password of a report's data source (or of the report server): OK (or Enter)
    /// closes it with DialogResult true, Cancel (or Escape) with false. RememberMe tells whether the caller may
    /// keep the credentials for the next execution; HideRememberMeOption takes the choice away.
    /// </summary>
    public partial class LoginWindow : ChildWindow
    {
        public LoginWindow()
        {
            InitializeComponent();
            KeyDown += LoginWindow_KeyDown;
        }

        /// <summary>The report's name of the data source the credentials are for.</summary>
        public string DataSourceName { get; set; }

        public bool RememberMe
        {
            get { return chkRememberMe.Visibility == Visibility.Visible && chkRememberMe.IsChecked == true; }
        }

        public void HideRememberMeOption()
        {
            chkRememberMe.Visibility = Visibility.Collapsed;
        }

        void LoginWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                DialogResult = true;
            else if (e.Key == Key.Escape)
                DialogResult = false;
        }

        void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
