/*
 * Builds a scrollable four-column grid of labelled editors and moves values between it and one
 * DesignerOptions object. LoadOptions stores that object and fills the editors while the loading
 * flag is set. SaveOptions reads the editors back, keeping a stored value wherever the text will
 * not parse or is negative. Fonts are read and written per section through four switches, which
 * all send any section they do not name to the footer properties. ChangeSkin can be called for any
 * options object, but it saves the tab first only when that object is the one the tab shows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;

namespace SilverlightBI
{
    /// <summary>
    /// The report designers' "Report Options" tab: the report's name and description, page size and margins,
    /// the fonts of its title, headers, groups, details and footer, its border, logo and footer expression, and
    /// its skin: a theme (Themes) that colours the headers, groups, details and footers of every column.
    /// LoadOptions shows a designer's options, SaveOptions writes the tab back into them; ChangeSkin applies a
    /// theme between BeginSkinChanged (the other tabs save theirs) and SkinChanged (they load them again).
    /// </summary>
    public class ReportOptions : UserControl
    {
        /// <summary>Header, header text, group, details and footer colours of each theme.</summary>
        static readonly Dictionary<string, Color[]> Skins = new Dictionary<string, Color[]>
        {
            { "Default", new[] { Color.FromArgb(255, 202, 221, 236), Colors.Black, Colors.White, Colors.White, Color.FromArgb(255, 190, 211, 255) } },
            { "Slate", new[] { Color.FromArgb(255, 112, 128, 144), Colors.White, Color.FromArgb(255, 220, 225, 230), Colors.White, Color.FromArgb(255, 190, 200, 210) } },
            { "Ocean", new[] { Color.FromArgb(255, 30, 90, 160), Colors.White, Color.FromArgb(255, 210, 230, 250), Colors.White, Color.FromArgb(255, 170, 200, 235) } },
            { "Forest", new[] { Color.FromArgb(255, 46, 110, 60), Colors.White, Color.FromArgb(255, 215, 235, 215), Colors.White, Color.FromArgb(255, 180, 215, 180) } }
        };

        /// <summary>
        /// Skin names taken once from the Skins keys; they fill the skin combo, and LoadOptions
        /// shows "Default" for a stored skin that is not among them.
        /// </summary>
        public static readonly List<string> Themes = Skins.Keys.ToList();

        /// <summary>
        /// Each name keys the three font dictionaries and a case in the font switches; "Footer"
        /// reaches its properties through their default branch.
        /// </summary>
        static readonly string[] Sections = { "Title", "SubTitle", "Header", "Group", "Details", "Footer" };
        /// <summary>
        /// A stored family that is not in this list shows as no selection, and SaveOptions then
        /// keeps the stored family.
        /// </summary>
        static readonly string[] Fonts = { "Arial", "Calibri", "Courier New", "Georgia", "Segoe UI", "Tahoma", "Times New Roman", "Verdana" };

        readonly Grid grid = new Grid();
        readonly TextBox tbName = new TextBox(), tbDescription = new TextBox(), tbPageWidth = new TextBox(), tbPageHeight = new TextBox(),
            tbMargins = new TextBox(), tbLogo = new TextBox(), tbFooter = new TextBox(), tbBorderWidth = new TextBox();
        readonly ComboBox cbSkin = new ComboBox(), cbBorderStyle = new ComboBox();
        readonly Dictionary<string, ComboBox> fontFamilies = new Dictionary<string, ComboBox>();
        readonly Dictionary<string, TextBox> fontSizes = new Dictionary<string, TextBox>();
        readonly Dictionary<string, CheckBox> bold = new Dictionary<string, CheckBox>();
        /// <summary>
        /// Null until LoadOptions runs, so until then SaveOptions returns at once and the skin
        /// combo's handler ignores selections.
        /// </summary>
        DesignerOptions options;
        /// <summary>
        /// True while LoadOptions fills the editors, so setting cbSkin.SelectedItem there does not
        /// run ChangeSkin and overwrite every column's colours.
        /// </summary>
        bool loading;

        public event EventHandler<EventArgs> BeginSkinChanged;
        public event EventHandler<EventArgs> SkinChanged;

        /// <summary>The report server's client of the designer (null while it has no data source).</summary>
        public ReportingService2005SoapClient RsClient { get; set; }

        public ReportOptions()
        {
            // Column 0 holds labels, column 1 stretches for editors, and columns 2 and 3 hold only
            // the size box and bold check of font rows.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Row("rsReportName", "Name", tbName);
            Row("rsReportDescription", "Description", tbDescription);
            Row("rsPageWidth", "Page width (in)", tbPageWidth);
            Row("rsPageHeight", "Page height (in)", tbPageHeight);
            Row("rsMargins", "Margins (in: left, top, right, bottom)", tbMargins);
            foreach (var section in Sections)
            {
                var family = new ComboBox { ItemsSource = Fonts };
                var size = new TextBox { Width = 40, Margin = new Thickness(2) };
                var isBold = new CheckBox { Content = TalteVo.Translate("rsBold", "Bold"), VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2) };
                fontFamilies[section] = family;
                fontSizes[section] = size;
                bold[section] = isBold;
                // Row returns the index of the row it added, so the size box and bold check land
                // on the same row as the family combo.
                int row = Row("rs" + section + "Font", section + " font", family);
                Place(size, row, 2);
                Place(isBold, row, 3);
            }
            cbBorderStyle.ItemsSource = new[] { "None", "Solid", "Dotted", "Dashed", "Double" };
            Row("rsBorderStyle", "Border", cbBorderStyle);
            Row("rsBorderWidth", "Border width (pt)", tbBorderWidth);
            Row("rsReportLogo", "Logo (address of an image)", tbLogo);
            Row("rsReportFooter", "Page footer (expression)", tbFooter);
            cbSkin.ItemsSource = Themes;
            cbSkin.SelectionChanged += (s, e) =>
            {
                // Ignores selections made during LoadOptions, before any options are shown, and
                // when the selection is cleared.
                if (!loading && options != null && cbSkin.SelectedItem != null)
                    ChangeSkin(options, (string)cbSkin.SelectedItem);
            };
            Row("rsReportSkin", "Skin", cbSkin);
            // The grid scrolls vertically because the six font rows make the tab taller than the
            // other rows alone.
            Content = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = grid };
        }

        /// <summary>
        /// Appends an auto-height row whose index is the old row count (after five rows the next is
        /// 5), with the translated label in column 0 and the editor in column 1.
        /// </summary>
        int Row(string resource, string label, FrameworkElement editor)
        {
            int row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Place(new TextBlock { Text = TalteVo.Translate(resource, label), VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4, 2, 8, 2) }, row, 0);
            editor.Margin = new Thickness(2);
            Place(editor, row, 1);
            return row;
        }

        /// <summary>
        /// Grid.SetRow and SetColumn only take effect once the element is a child of the grid,
        /// which the last step ensures.
        /// </summary>
        void Place(FrameworkElement element, int row, int column)
        {
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            grid.Children.Add(element);
        }

        /// <summary>
        /// Replaces the shown options; edits still in the editors are not saved first, so callers
        /// save before loading another designer.
        /// </summary>
        public void LoadOptions(DesignerOptions options, ReportingService2005SoapClient rsClient)
        {
            this.options = options;
            RsClient = rsClient;
            loading = true;
            tbName.Text = options.ReportName;
            tbDescription.Text = options.ReportDescription;
            tbPageWidth.Text = Number(options.ReportInteractiveWidth);
            tbPageHeight.Text = Number(options.ReportInteractiveHeight);
            // Order left, top, right, bottom, which SaveOptions relies on; margins of 0.5, 1, 0.5,
            // 1 show as "0.5, 1, 0.5, 1".
            tbMargins.Text = string.Join(", ", new[] { options.ReportLeftMargin, options.ReportTopMargin, options.ReportRightMargin, options.ReportBottomMargin }.Select(Number));
            foreach (var section in Sections)
            {
                // A null or unlisted family gives no selection rather than an item the combo does
                // not hold.
                fontFamilies[section].SelectedItem = Fonts.Contains(Font(section)) ? Font(section) : null;
                // Invariant culture matches the parse in SaveOptions, so a size shown is read back
                // unchanged.
                fontSizes[section].Text = FontSize(section).ToString(CultureInfo.InvariantCulture);
                bold[section].IsChecked = FontWeight(section) == "Bold";
            }
            cbBorderStyle.SelectedItem = options.ReportBorderStyle;
            tbBorderWidth.Text = options.ReportBorderWidth.ToString(CultureInfo.InvariantCulture);
            tbLogo.Text = options.ReportLogo;
            tbFooter.Text = options.ReportFooter;
            cbSkin.SelectedItem = Themes.Contains(options.ReportSkin) ? options.ReportSkin : "Default";
            loading = false;
        }

        /// <summary>The tab's values into the options it shows (an unreadable number keeps the option's value).</summary>
        public void SaveOptions()
        {
            if (options == null)
                return;
            options.ReportName = tbName.Text;
            options.ReportDescription = tbDescription.Text;
            options.ReportInteractiveWidth = Parse(tbPageWidth.Text, options.ReportInteractiveWidth);
            options.ReportInteractiveHeight = Parse(tbPageHeight.Text, options.ReportInteractiveHeight);
            // Text that does not split into exactly four parts leaves all four margins as stored;
            // Parse trims each part.
            var margins = tbMargins.Text.Split(',');
            if (margins.Length == 4)
            {
                options.ReportLeftMargin = Parse(margins[0], options.ReportLeftMargin);
                options.ReportTopMargin = Parse(margins[1], options.ReportTopMargin);
                options.ReportRightMargin = Parse(margins[2], options.ReportRightMargin);
                options.ReportBottomMargin = Parse(margins[3], options.ReportBottomMargin);
            }
            // Recomputed on every save from the values just kept, e.g. page width 8.5 with margins
            // 1 and 1 gives 6.5, even when the margins text was not used.
            options.ReportWidth = options.ReportInteractiveWidth - options.ReportLeftMargin - options.ReportRightMargin;
            foreach (var section in Sections)
            {
                var family = fontFamilies[section].SelectedItem as string;
                int size;
                // Sizes must be positive whole numbers, so "10.5" or "0" keeps the stored size; an
                // unchecked or indeterminate bold box gives "Normal".
                SetFont(section, family ?? Font(section), int.TryParse(fontSizes[section].Text, out size) && size > 0 ? size : FontSize(section), bold[section].IsChecked == true ? "Bold" : "Normal");
            }
            if (cbBorderStyle.SelectedItem != null)
                options.ReportBorderStyle = (string)cbBorderStyle.SelectedItem;
            int width;
            // A negative or non-integer width keeps the stored width.
            if (int.TryParse(tbBorderWidth.Text, out width) && width >= 0)
                options.ReportBorderWidth = width;
            options.ReportLogo = tbLogo.Text;
            // Set on every save, whatever the logo text holds.
            options.ReportLogoSource = "External";
            options.ReportFooter = tbFooter.Text;
        }

        /// <summary>The theme's colours on every column's header, group, details and footer, and on the border.</summary>
        public void ChangeSkin(DesignerOptions options, string skin)
        {
            Color[] colors;
            // A null or unknown skin returns before either event is raised, so nothing changes.
            if (!Skins.TryGetValue(skin ?? "", out colors))
                return;
            // Listeners save their own tabs first, so edits there are not lost when the columns
            // are recoloured.
            if (BeginSkinChanged != null)
                BeginSkinChanged(this, EventArgs.Empty);
            // Writes this tab's edits before the skin is stored; when another designer's options
            // are passed, the tab is left untouched.
            if (this.options == options)
                SaveOptions();
            options.ReportSkin = skin;
            // The border takes the header background colour, e.g. Ocean gives a border of 30, 90,
            // 160.
            options.ReportBorderColor = colors[0];
            options.ReportBorderColorExpr = "";
            foreach (var column in options.ColumnsOptions)
            {
                column.HeaderBackgroundColor = colors[0];
                column.HeaderColor = colors[1];
                column.GroupBackgroundColor = colors[2];
                column.DetailsBackgroundColor = colors[3];
                column.FooterBackgroundColor = colors[4];
                // All five colour expressions are cleared, so no column keeps an expression set
                // before the theme.
                column.HeaderBackgroundColorExpr = column.HeaderColorExpr = column.GroupBackgroundColorExpr = column.DetailsBackgroundColorExpr = column.FooterBackgroundColorExpr = "";
            }
            if (SkinChanged != null)
                SkinChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The default branch covers "Footer" and any other name, so an unknown section reads the
        /// footer font.
        /// </summary>
        string Font(string section)
        {
            switch (section)
            {
                case "Title": return options.ReportTitleFont;
                case "SubTitle": return options.ReportSubTitleFont;
                case "Header": return options.ReportHeaderFont;
                case "Group": return options.ReportGroupFont;
                case "Details": return options.ReportDetailsFont;
                default: return options.ReportFooterFont;
            }
        }

        int FontSize(string section)
        {
            switch (section)
            {
                case "Title": return options.ReportTitleFontSize;
                case "SubTitle": return options.ReportSubTitleFontSize;
                case "Header": return options.ReportHeaderFontSize;
                case "Group": return options.ReportGroupFontSize;
                case "Details": return options.ReportDetailsFontSize;
                default: return options.ReportFooterFontSize;
            }
        }

        string FontWeight(string section)
        {
            switch (section)
            {
                case "Title": return options.ReportTitleFontWeight;
                case "SubTitle": return options.ReportSubTitleFontWeight;
                case "Header": return options.ReportHeaderFontWeight;
                case "Group": return options.ReportGroupFontWeight;
                case "Details": return options.ReportDetailsFontWeight;
                default: return options.ReportFooterFontWeight;
            }
        }

        /// <summary>
        /// Writes family, size and weight together, so the section keeps all three from the same
        /// save.
        /// </summary>
        void SetFont(string section, string family, int size, string weight)
        {
            switch (section)
            {
                case "Title": options.ReportTitleFont = family; options.ReportTitleFontSize = size; options.ReportTitleFontWeight = weight; break;
                case "SubTitle": options.ReportSubTitleFont = family; options.ReportSubTitleFontSize = size; options.ReportSubTitleFontWeight = weight; break;
                case "Header": options.ReportHeaderFont = family; options.ReportHeaderFontSize = size; options.ReportHeaderFontWeight = weight; break;
                case "Group": options.ReportGroupFont = family; options.ReportGroupFontSize = size; options.ReportGroupFontWeight = weight; break;
                case "Details": options.ReportDetailsFont = family; options.ReportDetailsFontSize = size; options.ReportDetailsFontWeight = weight; break;
                default: options.ReportFooterFont = family; options.ReportFooterFontSize = size; options.ReportFooterFontWeight = weight; break;
            }
        }

        /// <summary>
        /// At most two decimals in invariant culture: 8.5 gives "8.5", 0.125 gives "0.13" and 1.0
        /// gives "1".
        /// </summary>
        static string Number(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        static double Parse(string text, double fallback)
        {
            double value;
            // Null counts as empty; text is trimmed and read in invariant culture, so " 0.75"
            // gives 0.75, while "-1", "abc" or "0,75" give the fallback.
            return double.TryParse((text ?? "").Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value >= 0 ? value : fallback;
        }
    }
}
