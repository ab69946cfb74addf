using System.Windows;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>
    /// The application's busy indicator: a running progress bar with a caption, shown while IsActive.
    /// </summary>
    public partial class Activity : Grid
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(Activity),
            new PropertyMetadata(false, (d, e) => ((Activity)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public Activity()
        {
            Visibility = Visibility.Collapsed;
            var panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(new ProgressBar { IsIndeterminate = true, Width = 150, Height = 12 });
            panel.Children.Add(new TextBlock { Text = TalteVo.Translate("rsWorking", "Working..."), HorizontalAlignment = HorizontalAlignment.Center });
            Children.Add(panel);
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
    }
}
