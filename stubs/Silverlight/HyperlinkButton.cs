// Stand-in for Silverlight's System.Windows.Controls.HyperlinkButton: a button that, once its Click
// has run, opens NavigateUri (relative to the host's Source) in the browser that TargetName names;
// here the system's handler for the address opens it.
using System.Diagnostics;
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls
{
    public partial class HyperlinkButton : ButtonBase
    {
        public static readonly DependencyProperty NavigateUriProperty =
            DependencyProperty.Register("NavigateUri", typeof(Uri), typeof(HyperlinkButton), null);

        public static readonly DependencyProperty TargetNameProperty =
            DependencyProperty.Register("TargetName", typeof(string), typeof(HyperlinkButton), null);

        public Uri NavigateUri
        {
            get { return (Uri)GetValue(NavigateUriProperty); }
            set { SetValue(NavigateUriProperty, value); }
        }

        public string TargetName
        {
            get { return (string)GetValue(TargetNameProperty); }
            set { SetValue(TargetNameProperty, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (NavigateUri == null)
                return;
            Uri target = NavigateUri.IsAbsoluteUri ? NavigateUri : new Uri(Application.Current.Host.Source, NavigateUri);
            Process.Start(new ProcessStartInfo(target.AbsoluteUri) { UseShellExecute = true });
        }
    }
}
