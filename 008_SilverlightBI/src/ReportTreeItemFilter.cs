using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace SilverlightBI
{
    /// <summary>
    /// A converter that keeps, of a collection of items (a tree item's children), those its Filter accepts; every
    /// item when no filter is set.
    /// </summary>
    public class ReportTreeItemFilter : IValueConverter
    {
        public Func<object, bool> Filter { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var items = value as IEnumerable;
            if (items == null || Filter == null)
                return value;
            return items.Cast<object>().Where(Filter).ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
