using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace SilverlightSSRS
{
    /// <summary>
    /// A drop-down list of check boxes for a multi-value report parameter: the box shows the labels of the
    /// selected items (the "select all" item, value "*", when it is selected), the drop-down one check box per
    /// item. Callers fill Items and call ProcessSelection after changing selections in code.
    /// </summary>
    public class MultiSelectComboBox : UserControl
    {
        readonly ToggleButton button = new ToggleButton { HorizontalContentAlignment = HorizontalAlignment.Left, MinWidth = 120, Padding = new Thickness(4, 1, 4, 1) };
        readonly StackPanel list = new StackPanel { Background = new SolidColorBrush(Colors.White) };
        readonly Popup popup;

        public List<MultiSelectItem> Items { get; private set; }

        public MultiSelectComboBox()
        {
            Items = new List<MultiSelectItem>();
            popup = new Popup
            {
                PlacementTarget = button,
                Placement = PlacementMode.Bottom,
                StaysOpen = false,
                Child = new Border { BorderThickness = new Thickness(1), BorderBrush = new SolidColorBrush(Colors.Gray), Child = new ScrollViewer { MaxHeight = 240, Content = list } }
            };
            button.Checked += (s, e) => { FillList(); popup.IsOpen = true; };
            button.Unchecked += (s, e) => popup.IsOpen = false;
            popup.Closed += (s, e) => button.IsChecked = false;
            var grid = new Grid();
            grid.Children.Add(button);
            grid.Children.Add(popup);
            Content = grid;
        }

        /// <summary>Shows the current selection in the box and in the open drop-down.</summary>
        public void ProcessSelection()
        {
            var all = Items.FirstOrDefault(i => i.Value == "*");
            var selected = Items.Where(i => i.IsSelected && i.Value != "*").Select(i => i.Label).ToList();
            button.Content = all != null && all.IsSelected ? all.Label : string.Join(", ", selected);
            foreach (CheckBox check in list.Children)
                check.IsChecked = ((MultiSelectItem)check.Tag).IsSelected;
        }

        void FillList()
        {
            list.Children.Clear();
            foreach (var item in Items)
            {
                var check = new CheckBox { Content = item.Label, Tag = item, IsChecked = item.IsSelected, Margin = new Thickness(4, 1, 4, 1) };
                check.Click += (s, e) => ((MultiSelectItem)((CheckBox)s).Tag).IsSelected = ((CheckBox)s).IsChecked == true;
                list.Children.Add(check);
            }
        }
    }
}
