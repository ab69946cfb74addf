/*
 * Picks a text color for report tree items: gray for hidden items and black otherwise, returned as
 * a new SolidColorBrush on each call.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using Telerik.Windows.Controls;
using SilverlightBI.Library;

namespace SilverlightBI
{
    public class ReportTreeItemForegroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ReportTreeItem item = value as ReportTreeItem;

            if (item == null)
            {
                // A value that is not an item gets the Colors.Black Color itself rather than a
                // brush.
                return Colors.Black;
            }

            Color color = item.IsHidden ? Colors.Gray : Colors.Black;

            return new SolidColorBrush(color);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
