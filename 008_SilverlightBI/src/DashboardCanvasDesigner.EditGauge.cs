/*
 * Builds and shows a modal editor for one gauge's GaugeDefinition, letting the user set the Value,
 * Minimum, Maximum, optional Marker, font size and optional range percentages. Value, Minimum,
 * Maximum and Marker each take either a cell chosen with two combo boxes (one listing
 * gd.rowCaptions keys, one listing gd.columnCaptions keys) or a number typed in once the row's
 * manual box is ticked. SelectionChanged and Click handlers copy the chosen cell from
 * gd.cellValues into the matching NumericUpDown and nudge the other NumericUpDowns so the numbers
 * stay ordered. The dialog's ValidateClose handler can refuse an OK close when Minimum, Value and
 * Maximum are out of order, and its OkClick handler writes every control back into the definition
 * and calls SetGaugeValues.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using SilverlightGauges;
using SilverlightMaps;
using SilverlightOlap;
using SilverlightBI.Library;
using TalteVo = SilverlightBI.Library.TalteVo;
using SilverlightCharts;
using SilverlightBI.Utils;

namespace SilverlightBI
{
    public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, IViewer
    {

        /// <summary>
        /// Returns without showing anything when the gauge's Tag is not a GaugeDefinition.
        /// Otherwise it builds every control and handler first and only shows the dialog at the
        /// last step, so all state lives in the locals that the lambdas capture.
        /// </summary>
        internal void EditGauge(Gauge gauge)
        {
            
            GaugeDefinition gd = gauge.Tag as GaugeDefinition;
            if (gd == null) return;
            // IsEdited stays true while the dialog is open and is cleared both in OkClick and in
            // Closed, so any close ends the edit state.
            gd.IsEdited = true;
            // Outer two-row grid: row 0 holds the indicator expander (Grid.Row defaults to 0), and
            // row 1 holds the range expander when the gauge has ranges.
            var cnvSettings = new Grid() { Margin=margin };
            cnvSettings.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto});
            cnvSettings.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            #region Value
            /// Value
            var expValue = new Expander() { Header = TalteVo.Translate("rsIndicatorSettings", "Indicator Settings"), Margin=margin, IsExpanded=true, HorizontalContentAlignment= System.Windows.HorizontalAlignment.Stretch, VerticalContentAlignment= System.Windows.VerticalAlignment.Stretch};
            cnvSettings.Children.Add(expValue);

            var cnvValue = new Grid() { Margin=margin};
            expValue.Content = cnvValue;
            // Five Auto rows in order: Value, Minimum, Maximum, Marker and Font Size. An Auto row
            // with no children takes no height, so the Marker row disappears when the gauge has no
            // marker indicator.
            cnvValue.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cnvValue.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cnvValue.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cnvValue.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cnvValue.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Five Auto columns: label, combo over rowCaptions keys, combo over columnCaptions
            // keys, manual check box, and the manual NumericUpDown.
            cnvValue.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cnvValue.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cnvValue.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cnvValue.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cnvValue.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var lbl = new TextBlock() { Text = TalteVo.Translate("rsValue", "Value") + ":" , FontWeight=FontWeights.Bold, Margin=margin, VerticalAlignment= VerticalAlignment.Center};
            cnvValue.Children.Add(lbl);
            Grid.SetRow(lbl, 0);
            Grid.SetColumn(lbl, 0);
            // The combo is disabled while the value is manual, so the user can only pick a cell
            // when the number is not typed in.
            var cmbColumnValue = new ComboBox() { IsEnabled= !gd.ValueManual, ItemsSource = gd.rowCaptions.Keys, Margin=margin, VerticalAlignment= VerticalAlignment.Center };
            // Restores the saved pick only when not manual, when rowTuples knows the saved unique
            // name, and when the stored index is below the item count, so a stale index never
            // reaches SelectedIndex.
            if (!gd.ValueManual && gd.rowTuples.ContainsKey(gd.ValueRowUname) && cmbColumnValue.Items.Count > gd.rowTuples[gd.ValueRowUname])
            {
                cmbColumnValue.SelectedIndex = gd.rowTuples[gd.ValueRowUname];
            }
            else if (cmbColumnValue.Items.Count > 3)
            {
                cmbColumnValue.SelectedIndex = cmbColumnValue.Items.Count - 4;
            }
            else if (cmbColumnValue.Items.Count > 0)
            {
                cmbColumnValue.SelectedIndex = 0;
            }
            cnvValue.Children.Add(cmbColumnValue);
            Grid.SetRow(cmbColumnValue, 0);
            Grid.SetColumn(cmbColumnValue, 1);
            // The second combo lists columnCaptions keys and has its own saved index in
            // columnTuples. Its default is always index 0.
            var cmbRowValue = new ComboBox() { IsEnabled = !gd.ValueManual, ItemsSource = gd.columnCaptions.Keys, Margin=margin, VerticalAlignment= VerticalAlignment.Center };
            cnvValue.Children.Add(cmbRowValue);
            Grid.SetRow(cmbRowValue, 0);
            Grid.SetColumn(cmbRowValue, 2);
            // The manual check box can be toggled only when columnCaptions has entries. Otherwise
            // it stays fixed at the saved ValueManual state.
            var chkManualValue = new CheckBox() { IsChecked = gd.ValueManual, IsEnabled = gd.columnCaptions.Count>0, Margin = margin, VerticalAlignment= VerticalAlignment.Center, HorizontalAlignment= System.Windows.HorizontalAlignment.Center };
            cnvValue.Children.Add(chkManualValue);
            Grid.SetRow(chkManualValue, 0);
            Grid.SetColumn(chkManualValue, 3);
            // Manual entry accepts plus or minus 10^12 with two decimals. It starts at the saved
            // gd.Value even when the value comes from a cell.
            var nudManualValue = new NumericUpDown() { IsEnabled=gd.ValueManual, MinWidth=120, DecimalPlaces=2, Margin = margin, Minimum=-1000000000000, Maximum=1000000000000, HorizontalAlignment=System.Windows.HorizontalAlignment.Center, Value = gd.Value};
            cnvValue.Children.Add(nudManualValue);
            Grid.SetRow(nudManualValue, 0);
            Grid.SetColumn(nudManualValue, 4);
            // This selection is set before the Value SelectionChanged handlers are attached
            // further down, so restoring it does not overwrite the saved number or move Minimum
            // and Maximum.
            if (!gd.ValueManual && gd.columnTuples.ContainsKey(gd.ValueColumnUname) && cmbRowValue.Items.Count > gd.columnTuples[gd.ValueColumnUname])
            {
                cmbRowValue.SelectedIndex = gd.columnTuples[gd.ValueColumnUname];
            }
            else if (cmbRowValue.Items.Count > 0)
            {
                cmbRowValue.SelectedIndex = 0;
            }
            // Toggling manual mode flips which controls are usable. When manual mode is switched
            // off, it reloads the number from the currently selected cell.
            chkManualValue.Click += (s2, e2) =>
            {
                // The combos and the NumericUpDown are always in opposite enabled states,
                // following IsChecked.
                cmbColumnValue.IsEnabled = cmbRowValue.IsEnabled = !chkManualValue.IsChecked.Value;
                nudManualValue.IsEnabled =  chkManualValue.IsChecked.Value;
                if(!chkManualValue.IsChecked.Value && cmbColumnValue.SelectedIndex>-1 && cmbRowValue.SelectedIndex>-1)
                {
                    // Flat cell key = colHierarchyCount × index of the rowCaptions combo + index
                    // of the columnCaptions combo. With colHierarchyCount 3, a first index of 2
                    // and a second index of 1, the key is 7. A key missing from cellValues leaves
                    // the number unchanged.
                    var cellIndex = (gd.colHierarchyCount * cmbColumnValue.SelectedIndex) + cmbRowValue.SelectedIndex;
                    if(gd.cellValues.ContainsKey(cellIndex))
                    {
                        nudManualValue.Value = gd.cellValues[cellIndex];
                    }
                }
            };

            #endregion

            #region Min
            /// Min
            lbl = new TextBlock() { Text = TalteVo.Translate("rsMinimum", "Minimum") + ":", FontWeight=FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
            cnvValue.Children.Add(lbl);
            Grid.SetRow(lbl, 1);
            Grid.SetColumn(lbl, 0);
            var cmbColumnMin = new ComboBox() { IsEnabled = !gd.MinManual, ItemsSource = gd.rowCaptions.Keys, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
            // This condition tests MinManual, so the saved Min pick is restored according to
            // whether the Min was entered manually. The Max and Marker pickers below do the same
            // with their own flags.
            if (!gd.MinManual && gd.rowTuples.ContainsKey(gd.MinRowUname) && cmbColumnMin.Items.Count > gd.rowTuples[gd.MinRowUname])
            {
                cmbColumnMin.SelectedIndex = gd.rowTuples[gd.MinRowUname];
            }
            else if (cmbColumnMin.Items.Count > 2)
            {
                cmbColumnMin.SelectedIndex = cmbColumnMin.Items.Count - 3;
            }
            else if (cmbColumnMin.Items.Count > 0)
            {
                cmbColumnMin.SelectedIndex = 0;
            }
            cnvValue.Children.Add(cmbColumnMin);
            Grid.SetRow(cmbColumnMin, 1);
            Grid.SetColumn(cmbColumnMin, 1);
            var cmbRowMin = new ComboBox() { IsEnabled = !gd.MinManual, ItemsSource = gd.columnCaptions.Keys, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
            cnvValue.Children.Add(cmbRowMin);
            Grid.SetRow(cmbRowMin, 1);
            Grid.SetColumn(cmbRowMin, 2);
            var chkManualMin= new CheckBox() { IsChecked = gd.MinManual, Margin = margin, IsEnabled = gd.columnCaptions.Count>0, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };
            cnvValue.Children.Add(chkManualMin);
            Grid.SetRow(chkManualMin, 1);
            Grid.SetColumn(chkManualMin, 3);
            var nudManualMin = new NumericUpDown() { IsEnabled = gd.MinManual, Width=120, DecimalPlaces = 2, Margin = margin, Minimum=-1000000000000, Maximum=1000000000000, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.Min };
            cnvValue.Children.Add(nudManualMin);
            Grid.SetRow(nudManualMin, 1);
            Grid.SetColumn(nudManualMin, 4);
            // As with Value, this selection is made before the Min SelectionChanged handlers are
            // attached, so it does not trigger them.
            if (!gd.MinManual && gd.columnTuples.ContainsKey(gd.MinColumnUname) && cmbRowMin.Items.Count > gd.columnTuples[gd.MinColumnUname])
            {
                cmbRowMin.SelectedIndex = gd.columnTuples[gd.MinColumnUname];
            }
            else if (cmbRowMin.Items.Count > 0)
            {
                cmbRowMin.SelectedIndex = 0;
            }
            // Same toggle logic as for Value, working on the Min controls. It does not adjust the
            // other numbers after reloading Minimum.
            chkManualMin.Click += (s2, e2) =>
            {
                cmbColumnMin.IsEnabled = cmbRowMin.IsEnabled = !chkManualMin.IsChecked.Value;
                nudManualMin.IsEnabled = chkManualMin.IsChecked.Value;
                if (!chkManualMin.IsChecked.Value && cmbColumnMin.SelectedIndex > -1 && cmbRowMin.SelectedIndex > -1)
                {
                    var cellIndex = (gd.colHierarchyCount * cmbColumnMin.SelectedIndex) + cmbRowMin.SelectedIndex;
                    if (gd.cellValues.ContainsKey(cellIndex))
                    {
                        nudManualMin.Value = gd.cellValues[cellIndex];
                    }
                }
            };

            #endregion
            #region Max
            /// Max
            lbl = new TextBlock() { Text = TalteVo.Translate("rsMaximum", "Maximum") + ":", FontWeight=FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
            cnvValue.Children.Add(lbl);
            Grid.SetRow(lbl, 2);
            Grid.SetColumn(lbl, 0);
            var cmbColumnMax = new ComboBox() { IsEnabled = !gd.MaxManual, ItemsSource = gd.rowCaptions.Keys, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
            if (!gd.MaxManual && gd.rowTuples.ContainsKey(gd.MaxRowUname) && cmbColumnMax.Items.Count > gd.rowTuples[gd.MaxRowUname])
            {
                cmbColumnMax.SelectedIndex = gd.rowTuples[gd.MaxRowUname];
            }
            else if (cmbColumnMax.Items.Count > 0)
            {
                cmbColumnMax.SelectedIndex = cmbColumnMax.Items.Count-1;
            }

            cnvValue.Children.Add(cmbColumnMax);
            Grid.SetRow(cmbColumnMax, 2);
            Grid.SetColumn(cmbColumnMax, 1);
            var cmbRowMax = new ComboBox() { IsEnabled = !gd.MaxManual, ItemsSource = gd.columnCaptions.Keys, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
            cnvValue.Children.Add(cmbRowMax);
            Grid.SetRow(cmbRowMax, 2);
            Grid.SetColumn(cmbRowMax, 2);
            var chkManualMax = new CheckBox() { IsChecked = gd.MaxManual, Margin = margin, IsEnabled = gd.columnCaptions.Count>0, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };
            cnvValue.Children.Add(chkManualMax);
            Grid.SetRow(chkManualMax, 2);
            Grid.SetColumn(chkManualMax, 3);
            var nudManualMax = new NumericUpDown() { IsEnabled = gd.MaxManual, Width=120, DecimalPlaces = 2, Margin = margin, Minimum=-1000000000000, Maximum=1000000000000, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.Max };
            cnvValue.Children.Add(nudManualMax);
            Grid.SetRow(nudManualMax, 2);
            Grid.SetColumn(nudManualMax, 4);
            if (!gd.MaxManual && gd.columnTuples.ContainsKey(gd.MaxColumnUname) && cmbRowMax.Items.Count > gd.columnTuples[gd.MaxColumnUname])
            {
                cmbRowMax.SelectedIndex = gd.columnTuples[gd.MaxColumnUname];
            }
            else if (cmbRowMax.Items.Count > 0)
            {
                cmbRowMax.SelectedIndex = 0;
            }
            // Same toggle logic, working on the Max controls.
            chkManualMax.Click += (s2, e2) =>
            {
                cmbColumnMax.IsEnabled = cmbRowMax.IsEnabled = !chkManualMax.IsChecked.Value;
                nudManualMax.IsEnabled = chkManualMax.IsChecked.Value;
                if (!chkManualMax.IsChecked.Value && cmbColumnMax.SelectedIndex>-1 && cmbRowMax.SelectedIndex>-1)
                {
                    var cellIndex = (gd.colHierarchyCount * cmbColumnMax.SelectedIndex) + cmbRowMax.SelectedIndex;
                    if (gd.cellValues.ContainsKey(cellIndex))
                    {
                        nudManualMax.Value = gd.cellValues[cellIndex];
                    }
                }
            };

            #endregion
            #region Marker
            /// Marker
            ComboBox cmbRowMarker = null, cmbColumnMarker = null;
            CheckBox chkManualMarker = null;
            NumericUpDown nudMarker = null;

            MarkerIndicator markerIndicator = null;
            // Only the first MarkerIndicator found in gauge.Indicators decides whether the Marker
            // row is built.
            foreach (var indicator in gauge.Indicators)
            {
                if (indicator is MarkerIndicator)
                {
                    markerIndicator = indicator as MarkerIndicator;
                    break;
                }
            }
            
            if(markerIndicator!=null)
            {
                lbl = new TextBlock() { Text = TalteVo.Translate("rsMarker", "Marker") + ":", FontWeight=FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
                cnvValue.Children.Add(lbl);
                Grid.SetRow(lbl, 3);
                Grid.SetColumn(lbl, 0);
                cmbColumnMarker = new ComboBox() { IsEnabled = !gd.MarkerManual, ItemsSource = gd.rowCaptions.Keys, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
                if (!gd.MarkerManual && gd.rowTuples.ContainsKey(gd.MarkerRowUname) && cmbColumnMarker.Items.Count > gd.rowTuples[gd.MarkerRowUname])
                {
                    cmbColumnMarker.SelectedIndex = gd.rowTuples[gd.MarkerRowUname];
                }
                else if (cmbColumnMarker.Items.Count > 1)
                {
                    cmbColumnMarker.SelectedIndex = cmbColumnMarker.Items.Count-2;
                }
                else if (cmbColumnMarker.Items.Count > 0)
                {
                    cmbColumnMarker.SelectedIndex = 0;
                }
                cnvValue.Children.Add(cmbColumnMarker);
                Grid.SetRow(cmbColumnMarker, 3);
                Grid.SetColumn(cmbColumnMarker, 1);
                cmbRowMarker = new ComboBox() { IsEnabled = !gd.MarkerManual, ItemsSource = gd.columnCaptions.Keys, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
                cnvValue.Children.Add(cmbRowMarker);
                Grid.SetRow(cmbRowMarker, 3);
                Grid.SetColumn(cmbRowMarker, 2);
                chkManualMarker = new CheckBox() { IsChecked = gd.MarkerManual, Margin = margin, IsEnabled = gd.columnCaptions.Count>0, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };
                cnvValue.Children.Add(chkManualMarker);
                Grid.SetRow(chkManualMarker, 3);
                Grid.SetColumn(chkManualMarker, 3);
                nudMarker = new NumericUpDown() { IsEnabled = gd.MarkerManual, Width=120, DecimalPlaces = 2, Margin = margin, Minimum = -1000000000000, Maximum=1000000000000, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.MarkerValue };
                cnvValue.Children.Add(nudMarker);
                Grid.SetRow(nudMarker, 3);
                Grid.SetColumn(nudMarker, 4);
                // Loads the marker cell, then widens Maximum or Minimum so the marker lies inside
                // them. For example, a marker of 120 with Maximum 100 raises Maximum to 120.
                cmbRowMarker.SelectionChanged += (s3, e3) =>
                {
                    if (!chkManualMarker.IsChecked.Value && cmbColumnMarker.SelectedIndex > -1 && cmbRowMarker.SelectedIndex > -1)
                    {
                        var cellIndex = (gd.colHierarchyCount * cmbColumnMarker.SelectedIndex) + cmbRowMarker.SelectedIndex;
                        if (gd.cellValues.ContainsKey(cellIndex))
                        {
                            nudMarker.Value = gd.cellValues[cellIndex];
                            if (nudMarker.Value > nudManualMax.Value) nudManualMax.Value = nudMarker.Value;
                            if (nudManualMin.Value > nudMarker.Value) nudManualMin.Value = nudMarker.Value;

                            // After widening, Value is pulled into the new Minimum–Maximum span,
                            // so Value is the number that moves here.
                            if (nudManualValue.Value < nudManualMin.Value) nudManualValue.Value = nudManualMin.Value;
                            if (nudManualValue.Value > nudManualMax.Value) nudManualValue.Value = nudManualMax.Value;
                        }
                    }
                };
                // Same cell lookup and widening as the column-captions combo handler above.
                cmbColumnMarker.SelectionChanged += (s3, e3) =>
                {
                    if (!chkManualMarker.IsChecked.Value && cmbColumnMarker.SelectedIndex > -1 && cmbRowMarker.SelectedIndex > -1)
                    {
                        var cellIndex = (gd.colHierarchyCount * cmbColumnMarker.SelectedIndex) + cmbRowMarker.SelectedIndex;
                        if (gd.cellValues.ContainsKey(cellIndex))
                        {
                            nudMarker.Value = gd.cellValues[cellIndex];
                            if (nudMarker.Value > nudManualMax.Value) nudManualMax.Value = nudMarker.Value;
                            if (nudManualMin.Value > nudMarker.Value) nudManualMin.Value = nudMarker.Value;

                            // In this handler Value is left as it is, and Minimum or Maximum moves
                            // to include it instead.
                            if (nudManualValue.Value < nudManualMin.Value) nudManualMin.Value = nudManualValue.Value;
                            if (nudManualValue.Value > nudManualMax.Value) nudManualMax.Value = nudManualValue.Value;
                        }
                    }
                };
                // Unlike the other rows, these handlers are already attached when this selection
                // is set. When the marker is not manual and a cell exists, setting the index
                // therefore loads the marker cell and adjusts Min, Max and Value before the dialog
                // opens.
                if (!gd.MarkerManual && gd.columnTuples.ContainsKey(gd.MarkerColumnUname) && cmbRowMarker.Items.Count > gd.columnTuples[gd.MarkerColumnUname])
                {
                    cmbRowMarker.SelectedIndex = gd.columnTuples[gd.MarkerColumnUname];
                }
                else if (cmbRowMarker.Items.Count > 0)
                {
                    cmbRowMarker.SelectedIndex = 0;
                }
                // Besides flipping the enabled states, turning manual mode off reloads the marker
                // cell and applies the same widening and Value clamping as the selection handler.
                chkManualMarker.Click += (s2, e2) =>
                {
                    cmbColumnMarker.IsEnabled = cmbRowMarker.IsEnabled = !chkManualMarker.IsChecked.Value;
                    nudMarker.IsEnabled = chkManualMarker.IsChecked.Value;
                    if (!chkManualMarker.IsChecked.Value && cmbColumnMarker.SelectedIndex > -1 && cmbRowMarker.SelectedIndex > -1)
                    {
                        var cellIndex = (gd.colHierarchyCount * cmbColumnMarker.SelectedIndex) + cmbRowMarker.SelectedIndex;
                        if (gd.cellValues.ContainsKey(cellIndex))
                        {
                            nudMarker.Value = gd.cellValues[cellIndex];
                            if (nudMarker.Value > nudManualMax.Value) nudManualMax.Value = nudMarker.Value;
                            if (nudManualMin.Value > nudMarker.Value) nudManualMin.Value = nudMarker.Value;

                            if (nudManualValue.Value < nudManualMin.Value) nudManualValue.Value = nudManualMin.Value;
                            if (nudManualValue.Value > nudManualMax.Value) nudManualValue.Value = nudManualMax.Value;
                        }
                    }
                };

            }


            #endregion
            /// Font Size
            lbl = new TextBlock() { Text = TalteVo.Translate("rsFontSize", "Font Size") + ":" , FontWeight=FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
            cnvValue.Children.Add(lbl);
            Grid.SetRow(lbl, 4);
            Grid.SetColumn(lbl, 0);
            // Font size is limited to 1–100 and is always editable, with no cell binding.
            var nudFontSize = new NumericUpDown() { MinWidth=40, DecimalPlaces = 2, Margin = margin, Minimum = 1, Maximum=100, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.FontSize };
            cnvValue.Children.Add(nudFontSize);
            Grid.SetRow(nudFontSize, 4);
            Grid.SetColumn(nudFontSize, 1);

            #region Value Changed if
            // Handlers for the Value combos. A newly loaded Value outside the range widens Minimum
            // or Maximum to include it; Value itself is kept.
            cmbRowValue.SelectionChanged += (s3, e3) =>
            {
                if (!chkManualValue.IsChecked.Value && cmbColumnValue.SelectedIndex > -1 && cmbRowValue.SelectedIndex > -1)
                {
                    var cellIndex = (gd.colHierarchyCount * cmbColumnValue.SelectedIndex) + cmbRowValue.SelectedIndex;
                    if (gd.cellValues.ContainsKey(cellIndex))
                    {
                        nudManualValue.Value = gd.cellValues[cellIndex];
                        // Example: a loaded Value of 150 with Maximum 100 sets Maximum to 150.
                        if (nudManualValue.Value < nudManualMin.Value) nudManualMin.Value = nudManualValue.Value;
                        if (nudManualValue.Value > nudManualMax.Value) nudManualMax.Value = nudManualValue.Value;
                    }
                }
            };
            cmbColumnValue.SelectionChanged += (s3, e3) =>
            {
                if (!chkManualValue.IsChecked.Value && cmbColumnValue.SelectedIndex > -1 && cmbRowValue.SelectedIndex > -1)
                {
                    var cellIndex = (gd.colHierarchyCount * cmbColumnValue.SelectedIndex) + cmbRowValue.SelectedIndex;
                    if (gd.cellValues.ContainsKey(cellIndex))
                    {
                        nudManualValue.Value = gd.cellValues[cellIndex];
                        if (nudManualValue.Value < nudManualMin.Value) nudManualMin.Value = nudManualValue.Value;
                        if (nudManualValue.Value > nudManualMax.Value) nudManualMax.Value = nudManualValue.Value;
                    }
                }
            };

            // Handlers for the Min combos. A newly loaded Minimum pushes Value, Maximum and the
            // Marker (if any) up to it when they are lower.
            cmbRowMin.SelectionChanged += (s3, e3) =>
            {
                if (!chkManualMin.IsChecked.Value && cmbColumnMin.SelectedIndex > -1 && cmbRowMin.SelectedIndex > -1)
                {
                    var cellIndex = (gd.colHierarchyCount * cmbColumnMin.SelectedIndex) + cmbRowMin.SelectedIndex;
                    if (gd.cellValues.ContainsKey(cellIndex))
                    {
                        nudManualMin.Value = gd.cellValues[cellIndex];
                        if (nudManualValue.Value < nudManualMin.Value) nudManualValue.Value = nudManualMin.Value;
                        if (nudManualMax.Value < nudManualMin.Value) nudManualMax.Value = nudManualMin.Value;
                        // nudMarker is null when there is no marker row, hence the null check
                        // before comparing.
                        if (nudMarker != null && nudMarker.Value < nudManualMin.Value) nudMarker.Value = nudManualMin.Value;

                    }
                }
            };
            cmbColumnMin.SelectionChanged += (s3, e3) =>
            {
                if (!chkManualMin.IsChecked.Value && cmbColumnMin.SelectedIndex > -1 && cmbRowMin.SelectedIndex > -1)
                {
                    var cellIndex = (gd.colHierarchyCount * cmbColumnMin.SelectedIndex) + cmbRowMin.SelectedIndex;
                    if (gd.cellValues.ContainsKey(cellIndex))
                    {
                        nudManualMin.Value = gd.cellValues[cellIndex];
                        if (nudManualValue.Value < nudManualMin.Value) nudManualValue.Value = nudManualMin.Value;
                        if (nudManualMax.Value < nudManualMin.Value) nudManualMax.Value = nudManualMin.Value;
                        if (nudMarker != null && nudMarker.Value < nudManualMin.Value) nudMarker.Value = nudManualMin.Value;
                    }
                }
            };

            // Handlers for the Max combos, mirroring Min: a newly loaded Maximum pulls Value,
            // Minimum and the Marker down to it when they are higher.
            cmbRowMax.SelectionChanged += (s3, e3) =>
            {
                if (!chkManualMax.IsChecked.Value && cmbColumnMax.SelectedIndex > -1 && cmbRowMax.SelectedIndex > -1)
                {
                    var cellIndex = (gd.colHierarchyCount * cmbColumnMax.SelectedIndex) + cmbRowMax.SelectedIndex;
                    if (gd.cellValues.ContainsKey(cellIndex))
                    {
                        nudManualMax.Value = gd.cellValues[cellIndex];
                        if (nudManualValue.Value > nudManualMax.Value) nudManualValue.Value = nudManualMax.Value;
                        if (nudManualMin.Value > nudManualMax.Value) nudManualMin.Value = nudManualMax.Value;
                        if (nudMarker != null && nudMarker.Value > nudManualMax.Value) nudMarker.Value = nudManualMax.Value;
                    }
                }
            };
            cmbColumnMax.SelectionChanged += (s3, e3) =>
            {
                if (!chkManualMax.IsChecked.Value && cmbColumnMax.SelectedIndex > -1 && cmbRowMax.SelectedIndex > -1)
                {
                    var cellIndex = (gd.colHierarchyCount * cmbColumnMax.SelectedIndex) + cmbRowMax.SelectedIndex;
                    if (gd.cellValues.ContainsKey(cellIndex))
                    {
                        nudManualMax.Value = gd.cellValues[cellIndex];
                        if (nudManualValue.Value > nudManualMax.Value) nudManualValue.Value = nudManualMax.Value;
                        if (nudManualMin.Value > nudManualMax.Value) nudManualMin.Value = nudManualMax.Value;
                        if (nudMarker != null && nudMarker.Value > nudManualMax.Value) nudMarker.Value = nudManualMax.Value;

                    }
                }
            };

            #endregion

            #region Range
            // These stay null when the gauge has no ranges, which is how OkClick knows to leave
            // RangeStart, RangeEnd and SwitchRangeColors untouched.
            NumericUpDown nudManualRangeStart = null, nudManualRangeEnd = null;
            CheckBox chkSwitchColors = null;
            if (gauge.Ranges.Count>0)
            {

                var expRange = new Expander() { Header = TalteVo.Translate("rsRangeSettings", "Range Settings"), Margin = margin, IsExpanded = true, HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch, VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch };
                cnvSettings.Children.Add(expRange);
                // The range expander goes into the second row of the outer grid, under the
                // indicator settings.
                Grid.SetRow(expRange, 1);

                var cnvRanges = new Grid() { Margin = margin };
                expRange.Content = cnvRanges;
                cnvRanges.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cnvRanges.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cnvRanges.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cnvRanges.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cnvRanges.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cnvRanges.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cnvRanges.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                var rangeStart = gauge.Ranges[0];
                lbl = new TextBlock() { Text = TalteVo.Translate("rsYellowRangeStart", "Yellow Range Start") + ":", FontWeight=FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
                cnvRanges.Children.Add(lbl);
                Grid.SetRow(lbl, 0);
                Grid.SetColumn(lbl, 0);
                // RangeStart is kept as a fraction and shown as a percentage. A stored 0.25
                // appears as 25, and OkClick divides by 100 again on save.
                nudManualRangeStart = new NumericUpDown() { MinWidth = 80, DecimalPlaces = 2, Margin = margin, Minimum = 0, Maximum=100, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.RangeStart*100 };
                cnvRanges.Children.Add(nudManualRangeStart);
                Grid.SetRow(nudManualRangeStart, 0);
                Grid.SetColumn(nudManualRangeStart, 1);
                lbl = new TextBlock() { Text = "%" , FontWeight=FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
                cnvRanges.Children.Add(lbl);
                Grid.SetRow(lbl, 0);
                Grid.SetColumn(lbl, 2);
                lbl = new TextBlock() { Text = TalteVo.Translate("rsYellowRangeEnd", "Yellow Range End") + ":" , FontWeight=FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center};
                cnvRanges.Children.Add(lbl);
                Grid.SetRow(lbl, 1);
                Grid.SetColumn(lbl, 0);
                // RangeEnd uses the same fraction-to-percent conversion, limited to 0–100 %. The
                // start and end values are not checked against each other.
                nudManualRangeEnd = new NumericUpDown() { MinWidth = 80, DecimalPlaces = 2, Margin = margin, Minimum = 0, Maximum=100, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Value = gd.RangeEnd*100 };
                cnvRanges.Children.Add(nudManualRangeEnd);
                Grid.SetRow(nudManualRangeEnd, 1);
                Grid.SetColumn(nudManualRangeEnd, 1);
                lbl = new TextBlock() { Text = "%" , FontWeight=FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center };
                cnvRanges.Children.Add(lbl);
                Grid.SetRow(lbl, 1);
                Grid.SetColumn(lbl, 2);
                lbl = new TextBlock() { Text = TalteVo.Translate("rsSwitchColors", "Switch Colors") + ":" , FontWeight=FontWeights.Bold, Margin = margin, VerticalAlignment = VerticalAlignment.Center};
                cnvRanges.Children.Add(lbl);
                Grid.SetRow(lbl, 2);
                Grid.SetColumn(lbl, 0);
                // The check box spans the label column and the percent-sign column.
                chkSwitchColors = new CheckBox() { IsChecked = gd.SwitchRangeColors, Margin = margin, IsEnabled = true, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };
                cnvRanges.Children.Add(chkSwitchColors);
                Grid.SetRow(chkSwitchColors, 2);
                Grid.SetColumn(chkSwitchColors, 1);
                Grid.SetColumnSpan(chkSwitchColors, 2);
            }
                #endregion

            #region DialogRegion
            /// Dialog Window.
            var dlg = new DialogWindow();
            // Writes every control back into the definition. Values from the NumericUpDowns are
            // stored whether or not manual mode is on; for Value, Min, Max and Marker, the unique
            // names are updated only when the combo has a selection that maps to a known caption.
            dlg.OkClick += (p, m) =>
            {
                
                gd.IsInited = true;
                gd.ValueManual = chkManualValue.IsChecked.Value;
                gd.Value = nudManualValue.Value;
                // SelectedValue is the caption string itself, because the combo's ItemsSource is
                // the dictionary's keys. The caption is then mapped through rowCaptions to the
                // unique name that is stored.
                if (cmbColumnValue.SelectedIndex > -1 && gd.rowCaptions.ContainsKey(cmbColumnValue.SelectedValue.ToString()))
                {
                    gd.ValueRowUname = gd.rowCaptions[cmbColumnValue.SelectedValue.ToString()];
                }
                if (cmbRowValue.SelectedIndex > -1 && gd.columnCaptions.ContainsKey(cmbRowValue.SelectedValue.ToString()))
                {
                    gd.ValueColumnUname = gd.columnCaptions[cmbRowValue.SelectedValue.ToString()];
                }

                // The format string comes from cellFormats, keyed by the columnCaptions combo
                // index when MeasuresOnColumns is set and by the rowCaptions combo index
                // otherwise. If no matching entry exists, the old format string is kept.
                if (cmbRowValue.SelectedIndex > -1 && gd.Options.MeasuresOnColumns && gd.cellFormats.ContainsKey(cmbRowValue.SelectedIndex))
                {
                    // "N0" is used only when Value, Min and Max are all manual. At this point
                    // MinManual and MaxManual still hold their values from before this dialog,
                    // because they are assigned a few lines further down.
                    gd.ValueFormatString = gd.ValueManual && gd.MinManual && gd.MaxManual ? "N0": gd.cellFormats[cmbRowValue.SelectedIndex];
                }
                else if (cmbColumnValue.SelectedIndex > -1 && !gd.Options.MeasuresOnColumns && gd.cellFormats.ContainsKey(cmbColumnValue.SelectedIndex))
                {
                    gd.ValueFormatString = "N0";
                    gd.ValueFormatString = gd.ValueManual && gd.MinManual && gd.MaxManual ? "N0" : gd.cellFormats[cmbColumnValue.SelectedIndex];
                }

                // Max and Min are saved the same way as Value, but no format string is taken for
                // them.
                gd.MaxManual = chkManualMax.IsChecked.Value;
                gd.Max = nudManualMax.Value;
                if (cmbColumnMax.SelectedIndex > -1 && gd.rowCaptions.ContainsKey(cmbColumnMax.SelectedValue.ToString()))
                {
                    gd.MaxRowUname = gd.rowCaptions[cmbColumnMax.SelectedValue.ToString()];
                }
                if (cmbRowMax.SelectedIndex > -1 && gd.columnCaptions.ContainsKey(cmbRowMax.SelectedValue.ToString()))
                {
                    gd.MaxColumnUname = gd.columnCaptions[cmbRowMax.SelectedValue.ToString()];
                }

                gd.MinManual = chkManualMin.IsChecked.Value;
                gd.Min = nudManualMin.Value;
                if (cmbColumnMin.SelectedIndex > -1 && gd.rowCaptions.ContainsKey(cmbColumnMin.SelectedValue.ToString()))
                {
                    gd.MinRowUname = gd.rowCaptions[cmbColumnMin.SelectedValue.ToString()];
                }
                if (cmbRowMin.SelectedIndex > -1 && gd.columnCaptions.ContainsKey(cmbRowMin.SelectedValue.ToString()))
                {
                    gd.MinColumnUname = gd.columnCaptions[cmbRowMin.SelectedValue.ToString()];
                }
                // A non-null nudMarker means the Marker row was built, so the other marker
                // controls are non-null too.
                if (nudMarker != null)
                {
                    gd.MarkerManual = chkManualMarker.IsChecked.Value;
                    gd.MarkerValue = nudMarker.Value;
                    if (cmbColumnMarker.SelectedIndex > -1 && gd.rowCaptions.ContainsKey(cmbColumnMarker.SelectedValue.ToString()))
                    {
                        gd.MarkerRowUname = gd.rowCaptions[cmbColumnMarker.SelectedValue.ToString()];
                    }

                    if (cmbRowMarker.SelectedIndex > -1 && gd.columnCaptions.ContainsKey(cmbRowMarker.SelectedValue.ToString()))
                    {
                        gd.MarkerColumnUname = gd.columnCaptions[cmbRowMarker.SelectedValue.ToString()];
                    }
                    // The marker format string follows the same MeasuresOnColumns rule as the
                    // value format, but never falls back to "N0".
                    if (cmbRowMarker.SelectedIndex > -1 && gd.Options.MeasuresOnColumns && gd.cellFormats.ContainsKey(cmbRowMarker.SelectedIndex))
                    {
                        gd.MarkerFormatString = gd.cellFormats[cmbRowMarker.SelectedIndex];
                    }
                    else if (cmbColumnMarker.SelectedIndex > -1 && !gd.Options.MeasuresOnColumns && gd.cellFormats.ContainsKey(cmbColumnMarker.SelectedIndex))
                    {
                        gd.MarkerFormatString = gd.cellFormats[cmbColumnMarker.SelectedIndex];
                    }

                }
                else
                {
                    // Without a marker indicator, MarkerValue becomes NaN. MarkerManual and the
                    // marker unique names keep their earlier values.
                    gd.MarkerValue = double.NaN;
                }
                if(nudManualRangeStart != null)
                {
                    // Converts the percentage back to a fraction. For example, 40 is stored as
                    // 0.4.
                    gd.RangeStart = nudManualRangeStart.Value/100;
                }
                if(nudManualRangeEnd != null)
                {
                    gd.RangeEnd = nudManualRangeEnd.Value/100;
                }
                if(chkSwitchColors != null)
                {
                    // IsChecked is a nullable bool, so an indeterminate state is saved as false.
                    gd.SwitchRangeColors = chkSwitchColors.IsChecked.HasValue && chkSwitchColors.IsChecked.Value;
                }
                gd.FontSize = nudFontSize.Value;
                // Tooltip template: manual gives "#Value". A cell pick gives "A->B: #Value" for
                // captions A and B, or "B: #Value" when the first caption is empty.
                // Convert.ToString turns a null selection into an empty string.
                gd.ValueTooltip = (gd.ValueManual ? "" : Convert.ToString(cmbColumnValue.SelectedValue) + (Convert.ToString(cmbColumnValue.SelectedValue) == "" ? "" : "->") + Convert.ToString(cmbRowValue.SelectedValue) + ": ") + "#Value";
                // The marker tooltip is just "#Value" when the marker is manual or when there is
                // no marker row (cmbColumnMarker null).
                gd.MarkerTooltip = (gd.MarkerManual || cmbColumnMarker == null ? "" : Convert.ToString(cmbColumnMarker.SelectedValue) + (Convert.ToString(cmbColumnMarker.SelectedValue) == "" ? "" : "->") + Convert.ToString(cmbRowMarker.SelectedValue) + ": ") + "#Value";

                // IsEdited is cleared before SetGaugeValues is called, so that call sees a
                // definition that is no longer in edit mode.
                gd.IsEdited = false;
                SetGaugeValues(gauge);
            };
            // Cancel always closes. On OK the checks run in a fixed order and the first failure
            // shows its warning and keeps the dialog open. A Minimum above Maximum is caught by
            // the first branch, so it shows the Maximum message.
            dlg.ValidateClose += (s3, e3) =>
            {
                if(!e3.IsOkPressed)
                {
                    e3.AllowClose = true;
                    return;
                }
                else if (nudManualMax.Value < nudManualValue.Value || nudManualMax.Value < nudManualMin.Value)
                {
                    // Example: Min 10, Value 50, Max 40 fails here because Maximum is below Value.
                    MessageWindow.ShowWarning(TalteVo.Translate("rsMaxIsInvalid", "Please, set the Maximum value to be the highest."));
                    e3.AllowClose = false;
                    return;
                }
                else if (nudManualMin.Value > nudManualMax.Value || nudManualMin.Value > nudManualValue.Value)
                {
                    // Reached only when Maximum is at least both Value and Minimum, so in practice
                    // this fires when Minimum exceeds Value.
                    MessageWindow.ShowWarning(TalteVo.Translate("rsMinIsInvalid", "Please, set the Minimum value to be the lowest."));
                    e3.AllowClose = false;
                    return;
                }
                else if (nudManualValue.Value > nudManualMax.Value || nudManualValue.Value < nudManualMin.Value)
                {
                    // Given the two earlier branches, this branch catches no further combination.
                    // It remains as a final guard on Value lying between Minimum and Maximum.
                    MessageWindow.ShowWarning(TalteVo.Translate("rsValueIsInvalid", "Please, set the Value to be between Minimum and Maximum."));
                    e3.AllowClose = false;
                    return;
                }
                e3.AllowClose = true;
            };
            // Runs on every close, including Cancel, so IsEdited does not stay set after an
            // abandoned edit.
            dlg.Closed += (s3, e3) =>
            {
                gd.IsEdited = false;
            };
            #endregion
            
            // Shows the dialog with the outer settings grid as its content. All handlers are
            // attached before this call, and everything is saved through the lambdas above.
            dlg.Show(TalteVo.Translate("rsEditGauge", "Edit Gauge"), cnvSettings);
        }


    }

}
