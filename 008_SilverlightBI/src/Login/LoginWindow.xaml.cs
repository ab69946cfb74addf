/*
 * A basic login child window. Enter or OK closes it with DialogResult true, and Cancel closes it
 * with false, with no validation. Its LoginInfo is read from the inner LoginStackPanel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using TeltaTia;

namespace SilverlightBI.Login
{
    public partial class LoginWindow : ChildWindow
    {
        public LoginWindow()
        {
            InitializeComponent();

            this.KeyDown += LoginWindow_KeyDown;
        }

        private void LoginWindow_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    // Any Enter within the window closes it as accepted, even before pending
                    // bindings are pushed.
                    this.DialogResult = true;
                    break;
            }
        }

        public LoginInfo LoginInfo
        {
            get { return LoginStackPanel.LoginInfo; }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
