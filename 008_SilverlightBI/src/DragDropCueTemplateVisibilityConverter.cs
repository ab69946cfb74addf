/*
 * Turns a RadTreeView bound to a drag cue element into a Visibility, so that extra stacked border
 * layers appear only when enough items are selected. The converter parameter picks the layer, and
 * ConvertBack maps a Visibility back to a bool.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Telerik.Windows.Controls;

namespace SilverlightBI
{
    public class DragDropCueTemplateVisibilityConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a tree view, including null, throws instead of hiding the cue.
            RadTreeView treeView = value as RadTreeView;
            if (treeView == null)
                throw new ArgumentException("Value must be of type 'Telerik.Windows.Controls.RadTreeView'", "value");

            // The parameter must be non-null because ToString is called on it. "Border2" is shown
            // when two or more items are selected and "Border3" when three or more are selected,
            // so three selected items show both layers. Any other name stays visible.
            switch (parameter.ToString())
            {
                case "Border2": return (treeView.SelectedItems != null && treeView.SelectedItems.Count >= 2) ? Visibility.Visible : Visibility.Collapsed;
                case "Border3": return (treeView.SelectedItems != null && treeView.SelectedItems.Count >= 3) ? Visibility.Visible : Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Visibility))
                throw new ArgumentException("Value must be of type 'Visibility'", "value");

            return ((Visibility)value) == Visibility.Visible;
        }

        private object booleanToVisibility(bool value)
        {
            return value ? Visibility.Visible : Visibility.Collapsed;
        }

        private object visibilityToBoolean(Visibility value)
        {
            return value == Visibility.Visible;
        }
    }
}
