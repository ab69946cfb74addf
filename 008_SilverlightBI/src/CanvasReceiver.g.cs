namespace SilverlightBI {
    
    /// <summary>
    /// CanvasReceiver
    /// </summary>
    public partial class CanvasReceiver : System.Windows.Controls.UserControl, SilverlightBI.Library.IOpenSave, SilverlightOlap.IMainPage, System.ComponentModel.INotifyPropertyChanged {
        
        private void chartFull_DataPointClicked(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            try {
                e.Handled = true;
                SilverlightCharts.DataPoint dataPoint = ((SilverlightCharts.DataPoint)(sender));
                if ((dataPoint == null)) {
                    return;
                }
                SilverlightOlap.Tuple[] tags = (dataPoint.Tag as SilverlightOlap.Tuple[]);
                SilverlightCharts.DataSeries dataSeries = dataPoint.Parent;
                if ((dataSeries == null)) {
                    return;
                }
                SilverlightOlap.ChartControl chart = (dataPoint.Chart.Tag as SilverlightOlap.ChartControl);
                if ((chart == null)) {
                    return;
                }
                SilverlightOlap.AppOptions options = chart.ChartOptions;
                if (((((dataSeries != null) 
                  && (tags != null)) 
                  && (tags.Length > 0)) 
                  && ((options.RowList != null) 
                  && (options.ColumnList != null)))) {
                    int rowIndex = chart.RootChart.Series.IndexOf(dataSeries);
                    this.contextMenu.Hide();
                    this.contextMenu.Items.Clear();
                    this.contextMenu.Position = e.GetPosition(this);
                    SilverlightBI.Library.MenuItem item;
                    int intDrillDownCount = 0;
                    for (int tup = 0; (tup < tags.Length); tup++) {
                        SilverlightOlap.Tuple tuple = tags[tup];
                        if ((tuple != null)) {
                            foreach (SilverlightOlap.Member m in tuple.Members) {
                                if ((m.strHierarchy != "[Measures]")) {
                                    if (options.ExpandedMembers.ContainsKey(m.strHierarchy)) {
                                        bool boolCanCollapse = true;
                                        foreach (string keys in options.ExpandedMembers[m.strHierarchy].Keys) {
                                            string[] parts = keys.Split('*');
                                            for (int p = 0; (p < parts.Length); p++) {
                                                if (parts[p].Replace("{", "").StartsWith(m.strParentMemberUName)) {
                                                    boolCanCollapse = false;
                                                    break;
                                                }
                                            }
                                            if (!boolCanCollapse) {
                                                break;
                                            }
                                        }
                                        if (!boolCanCollapse) {
                                            intDrillDownCount = (intDrillDownCount + 1);
                                            SilverlightBI.Library.MenuItem miLevelUp = new SilverlightBI.Library.MenuItem((m.strCaption + (": " + SilverlightBI.Library.TalteVo.Translate("rsDrillLevelUp", "Drill One Level Up"))), "drillerup.png", this.MainCanvas);
                                            miLevelUp.Tag = new object[] {
                                                    tuple,
                                                    m};
                                            item = miLevelUp;
                                            item.Click += ((object s, System.EventArgs a) => {
                                                object[] args = ((object[])(((SilverlightBI.Library.MenuItem)(s)).Tag));
                                                if (((args == null) 
                                                            || (args.Length < 2))) {
                                                    return;
                                                }
                                                SilverlightOlap.Member m1 = ((SilverlightOlap.Member)(args[1]));
                                                foreach (string keys in options.ExpandedMembers[m1.strHierarchy].Keys) {
                                                    string[] parts = keys.Split('*');
                                                    for (int p = 0; (p < parts.Length); p++) {
                                                        if (parts[p].Replace("{", "").StartsWith(m1.strParentMemberUName)) {
                                                            options.ExpandedMembers[m1.strHierarchy].Remove(keys);
                                                            this.MakeXmlaRequest(chart);
                                                            return;
                                                        }
                                                    }
                                                }
                                            });
                                            this.contextMenu.Items.Add(item);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if ((this.contextMenu.Items.Count > 0)) {
                        this.contextMenu.Items.Add(new SilverlightBI.Library.MenuDivider());
                    }
                    for (int tup = 0; (tup < tags.Length); tup++) {
                        SilverlightOlap.Tuple tuple = tags[tup];
                        if ((tuple != null)) {
                            foreach (SilverlightOlap.Member m in tuple.Members) {
                                if ((m.strHierarchy != "[Measures]")) {
                                    bool bndExistsRow = false;
                                    bool foundOnRow = false;
                                    foreach (SilverlightOlap.PanelItem pi in options.ItemsOnRow) {
                                        if (((pi != null) 
                                                    && (pi.UniqueName.StartsWith(m.strHierarchy) 
                                                    && (pi.HighestLevel <= m.nLNum)))) {
                                            bndExistsRow = true;
                                            foundOnRow = true;
                                            break;
                                        }
                                    }
                                    if ((!bndExistsRow && !foundOnRow)) {
                                        foreach (SilverlightOlap.PanelItem pi in options.ItemsOnColumns) {
                                            if (((pi != null) 
                                                        && (pi.UniqueName.StartsWith(m.strHierarchy) 
                                                        && (pi.HighestLevel <= m.nLNum)))) {
                                                bndExistsRow = true;
                                                foundOnRow = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (!bndExistsRow) {
                                        intDrillDownCount = (intDrillDownCount + 1);
                                        SilverlightBI.Library.MenuItem miLevelDown = new SilverlightBI.Library.MenuItem((m.strCaption + (": " + SilverlightBI.Library.TalteVo.Translate("rsDrillLevelDown", "Drill One Level Down"))), "drillerdown.png", this.MainCanvas);
                                        miLevelDown.Tag = new object[] {
                                                tuple,
                                                m};
                                        item = miLevelDown;
                                        item.Click += ((object s, System.EventArgs a) => {
                                            object[] args = ((object[])(((SilverlightBI.Library.MenuItem)(s)).Tag));
                                            if (((args == null) 
                                                        || (args.Length < 2))) {
                                                return;
                                            }
                                            SilverlightOlap.Member m1 = ((SilverlightOlap.Member)(args[1]));
                                            int memberIndex = 0;
                                            for (int tuplem = 0; (tuplem < tuple.Members.Count); tuplem++) {
                                                if ((tuple.Members[tuplem].strUName == m1.strUName)) {
                                                    memberIndex = tuplem;
                                                    break;
                                                }
                                            }
                                            SilverlightOlap.TalteVo.ExpandMembers(options, options.ExpandedMembers, tuple, m1.strLName, m1.strUName, m1.strUName.Replace(".DATAMEMBER", ""), memberIndex, (string.IsNullOrEmpty(m1.strParentMemberUName) ? m1.strUName : m1.strParentMemberUName), false, m1.strCaption);
                                            this.MakeXmlaRequest(chart);
                                        });
                                        this.contextMenu.Items.Add(item);
                                    }
                                }
                            }
                        }
                    }
                    if ((this.contextMenu.Items.Count > 0)) {
                        this.contextMenu.Items.Add(new SilverlightBI.Library.MenuDivider());
                    }
                    SilverlightBI.Library.MenuItem chartOption = new SilverlightBI.Library.MenuItem(SilverlightBI.Library.TalteVo.Translate("rsChartOptions", "Chart Options"), "options2.png", this.MainCanvas);
                    chartOption.Click += ((object s, System.EventArgs a) => {
                                chart.ShowHideOptions(true);
                            });
                    this.contextMenu.Items.Add(chartOption);
                    if ((this.contextMenu.Items.Count > 0)) {
                        this.contextMenu.ShowContextMenu();
                    }
                }
            } catch (System.Exception ex) {
                MessageWindow.ShowError(ex, ("Load Chart"));
            }
        }
        
        public static string GetFormatString(string rawFormat) {
            switch (rawFormat.ToLower()) {
                case "currency":
                    if ((currencyFormat == null)) {
                        // [$$]#,##0.00
                        currencyFormat = (ni.CurrencySymbol + "#" 
                                    + ni.CurrencyGroupSeparator 
                                    + new string('#', (ni.CurrencyGroupSizes.Length > 0 ? (ni.CurrencyGroupSizes[0] - 1) : 2)) 
                                    + "0" 
                                    + ni.CurrencyDecimalSeparator 
                                    + new string('#', ni.CurrencyDecimalDigits));
                    }
                    return currencyFormat;
                case "percent":
                    if ((percentFormat == null)) {
                        percentFormat = ("#" 
                                    + ni.PercentGroupSeparator 
                                    + new string('#', (ni.PercentGroupSizes.Length > 0 ? (ni.PercentGroupSizes[0] - 1) : 2)) 
                                    + "0" 
                                    + ni.PercentDecimalSeparator 
                                    + new string('#', ni.PercentDecimalDigits) 
                                    + "%");
                    }
                    return percentFormat;
            }
            if ((numberFormat == null)) {
                numberFormat = ("#" + ni.NumberGroupSeparator 
                            + new string('#', (ni.NumberGroupSizes.Length > 0 
                                ? (ni.NumberGroupSizes[0] - 1) : 2)) 
                            + "0" 
                            + ni.NumberDecimalSeparator 
                            + new string('#', ni.NumberDecimalDigits));
            }
            return numberFormat;
        }
        
        public static System.Windows.Media.LinearGradientBrush SetLinearGradient(System.Windows.Media.Color colorStart, System.Windows.Media.Color colorEnd) {
            System.Windows.Media.LinearGradientBrush myLinearGradientBrush = new System.Windows.Media.LinearGradientBrush();
            // Create a gradiant fill that starts with 
            // the color defined by colorStart ( for example blue)
            // and end with blue/green (colorEnd) color
            myLinearGradientBrush.StartPoint = new System.Windows.Point(0.5, 0);
            myLinearGradientBrush.EndPoint = new System.Windows.Point(0.5, 1);
            System.Windows.Media.GradientStopCollection myGradientStopCollection = new System.Windows.Media.GradientStopCollection();
            System.Windows.Media.GradientStop myGradientStop = new System.Windows.Media.GradientStop();
            myGradientStop.Color = colorStart;
            myGradientStop.Offset = 0.0;
            myGradientStopCollection.Add(myGradientStop);
            System.Windows.Media.GradientStop myGradientStop1 = new System.Windows.Media.GradientStop();
            myGradientStop1.Color = colorEnd;
            myGradientStop1.Offset = 1.0;
            myGradientStopCollection.Add(myGradientStop1);
            myLinearGradientBrush.GradientStops = myGradientStopCollection;
            return myLinearGradientBrush;
        }
    }
}
