/*
 * A grid-based picker: each row shows a button captioned from SelectorMemberPath and two labelled
 * text boxes bound to FirstRowMemberPath and SecondRowMemberPath. The bindings are built per row
 * in grdItems_LoadingRow from the values the path and label properties hold at that moment, so
 * these must be set before rows load. Clicking a row's button stores that row's data item in
 * SelectedItem and then invokes ItemSelected. DisplayMemberValueConverter turns each bound value
 * into display text, and CreateWindow hosts the control in a RadWindowEx.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using TeltaTia;
using Telerik.Windows.Controls;
using SilverlightBI.Library;

namespace SilverlightBI.Controls
{
    public partial class ItemSelector : UserControl
    {
        /// <summary>
        /// A public delegate field rather than an event. It is invoked with this control as sender
        /// and EventArgs.Empty, after SelectedItem has been updated.
        /// </summary>
        public EventHandler ItemSelected;

        /// <summary>
        /// The three path properties default to an empty string and are read only when a row loads.
        /// </summary>
        public static readonly DependencyProperty SelectorMemberPathProperty = DependencyProperty.Register("SelectorMemberPath", typeof(String), typeof(ItemSelector), new PropertyMetadata(String.Empty));
        public static readonly DependencyProperty FirstRowMemberPathProperty = DependencyProperty.Register("FirstRowMemberPath", typeof(String), typeof(ItemSelector), new PropertyMetadata(String.Empty));
        public static readonly DependencyProperty SecondRowMemberPathProperty = DependencyProperty.Register("SecondRowMemberPath", typeof(String), typeof(ItemSelector), new PropertyMetadata(String.Empty));
        public String SelectorMemberPath { get { return base.GetValue(ItemSelector.SelectorMemberPathProperty) as String; } set { base.SetValue(ItemSelector.SelectorMemberPathProperty, value); } }
        public String FirstRowMemberPath { get { return base.GetValue(ItemSelector.FirstRowMemberPathProperty) as String; } set { base.SetValue(ItemSelector.FirstRowMemberPathProperty, value); } }
        public String SecondRowMemberPath { get { return base.GetValue(ItemSelector.SecondRowMemberPathProperty) as String; } set { base.SetValue(ItemSelector.SecondRowMemberPathProperty, value); } }
        /// <summary>
        /// Plain properties: changing the labels later does not update rows that have already
        /// loaded.
        /// </summary>
        public String FirstRowLabel { get; set; }
        public String SecondRowLabel { get; set; }
        public ItemSelector()
        {
            InitializeComponent();
            // Setting the alternating background equal to the normal one gives every row the same
            // background.
            grdItems.AlternatingRowBackground = grdItems.RowBackground;
        }
        /// <summary>
        /// In this code it is set only by a selector button click.
        /// </summary>
        public object SelectedItem { get; protected set; }
        IEnumerable _ItemsSource;
        /// <summary>
        /// Keeps the reference and passes the same sequence to the grid.
        /// </summary>
        public IEnumerable ItemsSource { get { return _ItemsSource; } set { _ItemsSource = value; grdItems.ItemsSource = value; } }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
        private void btnSelector_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            // Ignores any sender that is not a Button.
            if (button.IsNull()) return;
            // Inside a DataGrid cell, the button's DataContext is the row's data item, so that
            // item becomes the selection.
            SelectedItem = button.DataContext;            
            if (ItemSelected != null) ItemSelected(this, EventArgs.Empty);
        }
        
        private void grdItems_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Adds a 2-pixel gap above and below every row.
            e.Row.Margin = new Thickness(0, 2, 0, 2);
            foreach (var col in grdItems.Columns)
            {
                // Only template columns are inspected; their cell content is either the selector
                // button or the two-row grid.
                if (col is DataGridTemplateColumn == false) continue;
                var button = col.GetCellContent(e.Row) as Button;
                if (button != null)
                {
                    button.SetBinding(ContentControl.ContentProperty, new Binding() { Path = new PropertyPath(this.SelectorMemberPath), Converter = new DisplayMemberValueConverter() });
                    // A button cell needs nothing more, so the grid lookup is skipped.
                    continue;
                }
                // The grid must contain elements named tblFirstRow, txtFirstRow, tblSecondRow and
                // txtSecondRow. FindName returns null for a missing name, and the member access
                // that follows then throws.
                var grid = col.GetCellContent(e.Row) as Grid;
                if (grid != null)
                {
                    var fRow = grid.FindName("tblFirstRow") as TextBlock;
                    // The label is copied as fixed text, while the value next to it is bound to
                    // the row item through the converter.
                    fRow.Text = FirstRowLabel;
                    var fVal = grid.FindName("txtFirstRow") as TextBox;
                    fVal.SetBinding(TextBox.TextProperty, new Binding() { Path = new PropertyPath(this.FirstRowMemberPath), Converter = new DisplayMemberValueConverter() });

                    var sRow = grid.FindName("tblSecondRow") as TextBlock;
                    sRow.Text = SecondRowLabel;
                    var sVal = grid.FindName("txtSecondRow") as TextBox;
                    sVal.SetBinding(TextBox.TextProperty, new Binding() { Path = new PropertyPath(this.SecondRowMemberPath), Converter = new DisplayMemberValueConverter() });
                                       
 
                }
            }
        }
        public RadWindowEx CreateWindow(String headerText = null, String headerImageUri = null, double width = 600, double height = 400, RadWindowEx.SystemButtons systemButtonsMask = RadWindowEx.SystemButtons.All)
        {
            RadWindowEx wnd = new RadWindowEx(systemButtonsMask);
            wnd.Width = width;
            wnd.Height = height;
            if (headerImageUri.IsNotNullNorEmpty()) wnd.Icon = new System.Windows.Controls.Image() 
                { 
                    Source = new System.Windows.Media.Imaging.BitmapImage() 
                            { UriSource = new Uri(headerImageUri, UriKind.RelativeOrAbsolute), 
                              CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.None 
                            }, 
                    Stretch = System.Windows.Media.Stretch.None, 
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left, 
                    VerticalAlignment = System.Windows.VerticalAlignment.Center 
                };
            if (headerText.IsNotNullNorEmpty()) wnd.Header = headerText;

            // The window is sized, and its icon and header are set only for non-empty arguments,
            // before this control becomes its content.
            wnd.Content = this;

            return wnd;
        }
    }

    /// <summary>
    /// A one-way converter for the row bindings: it turns any bound value into its string form.
    /// </summary>
    class DisplayMemberValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null shows as an empty string; any other value uses ToString, so the integer 42
            // becomes "42".
            if (value.IsNull()) return String.Empty;
            return value.ToString();            
        }
        /// <summary>
        /// Converting back to the source is not supported and throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) { throw new NotSupportedException(); }
    }
}
