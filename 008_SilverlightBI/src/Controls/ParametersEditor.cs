/*
 * Shows a grid with one row per report parameter, lets the user edit each value with a control
 * suited to that parameter, and turns the edits into a list of parameter values. The constructor
 * keeps the passed-in values as originals and binds the grid. As each row's controls load, their
 * Loaded handlers fill them from the originals, or from the parameter's defaults when no original
 * is found. Two checkboxes per row disable the value control and either blank it or refill it from
 * the defaults. OK reads the rows back into _ParameterValues and sets DialogResult from the
 * validation result, while Cancel empties the list and sets it false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Threading;
using TeltaTia;
using SilverlightSSRS;
using SilverlightSSRS.ReportService;

namespace SilverlightBI.Controls
{
    public partial class ParametersEditor : UserControl
    {
        /// <summary>
        /// Null until a button handler sets it; false after Cancel, and after OK true only when the
        /// validation summary holds no errors.
        /// </summary>
        public bool? DialogResult { get; private set; }
        /// <summary>
        /// ToArray hands callers a new array, so they cannot change the list behind it; it is empty
        /// before OK and after Cancel.
        /// </summary>
        public ParameterValueOrFieldReference[] ParameterValues { get { return _ParameterValues.ToArray(); } }
        /// <summary>
        /// Null is stored as empty text, and the text block is shown only when its text is not
        /// empty.
        /// </summary>
        public string InfoMessage { get { return txtInfoMessage.Text; } set { txtInfoMessage.Text = value ?? string.Empty; txtInfoMessage.SetVisibility(txtInfoMessage.Text.IsNotNullNorEmpty()); } }

        /// <summary>
        /// Row source for the grid and for Restore; an empty array when null is passed, never null.
        /// </summary>
        ReportParameter[] _ReportParameters;
        /// <summary>
        /// Values the editor was opened with; only read through lookups by the Loaded handlers,
        /// never changed here.
        /// </summary>
        List<ParameterValueOrFieldReference> _OriginalParameterValues;
        /// <summary>
        /// Result list, cleared and rebuilt on each OK click and cleared on Cancel.
        /// </summary>
        List<ParameterValueOrFieldReference> _ParameterValues;

        public ParametersEditor(ReportParameter[] reportParameters, ParameterValueOrFieldReference[] parameterValues)
        {
            InitializeComponent();
            _ReportParameters = reportParameters ?? new ReportParameter[0];
            _OriginalParameterValues = new List<ParameterValueOrFieldReference>();
            // A null or empty array leaves the originals empty, so every control falls back to the
            // parameter's defaults.
            if (parameterValues != null && parameterValues.Length > 0)
                _OriginalParameterValues.AddRange(parameterValues);
            _ParameterValues = new List<ParameterValueOrFieldReference>();
            // Binding the parameters creates each row's template controls, and their Loaded
            // handlers below fill in the starting values.
            grdParameters.ItemsSource = _ReportParameters;
        }

        /// <summary>
        /// Shows all values for the parameter joined by commas, so originals a and b appear as
        /// "a,b"; OK splits multi-value text on the same comma.
        /// </summary>
        private void ValueTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as TextBox;
            var param = ctrl.DataContext as ReportParameter;
            if (param == null)
                return;
            // Originals win; defaults are used only when no original value comes back. With
            // neither, the text box keeps its current text.
            var value = _OriginalParameterValues.GetValues(param.Name);
            if (value == null || value.Length == 0)
                value = param.DefaultValues != null && param.DefaultValues.Length > 0 ? param.DefaultValues : null;
            if (value != null)
                ctrl.Text = value.Join(",");
        }

        /// <summary>
        /// A checkbox uses only the first value, converted with ToBoolean.
        /// </summary>
        private void ValueCheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as CheckBox;
            var param = ctrl.DataContext as ReportParameter;
            if (param == null)
                return;
            var value = _OriginalParameterValues.GetValue(param.Name);
            if (value == null)
                value = param.DefaultValues != null && param.DefaultValues.Length > 0 ? param.DefaultValues[0] : null;
            if (value != null)
                ctrl.IsChecked = value.ToBoolean();
        }

        /// <summary>
        /// Items come from the parameter's valid values, and the selection is set by value: first
        /// the original, else the first default.
        /// </summary>
        private void ValueComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as ComboBox;
            var param = ctrl.DataContext as ReportParameter;
            if (param == null)
                return;
            ctrl.ItemsSource = param.ValidValues;
            var value = _OriginalParameterValues.GetValue(param.Name);
            if (value == null)
                value = param.DefaultValues != null && param.DefaultValues.Length > 0 ? param.DefaultValues[0] : null;
            if (value != null)
                ctrl.SelectedValue = value;
        }

        /// <summary>
        /// Builds the items by hand: a select-all item first, then one item per valid value. With
        /// no valid values the box is left without items and the method returns early.
        /// </summary>
        private void ValueMultiSelectComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as MultiSelectComboBox;
            var param = ctrl.DataContext as ReportParameter;
            if (param == null)
                return;
            if (param.ValidValues == null || param.ValidValues.Length == 0)
                return;
            var value = _OriginalParameterValues.GetValues(param.Name);
            var itemAll = new MultiSelectItem
            {
                ParentBox = ctrl,
                Name = "msiSelectAll",
                Label = "(Select All)",
                Value = "*",
            };
            // Checking or unchecking select-all copies its state to every other item and then asks
            // the box to recompute its selection. The handler ignores other properties and returns
            // early while IsModified is true.
            itemAll.PropertyChanged += (s1, e1) =>
            {
                var item = (MultiSelectItem)s1;
                if (item == null || e1.PropertyName != "IsSelected" || item.IsModified)
                    return;
                item.ParentBox.Items.ForEach(x =>
                {
                    if (x != item)
                        x.IsSelected = item.IsSelected;
                });
                item.ParentBox.ProcessSelection();
            };
            itemAll.IsLoaded = true;
            // The select-all item sits at index 0; the clear and default handlers loop from index
            // 1 to leave it alone.
            ctrl.Items.Add(itemAll);
            foreach (var vv in param.ValidValues)
            {
                var item = new MultiSelectItem
                {
                    ParentBox = ctrl,
                    Name = "msi" + vv.Label,
                    Label = vv.Label,
                    Value = vv.Value,
                    IsSelected = false,
                };
                // Originals take priority: if any exist the defaults are not consulted, so a value
                // found only in the defaults stays unselected. Both matches ignore case.
                if (value != null && value.Length > 0)
                    item.IsSelected = value.Contains(vv.Value, StringComparer.OrdinalIgnoreCase);
                else if (param.DefaultValues != null && param.DefaultValues.Length > 0)
                    item.IsSelected = param.DefaultValues.Contains(vv.Value, StringComparer.OrdinalIgnoreCase);
                item.IsLoaded = true;
                ctrl.Items.Add(item);
            }
            ctrl.ProcessSelection();
        }

        /// <summary>
        /// Parses with App.RegionalCulture and keeps only the date part, so a value holding 14:30
        /// selects just that day at midnight.
        /// </summary>
        private void DatePicker_Loaded(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as DatePicker;
            var param = ctrl.DataContext as ReportParameter;
            if (param == null)
                return;
            var value = _OriginalParameterValues.GetValue(param.Name);
            if (value == null)
                value = param.DefaultValues != null && param.DefaultValues.Length > 0 ? param.DefaultValues[0] : null;
            if (value != null)
                ctrl.SelectedDate = DateTime.Parse(value, App.RegionalCulture).Date;
        }

        /// <summary>
        /// Keeps only the time of day and places it on DateTime.MinValue, so the picker carries a
        /// time with no real date; OK later adds that time back onto the picked date.
        /// </summary>
        private void TimePicker_Loaded(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as TimePicker;
            var param = ctrl.DataContext as ReportParameter;
            if (param == null)
                return;
            var value = _OriginalParameterValues.GetValue(param.Name);
            if (value == null)
                value = param.DefaultValues != null && param.DefaultValues.Length > 0 ? param.DefaultValues[0] : null;
            if (value != null)
                ctrl.Value = DateTime.MinValue + DateTime.Parse(value, App.RegionalCulture).TimeOfDay;
        }

        /// <summary>
        /// Shown only for nullable parameters. It starts checked when the originals contain the
        /// parameter name and the value lookup for it returns null.
        /// </summary>
        private void UseNullCheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as CheckBox;
            var param = ctrl.DataContext as ReportParameter;
            if (param == null)
                return;
            ctrl.SetVisibility(param.Nullable);
            if (ctrl.Visibility == Visibility.Visible)
                ctrl.IsChecked = _OriginalParameterValues.ParamExists(param.Name) && _OriginalParameterValues.GetValue(param.Name) == null;
        }

        /// <summary>
        /// Unchecks the checkbox in column 3 of this row, then disables the value control and
        /// blanks it: empty text, no combo selection, an indeterminate checkbox, or every
        /// multi-select item cleared except the first.
        /// </summary>
        private void UseNullCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as CheckBox;
            var param = ctrl.DataContext as ReportParameter;
            if (param == null)
                return;
            // GetCellContent is given the bound parameter to locate this row's cell.
            var chkUseDefault = grdParameters.Columns[3].GetCellContent(param) as CheckBox;
            if (chkUseDefault != null)
                chkUseDefault.IsChecked = false;
            var cellValue = grdParameters.Columns[1].GetCellContent(param);
            if (cellValue == null)
                return;
            if (param.Type != ParameterTypeEnum.DateTime)
            {
                // Only the first control found in the value cell is treated as the editor.
                var ctrls = cellValue.GetVisualChildren<Control>();
                if (ctrls == null || ctrls.Count == 0)
                    return;
                var valueCtrl = ctrls[0];
                valueCtrl.IsEnabled = false;
                if (valueCtrl is TextBox)
                    (valueCtrl as TextBox).Text = string.Empty;
                else if (valueCtrl is ComboBox)
                    (valueCtrl as ComboBox).SelectedIndex = -1;
                else if (valueCtrl is CheckBox)
                    (valueCtrl as CheckBox).IsChecked = null;
                else if (valueCtrl is MultiSelectComboBox)
                {
                    var ctrl2 = valueCtrl as MultiSelectComboBox;
                    // Starting at 1 leaves the select-all item at index 0 untouched.
                    for (int i = 1; i < ctrl2.Items.Count; i++)
                        ctrl2.Items[i].IsSelected = false;
                    ctrl2.ProcessSelection();
                }
            }
            else
            {
                // A DateTime cell can hold both a date picker and a time picker, and each one
                // found is disabled and emptied.
                var dp = cellValue.GetFirstVisualChild<DatePicker>();
                if (dp != null)
                {
                    dp.IsEnabled = false;
                    dp.SelectedDate = null;
                }
                var tp = cellValue.GetFirstVisualChild<TimePicker>();
                if (tp != null)
                {
                    tp.IsEnabled = false;
                    tp.Value = null;
                }
            }
        }

        /// <summary>
        /// Re-enables the editor without restoring any value. Date and time pickers left empty get
        /// today's date and a midnight time (DateTime.MinValue) so they are not blank.
        /// </summary>
        private void UseNullCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as CheckBox;
            var param = ctrl.DataContext as ReportParameter;
            if (param == null)
                return;
            var cellValue = grdParameters.Columns[1].GetCellContent(param);
            if (cellValue == null)
                return;
            if (param.Type != ParameterTypeEnum.DateTime)
            {
                var ctrls = cellValue.GetVisualChildren<Control>();
                if (ctrls == null || ctrls.Count == 0)
                    return;
                var valueCtrl = ctrls[0];
                valueCtrl.IsEnabled = true;
            }
            else
            {
                var dp = cellValue.GetFirstVisualChild<DatePicker>();
                if (dp != null)
                {
                    dp.IsEnabled = true;
                    if (dp.SelectedDate == null)
                        dp.SelectedDate = DateTime.Today;
                }
                var tp = cellValue.GetFirstVisualChild<TimePicker>();
                if (tp != null)
                {
                    tp.IsEnabled = true;
                    if (tp.Value == null)
                        tp.Value = DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Shown only when the parameter has defaults. It starts checked when the parameter name is
        /// absent from the originals.
        /// </summary>
        private void UseDefaultCheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as CheckBox;
            var param = ctrl.DataContext as ReportParameter;
            if (param == null)
                return;
            ctrl.SetVisibility(param.DefaultValues != null && param.DefaultValues.Length > 0);
            if (ctrl.Visibility == Visibility.Visible)
                ctrl.IsChecked = !_OriginalParameterValues.ParamExists(param.Name);
        }

        /// <summary>
        /// Unchecks the checkbox in column 2 of this row, disables the editor and refills it from
        /// the defaults the same way the Loaded handlers do.
        /// </summary>
        private void UseDefaultCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as CheckBox;
            var param = ctrl.DataContext as ReportParameter;
            if (param == null)
                return;
            var chkUseNull = grdParameters.Columns[2].GetCellContent(param) as CheckBox;
            if (chkUseNull != null)
                chkUseNull.IsChecked = false;
            var cellValue = grdParameters.Columns[1].GetCellContent(param);
            if (cellValue == null)
                return;
            if (param.Type != ParameterTypeEnum.DateTime)
            {
                var ctrls = cellValue.GetVisualChildren<Control>();
                if (ctrls == null || ctrls.Count == 0)
                    return;
                var valueCtrl = ctrls[0];
                valueCtrl.IsEnabled = false;
                if (valueCtrl is TextBox)
                {
                    var value = param.DefaultValues != null && param.DefaultValues.Length > 0 ? param.DefaultValues : null;
                    if (value != null)
                        (valueCtrl as TextBox).Text = value.Join(",");
                }
                else if (valueCtrl is ComboBox)
                {
                    var value = param.DefaultValues != null && param.DefaultValues.Length > 0 ? param.DefaultValues[0] : null;
                    if (value != null)
                        (valueCtrl as ComboBox).SelectedValue = value;
                }
                else if (valueCtrl is CheckBox)
                {
                    var value = param.DefaultValues != null && param.DefaultValues.Length > 0 ? param.DefaultValues[0] : null;
                    if (value != null)
                        (valueCtrl as CheckBox).IsChecked = value.ToBoolean();
                }
                else if (valueCtrl is MultiSelectComboBox)
                {
                    var ctrl2 = valueCtrl as MultiSelectComboBox;
                    for (int i = 1; i < ctrl2.Items.Count; i++)
                        ctrl2.Items[i].IsSelected = param.DefaultValues.Contains(ctrl2.Items[i].Value);
                    ctrl2.ProcessSelection();
                }
            }
            else
            {
                var dp = cellValue.GetFirstVisualChild<DatePicker>();
                if (dp != null)
                {
                    dp.IsEnabled = false;
                    // Parsed the same way as in DatePicker_Loaded and TimePicker_Loaded: date part
                    // for the date picker, time of day on DateTime.MinValue for the time picker.
                    var value = param.DefaultValues != null && param.DefaultValues.Length > 0 ? param.DefaultValues[0] : null;
                    if (value != null)
                        dp.SelectedDate = DateTime.Parse(value, App.RegionalCulture).Date;
                }
                var tp = cellValue.GetFirstVisualChild<TimePicker>();
                if (tp != null)
                {
                    tp.IsEnabled = false;
                    var value = param.DefaultValues != null && param.DefaultValues.Length > 0 ? param.DefaultValues[0] : null;
                    if (value != null)
                        tp.Value = DateTime.MinValue + DateTime.Parse(value, App.RegionalCulture).TimeOfDay;
                }
            }
        }

        /// <summary>
        /// Mirrors UseNullCheckBox_Unchecked: it re-enables the editor and gives empty pickers
        /// today's date and midnight, keeping whatever defaults are shown.
        /// </summary>
        private void UseDefaultCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as CheckBox;
            var param = ctrl.DataContext as ReportParameter;
            if (param == null)
                return;
            var cellValue = grdParameters.Columns[1].GetCellContent(param);
            if (cellValue == null)
                return;
            if (param.Type != ParameterTypeEnum.DateTime)
            {
                var ctrls = cellValue.GetVisualChildren<Control>();
                if (ctrls == null || ctrls.Count == 0)
                    return;
                var valueCtrl = ctrls[0];
                valueCtrl.IsEnabled = true;
            }
            else
            {
                var dp = cellValue.GetFirstVisualChild<DatePicker>();
                if (dp != null)
                {
                    dp.IsEnabled = true;
                    if (dp.SelectedDate == null)
                        dp.SelectedDate = DateTime.Today;
                }
                var tp = cellValue.GetFirstVisualChild<TimePicker>();
                if (tp != null)
                {
                    tp.IsEnabled = true;
                    if (tp.Value == null)
                        tp.Value = DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Setting ItemsSource to null and back regenerates the rows, so their Loaded handlers fill
        /// them again from the originals and defaults and the user's edits are dropped.
        /// </summary>
        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            grdParameters.ItemsSource = null;
            grdParameters.ItemsSource = _ReportParameters;
            ctrlValidationSummary.Errors.Clear();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _ParameterValues.Clear();
            DialogResult = false;
        }

        /// <summary>
        /// Walks the grid rows. It skips a row whose column 3 checkbox is checked and stores null
        /// for a row whose column 2 checkbox is checked. Otherwise it reads the editor and checks
        /// its value. Each failure adds a ValidationSummaryItem tied to the parameter name and
        /// control, and the failing row adds no value.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            ctrlValidationSummary.Errors.Clear();
            // Both messages take the parameter name as {0}.
            var invalidRequiredParamMsg = "Parameter '{0}' cannot be blank. Please enter or select a value.";
            var invalidValueParamMsg = "The value provided for the report parameter '{0}' is not valid for its type.";
            // Cleared first so that repeated OK clicks after failed validation do not pile up
            // values.
            _ParameterValues.Clear();
            var rows = grdParameters.GetVisualChildren<DataGridRow>();
            foreach (var row in rows)
            {
                var chkUseNull = grdParameters.Columns[3].GetCellContent(row) as CheckBox;
                if (chkUseNull != null && chkUseNull.IsChecked.Value)
                    continue;
                var cellValue = grdParameters.Columns[1].GetCellContent(row);
                if (cellValue == null)
                    return;
                // The first control in the value cell gives both the editor and, through its
                // DataContext, the parameter.
                var valueCtrl = cellValue.GetFirstVisualChild<Control>();
                if (valueCtrl != null)
                {
                    var param = valueCtrl.DataContext as ReportParameter;
                    if (param == null)
                        return;
                    var chkUseDefault = grdParameters.Columns[2].GetCellContent(row) as CheckBox;
                    if (chkUseDefault != null && chkUseDefault.IsChecked.Value)
                    {
                        // Stored as null rather than read from the disabled editor.
                        _ParameterValues.SetValue(param.Name, null);
                        continue;
                    }
                    if (param.Type != ParameterTypeEnum.DateTime)
                    {
                        if (valueCtrl is TextBox)
                        {
                            if (!param.MultiValue)
                            {
                                var value = (valueCtrl as TextBox).Text;
                                if (!param.AllowBlank && value.IsNullOrEmpty())
                                    ctrlValidationSummary.Errors.Add(new ValidationSummaryItem(string.Format(invalidRequiredParamMsg, param.Name), null, ValidationSummaryItemType.PropertyError, new ValidationSummaryItemSource(param.Name, valueCtrl), this));
                                else if (!isValidValue(param, value))
                                    ctrlValidationSummary.Errors.Add(new ValidationSummaryItem(string.Format(invalidValueParamMsg, param.Name), null, ValidationSummaryItemType.PropertyError, new ValidationSummaryItemSource(param.Name, valueCtrl), this));
                                else
                                    _ParameterValues.SetValue(param.Name, value);
                            }
                            else
                            {
                                // Splits on commas, drops empty pieces, then trims: " a, ,b"
                                // splits into " a", " ", "b", which trimming turns into "a", "",
                                // "b".
                                var values = (valueCtrl as TextBox).Text.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                values = values.Select(x => x.Trim()).ToArray();
                                // The blank check runs before the type checks; when blanks are
                                // allowed, an empty list passes and is stored as is.
                                if (!param.AllowBlank)
                                {
                                    if (values == null || values.Length == 0)
                                    {
                                        ctrlValidationSummary.Errors.Add(new ValidationSummaryItem(string.Format(invalidRequiredParamMsg, param.Name), null, ValidationSummaryItemType.PropertyError, new ValidationSummaryItemSource(param.Name, valueCtrl), this));
                                        continue;
                                    }
                                }
                                // One bad entry rejects the whole list; "1,x" fails for an Integer
                                // parameter.
                                if (values.Any(x => !isValidValue(param, x)))
                                    ctrlValidationSummary.Errors.Add(new ValidationSummaryItem(string.Format(invalidValueParamMsg, param.Name), null, ValidationSummaryItemType.PropertyError, new ValidationSummaryItemSource(param.Name, valueCtrl), this));
                                else
                                    _ParameterValues.SetValues(param.Name, values);
                            }
                        }
                        else if (valueCtrl is ComboBox)
                        {
                            // The selected value is cast to string and checked only against the
                            // blank rule, not by isValidValue.
                            var value = (string)(valueCtrl as ComboBox).SelectedValue;
                            if (!param.AllowBlank && value.IsNullOrEmpty())
                                ctrlValidationSummary.Errors.Add(new ValidationSummaryItem(string.Format(invalidRequiredParamMsg, param.Name), null, ValidationSummaryItemType.PropertyError, new ValidationSummaryItemSource(param.Name, valueCtrl), this));
                            else
                                _ParameterValues.SetValue(param.Name, value);
                        }
                        else if (valueCtrl is CheckBox)
                        {
                            // Stored as the text of the nullable bool, so "True" or "False", and
                            // an empty string for an indeterminate checkbox.
                            _ParameterValues.SetValue(param.Name, (valueCtrl as CheckBox).IsChecked.ToString());
                        }
                        else if (valueCtrl is MultiSelectComboBox)
                        {
                            var ctrl = valueCtrl as MultiSelectComboBox;
                            // The select-all item is left out, and each value is stored as it
                            // is. One entry is added per selected value.
                            var values = ctrl.Items.Where(item => item.IsSelected && item.Value != "*").Select(item => item.Value).ToList();
                            // With blanks allowed and nothing selected, no entry is added for the
                            // parameter.
                            if (!param.AllowBlank && values.Count == 0)
                                ctrlValidationSummary.Errors.Add(new ValidationSummaryItem(string.Format(invalidRequiredParamMsg, param.Name), null, ValidationSummaryItemType.PropertyError, new ValidationSummaryItemSource(param.Name, valueCtrl), this));
                            else
                                foreach (var value in values)
                                    _ParameterValues.AddParameter(param.Name, value);
                        }
                    }
                    else
                    {
                        // For DateTime a missing date is an error even when AllowBlank is true.
                        var dp = cellValue.GetFirstVisualChild<DatePicker>();
                        if (dp.SelectedDate == null)
                            ctrlValidationSummary.Errors.Add(new ValidationSummaryItem(string.Format(invalidRequiredParamMsg, param.Name), null, ValidationSummaryItemType.PropertyError, new ValidationSummaryItemSource(param.Name, dp), this));
                        else
                        {
                            // Keeps the picked day and adds the time picker's time of day in
                            // seconds; a time of 09:15 adds 32400 + 900 = 33300 seconds.
                            var result = new DateTime(dp.SelectedDate.Value.Ticks).Date;
                            var tp = cellValue.GetFirstVisualChild<TimePicker>();
                            if (tp.Value != null)
                                result = result.AddSeconds(tp.Value.Value.TimeOfDay.TotalSeconds);
                            // Formatted with App.RegionalCulture, the same culture the Loaded
                            // handlers use when parsing.
                            _ParameterValues.AddParameter(param.Name, result.ToString(App.RegionalCulture));
                        }
                    }
                }
            }
            // Only rows that added an error make this false.
            DialogResult = ctrlValidationSummary.Errors.Count == 0;
        }

        /// <summary>
        /// Checks only that the text parses as the parameter's type: Boolean through bool.TryParse,
        /// and Float, Integer and DateTime through the TryParse overloads that use the current
        /// culture rather than App.RegionalCulture. Any other type, such as String, is always
        /// accepted. So "2.5" fails for Integer and, under a culture with "." as the decimal mark,
        /// passes for Float.
        /// </summary>
        private bool isValidValue(ReportParameter p, string value)
        {
            bool bool_value;
            if (p.Type == ParameterTypeEnum.Boolean)
                return bool.TryParse(value, out bool_value);
            float float_value;
            if (p.Type == ParameterTypeEnum.Float)
                return float.TryParse(value, out float_value);
            int int_value;
            if (p.Type == ParameterTypeEnum.Integer)
                return int.TryParse(value, out int_value);
            DateTime dt_value;
            if (p.Type == ParameterTypeEnum.DateTime)
                return DateTime.TryParse(value, out dt_value);
            return true;
        }
    }
}
