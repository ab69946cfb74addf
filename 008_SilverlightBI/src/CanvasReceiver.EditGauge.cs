/*
 * Builds and shows a dialog for editing one gauge, whose settings live in a GaugeDefinition stored
 * in the gauge's Tag. Value, Minimum, Maximum and, when the gauge has a marker indicator, Marker
 * can each come from a result cell, picked by row and column caption, or from a typed number.
 * Selection handlers copy cell values into the number boxes and move the other boxes so the bounds
 * keep enclosing the value. The definition is flagged as being edited while the dialog is open. On
 * OK the chosen numbers, unames, format strings, range percentages and tooltips are written back,
 * and SetGaugeValues redraws the gauge.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;
using SilverlightBI.Library;
using System.ComponentModel;

namespace SilverlightBI
{
    public partial class CanvasReceiver : UserControl, IOpenSave, SilverlightOlap.IMainPage, INotifyPropertyChanged
    
    {
    /// <summary>
    /// Does nothing for a gauge whose Tag is not a GaugeDefinition. All controls are locals
    /// captured by the lambdas below, so each call builds its own separate set of controls and
    /// handlers, and nothing is written to the definition before OK.
    /// </summary>
    internal void EditGauge(SilverlightGauges.Gauge gauge)
        {
            Utils.GaugeDefinition gd = gauge.Tag as Utils.GaugeDefinition;

            if (gd == null) return;

            // Stays true while the dialog is open; both the OK handler and the Closed handler set
            // it back to false.
            gd.IsEdited = true;


            // Outer layout with two rows: row 0 holds the indicator expander and row 1 the range
            // expander, which is only added when the gauge has ranges.
            Grid grid = new Grid() { Margin = this.margin };

            grid.RowDefinitions.Add(new RowDefinition() { Height = System.Windows.GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition() { Height = System.Windows.GridLength.Auto });
            Expander expValue = new Expander() { Header = TalteVo.Translate("rsIndicatorSettings", "Indicator Settings"), Margin = margin, IsExpanded = true, HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch };

            grid.Children.Add(expValue);
            Grid gridValue = new Grid() { Margin = margin };
            expValue.Content = gridValue;

            // Five rows (Value, Minimum, Maximum, Marker, Font Size) by five columns (label, row
            // combo, column combo, manual check box, number box). The Marker row stays empty when
            // the gauge has no marker indicator.
            gridValue.RowDefinitions.Add(new RowDefinition() { Height = System.Windows.GridLength.Auto });
            gridValue.RowDefinitions.Add(new RowDefinition() { Height = System.Windows.GridLength.Auto });
            gridValue.RowDefinitions.Add(new RowDefinition() { Height = System.Windows.GridLength.Auto });
            gridValue.RowDefinitions.Add(new RowDefinition() { Height = System.Windows.GridLength.Auto });
            gridValue.RowDefinitions.Add(new RowDefinition() { Height = System.Windows.GridLength.Auto });
            gridValue.ColumnDefinitions.Add(new ColumnDefinition() { Width = System.Windows.GridLength.Auto });
            gridValue.ColumnDefinitions.Add(new ColumnDefinition() { Width = System.Windows.GridLength.Auto });
            gridValue.ColumnDefinitions.Add(new ColumnDefinition() { Width = System.Windows.GridLength.Auto });
            gridValue.ColumnDefinitions.Add(new ColumnDefinition() { Width = System.Windows.GridLength.Auto });
            gridValue.ColumnDefinitions.Add(new ColumnDefinition() { Width = System.Windows.GridLength.Auto });

            TextBlock labelValue = new TextBlock() { Text = TalteVo.Translate("rsValue", "Value") + ":", FontWeight = FontWeights.Bold, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
            gridValue.Children.Add(labelValue);
            Grid.SetRow(labelValue, 0);
            Grid.SetColumn(labelValue, 0);

            // Lists the row captions, so SelectedValue is a caption string; the OK handler maps it
            // back to a uname through rowCaptions. Enabled only in cell mode, that is when the
            // value is not manual.
            ComboBox cmbRowValue = new ComboBox() { IsEnabled = !gd.ValueManual, ItemsSource = gd.rowCaptions.Keys, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };

            // Restores the saved row by mapping its uname to an index through rowTuples, but only
            // if that index is within the list. Otherwise it picks a default counted from the end,
            // with a different offset per setting: Value takes the fourth from last, Min the
            // third, Marker the second and Max the last. With five rows that gives indices 1, 2, 3
            // and 4. Shorter lists fall back to index 0. The SelectionChanged handlers are
            // attached further down, so this initial selection does not reload the number box.
            if (!gd.ValueManual && gd.rowTuples.ContainsKey(gd.ValueRowUname) && cmbRowValue.Items.Count > gd.rowTuples[gd.ValueRowUname])
                cmbRowValue.SelectedIndex = gd.rowTuples[gd.ValueRowUname];
            else if (cmbRowValue.Items.Count > 3)
                cmbRowValue.SelectedIndex = cmbRowValue.Items.Count - 4;
            else if (cmbRowValue.Items.Count > 0)
                cmbRowValue.SelectedIndex = 0;

            gridValue.Children.Add(cmbRowValue);
            Grid.SetRow(cmbRowValue, 0);
            Grid.SetColumn(cmbRowValue, 1);


            // Column picker for the Value cell. It is filled from columnCaptions, so its
            // SelectedValue is also a caption string.
            ComboBox cmbColumnValue = new ComboBox() { IsEnabled = !gd.ValueManual, ItemsSource = gd.columnCaptions.Keys, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };


            gridValue.Children.Add(cmbColumnValue);
            Grid.SetRow(cmbColumnValue, 0);
            Grid.SetColumn(cmbColumnValue, 2);

            // The check box can only be toggled when there are column captions. With none it is
            // disabled but still shows the stored manual flag.
            CheckBox chkManualValue = new CheckBox() { IsChecked = gd.ValueManual, IsEnabled = gd.columnCaptions.Count > 0, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };

            gridValue.Children.Add(chkManualValue);
            Grid.SetRow(chkManualValue, 0);
            Grid.SetColumn(chkManualValue, 3);

            // Range of plus or minus 1e12 with two decimals, starting at the stored gd.Value even
            // in cell mode. In cell mode it shows the cell number, and in manual mode it takes the
            // typed number; the OK handler saves it in both cases.
            NumericUpDown nudManualValue = new NumericUpDown() { IsEnabled = gd.ValueManual, MinWidth = 120, DecimalPlaces = 2, Margin = this.margin, Minimum = -1000000000000, Maximum = +1000000000000, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.Value };
            gridValue.Children.Add(nudManualValue);
            Grid.SetRow(nudManualValue, 0);
            Grid.SetColumn(nudManualValue, 4);

            // Restores the saved column through columnTuples when its index is in range, otherwise
            // defaults to the first column. As with the row, this runs before the SelectionChanged
            // handler is attached, so it fires nothing.
            if (!gd.ValueManual && gd.columnTuples.ContainsKey(gd.ValueColumnUname) && cmbColumnValue.Items.Count > gd.columnTuples[gd.ValueColumnUname])
                cmbColumnValue.SelectedIndex = gd.columnTuples[gd.ValueColumnUname];
            else if (cmbColumnValue.Items.Count > 0)
                cmbColumnValue.SelectedIndex = 0;

            // Switches which editor is active: the combos in cell mode, the number box in manual
            // mode. Returning to cell mode reloads the number box from the selected cell. Unlike
            // the SelectionChanged handlers, this reload does not move Min or Max.
            chkManualValue.Click += new RoutedEventHandler((object s2, RoutedEventArgs e2) =>
            {
                cmbRowValue.IsEnabled = cmbColumnValue.IsEnabled = !chkManualValue.IsChecked.Value;
                nudManualValue.IsEnabled = chkManualValue.IsChecked.Value;

                if (!chkManualValue.IsChecked.Value && cmbRowValue.SelectedIndex > -1 && cmbColumnValue.SelectedIndex > -1)
                {

                    // Cell keys are row-major: colHierarchyCount * rowIndex + columnIndex. For
                    // example, colHierarchyCount 3 with row index 2 and column index 1 gives key
                    // 7. A missing key leaves the box unchanged.
                    int key = gd.colHierarchyCount * cmbRowValue.SelectedIndex + (cmbColumnValue.SelectedIndex);

                    if (gd.cellValues.ContainsKey(key))
                        nudManualValue.Value = gd.cellValues[key];
                }
            });

            TextBlock labelMin = new TextBlock() { Text = TalteVo.Translate("rsMinimum", "Minimum") + ":", FontWeight = FontWeights.Bold, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
            gridValue.Children.Add(labelMin);
            Grid.SetRow(labelMin, 1);
            Grid.SetColumn(labelMin, 0);

            // Same row picker as for Value, but its default falls back to the third-from-last row
            // when more than two rows exist.
            ComboBox cmbRowMin = new ComboBox() { IsEnabled = !gd.MinManual, ItemsSource = gd.rowCaptions.Keys, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };

            if (!gd.MinManual && gd.rowTuples.ContainsKey(gd.MinRowUname) && cmbRowMin.Items.Count > gd.rowTuples[gd.MinRowUname])
                cmbRowMin.SelectedIndex = gd.rowTuples[gd.MinRowUname];
            else if (cmbRowMin.Items.Count > 2)
                cmbRowMin.SelectedIndex = cmbRowMin.Items.Count - 3;
            else if (cmbRowMin.Items.Count > 0)
                cmbRowMin.SelectedIndex = 0;


            gridValue.Children.Add(cmbRowMin);
            Grid.SetRow(cmbRowMin, 1);
            Grid.SetColumn(cmbRowMin, 1);

            ComboBox cmbColumnMin = new ComboBox() { IsEnabled = !gd.MinManual, ItemsSource = gd.columnCaptions.Keys, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };


            gridValue.Children.Add(cmbColumnMin);
            Grid.SetRow(cmbColumnMin, 1);
            Grid.SetColumn(cmbColumnMin, 2);

            CheckBox chkManualMin = new CheckBox() { IsChecked = gd.MinManual, Margin = this.margin, IsEnabled = gd.columnCaptions.Count > 0, VerticalAlignment = System.Windows.VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };

            gridValue.Children.Add(chkManualMin);
            Grid.SetRow(chkManualMin, 1);
            Grid.SetColumn(chkManualMin, 3);

            // Holds the lower bound. The Min handlers below push Value, Max and Marker up to it,
            // and validation on OK requires it not to exceed Value or Max.
            NumericUpDown nudManualMin = new NumericUpDown() { IsEnabled = gd.MinManual, Width = 120, DecimalPlaces = 2, Margin = this.margin, Minimum = -1000000000000, Maximum = +1000000000000, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.Min };
            gridValue.Children.Add(nudManualMin);
            Grid.SetRow(nudManualMin, 1);
            Grid.SetColumn(nudManualMin, 4);

            // Restores the saved Min column or takes the first. It runs before the Min
            // SelectionChanged handlers exist, so it triggers nothing.
            if (!gd.MinManual && gd.columnTuples.ContainsKey(gd.MinColumnUname) && cmbColumnMin.Items.Count > gd.columnTuples[gd.MinColumnUname])
                cmbColumnMin.SelectedIndex = gd.columnTuples[gd.MinColumnUname];
            else if (cmbColumnMin.Items.Count > 0)
                cmbColumnMin.SelectedIndex = 0;


            // Same toggle as for Value, applied to the Min row. On return to cell mode it reloads
            // Min from the selected cell without adjusting the other boxes.
            chkManualMin.Click += new RoutedEventHandler((object s2, RoutedEventArgs e2) =>
            {
                cmbRowMin.IsEnabled = cmbColumnMin.IsEnabled = !chkManualMin.IsChecked.Value;
                nudManualMin.IsEnabled = chkManualMin.IsChecked.Value;

                if (!chkManualMin.IsChecked.Value && cmbRowMin.SelectedIndex > -1 && cmbColumnMin.SelectedIndex > -1)
                {
                    int key = gd.colHierarchyCount * cmbRowMin.SelectedIndex + (cmbColumnMin.SelectedIndex);

                    if (gd.cellValues.ContainsKey(key))
                        nudManualMin.Value = gd.cellValues[key];
                }
            });

            TextBlock labelMax = new TextBlock() { Text = TalteVo.Translate("rsMaximum", "Maximum") + ":", FontWeight = FontWeights.Bold, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
            gridValue.Children.Add(labelMax);
            Grid.SetRow(labelMax, 2);
            Grid.SetColumn(labelMax, 0);

            ComboBox cmbRowMax = new ComboBox() { IsEnabled = !gd.MaxManual, ItemsSource = gd.rowCaptions.Keys, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };

            // Max defaults to the last row. A second fallback is not needed because Count - 1 is a
            // valid index for any non-empty list.
            if (!gd.MaxManual && gd.rowTuples.ContainsKey(gd.MaxRowUname) && cmbRowMax.Items.Count > gd.rowTuples[gd.MaxRowUname])
                cmbRowMax.SelectedIndex = gd.rowTuples[gd.MaxRowUname];
            else if (cmbRowMax.Items.Count > 0)
                cmbRowMax.SelectedIndex = cmbRowMax.Items.Count - 1;

            gridValue.Children.Add(cmbRowMax);
            Grid.SetRow(cmbRowMax, 2);
            Grid.SetColumn(cmbRowMax, 1);

            ComboBox cmbColumnMax = new ComboBox() { IsEnabled = !gd.MaxManual, ItemsSource = gd.columnCaptions.Keys, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };


            gridValue.Children.Add(cmbColumnMax);
            Grid.SetRow(cmbColumnMax, 2);
            Grid.SetColumn(cmbColumnMax, 2);

            CheckBox chkManualMax = new CheckBox() { IsChecked = gd.MaxManual, Margin = this.margin, IsEnabled = gd.columnCaptions.Count > 0, VerticalAlignment = System.Windows.VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };

            gridValue.Children.Add(chkManualMax);
            Grid.SetRow(chkManualMax, 2);
            Grid.SetColumn(chkManualMax, 3);

            // Holds the upper bound. The Max handlers pull Value, Min and Marker down to it, and
            // validation on OK requires it to be at least Value and Min.
            NumericUpDown nudManualMax = new NumericUpDown() { IsEnabled = gd.MaxManual, Width = 120, DecimalPlaces = 2, Margin = this.margin, Minimum = -1000000000000, Maximum = +1000000000000, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.Max };
            gridValue.Children.Add(nudManualMax);
            Grid.SetRow(nudManualMax, 2);
            Grid.SetColumn(nudManualMax, 4);

            if (!gd.MaxManual && gd.columnTuples.ContainsKey(gd.MaxColumnUname) && cmbColumnMax.Items.Count > gd.columnTuples[gd.MaxColumnUname])
                cmbColumnMax.SelectedIndex = gd.columnTuples[gd.MaxColumnUname];
            else if (cmbColumnMax.Items.Count > 0)
                cmbColumnMax.SelectedIndex = 0;


            // Same toggle for the Max row. Returning to cell mode reloads Max from the selected
            // cell and leaves the other boxes as they are.
            chkManualMax.Click += new RoutedEventHandler((object s2, RoutedEventArgs e2) =>
            {
                cmbRowMax.IsEnabled = cmbColumnMax.IsEnabled = !chkManualMax.IsChecked.Value;
                nudManualMax.IsEnabled = chkManualMax.IsChecked.Value;

                if (!chkManualMax.IsChecked.Value && cmbRowMax.SelectedIndex > -1 && cmbColumnMax.SelectedIndex > -1)
                {
                    int key = gd.colHierarchyCount * cmbRowMax.SelectedIndex + (cmbColumnMax.SelectedIndex);

                    if (gd.cellValues.ContainsKey(key))
                        nudManualMax.Value = gd.cellValues[key];
                }
            });

            // Only the first MarkerIndicator among the gauge's indicators counts. Whether one
            // exists decides whether the Marker row is built and whether a marker value is saved.
            SilverlightGauges.Indicator ind = null;

            foreach (SilverlightGauges.Indicator i in gauge.Indicators)
                if (i is SilverlightGauges.MarkerIndicator)
                {
                    ind = i as SilverlightGauges.MarkerIndicator;
                    break;
                }

            // These stay null when there is no marker indicator. Later code checks nudMarker or
            // cmbRowMarker for null before touching them.
            ComboBox cmbColumnMarker = null;
            ComboBox cmbRowMarker = null;
            CheckBox chkManualMarker = null;
            NumericUpDown nudMarker = null;

            if (ind != null)
            {
                TextBlock labelMarker = new TextBlock() { Text = TalteVo.Translate("rsMarker", "Marker") + ":", FontWeight = FontWeights.Bold, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
                gridValue.Children.Add(labelMarker);
                Grid.SetRow(labelMarker, 3);
                Grid.SetColumn(labelMarker, 0);

                cmbRowMarker = new ComboBox() { IsEnabled = !gd.MarkerManual, ItemsSource = gd.rowCaptions.Keys, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };

                // Restores the saved marker row, or defaults to the second-from-last row, or to
                // index 0 for a one-item list.
                if (!gd.MarkerManual && gd.rowTuples.ContainsKey(gd.MarkerRowUname) && cmbRowMarker.Items.Count > gd.rowTuples[gd.MarkerRowUname])
                    cmbRowMarker.SelectedIndex = gd.rowTuples[gd.MarkerRowUname];
                else if (cmbRowMarker.Items.Count > 1)
                    cmbRowMarker.SelectedIndex = cmbRowMarker.Items.Count - 2;
                else if (cmbRowMarker.Items.Count > 0)
                    cmbRowMarker.SelectedIndex = 0;

                gridValue.Children.Add(cmbRowMarker);
                Grid.SetRow(cmbRowMarker, 3);
                Grid.SetColumn(cmbRowMarker, 1);

                cmbColumnMarker = new ComboBox() { IsEnabled = !gd.MarkerManual, ItemsSource = gd.columnCaptions.Keys, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
                gridValue.Children.Add(cmbColumnMarker);
                Grid.SetRow(cmbColumnMarker, 3);
                Grid.SetColumn(cmbColumnMarker, 2);

                chkManualMarker = new CheckBox() { IsChecked = gd.MarkerManual, Margin = this.margin, IsEnabled = gd.columnCaptions.Count > 0, VerticalAlignment = System.Windows.VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };

                gridValue.Children.Add(chkManualMarker);
                Grid.SetRow(chkManualMarker, 3);
                Grid.SetColumn(chkManualMarker, 3);

                nudMarker = new NumericUpDown() { IsEnabled = gd.MarkerManual, Width = 120, DecimalPlaces = 2, Margin = this.margin, Minimum = -1000000000000, Maximum = +1000000000000, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.MarkerValue };
                gridValue.Children.Add(nudMarker);
                Grid.SetRow(nudMarker, 3);
                Grid.SetColumn(nudMarker, 4);

                // Loads the selected cell into the marker box. It then raises Max or lowers Min so
                // they enclose the marker, and then widens them again to enclose Value. For
                // example, with Min 0, Max 100 and a marker cell of 120, Max becomes 120. Nothing
                // happens in manual mode or without a selection in both combos.
                cmbRowMarker.SelectionChanged += new SelectionChangedEventHandler((object s3, SelectionChangedEventArgs e3) =>
                {
                    if (!chkManualMarker.IsChecked.Value && cmbRowMarker.SelectedIndex > -1 && cmbColumnMarker.SelectedIndex > -1)
                    {

                        int key = gd.colHierarchyCount * cmbRowMarker.SelectedIndex + (cmbColumnMarker.SelectedIndex);

                        if (gd.cellValues.ContainsKey(key))
                        {
                            nudMarker.Value = gd.cellValues[key];

                            if (nudMarker.Value > nudManualMax.Value)
                                nudManualMax.Value = nudMarker.Value;

                            if (nudManualMin.Value > nudMarker.Value)
                                nudManualMin.Value = nudMarker.Value;

                            if (nudManualValue.Value < nudManualMin.Value)
                                nudManualMin.Value = nudManualValue.Value;

                            if (nudManualValue.Value > nudManualMax.Value)
                                nudManualMax.Value = nudManualValue.Value;

                        }
                    }
                });

                // Starts like the row handler by loading the marker and widening Min or Max around
                // it. It then moves Value into the range Min to Max instead of moving the bounds.
                // For example, with Min 10, Max 50 and Value 60, Value becomes 50.
                cmbColumnMarker.SelectionChanged += new SelectionChangedEventHandler((object s3, SelectionChangedEventArgs e3) =>
                {
                    if (!chkManualMarker.IsChecked.Value && cmbRowMarker.SelectedIndex > -1 && cmbColumnMarker.SelectedIndex > -1)
                    {

                        int key = gd.colHierarchyCount * cmbRowMarker.SelectedIndex + (cmbColumnMarker.SelectedIndex);

                        if (gd.cellValues.ContainsKey(key))
                        {
                            nudMarker.Value = gd.cellValues[key];

                            if (nudMarker.Value > nudManualMax.Value)
                                nudManualMax.Value = nudMarker.Value;

                            if (nudManualMin.Value > nudMarker.Value)
                                nudManualMin.Value = nudMarker.Value;

                            if (nudManualValue.Value < nudManualMin.Value)
                                nudManualValue.Value = nudManualMin.Value;

                            if (nudManualValue.Value > nudManualMax.Value)
                                nudManualValue.Value = nudManualMax.Value;

                        }
                    }
                });

                // This column selection is made after the column-marker handler is attached. Going
                // from no selection to an item raises SelectionChanged, so in cell mode the marker
                // box is loaded from its cell, and the other boxes adjusted, while the dialog is
                // still being built.
                if (!gd.MarkerManual && gd.columnTuples.ContainsKey(gd.MarkerColumnUname) && cmbColumnMarker.Items.Count > gd.columnTuples[gd.MarkerColumnUname])
                    cmbColumnMarker.SelectedIndex = gd.columnTuples[gd.MarkerColumnUname];
                else if (cmbColumnMarker.Items.Count > 0)
                    cmbColumnMarker.SelectedIndex = 0;

                // Switches the marker between cell and manual mode. Returning to cell mode reloads
                // the marker and applies the same adjustments as the column-marker handler: the
                // bounds widen around the marker, then Value is moved into range.
                chkManualMarker.Click += new RoutedEventHandler((object s2, RoutedEventArgs e2) =>
                {
                    cmbRowMarker.IsEnabled = cmbColumnMarker.IsEnabled = !chkManualMarker.IsChecked.Value;
                    nudMarker.IsEnabled = chkManualMarker.IsChecked.Value;

                    if (!chkManualMarker.IsChecked.Value && cmbRowMarker.SelectedIndex > -1 && cmbColumnMarker.SelectedIndex > -1)
                    {
                        int key = gd.colHierarchyCount * cmbRowMarker.SelectedIndex + (cmbColumnMarker.SelectedIndex);

                        if (gd.cellValues.ContainsKey(key))
                        {
                            nudMarker.Value = gd.cellValues[key];

                            if (nudMarker.Value > nudManualMax.Value)
                                nudManualMax.Value = nudMarker.Value;

                            if (nudManualMin.Value > nudMarker.Value)
                                nudManualMin.Value = nudMarker.Value;

                            if (nudManualValue.Value < nudManualMin.Value)
                                nudManualValue.Value = nudManualMin.Value;

                            if (nudManualValue.Value > nudManualMax.Value)
                                nudManualValue.Value = nudManualMax.Value;

                        }
                    }
                });
            }

            TextBlock labelFontSize = new TextBlock() { Text = TalteVo.Translate("rsFontSize", "Font Size") + ":", FontWeight = FontWeights.Bold, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
            gridValue.Children.Add(labelFontSize);
            Grid.SetRow(labelFontSize, 4);
            Grid.SetColumn(labelFontSize, 0);

            // Font size runs from 1 to 100 and has no cell mode, so it is always edited directly.
            NumericUpDown nudFontSize = new NumericUpDown() { MinWidth = 40, DecimalPlaces = 2, Margin = this.margin, Minimum = 1, Maximum = 100, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.FontSize };
            gridValue.Children.Add(nudFontSize);
            Grid.SetRow(nudFontSize, 4);
            Grid.SetColumn(nudFontSize, 1);


            // These Value handlers are attached only now, after all initial selections. Changing
            // the row loads the cell into the Value box and widens Min or Max to enclose it. For
            // example, with Min 10 and a cell value of 4, Min becomes 4.
            cmbRowValue.SelectionChanged += new SelectionChangedEventHandler((object s3, SelectionChangedEventArgs e3) =>
            {
                if (!chkManualValue.IsChecked.Value && cmbRowValue.SelectedIndex > -1 && cmbColumnValue.SelectedIndex > -1)
                {

                    int key = gd.colHierarchyCount * cmbRowValue.SelectedIndex + (cmbColumnValue.SelectedIndex);

                    if (gd.cellValues.ContainsKey(key))
                    {
                        nudManualValue.Value = gd.cellValues[key];

                        if (nudManualValue.Value < nudManualMin.Value)
                            nudManualMin.Value = nudManualValue.Value;

                        if (nudManualValue.Value > nudManualMax.Value)
                            nudManualMax.Value = nudManualValue.Value;
                    }
                }
            });

            // Same as the Value row handler, triggered by changing the column. It loads the cell
            // and widens Min or Max around the new Value.
            cmbColumnValue.SelectionChanged += new SelectionChangedEventHandler((object s3, SelectionChangedEventArgs e3) =>
            {
                if (!chkManualValue.IsChecked.Value && cmbRowValue.SelectedIndex > -1 && cmbColumnValue.SelectedIndex > -1)
                {

                    int key = gd.colHierarchyCount * cmbRowValue.SelectedIndex + (cmbColumnValue.SelectedIndex);

                    if (gd.cellValues.ContainsKey(key))
                    {
                        nudManualValue.Value = gd.cellValues[key];

                        if (nudManualValue.Value < nudManualMin.Value)
                            nudManualMin.Value = nudManualValue.Value;

                        if (nudManualValue.Value > nudManualMax.Value)
                            nudManualMax.Value = nudManualValue.Value;
                    }
                }
            });

            // Loads the cell into Min, then raises Value, Max and, if present, Marker to at least
            // the new Min. For example, a new Min of 50 with Value 30 and Max 40 sets both to 50.
            cmbRowMin.SelectionChanged += new SelectionChangedEventHandler((object s3, SelectionChangedEventArgs e3) =>
            {
                if (!chkManualMin.IsChecked.Value && cmbRowMin.SelectedIndex > -1 && cmbColumnMin.SelectedIndex > -1)
                {

                    int key = gd.colHierarchyCount * cmbRowMin.SelectedIndex + (cmbColumnMin.SelectedIndex);

                    if (gd.cellValues.ContainsKey(key))
                    {
                        nudManualMin.Value = gd.cellValues[key];

                        if (nudManualValue.Value < nudManualMin.Value)
                            nudManualValue.Value = nudManualMin.Value;

                        if (nudManualMin.Value > nudManualMax.Value)
                            nudManualMax.Value = nudManualMin.Value;

                        if (nudMarker != null && nudMarker.Value < nudManualMin.Value)
                            nudMarker.Value = nudManualMin.Value;
                    }
                }
            });

            // Column counterpart of the Min row handler, with the same raising of Value, Max and
            // Marker.
            cmbColumnMin.SelectionChanged += new SelectionChangedEventHandler((object s3, SelectionChangedEventArgs e3) =>
            {
                if (!chkManualMin.IsChecked.Value && cmbRowMin.SelectedIndex > -1 && cmbColumnMin.SelectedIndex > -1)
                {

                    int key = gd.colHierarchyCount * cmbRowMin.SelectedIndex + (cmbColumnMin.SelectedIndex);

                    if (gd.cellValues.ContainsKey(key))
                    {
                        nudManualMin.Value = gd.cellValues[key];

                        if (nudManualValue.Value < nudManualMin.Value)
                            nudManualValue.Value = nudManualMin.Value;

                        if (nudManualMin.Value > nudManualMax.Value)
                            nudManualMax.Value = nudManualMin.Value;

                        if (nudMarker != null && nudMarker.Value < nudManualMin.Value)
                            nudMarker.Value = nudManualMin.Value;
                    }
                }
            });

            // Mirror of the Min handlers. It loads the cell into Max, then lowers Value, Min and,
            // if present, Marker to at most the new Max. For example, a new Max of 20 with Value
            // 35 sets Value to 20.
            cmbRowMax.SelectionChanged += new SelectionChangedEventHandler((object s3, SelectionChangedEventArgs e3) =>
            {
                if (!chkManualMax.IsChecked.Value && cmbRowMax.SelectedIndex > -1 && cmbColumnMax.SelectedIndex > -1)
                {

                    int key = gd.colHierarchyCount * cmbRowMax.SelectedIndex + (cmbColumnMax.SelectedIndex);

                    if (gd.cellValues.ContainsKey(key))
                    {
                        nudManualMax.Value = gd.cellValues[key];

                        if (nudManualValue.Value > nudManualMax.Value)
                            nudManualValue.Value = nudManualMax.Value;

                        if (nudManualMin.Value > nudManualMax.Value)
                            nudManualMin.Value = nudManualMax.Value;

                        if (nudMarker != null && nudMarker.Value > nudManualMax.Value)
                            nudMarker.Value = nudManualMax.Value;
                    }
                }
            });

            // Column counterpart of the Max row handler, with the same lowering of the other
            // boxes.
            cmbColumnMax.SelectionChanged += new SelectionChangedEventHandler((object s3, SelectionChangedEventArgs e3) =>
            {
                if (!chkManualMax.IsChecked.Value && cmbRowMax.SelectedIndex > -1 && cmbColumnMax.SelectedIndex > -1)
                {

                    int key = gd.colHierarchyCount * cmbRowMax.SelectedIndex + (cmbColumnMax.SelectedIndex);

                    if (gd.cellValues.ContainsKey(key))
                    {
                        nudManualMax.Value = gd.cellValues[key];

                        if (nudManualValue.Value > nudManualMax.Value)
                            nudManualValue.Value = nudManualMax.Value;

                        if (nudManualMin.Value > nudManualMax.Value)
                            nudManualMin.Value = nudManualMax.Value;

                        if (nudMarker != null && nudMarker.Value > nudManualMax.Value)
                            nudMarker.Value = nudManualMax.Value;
                    }
                }
            });

            // Left null when the gauge has no ranges; the OK handler writes range settings only
            // for the controls that exist.
            NumericUpDown nudManualRangeStart = null;
            NumericUpDown nudManualRangeEnd = null;
            CheckBox chkSwitchColors = null;

            if (gauge.Ranges.Count > 0)
            {
                SilverlightGauges.Range r = gauge.Ranges[0];

                Expander expRanges = new Expander() { Header = TalteVo.Translate("rsRangeSettings", "Range Settings"), Margin = margin, IsExpanded = true, HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch };

                grid.Children.Add(expRanges);
                Grid.SetRow(expRanges, 1);

                Grid gridRanges = new Grid() { Margin = margin };
                expRanges.Content = gridRanges;

                gridRanges.RowDefinitions.Add(new RowDefinition() { Height = System.Windows.GridLength.Auto });
                gridRanges.RowDefinitions.Add(new RowDefinition() { Height = System.Windows.GridLength.Auto });
                gridRanges.RowDefinitions.Add(new RowDefinition() { Height = System.Windows.GridLength.Auto });
                gridRanges.RowDefinitions.Add(new RowDefinition() { Height = System.Windows.GridLength.Auto });

                gridRanges.ColumnDefinitions.Add(new ColumnDefinition() { Width = System.Windows.GridLength.Auto });
                gridRanges.ColumnDefinitions.Add(new ColumnDefinition() { Width = System.Windows.GridLength.Auto });
                gridRanges.ColumnDefinitions.Add(new ColumnDefinition() { Width = System.Windows.GridLength.Auto });

                TextBlock labelYellowRangeStart = new TextBlock() { Text = TalteVo.Translate("rsYellowRangeStart", "Yellow Range Start") + ":", FontWeight = FontWeights.Bold, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
                gridRanges.Children.Add(labelYellowRangeStart);
                Grid.SetRow(labelYellowRangeStart, 0);
                Grid.SetColumn(labelYellowRangeStart, 0);

                // Range bounds are stored as fractions and shown as percentages from 0 to 100. For
                // example, a RangeStart of 0.25 shows as 25, and the OK handler divides by 100 to
                // store 0.25 again.
                nudManualRangeStart = new NumericUpDown() { MinWidth = 80, DecimalPlaces = 2, Margin = margin, Minimum = 0, Maximum = 100, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.RangeStart * 100 };
                gridRanges.Children.Add(nudManualRangeStart);
                Grid.SetRow(nudManualRangeStart, 0);
                Grid.SetColumn(nudManualRangeStart, 1);


                // The same variable is reassigned for each later label. Every assignment creates a
                // new TextBlock and adds it to the grid, so earlier labels remain.
                labelYellowRangeStart = new TextBlock() { Text = "%", FontWeight = FontWeights.Bold, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
                gridRanges.Children.Add(labelYellowRangeStart);
                Grid.SetRow(labelYellowRangeStart, 0);
                Grid.SetColumn(labelYellowRangeStart, 2);

                labelYellowRangeStart = new TextBlock() { Text = TalteVo.Translate("rsYellowRangeEnd", "Yellow Range End") + ":", FontWeight = FontWeights.Bold, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
                gridRanges.Children.Add(labelYellowRangeStart);
                Grid.SetRow(labelYellowRangeStart, 1);
                Grid.SetColumn(labelYellowRangeStart, 0);

                nudManualRangeEnd = new NumericUpDown() { MinWidth = 80, DecimalPlaces = 2, Margin = margin, Minimum = 0, Maximum = 100, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.RangeEnd * 100 };
                gridRanges.Children.Add(nudManualRangeEnd);
                Grid.SetRow(nudManualRangeEnd, 1);
                Grid.SetColumn(nudManualRangeEnd, 1);

                labelYellowRangeStart = new TextBlock() { Text = "%", FontWeight = FontWeights.Bold, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
                gridRanges.Children.Add(labelYellowRangeStart);
                Grid.SetRow(labelYellowRangeStart, 1);
                Grid.SetColumn(labelYellowRangeStart, 2);

                labelYellowRangeStart = new TextBlock() { Text = TalteVo.Translate("rsSwitchColors", "Switch Colors") + ":", FontWeight = FontWeights.Bold, Margin = this.margin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
                gridRanges.Children.Add(labelYellowRangeStart);
                Grid.SetRow(labelYellowRangeStart, 2);
                Grid.SetColumn(labelYellowRangeStart, 0);

                // Spans columns 1 and 2 because this row has no percent label.
                chkSwitchColors = new CheckBox() { IsChecked = gd.SwitchRangeColors, Margin = this.margin, IsEnabled = true, VerticalAlignment = System.Windows.VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };

                gridRanges.Children.Add(chkSwitchColors);
                Grid.SetRow(chkSwitchColors, 2);
                Grid.SetColumn(chkSwitchColors, 1);
                Grid.SetColumnSpan(chkSwitchColors, 2);
            }




            DialogWindow win = new DialogWindow();
            // Copies every control back into the definition. The Manual flags, numbers and unames
            // for Value, Max, Min and Marker are saved, followed by range, font and tooltip
            // settings; then the gauge is redrawn.
            win.OkClick += new EventHandler((object p, EventArgs m) =>
                {

                    // Set on every OK, whether or not anything was changed.
                    gd.IsInited = true;

                    gd.ValueManual = chkManualValue.IsChecked.Value;
                    gd.Value = nudManualValue.Value;

                    // SelectedValue is a caption; rowCaptions maps it to the row uname. A caption
                    // that is not found keeps the previously stored uname.
                    if (cmbRowValue.SelectedIndex > -1 && gd.rowCaptions.ContainsKey(cmbRowValue.SelectedValue.ToString()))
                        gd.ValueRowUname = gd.rowCaptions[cmbRowValue.SelectedValue.ToString()];

                    if (cmbColumnValue.SelectedIndex > -1 && gd.columnCaptions.ContainsKey(cmbColumnValue.SelectedValue.ToString()))
                        gd.ValueColumnUname = gd.columnCaptions[cmbColumnValue.SelectedValue.ToString()];

                    // The format comes from the measure axis: the column index when measures are
                    // on columns, otherwise the row index. It becomes "N0" when Value, Min and Max
                    // are all manual. This test reads gd.MinManual and gd.MaxManual before they
                    // are assigned further down, so it sees the flags as they were before this
                    // dialog.
                    if (cmbColumnValue.SelectedIndex > -1 && gd.Options.MeasuresOnColumns && gd.cellFormats.ContainsKey(cmbColumnValue.SelectedIndex))
                        gd.ValueFormatString = gd.ValueManual && gd.MinManual && gd.MaxManual? "N0": gd.cellFormats[cmbColumnValue.SelectedIndex];
                    else if (cmbRowValue.SelectedIndex > -1 && !gd.Options.MeasuresOnColumns && gd.cellFormats.ContainsKey(cmbRowValue.SelectedIndex))
                    {
                        gd.ValueFormatString = "N0";
                        gd.ValueFormatString = gd.ValueManual && gd.MinManual && gd.MaxManual? "N0": gd.cellFormats[cmbRowValue.SelectedIndex];
                    }

                    // Saved exactly as shown. Validation on close is what holds Max at or above
                    // Value and Min.
                    gd.MaxManual = chkManualMax.IsChecked.Value;
                    gd.Max = nudManualMax.Value;

                    if (cmbRowMax.SelectedIndex > -1 && gd.rowCaptions.ContainsKey(cmbRowMax.SelectedValue.ToString()))
                        gd.MaxRowUname = gd.rowCaptions[cmbRowMax.SelectedValue.ToString()];

                    if (cmbColumnMax.SelectedIndex > -1 && gd.columnCaptions.ContainsKey(cmbColumnMax.SelectedValue.ToString()))
                        gd.MaxColumnUname = gd.columnCaptions[cmbColumnMax.SelectedValue.ToString()];



                    // Saved exactly as shown, with the same caption-to-uname mapping for its row
                    // and column as for Value and Max.
                    gd.MinManual = chkManualMin.IsChecked.Value;
                    gd.Min = nudManualMin.Value;

                    if (cmbRowMin.SelectedIndex > -1 && gd.rowCaptions.ContainsKey(cmbRowMin.SelectedValue.ToString()))
                        gd.MinRowUname = gd.rowCaptions[cmbRowMin.SelectedValue.ToString()];

                    if (cmbColumnMin.SelectedIndex > -1 && gd.columnCaptions.ContainsKey(cmbColumnMin.SelectedValue.ToString()))
                        gd.MinColumnUname = gd.columnCaptions[cmbColumnMin.SelectedValue.ToString()];


                    // With no marker row, MarkerValue is set to NaN, while the marker flag and
                    // unames keep their stored values.
                    if (nudMarker != null)
                    {
                        gd.MarkerManual = chkManualMarker.IsChecked.Value;
                        gd.MarkerValue = nudMarker.Value;

                        if (cmbRowMarker.SelectedIndex > -1 && gd.rowCaptions.ContainsKey(cmbRowMarker.SelectedValue.ToString()))
                            gd.MarkerRowUname = gd.rowCaptions[cmbRowMarker.SelectedValue.ToString()];

                        if (cmbColumnMarker.SelectedIndex > -1 && gd.columnCaptions.ContainsKey(cmbColumnMarker.SelectedValue.ToString()))
                            gd.MarkerColumnUname = gd.columnCaptions[cmbColumnMarker.SelectedValue.ToString()];

                        // Uses the same axis rule as the Value format, but has no "N0" override
                        // for manual mode.
                        if (cmbColumnMarker.SelectedIndex > -1 && gd.Options.MeasuresOnColumns && gd.cellFormats.ContainsKey(cmbColumnMarker.SelectedIndex))
                            gd.MarkerFormatString = gd.cellFormats[cmbColumnMarker.SelectedIndex];
                        else if (cmbRowMarker.SelectedIndex > -1 && !gd.Options.MeasuresOnColumns && gd.cellFormats.ContainsKey(cmbRowMarker.SelectedIndex))
                            gd.MarkerFormatString = gd.cellFormats[cmbRowMarker.SelectedIndex];
                    }
                    else
                    {
                        gd.MarkerValue = Double.NaN;
                    }

                    // Converts the percentages back into fractions, for example 40 becomes 0.4.
                    if (nudManualRangeStart != null)
                        gd.RangeStart = nudManualRangeStart.Value/100;

                    if (nudManualRangeEnd != null)
                        gd.RangeEnd = nudManualRangeEnd.Value / 100;

                    if (chkSwitchColors != null)
                        gd.SwitchRangeColors = chkSwitchColors.IsChecked != null && chkSwitchColors.IsChecked.Value;

                    gd.FontSize = nudFontSize.Value;
                    // Gives "row->column: #Value". For example, row "North" and column "Sales"
                    // give "North->Sales: #Value". An empty row caption drops the arrow, and
                    // manual mode gives just "#Value". Convert.ToString turns a missing selection
                    // into an empty string.
                    gd.ValueTooltip = (gd.ValueManual?"":(Convert.ToString(cmbRowValue.SelectedValue) + (Convert.ToString(cmbRowValue.SelectedValue) == "" ? "" : "->") + Convert.ToString(cmbColumnValue.SelectedValue) + ": ")) + "#Value";
                    // Built the same way from the marker combos. It is also just "#Value" when
                    // there is no marker row, because cmbRowMarker is then null.
                    gd.MarkerTooltip = (gd.MarkerManual || cmbRowMarker == null ? "" : (Convert.ToString(cmbRowMarker.SelectedValue) + (Convert.ToString(cmbRowMarker.SelectedValue) == "" ? "" : "->") + Convert.ToString(cmbColumnMarker.SelectedValue) + ": ")) + "#Value";
                    gd.IsEdited = false;

                    // Applies the saved definition to the gauge now that every field has been
                    // written.
                    SetGaugeValues(gauge);

                });

            // Cancel always closes. OK closes only if Max is at least Value and Min, Min is at
            // most Value and Max, and Value lies between them. The checks run in order and stop at
            // the first failure, showing one warning and keeping the dialog open. The marker value
            // is not checked.
            win.ValidateClose += new ClosingEventHandler((object s3, ClosingEventArgs e3) =>
            {
                if (!e3.IsOkPressed)
                {
                    e3.AllowClose = true;
                    return;
                }

                if (nudManualMax.Value < nudManualValue.Value || nudManualMax.Value < nudManualMin.Value)
                {
                    MessageWindow.ShowWarning(TalteVo.Translate("rsMaxIsInvalid", "Please, set the Maximum value to be the highest."), null);
                    e3.AllowClose = false;
                    return;
                }

                if (nudManualMin.Value > nudManualMax.Value || nudManualMin.Value > nudManualValue.Value)
                {
                    MessageWindow.ShowWarning(TalteVo.Translate("rsMinIsInvalid", "Please, set the Minimum value to be the lowest."), null);
                    e3.AllowClose = false;
                    return;
                }

                if (nudManualValue.Value > nudManualMax.Value || nudManualValue.Value < nudManualMin.Value)
                {
                    MessageWindow.ShowWarning(TalteVo.Translate("rsValueIsInvalid", "Please, set the Value to be between Minimum and Maximum."), null);
                    e3.AllowClose = false;
                    return;
                }


                int rangeCount = gauge.Ranges.Count;
                e3.AllowClose = true;


            });

            // Runs on every close, OK or cancel, so the edit flag never stays set after the window
            // is gone.
            win.Closed += new EventHandler((object s3, EventArgs e3) =>
            {
                gd.IsEdited = false;
            });
            // Opens the dialog with a translated title, and the outer grid built above as its
            // content.
            win.Show(TalteVo.Translate("rsEditGauge", "Edit Gauge"), grid);

        }

    }
}
