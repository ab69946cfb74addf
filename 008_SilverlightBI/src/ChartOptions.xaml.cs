/*
 * Edits the chart settings held in a DesignerOptions object through a Silverlight user control.
 * Two static tables map each chart type to its subtypes: one is used when the stored SQL version
 * number is above 9, the other otherwise. SetChartTypes picks the table, and the chart-type
 * selection handler refills the subtype list from it. LoadOptions copies a DesignerOptions into
 * the controls and keeps the reference, and SaveOptions writes the controls back into that same
 * object, so LoadOptions must run first. Three colour swatches hold either a plain colour or an
 * expression in their Tag, and Color_MouseLeftButtonUp opens a picker that updates a swatch the
 * same way.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SilverlightBI
{
    public partial class ChartOptions : UserControl
    {
        /// <summary>
        /// Subtype table used when SqlVersion is 9 or lower. It maps each chart type to a
        /// dictionary from subtype display text to a subtype token. Only the keys of either level
        /// are bound to the combo boxes, so the display text is what gets selected and saved.
        /// </summary>
        internal static Dictionary<string, Dictionary<string, string>> ChartSubTypes2005 =
            new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Subtype table used when SqlVersion is above 9. It has the same shape as
        /// ChartSubTypes2005 but a different set of chart types; for example, Pie and Doughnut
        /// appear only as subtypes of "Shape" here.
        /// </summary>
        internal static Dictionary<string, Dictionary<string, string>> ChartSubTypes2008 =
            new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Fills both tables once, before any instance is built. Dictionary.Add throws on a
        /// duplicate key, so a repeated chart type or subtype name would make the type initializer
        /// fail and the control unusable.
        /// </summary>
        static ChartOptions()
        {
            ChartSubTypes2005.Add("Area", new Dictionary<string, string>());
            // Most subtype lists start with an empty key at index 0, followed by the named
            // subtypes. The selection code picks index 1 by default, and SaveOptions falls back to
            // index 0, which stores the empty key.
            ChartSubTypes2005["Area"].Add("", "Plain");
            ChartSubTypes2005["Area"].Add("Simple Area", "Plain");
            ChartSubTypes2005["Area"].Add("100% Stacked Area", "PercentStacked");
            ChartSubTypes2005["Area"].Add("Stacked Area", "Stacked");
            ChartSubTypes2005.Add("Bar", new Dictionary<string, string>());
            ChartSubTypes2005["Bar"].Add("", "Plain");
            ChartSubTypes2005["Bar"].Add("Simple Bar", "Plain");
            ChartSubTypes2005["Bar"].Add("100% Stacked Bar", "PercentStacked");
            ChartSubTypes2005["Bar"].Add("Stacked Bar", "Stacked");
            ChartSubTypes2005.Add("Bubble", new Dictionary<string, string>());
            // Bubble has only the empty key, so its list has one item. The "Count > 1" checks
            // elsewhere then leave the subtype selection at -1 instead of selecting a nonexistent
            // index 1.
            ChartSubTypes2005["Bubble"].Add("", "");
            ChartSubTypes2005.Add("Column", new Dictionary<string, string>());
            ChartSubTypes2005["Column"].Add("", "Plain");
            ChartSubTypes2005["Column"].Add("Column", "Plain");
            ChartSubTypes2005["Column"].Add("100% Stacked Column", "PercentStacked");
            ChartSubTypes2005["Column"].Add("Stacked", "Stacked");
            ChartSubTypes2005.Add("Doughnut", new Dictionary<string, string>());
            ChartSubTypes2005["Doughnut"].Add(" Doughnut", "Plain");
            ChartSubTypes2005["Doughnut"].Add("Simple Doughnut", "Plain");
            ChartSubTypes2005["Doughnut"].Add("Exploded Doughnut", "Exploded");
            ChartSubTypes2005.Add("Line", new Dictionary<string, string>());
            ChartSubTypes2005["Line"].Add("", "Plain");
            ChartSubTypes2005["Line"].Add("Simple Line", "Plain");
            ChartSubTypes2005["Line"].Add("Smooth Line", "Smooth");
            ChartSubTypes2005.Add("Pie", new Dictionary<string, string>());
            ChartSubTypes2005["Pie"].Add("", "Plain");
            ChartSubTypes2005["Pie"].Add("Simple Pie", "Plain");
            ChartSubTypes2005["Pie"].Add("Exploded Pie", "Exploded");
            ChartSubTypes2005.Add("Scatter", new Dictionary<string, string>());
            ChartSubTypes2005["Scatter"].Add("", "Plain");
            ChartSubTypes2005["Scatter"].Add("Simple Scatter", "Plain");
            ChartSubTypes2005["Scatter"].Add("Scatter / Line", "Line");
            ChartSubTypes2005["Scatter"].Add("Scatter / Smooth Line", "SmoothLine");
            ChartSubTypes2005.Add("Stock", new Dictionary<string, string>());
            ChartSubTypes2005["Stock"].Add("", "Candlestick");
            ChartSubTypes2005["Stock"].Add("Candlestick", "Candlestick");
            ChartSubTypes2005["Stock"].Add("High-Low-Close", "HighLowClose");
            ChartSubTypes2005["Stock"].Add("Open-High-Low-Close", "OpenHighLowClose");

            // The tokens for the plain variants in this table are empty strings, while the 2005
            // table uses "Plain".
            ChartSubTypes2008.Add("Area", new Dictionary<string, string>());
            ChartSubTypes2008["Area"].Add("", "");
            ChartSubTypes2008["Area"].Add("Area", "");
            ChartSubTypes2008["Area"].Add("Smooth Area", "Smooth");
            ChartSubTypes2008["Area"].Add("100% Stacked Area", "PercentStacked");
            ChartSubTypes2008["Area"].Add("Stacked Area", "Stacked");
            ChartSubTypes2008.Add("Bar", new Dictionary<string, string>());
            ChartSubTypes2008["Bar"].Add("", "");
            ChartSubTypes2008["Bar"].Add("Bar", "");
            ChartSubTypes2008["Bar"].Add("100% Stacked Bar", "PercentStacked");
            ChartSubTypes2008["Bar"].Add("Stacked Bar", "Stacked");
            // Cylinder variants reuse the stacking token with a "_C" suffix. For example, "Stacked
            // Cylinder Bar" maps to "Stacked_C" and plain "Cylinder Bar" maps to "_C" alone.
            ChartSubTypes2008["Bar"].Add("Cylinder Bar", "_C");
            ChartSubTypes2008["Bar"].Add("100% Stacked Cylinder Bar", "PercentStacked_C");
            ChartSubTypes2008["Bar"].Add("Stacked Cylinder Bar", "Stacked_C");
            ChartSubTypes2008.Add("Column", new Dictionary<string, string>());
            ChartSubTypes2008["Column"].Add("", "");
            ChartSubTypes2008["Column"].Add("Column", "");
            ChartSubTypes2008["Column"].Add("100% Stacked Column", "PercentStacked");
            ChartSubTypes2008["Column"].Add("Stacked", "Stacked");
            ChartSubTypes2008["Column"].Add("Cylinder Column", "_C");
            ChartSubTypes2008["Column"].Add("100% Stacked Cylinder Column", "PercentStacked_C");
            ChartSubTypes2008["Column"].Add("Stacked Cylinder Column", "Stacked_C");
            ChartSubTypes2008.Add("Line", new Dictionary<string, string>());
            ChartSubTypes2008["Line"].Add("", "");
            ChartSubTypes2008["Line"].Add("Line", "");
            ChartSubTypes2008["Line"].Add("Smooth Line", "Smooth");
            ChartSubTypes2008["Line"].Add("Stepped Line", "Stepped");
            ChartSubTypes2008.Add("Polar", new Dictionary<string, string>());
            ChartSubTypes2008["Polar"].Add("", "");
            ChartSubTypes2008["Polar"].Add("Polar", "");
            ChartSubTypes2008["Polar"].Add("Radar", "Radar");
            ChartSubTypes2008.Add("Range", new Dictionary<string, string>());
            ChartSubTypes2008["Range"].Add("", "");
            ChartSubTypes2008["Range"].Add("Range", "");
            ChartSubTypes2008["Range"].Add("Smooth Range", "Smooth");
            ChartSubTypes2008["Range"].Add("Column Range", "Column");
            ChartSubTypes2008["Range"].Add("Bar Range", "Bar");
            ChartSubTypes2008["Range"].Add("Stock", "Stock");
            ChartSubTypes2008["Range"].Add("Candlestick", "Candlestick");
            ChartSubTypes2008["Range"].Add("Error Bar", "ErrorBar");
            ChartSubTypes2008["Range"].Add("Box Plot", "BoxPlot");
            ChartSubTypes2008.Add("Scatter", new Dictionary<string, string>());
            ChartSubTypes2008["Scatter"].Add("", "");
            ChartSubTypes2008["Scatter"].Add("Scatter", "");
            ChartSubTypes2008["Scatter"].Add("Bubble", "Bubble");
            ChartSubTypes2008.Add("Shape", new Dictionary<string, string>());
            ChartSubTypes2008["Shape"].Add("", "");
            ChartSubTypes2008["Shape"].Add("Pie", "");
            ChartSubTypes2008["Shape"].Add("Exploded Pie", "ExplodedPie");
            ChartSubTypes2008["Shape"].Add("Doughnut", "Doughnut");
            ChartSubTypes2008["Shape"].Add("Exploded Doughnut", "ExplodedDoughnut");
            ChartSubTypes2008["Shape"].Add("Funnel", "Funnel");
            ChartSubTypes2008["Shape"].Add("Pyramid", "Pyramid");
        }

        /// <summary>
        /// Selects which subtype table is active. The default of 10 matches the 2008 table that the
        /// constructor binds, so the handlers agree with the lists until SetChartTypes changes it.
        /// </summary>
        private int SqlVersion = 10;

        /// <summary>
        /// Translates the labels, fills the fixed option lists with their default selections, and
        /// binds the chart types of the 2008 table.
        /// </summary>
        public ChartOptions()
        {
            // Required to initialize variables
            InitializeComponent();

            // Each label is translated by resource key, with its current XAML text passed as the
            // second argument.
            this.lbChartWidth.Text = SilverlightBI.Library.TalteVo.Translate("rsChartWidth", lbChartWidth.Text);
            this.lbChartName.Text = SilverlightBI.Library.TalteVo.Translate("rsChartName", lbChartName.Text);
            this.lbChartXAxistName.Text = SilverlightBI.Library.TalteVo.Translate("rsXAxistName", lbChartXAxistName.Text);
            this.lbChartType.Text = SilverlightBI.Library.TalteVo.Translate("rsChartType", lbChartType.Text);
            this.lbChart3DChart.Text = SilverlightBI.Library.TalteVo.Translate("rs3DChart", lbChart3DChart.Text);
            this.lbChartRotation.Text = SilverlightBI.Library.TalteVo.Translate("rsRotation", lbChartRotation.Text);
            this.lbChartInclination.Text = SilverlightBI.Library.TalteVo.Translate("rsInclination", lbChartInclination.Text);
            this.lbChartBackgroundColor.Text = SilverlightBI.Library.TalteVo.Translate("rsBackgroundColor", lbChartBackgroundColor.Text);
            this.lbChartAreaGradient.Text = SilverlightBI.Library.TalteVo.Translate("rsAreaGradient", lbChartAreaGradient.Text);
            this.lbChartBorderColor.Text = SilverlightBI.Library.TalteVo.Translate("rsBorderColor", lbChartBorderColor.Text);
            this.lbChartBorderWidth.Text = SilverlightBI.Library.TalteVo.Translate("rsBorderWidth", lbChartBorderWidth.Text);
            this.lbChartHeight.Text = SilverlightBI.Library.TalteVo.Translate("rsChartHeight", lbChartHeight.Text);
            this.lbChartPalette.Text = SilverlightBI.Library.TalteVo.Translate("rsPalette", lbChartPalette.Text);
            this.lbChartYAxistName.Text = SilverlightBI.Library.TalteVo.Translate("rsYAxistName", lbChartYAxistName.Text);
            this.lbChartSubType.Text = SilverlightBI.Library.TalteVo.Translate("rsChartSubType", lbChartSubType.Text);
            this.lbChartWallThickness.Text = SilverlightBI.Library.TalteVo.Translate("rsWallThickness", lbChartWallThickness.Text);
            this.lbChartClustered.Text = SilverlightBI.Library.TalteVo.Translate("rsClustered", lbChartClustered.Text);
            this.lbChartPerspective.Text = SilverlightBI.Library.TalteVo.Translate("rsPerspective", lbChartPerspective.Text);
            this.lbChartGradientEndColor.Text = SilverlightBI.Library.TalteVo.Translate("rsGradientEndColor", lbChartGradientEndColor.Text);
            this.lbChartShowMajorGridLines.Text = SilverlightBI.Library.TalteVo.Translate("rsMajorGridLines", lbChartShowMajorGridLines.Text);
            this.lbChartBorderStyle.Text = SilverlightBI.Library.TalteVo.Translate("rsBorderStyle", lbChartBorderStyle.Text);
            this.lbLeftOffset.Text = SilverlightBI.Library.TalteVo.Translate("rsLeftOffset", lbLeftOffset.Text);

            this.cbPChartalette.Items.Add("Default");
            this.cbPChartalette.Items.Add("Earth Tones");
            this.cbPChartalette.Items.Add("Excel");
            this.cbPChartalette.Items.Add("Gray Scale");
            this.cbPChartalette.Items.Add("Pastel");
            this.cbPChartalette.Items.Add("Semi Transparent");
            // Count - 1 selects the last of the six palettes, "Semi Transparent" (index 5).
            this.cbPChartalette.SelectedIndex = this.cbPChartalette.Items.Count - 1;

            // Setting SelectedIndex to 1 selects "Bar", the second key, and raises
            // cbChartType_SelectionChanged, which fills the subtype list for Bar.
            this.cbChartType.ItemsSource = ChartSubTypes2008.Keys;
            this.cbChartType.SelectedIndex = 1;

            this.cbChartAreaGradient.Items.Add("Center");
            this.cbChartAreaGradient.Items.Add("Diagonal Left");
            this.cbChartAreaGradient.Items.Add("Diagonal Right");
            this.cbChartAreaGradient.Items.Add("Horizontal Center");
            this.cbChartAreaGradient.Items.Add("None");
            // The default is set after five items, so it selects "None" at index 4. The three
            // items added next do not move it, so "None" stays selected even though it is no
            // longer last.
            this.cbChartAreaGradient.SelectedIndex = this.cbChartAreaGradient.Items.Count - 1;
            this.cbChartAreaGradient.Items.Add("Left Right");
            this.cbChartAreaGradient.Items.Add("Top Bottom");
            this.cbChartAreaGradient.Items.Add("Vertical Center");

            this.cbChartBorderStyle.Items.Add("Dashed");
            this.cbChartBorderStyle.Items.Add("Dotted");
            this.cbChartBorderStyle.Items.Add("Double");
            this.cbChartBorderStyle.Items.Add("None");
            this.cbChartBorderStyle.Items.Add("Solid");
            // Selects "Solid", the last of five border styles (index 4).
            this.cbChartBorderStyle.SelectedIndex = this.cbChartBorderStyle.Items.Count - 1;
        }

        /// <summary>
        /// Switches both lists to the table for the given version. Values above 9 use the 2008
        /// table; for example, 9 uses the 2005 table and 10 uses the 2008 table. The stored field
        /// also steers later chart-type changes.
        /// </summary>
        internal void SetChartTypes(int SqlVersion)
        {
            this.SqlVersion = SqlVersion;

            if (this.SqlVersion>9)
            {
                this.cbChartType.ItemsSource = ChartSubTypes2008.Keys;
                // The subtype list for Bar is set directly because index 1 is "Bar" in both
                // tables, matching the chart type selected at the end of this method.
                this.cbChartSubType.ItemsSource = ChartSubTypes2008["Bar"].Keys;
                this.cbChartSubType.SelectedIndex = 1;
            }
            else
            {
                this.cbChartType.ItemsSource = ChartSubTypes2005.Keys;
                this.cbChartSubType.ItemsSource = ChartSubTypes2005["Bar"].Keys;
                this.cbChartSubType.SelectedIndex = 1;
            }

            // Selecting index 1 again may raise the selection handler, which rebuilds the Bar
            // subtype list from the active table.
            this.cbChartType.SelectedIndex = 1;
        }

        /// <summary>
        /// Rebuilds the subtype list whenever the chart type changes, reading from the table chosen
        /// by SqlVersion. It also runs when LoadOptions assigns a chart type, which is why
        /// LoadOptions sets the type before the subtype.
        /// </summary>
        private void cbChartType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns early if the combo box field is not yet assigned or nothing is selected, so
            // no table lookup runs with a missing key.
            if (this.cbChartType == null || this.cbChartType.SelectedIndex == -1)
                return;

            // The selected item is a key of the active table, so it can index that table directly.
            // A type missing from the table would make the indexer throw.
            string key = (string)this.cbChartType.Items[this.cbChartType.SelectedIndex];
            if (this.SqlVersion>9)
                this.cbChartSubType.ItemsSource = ChartSubTypes2008[key].Keys;
            else
                this.cbChartSubType.ItemsSource = ChartSubTypes2005[key].Keys;

            // A subtype left unselected after the list is replaced gets index 1, the first named
            // subtype. One-item lists such as the 2005 Bubble list stay unselected.
            if (this.cbChartSubType.SelectedIndex == -1 && this.cbChartSubType.Items.Count > 1)
                this.cbChartSubType.SelectedIndex = 1;
        }

        /// <summary>
        /// The object LoadOptions last loaded. SaveOptions writes into this same instance and does
        /// nothing while it is null.
        /// </summary>
        private DesignerOptions appOptions;

        /// <summary>
        /// Copies each chart setting from the given options into its control and keeps the options
        /// object for SaveOptions.
        /// </summary>
        internal void LoadOptions(DesignerOptions appOptions)
        {
            this.appOptions = appOptions;

            this.nudChartWidth.Value = appOptions.ChartWidth;
            this.tbChartName.Text = appOptions.ChartName;
            this.tbChartXAxistName.Text = appOptions.ChartXAxisName;
            // Setting the chart type first raises the selection handler, so the subtype list
            // already belongs to this type when the subtype is assigned further down.
            this.cbChartType.SelectedValue = appOptions.ChartType;
            this.chkChart3DChart.IsChecked = appOptions.Chart3D;
            this.nudChartRotation.Value = appOptions.ChartRotation;
            this.nudChartInclination.Value = appOptions.ChartInclination;
            // A blank expression means a plain colour: the swatch shows that colour and its hex
            // code, and Tag is cleared. Otherwise the swatch turns white, shows the translated
            // word "Expression", and Tag carries the expression text. SaveOptions and the colour
            // picker read Tag to tell the two cases apart.
            if (string.IsNullOrWhiteSpace(appOptions.ChartBackgroundColorExpr))
            {
                this.brChartBackgroundColor.Background
                    = new SolidColorBrush(appOptions.ChartBackgroundColor);
                ((TextBlock)(this.brChartBackgroundColor.Child)).Text =
                    appOptions.ChartBackgroundColor.GetColorHexCode();
                this.brChartBackgroundColor.Tag = null;
            }
            else
            {
                this.brChartBackgroundColor.Background = new SolidColorBrush(Colors.White);
                ((TextBlock)(this.brChartBackgroundColor.Child)).Text =
                    SilverlightBI.Library.TalteVo.Translate("rsExpression", "Expression");
                this.brChartBackgroundColor.Tag = appOptions.ChartBackgroundColorExpr;
            }

            // The loop below chooses the gradient by comparing item text to the stored name
            // without regard to case. If no item matches, the selection is left as it was.
            this.cbChartAreaGradient.SelectedValue = 4;
            for (int i = 0; i < this.cbChartAreaGradient.Items.Count; i++)
            {
                // Case is ignored, so a stored "none" (which SaveOptions writes when nothing is
                // selected) matches the "None" item, and "diagonal left" matches "Diagonal Left".
                if (this.cbChartAreaGradient.Items[i].ToString().ToLower() == appOptions.ChartAreaGradient.ToLower())
                {
                    this.cbChartAreaGradient.SelectedIndex = i;
                    break;
                }
            }
            if (string.IsNullOrWhiteSpace(appOptions.ChartBorderColorExpr))
            {
                this.brChartBorderColor.Background
                    = new SolidColorBrush(appOptions.ChartBorderColor);
                ((TextBlock)(this.brChartBorderColor.Child)).Text =
                    appOptions.ChartBorderColor.GetColorHexCode();
                this.brChartBorderColor.Tag = null;
            }
            else
            {
                this.brChartBorderColor.Background = new SolidColorBrush(Colors.White);
                ((TextBlock)(this.brChartBorderColor.Child)).Text =
                    SilverlightBI.Library.TalteVo.Translate("rsExpression", "Expression");
                this.brChartBorderColor.Tag = appOptions.ChartBorderColorExpr;
            }
            this.nudChartBorderWidth.Value = appOptions.ChartBorderWidth;
            this.nudChartHeight.Value = appOptions.ChartHeight;
            this.cbPChartalette.SelectedValue = appOptions.ChartPalette;
            this.tbChartYAxistName.Text = appOptions.ChartYAxisName;
            // A blank stored subtype, including the empty key that SaveOptions can store, falls
            // back to index 1, the first named subtype of the current list, when the list has more
            // than one item.
            if (!string.IsNullOrWhiteSpace(appOptions.ChartSubType))
                this.cbChartSubType.SelectedValue = appOptions.ChartSubType;
            else if (this.cbChartSubType.Items.Count > 1)
                this.cbChartSubType.SelectedIndex = 1;
            this.nudlbChartWallThickness.Value = appOptions.ChartWallThickness;
            this.chkChartClustered.IsChecked = appOptions.ChartClustered;
            this.nudChartPerspective.Value = appOptions.ChartPerspective;
            if (string.IsNullOrWhiteSpace(appOptions.ChartGradientEndColorExpr))
            {
                this.brChartGradientEndColor.Background
                    = new SolidColorBrush(appOptions.ChartGradientEndColor);
                ((TextBlock)(this.brChartGradientEndColor.Child)).Text =
                    appOptions.ChartGradientEndColor.GetColorHexCode();
                this.brChartGradientEndColor.Tag = null;
            }
            else
            {
                this.brChartGradientEndColor.Background = new SolidColorBrush(Colors.White);
                ((TextBlock)(this.brChartGradientEndColor.Child)).Text =
                    SilverlightBI.Library.TalteVo.Translate("rsExpression", "Expression");
                this.brChartGradientEndColor.Tag = appOptions.ChartGradientEndColorExpr;
            }
            this.chkChartShowMajorGridLines.IsChecked = appOptions.ChartShowMajorGridLines;
            this.cbChartBorderStyle.SelectedValue = appOptions.ChartBorderStyle;
            this.nudLeftOffset.Value = appOptions.ChartLeftOffset;
        }

        /// <summary>
        /// Writes every control value back into the options object from LoadOptions. The combo
        /// boxes are read through their selected index, and the colour swatches are decoded from
        /// their Tag.
        /// </summary>
        internal void SaveOptions()
        {
            if (this.appOptions == null)
                return;

            this.appOptions.ChartWidth = this.nudChartWidth.Value;
            this.appOptions.ChartName = this.tbChartName.Text;
            this.appOptions.ChartXAxisName = this.tbChartXAxistName.Text;
            // The saved chart type is the display key of the selected item, the same text that
            // LoadOptions selects again through SelectedValue.
            this.appOptions.ChartType
                = this.cbChartType.Items[this.cbChartType.SelectedIndex].ToString();
            // An indeterminate check box (a null IsChecked) is saved as true here. The gridlines
            // box further down maps null to false.
            this.appOptions.Chart3D = this.chkChart3DChart.IsChecked ?? true;
            // The numeric values are cast to int, so the stored value is a whole number.
            this.appOptions.ChartRotation = (int)this.nudChartRotation.Value;
            this.appOptions.ChartInclination = (int)this.nudChartInclination.Value;
            // The Tag encoding set by LoadOptions and the colour picker decides the case. Without
            // an expression, the brush colour is saved and the expression is cleared. With one,
            // the colour is saved as White and the expression is saved from Tag.
            if (string.IsNullOrWhiteSpace(
                (string)this.brChartBackgroundColor.Tag))
            {
                this.appOptions.ChartBackgroundColor
                    = ((SolidColorBrush)this.brChartBackgroundColor.Background).Color;
                this.appOptions.ChartBackgroundColorExpr = "";
            }
            else
            {
                this.appOptions.ChartBackgroundColor = Colors.White;
                this.appOptions.ChartBackgroundColorExpr
                    = (string)this.brChartBackgroundColor.Tag;
            }
            // With no gradient selected, the lowercase text "none" is saved, which the
            // case-insensitive match in LoadOptions maps back to the "None" item.
            this.appOptions.ChartAreaGradient
                = this.cbChartAreaGradient.SelectedIndex == -1
                ? "none"
                : this.cbChartAreaGradient.Items[this.cbChartAreaGradient.SelectedIndex].ToString();
            if (string.IsNullOrWhiteSpace(
                (string)this.brChartBorderColor.Tag))
            {
                this.appOptions.ChartBorderColor
                    = ((SolidColorBrush)this.brChartBorderColor.Background).Color;
                this.appOptions.ChartBorderColorExpr = "";
            }
            else
            {
                this.appOptions.ChartBorderColor = Colors.White;
                this.appOptions.ChartBorderColorExpr = (string)this.brChartBorderColor.Tag;
            }
            this.appOptions.ChartBorderWidth = (int)this.nudChartBorderWidth.Value;
            this.appOptions.ChartHeight = this.nudChartHeight.Value;
            // The palette is saved by its display text, the same text LoadOptions selects through
            // SelectedValue.
            this.appOptions.ChartPalette
                = this.cbPChartalette.Items[this.cbPChartalette.SelectedIndex].ToString();
            this.appOptions.ChartYAxisName = this.tbChartYAxistName.Text;
            // With no subtype selected, index 0 is chosen before reading. In most lists that is
            // the empty key, so an empty subtype is saved, and LoadOptions later turns it back
            // into index 1.
            if (this.cbChartSubType.SelectedIndex == -1 && this.cbChartSubType.Items.Count > 0)
                this.cbChartSubType.SelectedIndex = 0;
            this.appOptions.ChartSubType
                = this.cbChartSubType.Items[this.cbChartSubType.SelectedIndex].ToString();
            this.appOptions.ChartWallThickness = (int)this.nudlbChartWallThickness.Value;
            // An indeterminate Clustered box is saved as true.
            this.appOptions.ChartClustered = this.chkChartClustered.IsChecked ?? true;
            this.appOptions.ChartPerspective = (int)this.nudChartPerspective.Value;
            if (string.IsNullOrWhiteSpace((string)this.brChartGradientEndColor.Tag))
            {
                this.appOptions.ChartGradientEndColor
                    = ((SolidColorBrush)this.brChartGradientEndColor.Background).Color;
                this.appOptions.ChartGradientEndColorExpr = "";
            }
            else
            {
                this.appOptions.ChartGradientEndColor = Colors.White;
                this.appOptions.ChartGradientEndColorExpr
                    = (string)this.brChartGradientEndColor.Tag;
            }
            // An indeterminate gridlines box is saved as false, unlike the 3D and Clustered boxes.
            this.appOptions.ChartShowMajorGridLines
                = this.chkChartShowMajorGridLines.IsChecked ?? false;
            this.appOptions.ChartBorderStyle
                = this.cbChartBorderStyle.Items[this.cbChartBorderStyle.SelectedIndex].ToString();
            this.appOptions.ChartLeftOffset = this.nudLeftOffset.Value;
        }

        /// <summary>
        /// Shared click handler for the colour swatches. Only a Border sender is handled, and the
        /// handler acts on the swatch that was clicked.
        /// </summary>
        private void Color_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            if (border == null)
                return;

            // A new picker is created for each click, and its OK handler captures this border so
            // the result goes back to the swatch that opened it.
            SilverlightBI.Library.ColorPicker cp = new SilverlightBI.Library.ColorPicker();
            // Applies the picker result with the same encoding LoadOptions uses. A blank
            // expression stores the chosen colour, its hex text and a null Tag; any expression
            // turns the swatch white, shows "Expression" and stores the expression text in Tag.
            cp.OkClicked += (s2, e2) =>
            {
                if (string.IsNullOrWhiteSpace(cp.Expression))
                {
                    border.Background = new SolidColorBrush(cp.SelectedColor);
                    ((TextBlock)(border.Child)).Text = cp.SelectedColor.GetColorHexCode();
                    border.Tag = null;
                }
                else
                {
                    border.Background = new SolidColorBrush(Colors.White);
                    ((TextBlock)(border.Child)).Text =
                        SilverlightBI.Library.TalteVo.Translate("rsExpression", "Expression");
                    border.Tag = cp.Expression;
                }
            };
            // The picker opens with the swatch's current colour. It also receives the swatch's
            // existing expression, or, when Tag is blank, a sample expression that alternates two
            // colours by row number.
            cp.ShowWithExpression(((SolidColorBrush)border.Background).Color,
                string.IsNullOrWhiteSpace((string)border.Tag)
                ? "=IIf(RowNumber(Nothing) Mod 2,\"White\",\"LemonChiffon\")"
                : (string)border.Tag);
        }
    }
}
