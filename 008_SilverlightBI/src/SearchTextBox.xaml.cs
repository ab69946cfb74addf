/*
 * Implements a search box with a gray italic placeholder and a delayed search event. The inner
 * text box's Tag is the mode flag: false while the placeholder is showing, true once it holds user
 * text. Focus, blur and the Text dependency property callback move the box between these modes.
 * Typed changes restart a timer, and when the timer fires on the UI thread it raises DoSearch
 * once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using SilverlightBI.Library;

namespace SilverlightBI
{
    public partial class SearchTextBox : UserControl
    {
        public static readonly DependencyProperty TextProperty =
              DependencyProperty.Register(
                    "Text", typeof(string), typeof(SearchTextBox),
                    new PropertyMetadata(Text_PropertyChangedCallback));

        /// <summary>
        /// Applies an externally set Text to the inner box. It switches the box out of placeholder
        /// mode first, so the placeholder is never overwritten while Tag still reads false.
        /// </summary>
        private static void Text_PropertyChangedCallback(
              DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SearchTextBox searchTextBox = d as SearchTextBox;
            string newText = e.NewValue as string;
            if (!(bool)searchTextBox.txtSearchBox.Tag)
            {
                // An empty value keeps the placeholder; real text replaces it.
                if (string.IsNullOrEmpty(newText))
                {
                    return;
                }
                searchTextBox.txtSearchBox.Tag = true;
                searchTextBox.txtSearchBox.Foreground = new SolidColorBrush(Colors.Black);
                searchTextBox.txtSearchBox.FontStyle = FontStyles.Normal;
            }
            // A null value becomes an empty string in the inner box.
            searchTextBox.txtSearchBox.Text = e.NewValue == null ? string.Empty : e.NewValue as string;
        }


        public static readonly DependencyProperty TextBoxStyleProperty =
              DependencyProperty.Register(
                    "TextBoxStyle", typeof(Style), typeof(SearchTextBox),
                    new PropertyMetadata(null));

        /// <summary>
        /// Created lazily on the first real text change. While idle it is disabled with a due time
        /// of -1.
        /// </summary>
        private Timer searchingTimer;
        /// <summary>
        /// The pause in milliseconds after the last change before DoSearch is raised.
        /// </summary>
        private long searchingDelay = 300;
        /// <summary>
        /// The last text that started the timer. Comparing against it stops the same text from
        /// restarting the delay.
        /// </summary>
        private string _PrevText = null;

        public SearchTextBox()
        {
            InitializeComponent();
            this.txtSearchBox.Tag = false;
            this.txtSearchBox.Text = TalteVo.Translate("rsSearch", "Search");
            this.txtSearchBox.Foreground = new SolidColorBrush(Colors.Gray);
            this.txtSearchBox.FontStyle = FontStyles.Italic;
        }

        public string Text
        {
            get
            {
                // While the placeholder is showing this returns empty, so the placeholder text is
                // never reported as a query.
                return (bool)this.txtSearchBox.Tag ? this.txtSearchBox.Text : string.Empty;
            }
            set
            {
                this.SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// Reads and writes the inner box's Style directly.
        /// </summary>
        public Style TextBoxStyle
        {
            get { return this.txtSearchBox.Style; }
            set { this.txtSearchBox.Style = value; }
        }

        #region // -- Public Event

        public event EventHandler DoSearch;

        #endregion

        #region // -- Event Handler

        private void txtSearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // In placeholder mode only the search icon is shown, and no search is scheduled.
            if (!(bool)this.txtSearchBox.Tag)
            {
                this.imgSearch.Visibility = Visibility.Visible;
                this.imgClear.Visibility = Visibility.Collapsed;
                return;
            }
            this.imgSearch.Visibility = string.IsNullOrEmpty(this.txtSearchBox.Text) ? Visibility.Visible : Visibility.Collapsed;
            this.imgClear.Visibility = string.IsNullOrEmpty(this.txtSearchBox.Text) ? Visibility.Collapsed : Visibility.Visible;
            // Empty text before any text has been recorded does nothing. Later, clearing from
            // "abc" to "" still differs from _PrevText, so an empty search is scheduled.
            if ((this._PrevText == null) && (string.IsNullOrEmpty(this.txtSearchBox.Text)))
            {
                return;
            }
            if (this._PrevText == this.txtSearchBox.Text)
            {
                return;
            }
            this._PrevText = this.txtSearchBox.Text;
            // This re-enters Text_PropertyChangedCallback with the same string. If that raises
            // TextChanged again, the _PrevText check above returns early.
            this.Text = this.txtSearchBox.Text;

            // Start counting.
            if (this.searchingTimer == null)
            {
                TimerCallback callback =
                        (state) =>
                        {
                            // The timer callback runs off the UI thread, so the work is marshalled
                            // through the Dispatcher.
                            this.Dispatcher.BeginInvoke(() =>
                            {
                                // Disabling the timer before raising DoSearch makes the event fire
                                // once per pause rather than every 300 ms.
                                this.searchingTimer.Change(-1, -1);

                                if (this.DoSearch != null)
                                {
                                    this.DoSearch(this, System.EventArgs.Empty);
                                }
                            });
                        };
                this.searchingTimer = new Timer(callback, this, -1, -1);
            }
            // Reset the counter and signal the object to run after the specific delay. 
            this.searchingTimer.Change(searchingDelay, searchingDelay);
        }

        private void txtSearchBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    // Escape selects the whole query so the next keystroke replaces it.
                    this.txtSearchBox.SelectAll();
                    this.txtSearchBox.Focus();
                    break;
                default:
                    break;
            }
        }

        private void txtSearchBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if ((bool)this.txtSearchBox.Tag)
            {
                return;
            }
            // Clearing the text here raises TextChanged while Tag is still false, so no search is
            // scheduled. Tag is set last for that reason.
            this.txtSearchBox.Text = string.Empty;
            this.txtSearchBox.Foreground = new SolidColorBrush(Colors.Black);
            this.txtSearchBox.FontStyle = FontStyles.Normal;
            this.txtSearchBox.Tag = true;
        }

        private void txtSearchBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only an empty box gets the placeholder back; user text is kept as is.
            if (!string.IsNullOrEmpty(this.txtSearchBox.Text))
            {
                return;
            }
            this.txtSearchBox.Tag = false;
            this.txtSearchBox.Text = TalteVo.Translate("rsSearch", "Search");
            this.txtSearchBox.Foreground = new SolidColorBrush(Colors.Gray);
            this.txtSearchBox.FontStyle = FontStyles.Italic;
        }

        private void imgSearch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.txtSearchBox.SelectAll();
            this.txtSearchBox.Focus();
        }

        private void imgClear_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With Tag true, this goes through TextChanged and schedules a search for the empty
            // query.
            this.txtSearchBox.Text = string.Empty;
            this.txtSearchBox.Focus();
        }

        #endregion
    }
}
