using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using SilverlightSSRS.ReportService;

namespace SilverlightBI.Controls
{
    /// <summary>
    /// Shows, of a report parameter's value controls (ParametersEditor's value column), the one for its kind: a date
    /// picker for dates, a check box for a boolean, a list for valid values (a multi-select one for a multi-value
    /// parameter), else a text box. The parameter names the control: Text, Boolean, List, MultiList or DateTime.
    /// </summary>
    public class ParameterControlVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var param = value as ReportParameter;
            if (param == null)
                return Visibility.Collapsed;
            string kind = param.Type == ParameterTypeEnum.DateTime ? "DateTime"
                : param.Type == ParameterTypeEnum.Boolean ? "Boolean"
                : param.ValidValues != null && param.ValidValues.Length > 0 ? (param.MultiValue ? "MultiList" : "List")
                : "Text";
            return string.Equals(kind, parameter as string) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
