/*
 * Builds, in code, one column of 23 fixed-height rows with one editor per option of a
 * ColumnOptions. LoadColumn fills the editors from a ColumnOptions, and SaveColumn writes them
 * back; nothing reaches the options in between. The colour cells keep their own state in the
 * Border (Background for a colour, Tag for an expression), so LoadColumn, the colour picker and
 * SaveColumn all work through those cells. The move-to list raises SwitchColumn and the
 * column-group check box raises AdjustSortOptions for handlers outside the control. The action
 * button opens a dialog on the loaded column's ActionInfo, with the report server address and
 * client given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;

namespace SilverlightBI
{
    /// <summary>
    /// One column of the report designers' format options: an editor per option of a ColumnOptions, in the
    /// rows of FormatOptions' labels (row 0 the column's name, then header, sort by, group by, align, header
    /// colours, details colours, width, format, group total, group colours, chart data, move to, action,
    /// decoration, footer colours, hide, same group, show as column).
    /// </summary>
    public class ColumnGrid : UserControl
    {
        /// <summary>The format names the designers offer, with the RDL format code each stands for.</summary>
        public static readonly Dictionary<string, string> Formats = new Dictionary<string, string>
        {
            { "Default", null },
            { "Number(1234)", "#;(#);0" },
            { "Number(1,234)", "#,0;(#,0);0" },
            { "Number(1,234.00)", "#,0.00;(#,0.00);0.00" },
            { "Number(1,234.0000)", "#,0.0000;(#,0.0000);0.0000" },
            { "Currency($1,234)", "$#,0;($#,0);$0" },
            { "Currency($1,234.00)", "$#,0.00;($#,0.00);$0.00" },
            { "Currency($1,234.0000)", "$#,0.0000;($#,0.0000);$0.0000" },
            { "Percentage(1,234%)", "#,0%;(#,0%);0%" },
            { "Percentage(1,234.00%)", "#,0.00%;(#,0.00%);0.00%" },
            { "Date(12/12/2012)", "d" },
            { "Time(8:00 AM)", "t" }
        };

        /// <summary>
        /// Each of the RowCount rows gets this fixed height; the editors get a vertical margin of 1
        /// on each side inside it.
        /// </summary>
        internal const double RowHeight = 26;
        /// <summary>
        /// Must be at least the number of editors the constructor places, which is 23, one per row;
        /// a Grid puts any editor whose row index is past its last row into that last row.
        /// </summary>
        internal const int RowCount = 23;
        /// <summary>
        /// The choices of the combo boxes. LoadColumn finds a saved value by its position here. The
        /// first entry is the fallback both when a loaded value is unknown and when SaveColumn
        /// finds nothing selected.
        /// </summary>
        static readonly string[] Aligns = { "General", "Left", "Center", "Right" };
        static readonly string[] Totals = { "None", "Sum", "Average", "Count", "Min", "Max" };
        static readonly string[] ChartDatas = { "None", "Category", "Series", "Value" };
        static readonly string[] Decorations = { "None", "-", "+", "|" };

        /// <summary>
        /// Raised when a column number is picked in the move-to list. Handlers get that list's
        /// SelectionChangedEventArgs, whose AddedItems holds the picked "Column n" text, and must
        /// read it during the call, because the selection is cleared as soon as they return.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SwitchColumn;
        /// <summary>
        /// Raised on every click of the column-group check box, with the click's arguments;
        /// chkSortBy and chkColumnGroup are internal, so code outside this control can read or set
        /// them.
        /// </summary>
        public event EventHandler<RoutedEventArgs> AdjustSortOptions;

        /// <summary>
        /// Holds every editor and becomes the control's Content at the end of the constructor.
        /// </summary>
        internal readonly Grid gridFormatOptions = new Grid();
        internal readonly CheckBox chkSortBy = new CheckBox();
        internal readonly CheckBox chkColumnGroup = new CheckBox();
        readonly TextBlock tbName = new TextBlock { FontWeight = FontWeights.Bold, VerticalAlignment = VerticalAlignment.Center };
        readonly TextBox tbHeader = new TextBox();
        readonly CheckBox chkGroupBy = new CheckBox(), chkHide = new CheckBox(), chkSameGroup = new CheckBox();
        readonly ComboBox cbAlign = new ComboBox(), cbFormat = new ComboBox(), cbGroupTotal = new ComboBox(),
            cbChartData = new ComboBox(), cbMoveTo = new ComboBox(), cbDecoration = new ComboBox();
        readonly Border bHeaderColor = ColorCell(), bHeaderBackgroundColor = ColorCell(), bDetailsColor = ColorCell(),
            bDetailsBackgroundColor = ColorCell(), bGroupColor = ColorCell(), bGroupBackgroundColor = ColorCell(),
            bFooterColor = ColorCell(), bFooterBackgroundColor = ColorCell();
        /// <summary>
        /// Width editor from 0.1 to 20 with two decimals and steps of 0.25; LoadColumn writes
        /// co.Width into it and SaveColumn reads Value back as is.
        /// </summary>
        readonly NumericUpDown nudWidth = new NumericUpDown { Minimum = 0.1, Maximum = 20, DecimalPlaces = 2, Increment = 0.25 };
        readonly Button btAction = new Button();
        readonly string ssrsUri;
        readonly ReportingService2005SoapClient client;
        /// <summary>
        /// The options shown now; null until the first LoadColumn, and while it is null SaveColumn
        /// and the action button do nothing.
        /// </summary>
        ColumnOptions column;

        public ColumnGrid(string ssrsUri, ReportingService2005SoapClient client, Grid parent)
        {
            this.ssrsUri = ssrsUri;
            this.client = client;
            // Spans all rows of the parent grid; a parent with no row definitions gives a span of
            // 1, because a span must be positive.
            Grid.SetRowSpan(this, Math.Max(1, parent.RowDefinitions.Count));
            VerticalAlignment = VerticalAlignment.Top;
            // One fixed-height row per option, filled by the placement loop below.
            for (int i = 0; i < RowCount; i++)
                gridFormatOptions.RowDefinitions.Add(new RowDefinition { Height = new GridLength(RowHeight) });
            cbAlign.ItemsSource = Aligns;
            // The box shows Formats' display names, and ColumnOptions.Format holds those names
            // too, not the RDL codes: LoadColumn matches co.Format against the keys, and
            // SaveColumn stores the selected key.
            cbFormat.ItemsSource = Formats.Keys;
            cbGroupTotal.ItemsSource = Totals;
            cbChartData.ItemsSource = ChartDatas;
            cbDecoration.ItemsSource = Decorations;
            btAction.Content = TalteVo.Translate("rsAction", "Action") + "...";
            btAction.Click += (s, e) =>
            {
                // Does nothing until a column is loaded; the dialog gets that column's ActionInfo
                // together with the address and client given to the constructor.
                if (column != null)
                    new DialogWindow().Show(TalteVo.Translate("rsAction", "Action"), new ActionInfo(this.ssrsUri, column.ActionInfo, this.client));
            };
            cbMoveTo.SelectionChanged += (s, e) =>
            {
                // Clearing the selection below, and a new ItemsSource in LoadColumn, can raise
                // this event again with nothing added; this check ends those calls, so
                // SwitchColumn is raised only for a real pick.
                if (e.AddedItems.Count == 0 || cbMoveTo.SelectedIndex < 0)
                    return;
                if (SwitchColumn != null)
                    SwitchColumn(this, e);
                // Clearing the selection leaves no target shown and lets the same column number be
                // picked again, which would otherwise raise no SelectionChanged.
                cbMoveTo.SelectedIndex = -1;
            };
            chkColumnGroup.Click += (s, e) => { if (AdjustSortOptions != null) AdjustSortOptions(this, e); };
            // The order of this array is the row order: cell i goes to row i, so row 0 is the name
            // and row 22 the column-group check box. A new editor needs its place here, and
            // RowCount must grow with the array.
            FrameworkElement[] cells = { tbName, tbHeader, chkSortBy, chkGroupBy, cbAlign, bHeaderColor, bHeaderBackgroundColor,
                bDetailsColor, bDetailsBackgroundColor, nudWidth, cbFormat, cbGroupTotal, bGroupColor, bGroupBackgroundColor,
                cbChartData, cbMoveTo, btAction, cbDecoration, bFooterColor, bFooterBackgroundColor, chkHide, chkSameGroup, chkColumnGroup };
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i].Margin = new Thickness(2, 1, 2, 1);
                cells[i].MinWidth = 110;
                Grid.SetRow(cells[i], i);
                gridFormatOptions.Children.Add(cells[i]);
            }
            Content = gridFormatOptions;
        }

        static Border ColorCell()
        {
            // A new cell has no Background. The click handler and ColorOf read Background as a
            // SolidColorBrush, so SetColor, called from LoadColumn, has to fill each cell before
            // it is clicked or read.
            Border b = new Border { BorderBrush = new SolidColorBrush(Colors.Gray), BorderThickness = new Thickness(1), Cursor = Cursors.Hand, Child = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(3, 0, 3, 0) } };
            // The handler is static and shared by all eight cells; it finds its own cell through
            // sender.
            b.MouseLeftButtonUp += Color_MouseLeftButtonUp;
            return b;
        }

        /// <summary>A colour cell shows its colour (Background, the hex code as text) or an expression (in Tag).</summary>
        static void SetColor(Border b, Color color, string expression)
        {
            TextBlock tb = (TextBlock)b.Child;
            if (string.IsNullOrWhiteSpace(expression))
            {
                b.Background = new SolidColorBrush(color);
                tb.Text = color.GetColorHexCode();
                // The text is white on dark colours and black on light ones, judged by the sum of
                // the three channels against 384. For example, navy (0,0,128) sums to 128 and gets
                // white text, while gray (128,128,128) sums to exactly 384, which is not less, and
                // gets black.
                tb.Foreground = new SolidColorBrush(color.R + color.G + color.B < 384 ? Colors.White : Colors.Black);
                // A null Tag marks the cell as a plain colour, which SaveColumn stores as an empty
                // expression.
                b.Tag = null;
            }
            else
            {
                // With an expression the cell turns white and shows a label. Because SaveColumn
                // reads the colour from Background, a cell holding an expression saves white as
                // its colour next to the expression.
                b.Background = new SolidColorBrush(Colors.White);
                tb.Text = TalteVo.Translate("rsExpression", "Expression");
                tb.Foreground = new SolidColorBrush(Colors.Black);
                b.Tag = expression;
            }
        }

        static void Color_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border border = (Border)sender;
            ColorPicker cp = new ColorPicker();
            // The cell changes only when the picker raises OkClicked, and then takes both its
            // colour and its expression.
            cp.OkClicked += (s, a) => SetColor(border, cp.SelectedColor, cp.Expression);
            // The picker opens on the cell's current colour and, when Tag holds one, its
            // expression.
            cp.ShowWithExpression(((SolidColorBrush)border.Background).Color, border.Tag as string);
        }

        static Color ColorOf(Border b)
        {
            return ((SolidColorBrush)b.Background).Color;
        }

        static void Select(ComboBox cb, IList<string> items, string value)
        {
            // IndexOf gives -1 for a value not in the list, null included, and Math.Max turns that
            // into 0. For example, an Align of "Justify" selects "General", and an unknown format
            // name selects "Default".
            cb.SelectedIndex = Math.Max(0, items.IndexOf(value));
        }

        /// <summary>Shows a column's options; the move-to list offers the other columns by their number.</summary>
        internal void LoadColumn(ColumnOptions co, int count)
        {
            column = co;
            tbName.Text = co.Name;
            tbHeader.Text = co.Header;
            chkSortBy.IsChecked = co.SortBy;
            chkGroupBy.IsChecked = co.GroupBy;
            chkHide.IsChecked = co.Hide;
            chkSameGroup.IsChecked = co.SameGroup;
            chkColumnGroup.IsChecked = co.ColumnGroup;
            Select(cbAlign, Aligns, co.Align);
            // A fresh list of the keys gives the IList that Select needs; it is built from the
            // same Keys the combo box shows, so the positions match.
            Select(cbFormat, new List<string>(Formats.Keys), co.Format);
            Select(cbGroupTotal, Totals, co.GroupTotals);
            Select(cbChartData, ChartDatas, co.ChartData);
            Select(cbDecoration, Decorations, co.Decorations);
            nudWidth.Value = co.Width;
            SetColor(bHeaderColor, co.HeaderColor, co.HeaderColorExpr);
            SetColor(bHeaderBackgroundColor, co.HeaderBackgroundColor, co.HeaderBackgroundColorExpr);
            SetColor(bDetailsColor, co.DetailsColor, co.DetailsColorExpr);
            SetColor(bDetailsBackgroundColor, co.DetailsBackgroundColor, co.DetailsBackgroundColorExpr);
            SetColor(bGroupColor, co.GroupColor, co.GroupColorExpr);
            SetColor(bGroupBackgroundColor, co.GroupBackgroundColor, co.GroupBackgroundColorExpr);
            SetColor(bFooterColor, co.FooterColor, co.FooterColorExpr);
            SetColor(bFooterBackgroundColor, co.FooterBackgroundColor, co.FooterBackgroundColorExpr);
            List<string> columns = new List<string>();
            // Lists every number from 1 to count, so item i stands for column i+1. For example,
            // count 3 gives Column 1, Column 2 and Column 3, and picking Column 2 gives
            // SelectedIndex 1; a count of 0 leaves the list empty.
            for (int i = 1; i <= count; i++)
                columns.Add(TalteVo.Translate("rsColumn", "Column") + " " + i);
            cbMoveTo.ItemsSource = columns;
            // Starts with nothing picked, so no target shows until the user chooses one.
            cbMoveTo.SelectedIndex = -1;
        }

        /// <summary>Writes the editors back into the column's options.</summary>
        internal void SaveColumn()
        {
            // Returns before any LoadColumn, since there is nothing to write into.
            if (column == null)
                return;
            column.Header = tbHeader.Text;
            column.SortBy = chkSortBy.IsChecked == true;
            column.GroupBy = chkGroupBy.IsChecked == true;
            column.Hide = chkHide.IsChecked == true;
            column.SameGroup = chkSameGroup.IsChecked == true;
            column.ColumnGroup = chkColumnGroup.IsChecked == true;
            // A null selection falls back to the first choice of each list, the same value Select
            // falls back to when loading.
            column.Align = (string)cbAlign.SelectedItem ?? "General";
            column.Format = (string)cbFormat.SelectedItem ?? "Default";
            column.GroupTotals = (string)cbGroupTotal.SelectedItem ?? "None";
            column.ChartData = (string)cbChartData.SelectedItem ?? "None";
            column.Decorations = (string)cbDecoration.SelectedItem ?? "None";
            column.Width = nudWidth.Value;
            // Each pair stores the cell's Background colour and its Tag; an empty Tag becomes an
            // empty expression, which SetColor treats as no expression on the next load.
            column.HeaderColor = ColorOf(bHeaderColor); column.HeaderColorExpr = bHeaderColor.Tag as string ?? "";
            column.HeaderBackgroundColor = ColorOf(bHeaderBackgroundColor); column.HeaderBackgroundColorExpr = bHeaderBackgroundColor.Tag as string ?? "";
            column.DetailsColor = ColorOf(bDetailsColor); column.DetailsColorExpr = bDetailsColor.Tag as string ?? "";
            column.DetailsBackgroundColor = ColorOf(bDetailsBackgroundColor); column.DetailsBackgroundColorExpr = bDetailsBackgroundColor.Tag as string ?? "";
            column.GroupColor = ColorOf(bGroupColor); column.GroupColorExpr = bGroupColor.Tag as string ?? "";
            column.GroupBackgroundColor = ColorOf(bGroupBackgroundColor); column.GroupBackgroundColorExpr = bGroupBackgroundColor.Tag as string ?? "";
            column.FooterColor = ColorOf(bFooterColor); column.FooterColorExpr = bFooterColor.Tag as string ?? "";
            column.FooterBackgroundColor = ColorOf(bFooterBackgroundColor); column.FooterBackgroundColorExpr = bFooterBackgroundColor.Tag as string ?? "";
        }
    }
}
