using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace SilverlightBI.Helpers
{
    /// <summary>
    /// The parameter of a command of the reports explorer (its XAML's MultiBindings): the bound values in their order,
    /// those whose binding found no value as null.
    /// </summary>
    public class CommandParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.Select(v => v == DependencyProperty.UnsetValue || v == BindingOperations.DisconnectedSource ? null : v).ToArray();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A flag in the form its target takes: a bool (null counts as false) or a Visibility. ConverterParameter names the
    /// Visibility that true stands for (Visible when none is given; false is then Collapsed, and Visible for any other).
    /// To a Visibility target the converter gives that Visibility, to any other the bool; a Visibility value counts as
    /// true when it is the one true stands for. The same rule converts back.
    /// </summary>
    public class BooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility whenTrue;
            if (!Enum.TryParse(parameter as string, true, out whenTrue))
                whenTrue = Visibility.Visible;
            bool flag;
            if (value is Visibility)
                flag = (Visibility)value == whenTrue;
            else if (value is bool)
                flag = (bool)value;
            else
                bool.TryParse(value as string, out flag);
            if (targetType == typeof(Visibility))
                return flag ? whenTrue : whenTrue == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            return flag;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return this.Convert(value, targetType, parameter, culture);
        }
    }

    /// <summary>
    /// A file name without its extension, as the explorer shows names: the text before the last dot ("Sales.rdl" is
    /// "Sales"); a name without a dot, or whose only dot is its first character, stays as it is.
    /// </summary>
    public class ExtensionRemover : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = value as string;
            int dot = name == null ? -1 : name.LastIndexOf('.');
            return dot > 0 ? name.Substring(0, dot) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The items of a sequence (such as the explorer's SelectedItems, computed each time it is read) as a list taken at
    /// the time of the conversion: null gives an empty list, a text or any other single value a list of that value.
    /// </summary>
    public class IEnumerableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return new List<object>();
            var sequence = value as IEnumerable;
            return sequence == null || value is string ? new List<object> { value } : sequence.Cast<object>().ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The margin of an item's name (or description) beside its icon in the explorer's grid, from the item's Name and
    /// ImagePath: 3 pixels off the icon when the item has one, none when it has no icon or no name.
    /// </summary>
    public class ExtensionMarginConverter : IMultiValueConverter
    {
        const double IconGap = 3;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var name = values.Length > 0 ? values[0] as string : null;
            var imagePath = values.Length > 1 ? values[1] : null;
            bool hasIcon = imagePath != null && imagePath != DependencyProperty.UnsetValue && imagePath.ToString().Length > 0;
            return new Thickness(!string.IsNullOrEmpty(name) && hasIcon ? IconGap : 0, 0, 0, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The text for a status, from the texts of ConverterParameter separated by '|' ("Hide|Show"): the first for a
    /// status that is on (true, Visible), the second for one that is off (false, Collapsed, Hidden, none); an enum or a
    /// number picks the text at its index, the last text past the end.
    /// </summary>
    public class StatusDependentToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string[] texts = (parameter as string ?? string.Empty).Split('|');
            int index;
            if (value == null)
                index = 1;
            else if (value is bool)
                index = (bool)value ? 0 : 1;
            else if (value is Visibility)
                index = (Visibility)value == Visibility.Visible ? 0 : 1;
            else if (value is Enum || value is int || value is long || value is short || value is byte)
                index = System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
            else
                index = 0;
            return texts[Math.Max(0, Math.Min(index, texts.Length - 1))];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
