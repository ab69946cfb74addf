/*
 * Builds a grid editor for report parameter values from the parameter definitions and stored
 * values, and reads the edited values back. LoadItems groups the stored values by name. It then
 * adds one grid row per parameter that prompts the user, choosing the editor from the definition:
 * a multi-select or single combo box when choices exist, a check box, date picker or numeric box
 * for typed single-value defaults, and a text box otherwise. Each editor created gets its
 * ReportParameter as Tag, joins paramValues, and sits beside a null check box whose Tag points
 * back at it. SaveParameterValues walks paramValues in row order, skips editors marked null, turns
 * the rest into ParameterValue entries and stores them in ParameterValues, so LoadItems has to run
 * first or the result is an empty array.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Linq;
using SilverlightBI.Library;
using System.Windows.Browser;
using System.Xml.XPath;
using SilverlightSSRS;

namespace SilverlightBI
{
    public partial class ParametersEdit : UserControl
    {
        string ssrsEndpoint;
        /// <summary>
        /// Definitions passed to the last LoadItems call that received two non-null arrays.
        /// </summary>
        internal SilverlightSSRS.ReportService.ReportParameter[] ReportParameters;
        /// <summary>
        /// Holds the stored values handed to LoadItems until SaveParameterValues replaces it with
        /// the values read from the editors.
        /// </summary>
        internal SilverlightSSRS.ReportService.ParameterValue[] ParameterValues;
        /// <summary>
        /// One editor control per rendered parameter, in row order, each carrying its
        /// ReportParameter in Tag; SaveParameterValues reads values back from this list. Nothing
        /// here clears it or the grid, so a second LoadItems call appends more rows and editors.
        /// </summary>
        List<FrameworkElement> paramValues = new List<FrameworkElement>();

        public ParametersEdit()
        {
            // InitializeComponent has to run first so the named labels exist before their texts
            // are replaced.
            InitializeComponent();

            // Each header label gets the result of TalteVo.Translate called with a resource key
            // and the label's current XAML text.
            lbName.Text = TalteVo.Translate("rsName2", lbName.Text);
            lbDataType.Text = TalteVo.Translate("rsDataType2", lbDataType.Text);
            lbHasDefault.Text = TalteVo.Translate("rsHasDefault", lbHasDefault.Text);
            lbDefaultValue.Text = TalteVo.Translate("rsDefaultValue", lbDefaultValue.Text);
            lbIsNull.Text = TalteVo.Translate("rsIsNull", lbIsNull.Text);
            lbPromptUser.Text = TalteVo.Translate("rsPromptUser", lbPromptUser.Text);
            lbPromptCaption.Text = TalteVo.Translate("rsPromptCaption", lbPromptCaption.Text);
            lbState.Text = TalteVo.Translate("rsState", lbState.Text);
        }

        /// <summary>
        /// Fills gridResults with one row per user-prompted parameter. isWritable decides whether
        /// editors and null boxes can be enabled; when it is false, query-based parameters are also
        /// shown instead of skipped.
        /// </summary>
        internal void LoadItems(SilverlightSSRS.ReportService.ReportParameter[] reportParameters, SilverlightSSRS.ReportService.ParameterValue[] parameterValues, bool isWritable)
        {
            // The info label is collapsed for read-only use even when the arrays turn out to be
            // null and the method returns right after.
            if (!isWritable)
            {
                lbParamInfo.Visibility = Visibility.Collapsed;
            }

            // With either array null no rows are built and both fields keep their earlier values.
            if (reportParameters == null || parameterValues == null) return;
            
            // Groups stored values by parameter name, e.g. [(A,"1"), (A,"2"), (B,"x")] gives A →
            // ["1","2"] and B → ["x"]; a name repeats because a multi-value parameter stores one
            // entry per value.
            var pvs = new Dictionary<string, List<string>>();
            foreach (var pv in parameterValues)
            {
                if (!pvs.ContainsKey(pv.Name))
                    pvs.Add(pv.Name, new List<string>());
                pvs[pv.Name].AddSafe(pv.Value);
            }
            ReportParameters = reportParameters;
            ParameterValues = parameterValues;

            // Parameters that do not prompt the user get no row and no editor, so
            // SaveParameterValues sends nothing for them.
            foreach (var reportParameter in reportParameters)
            {
                if ((reportParameter.PromptUserSpecified && reportParameter.PromptUser))
                {
                    // Query-based parameters are left out only when editing is allowed; in
                    // read-only mode they get a row like any other.
                    if (reportParameter.QueryParameterSpecified && reportParameter.QueryParameter && isWritable)
                        continue;
                    // hasValidValues records whether the server supplied the choice list; it stays
                    // false when the list below is built from defaults, which changes how
                    // multi-select items are preselected.
                    var hasValidValues = reportParameter.ValidValues != null && reportParameter.ValidValues.Length > 0;
                    var validValues = reportParameter.ValidValues;
                    // Without server valid values the defaults become the choice list with label
                    // equal to value, e.g. defaults ["x","y"] give two items labeled and valued
                    // "x" and "y". This sends such parameters to a combo editor instead of a text
                    // box.
                    if (reportParameter.ValidValues == null || reportParameter.ValidValues.Length == 0)
                        if (reportParameter.DefaultValues != null && reportParameter.DefaultValues.Length > 0)
                        {
                            validValues = new SilverlightSSRS.ReportService.ValidValue[reportParameter.DefaultValues.Length];
                            var i = 0;
                            foreach (var dv in reportParameter.DefaultValues)
                            {
                                validValues[i] = new SilverlightSSRS.ReportService.ValidValue { Label = dv, Value = dv };
                                i++;
                            }
                        }

                    // Each parameter adds one auto-height row, and every cell below uses
                    // RowDefinitions.Count - 1 to land in it. Columns are 0 name, 1 type, 2
                    // has-default, 3 value editor, 4 null box, 5 prompt flag, 6 prompt caption, 7
                    // state.
                    this.gridResults.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                    this.gridResults.Children.Add(b3);
                    Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                    Grid.SetColumn(b3, 0);
                    TextBlock tb1 = new TextBlock() { Text = reportParameter.Name, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center };
                    b3.Child = tb1;
                    b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                    this.gridResults.Children.Add(b3);
                    Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                    Grid.SetColumn(b3, 1);
                    tb1 = new TextBlock() { Text = reportParameter.Type.ToString(), VerticalAlignment = VerticalAlignment.Center, Margin = TalteVo.DefaultMargin };
                    b3.Child = tb1;
                    b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                    this.gridResults.Children.Add(b3);
                    Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                    Grid.SetColumn(b3, 2);
                    // The has-default box is display only and gets no Tag, so SaveParameterValues
                    // never takes it for a null box.
                    CheckBox cbHasDefault = new CheckBox { IsEnabled = false, IsChecked = (reportParameter.DefaultValues != null && reportParameter.DefaultValues.Length > 0), Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                    b3.Child = cbHasDefault;
                    b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                    this.gridResults.Children.Add(b3);
                    Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                    Grid.SetColumn(b3, 3);
                    // A non-empty choice list, from the server or built from defaults, selects a
                    // combo editor; otherwise a typed editor or a text box follows.
                    if (validValues != null && validValues.Length > 0)
                    {
                        // Both MultiValue and MultiValueSpecified must be true for the
                        // multi-select editor; every other case gets a single-choice ComboBox.
                        if (reportParameter.MultiValue && reportParameter.MultiValueSpecified)
                        {
                            // Enabled only when writable and not a parameter with both Nullable
                            // and NullableSpecified set; such a parameter starts disabled because
                            // its null box starts checked.
                            MultiSelectComboBox cb = new MultiSelectComboBox() { IsEnabled = isWritable && (!reportParameter.Nullable || (reportParameter.Nullable && !reportParameter.NullableSpecified)) };
                            paramValues.Add(cb);

                            for (int i = 0; i < validValues.Length; i++)
                                if (validValues != null)
                                {
                                    // Each value item's Name is "mcbi" plus its label; the
                                    // select-all branch below finds value items by that prefix.
                                    var cbi = new MultiSelectItem()
                                    {
                                        ParentBox = cb,
                                        Tag = reportParameter.Type,
                                        Name = "mcbi" + validValues[i].Label,
                                        Label = validValues[i].Label,
                                        Value = validValues[i].Value,
                                        IsSelected = false,
                                    };


                                    // Defaults preselect matching items only when the server
                                    // supplied the list; when the list was built from defaults,
                                    // every item would match a default and start selected.
                                    if (hasValidValues && reportParameter.DefaultValues != null)
                                    {
                                        for (int j = 0; j < reportParameter.DefaultValues.Length; j++)
                                        {
                                            if (reportParameter.DefaultValues[j] == validValues[i].Value)
                                            {
                                                // IsLoaded is cleared before each selection made in
                                                // code and set again afterward; the same bracket is
                                                // used for every programmatic selection change in
                                                // this method.
                                                cbi.IsLoaded = false;
                                                cbi.IsSelected = true;
                                                cbi.IsLoaded = true;
                                                break;
                                            }
                                        }
                                    }
                                    // Stored values preselect items not already picked by a
                                    // default, e.g. stored A → ["1","2"] selects the items valued
                                    // "1" and "2".
                                    if (!cbi.IsSelected && pvs != null && pvs.ContainsKey(reportParameter.Name) && pvs[reportParameter.Name].Contains(validValues[i].Value))
                                    {
                                        cbi.IsLoaded = false;
                                        cbi.IsSelected = true;
                                        cbi.IsLoaded = true;
                                    }

                                    // The handler is attached after the initial selection above,
                                    // so that selection does not run it. Once the select-all item
                                    // is inserted at index 0, the scan below starts at 1 to cover
                                    // only value items.
                                    cbi.PropertyChanged += (s, e) =>
                                        {
                                            var v = (MultiSelectItem)s;
                                            if (v != null)
                                                if (e.PropertyName == "IsSelected")
                                                {
                                                    if (v.IsSelected)
                                                    {
                                                        // bAll ends true only when every value item is
                                                        // selected; the loop does not stop early.
                                                        bool bAll = true;
                                                        for (int idx = 1; idx < v.ParentBox.Items.Count; idx++)
                                                        {
                                                            if (!v.ParentBox.Items[idx].IsSelected)
                                                            {
                                                                bAll = false;
                                                            }
                                                        }
                                                        if (bAll)
                                                        {
                                                            // IsModified is raised on the select-all item while
                                                            // it is ticked so its own handler skips the cascade
                                                            // to all items, then lowered again right after.
                                                            v.IsLoaded = false;
                                                            v.ParentBox.Items[0].IsModified = true;
                                                            v.ParentBox.Items[0].IsSelected = true;
                                                            v.ParentBox.Items[0].IsModified = false;
                                                            v.IsLoaded = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Deselecting any value item unticks select-all the
                                                        // same way, leaving the other value items as they
                                                        // are.
                                                        v.IsLoaded = false;
                                                        v.ParentBox.Items[0].IsModified = true;
                                                        v.ParentBox.Items[0].IsSelected = false;
                                                        v.ParentBox.Items[0].IsModified = false;
                                                        v.IsLoaded = true;
                                                    }
                                                }
                                        };
                                    // Set after the handler is attached and before the item enters
                                    // the list.
                                    cbi.IsLoaded = true;
                                    cb.Items.Add(cbi);
                                }
                            // The select-all item's Value "*" is how SaveParameterValues
                            // recognizes it.
                            var selectAllItem = new MultiSelectItem { Name = "mcbiAllItems", Label = "(Select All)", Value = "*", ParentBox = cb };
                            // Unless the change came from a value item's handler (IsModified set),
                            // ticking or unticking select-all copies its state to every item in
                            // the list.
                            selectAllItem.PropertyChanged += (s, e) =>
                            {
                                var v = (MultiSelectItem)s;
                                if (v != null)
                                    if (e.PropertyName == "IsSelected")
                                        if (!v.IsModified)
                                        {
                                            for (int i = 0; i < v.ParentBox.Items.Count; i++)
                                            {
                                                v.IsLoaded = false;
                                                v.ParentBox.Items[i].IsSelected = v.IsSelected;
                                                v.IsLoaded = true;
                                            }
                                        }
                            };
                            // Everything is preselected when the number of stored values for the
                            // name equals the number of choices; only counts are compared, e.g. 3
                            // stored values and 3 choices tick all items.
                            if (validValues != null && pvs != null && pvs.ContainsKey(reportParameter.Name) && pvs[reportParameter.Name].Count == validValues.Length)
                            {
                                selectAllItem.IsSelected = true;
                                // The select-all item is not in cb.Items yet, so this loop covers
                                // only value items even though its name also starts with "mcbi".
                                foreach (
                                    var cbi in
                                    cb.Items.Where(i => i.Name.StartsWith("mcbi")))
                                {
                                    cbi.IsLoaded = false;
                                    cbi.IsSelected = true;
                                    cbi.IsLoaded = true;
                                }
                            }
                            else
                                selectAllItem.IsSelected = false;
                            selectAllItem.IsLoaded = true;
                            // Inserted at index 0 last, which is where both handlers and
                            // SaveParameterValues expect it.
                            cb.Items.Insert(0, selectAllItem);
                            b3.Child = cb;

                            b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                            this.gridResults.Children.Add(b3);
                            Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                            // Null box: checked and disabled when Nullable and NullableSpecified
                            // are both true, otherwise unchecked and enabled only when writable.
                            // Its Tag is the editor it controls, and SaveParameterValues finds it
                            // by that reference.
                            var cachedValue = new CheckBox { IsEnabled = reportParameter.NullableSpecified && reportParameter.Nullable ? false : isWritable, IsChecked = reportParameter.NullableSpecified && reportParameter.Nullable, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                            cachedValue.Tag = cb;
                            // Checking the null box disables the editor and unchecking it enables
                            // the editor again; a null IsChecked also enables it.
                            cachedValue.Click += (s, e) =>
                                {
                                    var b = (CheckBox)s;
                                    var c = (MultiSelectComboBox)b.Tag;
                                    if (b.IsChecked.HasValue)
                                    {
                                        if (b.IsChecked.Value)
                                        {
                                            c.IsEnabled = false;
                                        }
                                        else
                                        {
                                            c.IsEnabled = true;
                                        }
                                    }
                                    else
                                        c.IsEnabled = true;
                                };
                            b3.Child = cachedValue;
                            cb.Tag = reportParameter;
                            Grid.SetColumn(b3, 4);
                        }
                        else
                        {
                            // Only the first stored value is used for a single-choice parameter.
                            string val = null;
                            if (pvs.ContainsKey(reportParameter.Name) && pvs[reportParameter.Name].Count > 0)
                                val = pvs[reportParameter.Name][0];
                            var cb = new ComboBox() { IsEnabled = isWritable && (!reportParameter.Nullable || (reportParameter.Nullable && !reportParameter.NullableSpecified)) };
                            paramValues.Add(cb);
                            for (int i = 0; validValues != null && i < validValues.Length; i++)
                            {
                                var cbi = new ComboBoxItem { Content = validValues[i].Label, Tag = validValues[i].Value };
                                cb.Items.Add(cbi);
                                // The item whose Value equals the stored value is selected; if
                                // several match, the last one wins.
                                if (val != null && validValues[i].Value == val)
                                    cb.SelectedIndex = cb.Items.Count - 1;
                            }
                            // With no match the last item is selected, e.g. choices A, B, C with
                            // stored "Z" or no stored value select C.
                            if (cb.SelectedIndex == -1 && cb.Items.Count > 0)
                                cb.SelectedIndex = cb.Items.Count - 1;
                            b3.Child = cb;

                            b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                            this.gridResults.Children.Add(b3);
                            Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                            CheckBox cachedValue = new CheckBox { IsEnabled = reportParameter.NullableSpecified && reportParameter.Nullable ? false : isWritable, IsChecked = reportParameter.NullableSpecified && reportParameter.Nullable, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                            cachedValue.Tag = cb;
                            // Same rule as the multi-select null box in one line: the editor is
                            // enabled exactly when the box is not checked.
                            cachedValue.Click += (s, e) =>
                                ((ComboBox)((CheckBox)s).Tag).IsEnabled = !(((CheckBox)s).IsChecked.HasValue && ((CheckBox)s).IsChecked.Value);
                            b3.Child = cachedValue;
                            cb.Tag = reportParameter;
                            Grid.SetColumn(b3, 4);
                        }
                    }
                    else
                    {
                        // typedEditor tells the text-box fallback below whether the switch has
                        // already taken over the value cell.
                        var typedEditor = false;
                        // Typed editors need defaults, a specified type and a single-value
                        // parameter; without defaults every type falls to the text box.
                        if (reportParameter.DefaultValues != null && reportParameter.DefaultValues.Length > 0 && reportParameter.TypeSpecified)
                        {
                            if (!reportParameter.MultiValue || !reportParameter.MultiValueSpecified)
                            {
                                // Set before the switch, so a String parameter still reaches the
                                // text box; a type matching no case sets it true while the default
                                // case places nothing.
                                typedEditor = reportParameter.Type != SilverlightSSRS.ReportService.ParameterTypeEnum.String;
                                switch (reportParameter.Type)
                                {
                                    case SilverlightSSRS.ReportService.ParameterTypeEnum.Boolean:
                                        var valBool = false;
                                        // A default that fails to parse leaves the box unchecked,
                                        // e.g. "True" checks it and "yes" does not.
                                        Boolean.TryParse(reportParameter.DefaultValues[0], out valBool);
                                        // This editor is itself a CheckBox, but its Tag becomes
                                        // the ReportParameter rather than an editor, so it is
                                        // never taken for a null box.
                                        var dtb = new CheckBox { IsEnabled = isWritable, IsChecked = valBool, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                                        paramValues.Add(dtb);
                                        b3.Child = dtb;

                                        b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                                        this.gridResults.Children.Add(b3);
                                        Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                                        var cachedBool = new CheckBox { IsEnabled = reportParameter.NullableSpecified && reportParameter.Nullable ? false : isWritable, IsChecked = reportParameter.NullableSpecified && reportParameter.Nullable, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                                        cachedBool.Tag = dtb;
                                        // Checking the null box disables the Boolean editor and
                                        // unchecking enables it; a null IsChecked also enables it.
                                        cachedBool.Click += (s, e) =>
                                        {
                                            var b = (CheckBox)s;
                                            var c = (Control)b.Tag;
                                            if (b.IsChecked.HasValue)
                                            {
                                                if (b.IsChecked.Value)
                                                {
                                                    c.IsEnabled = false;
                                                }
                                                else
                                                {
                                                    c.IsEnabled = true;
                                                }
                                            }
                                            else
                                                c.IsEnabled = true;
                                        };
                                        b3.Child = cachedBool;
                                        dtb.Tag = reportParameter;
                                        Grid.SetColumn(b3, 4);
                                        break;
                                    case SilverlightSSRS.ReportService.ParameterTypeEnum.DateTime:
                                        var valDateTime = DateTime.Now;
                                        // On a parse failure TryParse writes DateTime.MinValue, so
                                        // DateTime.Now is set again in that case.
                                        if (!DateTime.TryParse(reportParameter.DefaultValues[0], out valDateTime))
                                            valDateTime = DateTime.Now;
                                        // Both DisplayDate and Text get the default;
                                        // SaveParameterValues reads back DisplayDate.
                                        var dtd = new DatePicker { IsEnabled = isWritable, DisplayDate = valDateTime, Text = valDateTime.ToString(), Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                                        paramValues.Add(dtd);
                                        b3.Child = dtd;

                                        b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                                        this.gridResults.Children.Add(b3);
                                        Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                                        var cachedDateTime = new CheckBox { IsEnabled = reportParameter.NullableSpecified && reportParameter.Nullable ? false : isWritable, IsChecked = reportParameter.NullableSpecified && reportParameter.Nullable, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                                        cachedDateTime.Tag = dtd;
                                        cachedDateTime.Click += (s, e) =>
                                        {
                                            var b = (CheckBox)s;
                                            var c = (Control)b.Tag;
                                            if (b.IsChecked.HasValue)
                                            {
                                                if (b.IsChecked.Value)
                                                {
                                                    c.IsEnabled = false;
                                                }
                                                else
                                                {
                                                    c.IsEnabled = true;
                                                }
                                            }
                                            else
                                                c.IsEnabled = true;
                                        };
                                        b3.Child = cachedDateTime;
                                        dtd.Tag = reportParameter;
                                        Grid.SetColumn(b3, 4);
                                        break;
                                    case SilverlightSSRS.ReportService.ParameterTypeEnum.Float:
                                        var valFloat = 0d;
                                        // Parsed with the invariant culture and NumberStyles.Any,
                                        // e.g. "1.5" gives 1.5; a failed parse leaves 0.
                                        double.TryParse(reportParameter.DefaultValues[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out valFloat);
                                        // Four decimal places with steps of 0.01; a nonzero
                                        // DecimalPlaces is how SaveParameterValues tells this
                                        // editor from the integer one.
                                        var dtfl = new NumericUpDown() { IsEnabled = isWritable, Value = valFloat, DecimalPlaces = 4, Increment = 0.01d, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                                        paramValues.Add(dtfl);
                                        b3.Child = dtfl;

                                        b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                                        this.gridResults.Children.Add(b3);
                                        Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                                        var cachedFloat = new CheckBox { IsEnabled = reportParameter.NullableSpecified && reportParameter.Nullable ? false : isWritable, IsChecked = reportParameter.NullableSpecified && reportParameter.Nullable, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                                        cachedFloat.Tag = dtfl;
                                        cachedFloat.Click += (s, e) =>
                                        {
                                            var b = (CheckBox)s;
                                            var c = (Control)b.Tag;
                                            if (b.IsChecked.HasValue)
                                            {
                                                if (b.IsChecked.Value)
                                                {
                                                    c.IsEnabled = false;
                                                }
                                                else
                                                {
                                                    c.IsEnabled = true;
                                                }
                                            }
                                            else
                                                c.IsEnabled = true;
                                        };
                                        b3.Child = cachedFloat;
                                        dtfl.Tag = reportParameter;
                                        Grid.SetColumn(b3, 4);
                                        break;
                                    case SilverlightSSRS.ReportService.ParameterTypeEnum.Integer:
                                        var valInt = 0;
                                        // A failed parse leaves 0, e.g. "12" gives 12 while "1.5"
                                        // or "abc" give 0.
                                        Int32.TryParse(reportParameter.DefaultValues[0], out valInt);
                                        // DecimalPlaces 0 marks this as the integer editor when
                                        // values are saved.
                                        var dti = new NumericUpDown() { IsEnabled = isWritable, Value = valInt, DecimalPlaces = 0, Increment = 1d, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                                        paramValues.Add(dti);
                                        b3.Child = dti;

                                        b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                                        this.gridResults.Children.Add(b3);
                                        Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                                        var cachedInt = new CheckBox { IsEnabled = reportParameter.NullableSpecified && reportParameter.Nullable ? false : isWritable, IsChecked = reportParameter.NullableSpecified && reportParameter.Nullable, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                                        cachedInt.Tag = dti;
                                        cachedInt.Click += (s, e) =>
                                        {
                                            var b = (CheckBox)s;
                                            var c = (Control)b.Tag;
                                            if (b.IsChecked.HasValue)
                                            {
                                                if (b.IsChecked.Value)
                                                {
                                                    c.IsEnabled = false;
                                                }
                                                else
                                                {
                                                    c.IsEnabled = true;
                                                }
                                            }
                                            else
                                                c.IsEnabled = true;
                                        };
                                        b3.Child = cachedInt;
                                        dti.Tag = reportParameter;
                                        Grid.SetColumn(b3, 4);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        // The text box serves String parameters, multi-value parameters without
                        // choices, and parameters lacking defaults or a specified type.
                        if (!typedEditor)
                        {
                            var val2 = "";
                            if (reportParameter.DefaultValues != null && reportParameter.DefaultValues.Length > 0)
                            {
                                // Non-blank defaults are joined with commas, e.g. ["a", "", "b"]
                                // gives "a,b"; SaveParameterValues splits on the same comma for
                                // multi-value parameters.
                                for (int i = 0; i < reportParameter.DefaultValues.Length; i++)
                                {
                                    if (!string.IsNullOrWhiteSpace(reportParameter.DefaultValues[i]))
                                        val2 += (val2 == "" ? "" : ",") + reportParameter.DefaultValues[i];
                                }
                            }

                            // The enabling terms reduce to isWritable && !Nullable, so a nullable
                            // parameter's text box starts disabled even when NullableSpecified is
                            // false and its null box is unchecked.
                            TextBox tb = new TextBox() { IsEnabled = isWritable && (!reportParameter.Nullable || (reportParameter.Nullable && !reportParameter.NullableSpecified)) && !reportParameter.Nullable, Text = val2, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, MaxWidth = 120 };
                            paramValues.Add(tb);
                            b3.Child = tb;

                            b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                            this.gridResults.Children.Add(b3);
                            Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                            var cachedNone = new CheckBox { IsEnabled = reportParameter.NullableSpecified && reportParameter.Nullable ? false : isWritable, IsChecked = reportParameter.NullableSpecified && reportParameter.Nullable, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                            cachedNone.Tag = tb;
                            // The text box is enabled exactly when its null box is not checked.
                            cachedNone.Click += (s, e) =>
                                ((TextBox)((CheckBox)s).Tag).IsEnabled = !(((CheckBox)s).IsChecked.HasValue && ((CheckBox)s).IsChecked.Value);
                            b3.Child = cachedNone;
                            tb.Tag = reportParameter;
                            Grid.SetColumn(b3, 4);
                        }
                    }

                    // The last three cells are filled for every rendered row, whichever editor was
                    // chosen.
                    b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                    this.gridResults.Children.Add(b3);
                    Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                    // Always checked here, since the row exists only when PromptUserSpecified and
                    // PromptUser are both true.
                    CheckBox userPrompt = new CheckBox { IsEnabled = false, IsChecked = (reportParameter.PromptUserSpecified && reportParameter.PromptUser), Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                    b3.Child = userPrompt;
                    Grid.SetColumn(b3, 5);

                    b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                    this.gridResults.Children.Add(b3);
                    Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                    // The caption is shown read-only and is empty when Prompt is null.
                    TextBox prompt = new TextBox() { IsEnabled = false, MaxLength = 20, Text = (reportParameter.PromptUserSpecified && reportParameter.PromptUser && reportParameter.Prompt != null) ? reportParameter.Prompt : "", TextWrapping = TextWrapping.Wrap, Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center, MaxWidth = 120 };
                    b3.Child = prompt;
                    Grid.SetColumn(b3, 6);

                    b3 = new Border { BorderBrush = TalteVo.DefaultBorderBrush };
                    this.gridResults.Children.Add(b3);
                    Grid.SetRow(b3, this.gridResults.RowDefinitions.Count - 1);
                    tb1 = new TextBlock { Text = reportParameter.State.ToString(), Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center };
                    b3.Child = tb1;
                    Grid.SetColumn(b3, 7);
                }
            }
        }

        /// <summary>
        /// Reads the editors back into ParameterValue entries, one per value and in row order, and
        /// stores the array in ParameterValues besides returning it.
        /// </summary>
        internal SilverlightSSRS.ReportService.ParameterValue[] SaveParameterValues()
        {
            List<SilverlightSSRS.ReportService.ParameterValue> pv = new List<SilverlightSSRS.ReportService.ParameterValue>();
            foreach (var paramValue in paramValues)
            {
                // Only editors derived from UserControl are skipped when disabled. Other
                // editors are skipped when their null box is checked.
                if (paramValue is UserControl && ((UserControl)paramValue).IsEnabled == false)
                    continue;
                // A null box is found by its Tag referring to this very editor; when it is
                // checked, no value at all is sent for the parameter.
                if (gridResults.Children.OfType<Border>().Any(b => b.Child is CheckBox && ((CheckBox)b.Child).Tag == (object)paramValue && ((CheckBox)b.Child).IsChecked == true))
                    continue;
                // Only editors tagged with their ReportParameter produce values; LoadItems tags
                // every editor it creates.
                if (paramValue.Tag != null && paramValue.Tag is SilverlightSSRS.ReportService.ReportParameter)
                {
                    var reportParameter = (SilverlightSSRS.ReportService.ReportParameter)paramValue.Tag;
                    if (paramValue is CheckBox)
                    {
                        // The Boolean editor sends "True" or "False", with an indeterminate state
                        // sent as "False".
                        pv.Add(new SilverlightSSRS.ReportService.ParameterValue { Name = reportParameter.Name, Value = ((CheckBox)paramValue).IsChecked.HasValue ? ((CheckBox)paramValue).IsChecked.Value.ToString() : "False" });
                    }
                    else if (paramValue is TextBox)
                    {
                        // Multi-value text is trimmed as a whole and then split on commas, e.g.
                        // "a, b " gives "a" and " b"; an empty box yields one empty value.
                        if (reportParameter.MultiValue && reportParameter.MultiValueSpecified)
                        {
                            string[] listVals = ((TextBox)paramValue).Text.Trim().Split(',');
                            for (int i = 0; i < listVals.Length; i++)
                                pv.Add(new SilverlightSSRS.ReportService.ParameterValue { Name = reportParameter.Name, Value = listVals[i] });
                        }
                        else
                            pv.Add(new SilverlightSSRS.ReportService.ParameterValue { Name = reportParameter.Name, Value = ((TextBox)paramValue).Text.Trim() });
                    }
                    else if (paramValue is NumericUpDown)
                    {
                        // DecimalPlaces 0 identifies the integer editor, whose value is cast to
                        // int, e.g. 3.0 gives "3"; the float editor's value is written with
                        // double.ToString.
                        pv.Add(new SilverlightSSRS.ReportService.ParameterValue { Name = reportParameter.Name, Value = ((NumericUpDown)paramValue).DecimalPlaces == 0 ? ((int)((NumericUpDown)paramValue).Value).ToString() : ((double)((NumericUpDown)paramValue).Value).ToString() });
                    }
                    else if (paramValue is DatePicker)
                    {
                        // The date sent is DisplayDate formatted with DateTime.ToString.
                        pv.Add(new SilverlightSSRS.ReportService.ParameterValue { Name = reportParameter.Name, Value = ((DatePicker)paramValue).DisplayDate.ToString() });
                    }
                    else if (paramValue is ComboBox)
                    {
                        var comboBox = (ComboBox)paramValue;
                        // The value sent is the selected item's Tag, which holds the choice's
                        // Value; with no selection or a non-string Tag a null value is still sent
                        // for the name.
                        if (comboBox.SelectedIndex > -1 && ((ComboBoxItem)((ComboBox)paramValue).Items[comboBox.SelectedIndex]).Tag is string)
                            pv.Add(new SilverlightSSRS.ReportService.ParameterValue { Name = reportParameter.Name, Value = (string)(((ComboBoxItem)((ComboBox)paramValue).Items[comboBox.SelectedIndex]).Tag) });
                        else
                            pv.Add(new SilverlightSSRS.ReportService.ParameterValue { Name = reportParameter.Name, Value = null });
                    }
                    else if (paramValue is MultiSelectComboBox)
                    {
                        var comboBox = (MultiSelectComboBox)paramValue;
                        // With select-all ticked every choice is sent whether or not its own item
                        // is selected; otherwise only selected items other than "*" are sent.
                        if (comboBox.Items.Count > 0 && comboBox.Items[0].IsSelected && comboBox.Items[0].Value == "*")
                        {
                            for (int i = 1; i < comboBox.Items.Count; i++)
                                pv.Add(new SilverlightSSRS.ReportService.ParameterValue { Name = reportParameter.Name, Value = comboBox.Items[i].Value });
                        }
                        else
                        {
                            foreach (var comboBoxItem in comboBox.Items)
                                if (comboBoxItem.Value != "*" && comboBoxItem.IsSelected)
                                    pv.Add(new SilverlightSSRS.ReportService.ParameterValue { Name = reportParameter.Name, Value = comboBoxItem.Value });
                        }
                    }
                }
            }
            // The saved array replaces the values LoadItems stored.
            ParameterValues = pv.ToArray();
            return ParameterValues;
        }
    }
}
