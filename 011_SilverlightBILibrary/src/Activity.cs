using System.Windows;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>
    /// The application's busy indicator: a running progress bar with a caption, shown over the Activity's
    /// content (the page laid out inside it, which stays shown) while IsActive.
    /// </summary>
    public partial class Activity : Grid
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(Activity),
            new PropertyMetadata(false, (d, e) => ((Activity)d).indicator.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        private readonly StackPanel indicator;
        private readonly TextBlock caption;

        /// <summary>The caption under the progress bar.</summary>
        public string ActiveContent
        {
            get { return caption.Text; }
            set { caption.Text = value ?? ""; }
        }

        public Activity()
        {
            var panel = indicator = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Visibility = Visibility.Collapsed };
            Canvas.SetZIndex(panel, 1);
            panel.Children.Add(new ProgressBar { IsIndeterminate = true, Width = 150, Height = 12 });
            panel.Children.Add(caption = new TextBlock { Text = TalteVo.Translate("rsWorking", "Working..."), HorizontalAlignment = HorizontalAlignment.Center });
            Children.Add(panel);
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
    }
}
