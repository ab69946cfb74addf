/*
 * Gives a tree node's children a filtered view, using a predicate passed in as the converter
 * parameter. With no predicate, a null value or an empty list, the original value is returned
 * untouched.
 */
using System;
using System.Collections;
using System.Windows.Data;

namespace SilverlightBI
{
    public class ReportTreeItemFilter
    {
        public Predicate<object> Filter;
    }

    public class ReportTreeItemFilterChildrenConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ReportTreeItemFilter filter = parameter as ReportTreeItemFilter;
            if (filter == null || filter.Filter == null)
            {
                return value;
            }

            if (value == null || (value is IList && ((IList)value).Count == 0))
            {
                return value;
            }
            // The nested initializer sets Filter on the view that was created when Source was
            // assigned, so each call builds a new view over the same source.
            var collectionViewSource = new CollectionViewSource
            {
                Source = value,
                View = 
                {
                    Filter = filter.Filter
                }
            };
            return collectionViewSource.View;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
