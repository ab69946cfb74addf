using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SilverlightBI.Library
{
    /// <summary>
    /// A busy indicator over a panel: a veil with a running progress bar that covers the panel while shown. Made
    /// for its panel (it joins the panel's children, over every row and column of a grid); hidden until shown.
    /// </summary>
    public class ProgressIndicator : Grid
    {
        public ProgressIndicator(Panel parent)
        {
            Background = new SolidColorBrush(Color.FromArgb(0x60, 0xFF, 0xFF, 0xFF));
            Visibility = Visibility.Collapsed;
            Children.Add(new ProgressBar { IsIndeterminate = true, Width = 150, Height = 12, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
            if (parent == null)
                return;
            var grid = parent as Grid;
            if (grid != null)
            {
                if (grid.RowDefinitions.Count > 1) Grid.SetRowSpan(this, grid.RowDefinitions.Count);
                if (grid.ColumnDefinitions.Count > 1) Grid.SetColumnSpan(this, grid.ColumnDefinitions.Count);
            }
            Panel.SetZIndex(this, int.MaxValue);
            parent.Children.Add(this);
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        public void Hide()
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
