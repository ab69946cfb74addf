// Stand-in for Silverlight's full-screen mode (SilverlightHost.Content.IsFullScreen, FullScreenOptions): the main
// window without its frame, maximized, while IsFullScreen is true; its former style and state come back after.
namespace System.Windows.Interop
{
    public enum FullScreenOptions
    {
        None,
        StaysFullScreenWhenUnfocused
    }

    public partial class Content
    {
        WindowStyle styleBefore;
        WindowState stateBefore;
        bool isFullScreen;

        public FullScreenOptions FullScreenOptions { get; set; }

        public bool IsFullScreen
        {
            get { return isFullScreen; }
            set
            {
                var window = Application.Current != null ? Application.Current.MainWindow : null;
                if (value == isFullScreen || window == null) return;
                isFullScreen = value;
                if (value)
                {
                    styleBefore = window.WindowStyle;
                    stateBefore = window.WindowState;
                    window.WindowStyle = WindowStyle.None;
                    window.WindowState = WindowState.Maximized;
                }
                else
                {
                    window.WindowStyle = styleBefore;
                    window.WindowState = stateBefore;
                }
            }
        }
    }
}
