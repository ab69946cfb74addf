using System.Windows;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>
    /// Modal dialog with a title, any content and OK/Cancel buttons: OK closes it with
    /// DialogResult true, Cancel with false. Callers hide btCancel for a plain notification.
    /// </summary>
    public partial class DialogWindow : ChildWindow
    {
        public DialogWindow()
        {
            InitializeComponent();
            btOk.Click += btOk_Click;
            btCancel.Click += btCancel_Click;
        }

        public void Show(string title, UIElement content)
        {
            Title = title;
            ContentHost.Content = content;
            Show();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
