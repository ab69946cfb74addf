// Stand-in for the Silverlight SDK's AutoCompleteBox and ISelectionAdapter (System.Windows.Controls.Input):
// a text box whose drop-down lists the items of ItemsSource that start with the typed text (once it is
// MinimumPrefixLength long). The template parts are the TextBox "Text", the Popup "Popup" and the
// ISelectionAdapter "Selector", which shows the matches; the up and down keys move in the list, Enter
// or a click commits the selected item into Text, Escape closes the list. With IsTextCompletionEnabled
// the first match completes the typed text (the completion selected).
using System.Collections;
using System.Linq;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public interface ISelectionAdapter
    {
        object SelectedItem { get; set; }

        event SelectionChangedEventHandler SelectionChanged;

        IEnumerable ItemsSource { get; set; }

        event RoutedEventHandler Commit;

        event RoutedEventHandler Cancel;

        void HandleKeyDown(KeyEventArgs e);

        AutomationPeer CreateAutomationPeer();
    }

    /// <summary>
    /// Unlike the toolkit's AutoCompleteBox, this stub has no SelectedItem, SelectionChanged,
    /// FilterMode, ItemFilter, ValueMemberBinding or Populating members, so code that reads the
    /// chosen item or supplies its own filter has nothing to call here; the drop-down is filled at
    /// once from ItemsSource on each change of the text.
    /// </summary>
    public class AutoCompleteBox : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(AutoCompleteBox), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((AutoCompleteBox)d).OnTextChanged()));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(AutoCompleteBox), null);

        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(AutoCompleteBox), null);

        public static readonly DependencyProperty ItemContainerStyleProperty =
            DependencyProperty.Register("ItemContainerStyle", typeof(Style), typeof(AutoCompleteBox), null);

        public static readonly DependencyProperty TextBoxStyleProperty =
            DependencyProperty.Register("TextBoxStyle", typeof(Style), typeof(AutoCompleteBox), null);

        public static readonly DependencyProperty MaxDropDownHeightProperty =
            DependencyProperty.Register("MaxDropDownHeight", typeof(double), typeof(AutoCompleteBox), new PropertyMetadata(double.PositiveInfinity));

        public static readonly DependencyProperty MinimumPrefixLengthProperty =
            DependencyProperty.Register("MinimumPrefixLength", typeof(int), typeof(AutoCompleteBox), new PropertyMetadata(1));

        public static readonly DependencyProperty IsTextCompletionEnabledProperty =
            DependencyProperty.Register("IsTextCompletionEnabled", typeof(bool), typeof(AutoCompleteBox), new PropertyMetadata(false));

        TextBox textBox;
        Popup popup;
        ISelectionAdapter adapter;
        bool updating;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }

        public Style TextBoxStyle
        {
            get { return (Style)GetValue(TextBoxStyleProperty); }
            set { SetValue(TextBoxStyleProperty, value); }
        }

        public double MaxDropDownHeight
        {
            get { return (double)GetValue(MaxDropDownHeightProperty); }
            set { SetValue(MaxDropDownHeightProperty, value); }
        }

        public int MinimumPrefixLength
        {
            get { return (int)GetValue(MinimumPrefixLengthProperty); }
            set { SetValue(MinimumPrefixLengthProperty, value); }
        }

        public bool IsTextCompletionEnabled
        {
            get { return (bool)GetValue(IsTextCompletionEnabledProperty); }
            set { SetValue(IsTextCompletionEnabledProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            textBox = GetTemplateChild("Text") as TextBox;
            popup = GetTemplateChild("Popup") as Popup;
            adapter = GetTemplateChild("Selector") as ISelectionAdapter;
            if (textBox != null)
            {
                textBox.Text = Text;
                textBox.TextChanged += (s, e) =>
                {
                    if (updating)
                        return;
                    updating = true;
                    Text = textBox.Text;
                    updating = false;
                    ShowMatches(true);
                };
                textBox.PreviewKeyDown += (s, e) =>
                {
                    if (adapter != null && popup != null && popup.IsOpen)
                        adapter.HandleKeyDown(e);
                    else if (e.Key == Key.Down)
                        ShowMatches(false);
                };
                textBox.LostKeyboardFocus += (s, e) =>
                {
                    if (popup != null && !popup.IsKeyboardFocusWithin)
                        popup.IsOpen = false;
                };
            }
            if (popup != null && textBox != null)
                popup.PlacementTarget = textBox;
            if (adapter != null)
            {
                adapter.Commit += (s, e) =>
                {
                    if (adapter.SelectedItem != null)
                        Text = adapter.SelectedItem.ToString();
                    if (popup != null)
                        popup.IsOpen = false;
                    if (textBox != null)
                    {
                        textBox.Focus();
                        textBox.CaretIndex = textBox.Text.Length;
                    }
                };
                adapter.Cancel += (s, e) =>
                {
                    if (popup != null)
                        popup.IsOpen = false;
                };
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (textBox != null && e.OriginalSource == this)
                textBox.Focus();
        }

        void OnTextChanged()
        {
            if (textBox != null && !updating && textBox.Text != Text)
            {
                updating = true;
                textBox.Text = Text ?? "";
                updating = false;
            }
        }

        void ShowMatches(bool complete)
        {
            string text = textBox != null ? textBox.Text ?? "" : Text ?? "";
            // The filter is fixed to a case-insensitive prefix match on each item's ToString,
            // which is the toolkit's default filter mode; the toolkit lets FilterMode or a custom
            // filter change it, and this stub does not.
            var matches = ItemsSource == null || text.Length < MinimumPrefixLength ? new object[0] :
                ItemsSource.Cast<object>().Where(i => i != null && i.ToString().StartsWith(text, StringComparison.CurrentCultureIgnoreCase)).ToArray();
            if (adapter != null)
                adapter.ItemsSource = matches;
            if (popup != null)
                popup.IsOpen = matches.Length > 0 && IsKeyboardFocusWithin;
            if (complete && IsTextCompletionEnabled && textBox != null && matches.Length > 0 && text.Length > 0)
            {
                string first = matches[0].ToString();
                if (first.Length > text.Length && textBox.SelectionStart == text.Length)
                {
                    updating = true;
                    textBox.Text = first;
                    textBox.Select(text.Length, first.Length - text.Length);
                    updating = false;
                    Text = first;
                }
            }
        }
    }
}
