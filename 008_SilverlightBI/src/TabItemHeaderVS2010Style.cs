/*
 * Builds a tab header as a horizontal StackPanel that holds an optional image, a single-line
 * trimmed text, a spacer border and a close button, and keeps those child controls in step with a
 * set of dependency properties. Each property-changed callback casts the sender back to the header
 * and writes the new value straight onto the matching child control, so the constructor must
 * create the children before any property is set. Once the template is applied, the header finds
 * its enclosing TabItem and TabControl. It then recolors its text on every selection change, using
 * the selected or unselected brush. Close-button clicks are forwarded to subscribers of
 * CloseButtonClicked, and Dispose detaches the button handler and the selection handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TeltaTia;

namespace SilverlightBI
{
	public class TabItemHeaderVS2010Style : ContentControl, IDisposable
	{
		/// <summary>
		/// Registers its own "MaxWidth" property with an infinite default. Changes go to the text
		/// block only, so a finite value makes long titles trim with an ellipsis instead of
		/// widening the header. The panel copies the value once, in the constructor, when it still
		/// holds the default.
		/// </summary>
		public static readonly DependencyProperty MaxWidthProperty = DependencyProperty.Register("MaxWidth", typeof(double), typeof(TabItemHeaderVS2010Style), new PropertyMetadata(double.PositiveInfinity, MaxWidth_Changed));
		public double MaxWidth { get { return (double)GetValue(MaxWidthProperty); } set { SetValue(MaxWidthProperty, value); } }
		private static void MaxWidth_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
		{
			TabItemHeaderVS2010Style tabItemHeaderVS2010Style = dependencyObject as TabItemHeaderVS2010Style;
			tabItemHeaderVS2010Style._txtControl.MaxWidth = (double)eventArgs.NewValue;
		}

		/// <summary>
		/// A null or empty path clears the image, and any other value is loaded as a relative URI.
		/// Setting CreateOptions to None asks for the bitmap to be created right away rather than
		/// deferred. The right margin of 5 exists only while an image is shown, so the text sits
		/// flush left when there is no image.
		/// </summary>
		public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(string), typeof(TabItemHeaderVS2010Style), new PropertyMetadata(ImageSource_Changed));
		public string ImageSource { get { return (string)GetValue(ImageSourceProperty); } set { SetValue(ImageSourceProperty, value); } }
		private static void ImageSource_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
		{
			TabItemHeaderVS2010Style tabItemHeaderVS2010Style = dependencyObject as TabItemHeaderVS2010Style;
			string stlImageFilePath = eventArgs.NewValue as string;
			if (string.IsNullOrEmpty(stlImageFilePath))
			{
				tabItemHeaderVS2010Style._imgControl.Source = null;
			}
			else
			{
				BitmapImage bmp = new BitmapImage(new Uri(stlImageFilePath, UriKind.Relative));
				bmp.CreateOptions = BitmapCreateOptions.None;
				tabItemHeaderVS2010Style._imgControl.Source = bmp;
			}
			tabItemHeaderVS2010Style._imgControl.Margin = new Thickness(0, 0, (tabItemHeaderVS2010Style._imgControl.Source != null) ? 5 : 0, 0);
		}

		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TabItemHeaderVS2010Style), new PropertyMetadata(Text_Changed));
		public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
		private static void Text_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
		{
			TabItemHeaderVS2010Style tabItemHeaderVS2010Style = dependencyObject as TabItemHeaderVS2010Style;
			tabItemHeaderVS2010Style._txtControl.Text = eventArgs.NewValue as string;
		}

		[Obsolete("Use ForegroundSelected and Foregroundunselected properties instead.")]
		public Brush Foreground { get; set; }
		/// <summary>
		/// The new brush is painted onto the text only if this header's TabItem is the selected
		/// one; otherwise it is just stored for the selection handler to use later. Before the
		/// template is applied both references are null, so nothing is painted yet.
		/// </summary>
		public static readonly DependencyProperty ForegroundSelectedProperty = DependencyProperty.Register("ForegroundSelected", typeof(Brush), typeof(TabItemHeaderVS2010Style), new PropertyMetadata(ForegroundSelected_Changed));
		public Brush ForegroundSelected { get { return (Brush)GetValue(ForegroundSelectedProperty); } set { SetValue(ForegroundSelectedProperty, value); } }
		private static void ForegroundSelected_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
		{
			TabItemHeaderVS2010Style tabItemHeaderVS2010Style = dependencyObject as TabItemHeaderVS2010Style;
			var newValue = eventArgs.NewValue as Brush;
			if (tabItemHeaderVS2010Style._tabControl != null && tabItemHeaderVS2010Style._tabItem != null && tabItemHeaderVS2010Style._tabControl.SelectedItem == tabItemHeaderVS2010Style._tabItem)
				tabItemHeaderVS2010Style._txtControl.Foreground = newValue;
		}

		/// <summary>
		/// Mirror of ForegroundSelected: the brush is applied at once only while the tab is known
		/// and not selected.
		/// </summary>
		public static readonly DependencyProperty ForegroundUnselectedProperty = DependencyProperty.Register("ForegroundUnselected", typeof(Brush), typeof(TabItemHeaderVS2010Style), new PropertyMetadata(ForegroundUnselected_Changed));
		public Brush ForegroundUnselected { get { return (Brush)GetValue(ForegroundUnselectedProperty); } set { SetValue(ForegroundUnselectedProperty, value); } }
		private static void ForegroundUnselected_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
		{
			TabItemHeaderVS2010Style tabItemHeaderVS2010Style = dependencyObject as TabItemHeaderVS2010Style;
			var newValue = eventArgs.NewValue as Brush;
			if (tabItemHeaderVS2010Style._tabControl != null && tabItemHeaderVS2010Style._tabItem != null && tabItemHeaderVS2010Style._tabControl.SelectedItem != tabItemHeaderVS2010Style._tabItem)
				tabItemHeaderVS2010Style._txtControl.Foreground = newValue;
		}

		/// <summary>
		/// Defaults to true. The callback only toggles the close button's visibility, because the
		/// constructor read the default and already added the button and its click handler.
		/// </summary>
		public static readonly DependencyProperty HasCloseButtonProperty = DependencyProperty.Register("HasCloseButton", typeof(bool), typeof(TabItemHeaderVS2010Style), new PropertyMetadata(true, HasCloseButton_Changed));
		public bool HasCloseButton { get { return (bool)GetValue(HasCloseButtonProperty); } set { SetValue(HasCloseButtonProperty, value); } }
		private static void HasCloseButton_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
		{
			TabItemHeaderVS2010Style tabItemHeaderVS2010Style = dependencyObject as TabItemHeaderVS2010Style;
			tabItemHeaderVS2010Style._btnCloseControl.Visibility = ((bool)eventArgs.NewValue) ? Visibility.Visible : Visibility.Collapsed;
		}

		public static readonly DependencyProperty CloseButtonStyleProperty = DependencyProperty.Register("CloseButtonStyle", typeof(Style), typeof(TabItemHeaderVS2010Style), new PropertyMetadata(CloseButtonStyle_Changed));
		public Style CloseButtonStyle { get { return (Style)GetValue(CloseButtonStyleProperty); } set { SetValue(CloseButtonStyleProperty, value); } }
		private static void CloseButtonStyle_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
		{
			TabItemHeaderVS2010Style tabItemHeaderVS2010Style = dependencyObject as TabItemHeaderVS2010Style;
			tabItemHeaderVS2010Style._btnCloseControl.Style = eventArgs.NewValue as Style;
		}

		/// <summary>
		/// Only a non-empty value is pushed to the text block's tooltip, so setting null or empty
		/// leaves any earlier tooltip in place. While this stays empty, the Loaded handler may
		/// install the full text as the tooltip.
		/// </summary>
		public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip", typeof(string), typeof(TabItemHeaderVS2010Style), new PropertyMetadata(null, ToolTip_Changed));
		public string ToolTip { get { return (string)GetValue(ToolTipProperty); } set { SetValue(ToolTipProperty, value); } }
		private static void ToolTip_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
		{
			TabItemHeaderVS2010Style tabItemHeaderVS2010Style = dependencyObject as TabItemHeaderVS2010Style;
			var newValue = eventArgs.NewValue as string;
			if (!string.IsNullOrEmpty(newValue))
				ToolTipService.SetToolTip(tabItemHeaderVS2010Style._txtControl, newValue);
		}

		/// <summary>
		/// Same rule as ToolTip, but applied to the close button; the constructor sets it to
		/// "Close".
		/// </summary>
		public static readonly DependencyProperty CloseButtonToolTipProperty = DependencyProperty.Register("CloseButtonToolTip", typeof(string), typeof(TabItemHeaderVS2010Style), new PropertyMetadata(null, CloseButtonToolTip_Changed));
		public string CloseButtonToolTip { get { return (string)GetValue(CloseButtonToolTipProperty); } set { SetValue(CloseButtonToolTipProperty, value); } }
		private static void CloseButtonToolTip_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
		{
			TabItemHeaderVS2010Style tabItemHeaderVS2010Style = dependencyObject as TabItemHeaderVS2010Style;
			var newValue = eventArgs.NewValue as string;
			if (!string.IsNullOrEmpty(newValue))
				ToolTipService.SetToolTip(tabItemHeaderVS2010Style._btnCloseControl, newValue);
		}

		/// <summary>
		/// Backing delegate for CloseButtonClicked, invoked by the close button's mouse-up handler.
		/// </summary>
		private MouseButtonEventHandler CloseButtonMouseLeftButtonUpEvents = null;
		public event MouseButtonEventHandler CloseButtonClicked
		{
			// Lock-free add: it combines the current delegate with the new one and swaps the
			// result in only if the field still holds the delegate that was read. If another
			// thread changed the field in the meantime, CompareExchange returns that newer value
			// and the loop retries with it.
			add
			{
				MouseButtonEventHandler previousHandler;
				MouseButtonEventHandler handler = CloseButtonMouseLeftButtonUpEvents;
				do
				{
					previousHandler = handler;
					MouseButtonEventHandler combinedHandler = (MouseButtonEventHandler)Delegate.Combine(previousHandler, value);
					handler = System.Threading.Interlocked.CompareExchange(ref CloseButtonMouseLeftButtonUpEvents, combinedHandler, previousHandler);
				} while (handler != previousHandler);
			}
			// Same retry loop as add, using Delegate.Remove; removing a handler that was never
			// added leaves the chain unchanged.
			remove
			{
				MouseButtonEventHandler previousHandler;
				MouseButtonEventHandler handler = CloseButtonMouseLeftButtonUpEvents;
				do
				{
					previousHandler = handler;
					MouseButtonEventHandler combinedHandler = (MouseButtonEventHandler)Delegate.Remove(previousHandler, value);
					handler = System.Threading.Interlocked.CompareExchange(ref CloseButtonMouseLeftButtonUpEvents, combinedHandler, previousHandler);
				} while (handler != previousHandler);
			}
		}

		private StackPanel _pnlControl = null;
		public StackPanel StackPanelControl { get { return _pnlControl; } private set { _pnlControl = value; } }

		private Image _imgControl = null;
		public Image ImageControl { get { return _imgControl; } private set { _imgControl = value; } }

		/// <summary>
		/// The setter only replaces the field that the callbacks write to; the panel keeps the text
		/// block added in the constructor. The same holds for CloseButtonControl.
		/// </summary>
		private TextBlock _txtControl = null;
		public TextBlock TextBlockControl { get { return _txtControl; } set { _txtControl = value; } }

		private Button _btnCloseControl = null;
		public Button CloseButtonControl { get { return _btnCloseControl; } set { _btnCloseControl = value; } }

		private Border _brdBufferControl = null;

		private TabItem _tabItem = null;
		private TabControl _tabControl = null;

		public TabItemHeaderVS2010Style()
		{
			// Points the default style lookup at this type's own key.
			DefaultStyleKey = typeof(TabItemHeaderVS2010Style);

			_pnlControl = new StackPanel() { Orientation = Orientation.Horizontal, MaxWidth = MaxWidth, Margin = new Thickness(0) };

			_imgControl = new Image() { Source = null, Stretch = Stretch.None, HorizontalAlignment = System.Windows.HorizontalAlignment.Left, VerticalAlignment = System.Windows.VerticalAlignment.Center };
			_pnlControl.Children.Add(_imgControl);

			_txtControl = new TextBlock() { TextWrapping = TextWrapping.NoWrap, TextTrimming = TextTrimming.CharacterEllipsis, HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch, Text = Text };
			// Brushes come from application resources when present, falling back to black for
			// selected and white for unselected. Setting them here runs the changed callbacks,
			// which need _txtControl to exist already but paint nothing until the tab control is
			// known.
			ForegroundSelected = App.TheApp.Resources.Contains("TabItemHeaderVS2010SelectedForegroundBrush") ? App.TheApp.Resources["TabItemHeaderVS2010SelectedForegroundBrush"] as Brush : new SolidColorBrush(Colors.Black);
			ForegroundUnselected = App.TheApp.Resources.Contains("TabItemHeaderVS2010UnselectedForegroundBrush") ? App.TheApp.Resources["TabItemHeaderVS2010UnselectedForegroundBrush"] as Brush : new SolidColorBrush(Colors.White);
			_pnlControl.Children.Add(_txtControl);

			_brdBufferControl = new Border() { BorderThickness = new Thickness(0) };
			_pnlControl.Children.Add(_brdBufferControl);

			_btnCloseControl = new Button() { Visibility = Visibility.Collapsed };
			// Must come after the button is created, because the callback writes the tooltip onto
			// _btnCloseControl.
			CloseButtonToolTip = "Close";
			// HasCloseButton still holds its default of true here, so this branch runs on every
			// construction. The 5-wide border spaces the text from the button.
			if (HasCloseButton)
			{
				_brdBufferControl.Width = 5;
				_btnCloseControl.Style = App.TheApp.Resources["XCloseButtonStyle"] as Style;
				_btnCloseControl.Visibility = Visibility.Visible;
				// Registered with handledEventsToo set to true, because Button marks the left
				// mouse-up as handled while raising its Click; without it this handler would not
				// fire.
				_btnCloseControl.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(_btnCloseControl_MouseLeftButtonUp), true);
				_pnlControl.Children.Add(_btnCloseControl);
			}

			this.Content = _pnlControl;

			// The tooltip check waits until Loaded, when the text block has an actual width to
			// compare.
			this.Loaded += TabItemHeaderVS2010Style_Loaded;
		}

		/// <summary>
		/// Adds the full text as a tooltip only when no explicit ToolTip is set, MaxWidth is finite
		/// and the text has reached it. For example, MaxWidth 150 with ActualWidth 150 is treated
		/// as trimmed and gets the tooltip, while ActualWidth 90 gets none.
		/// </summary>
		void TabItemHeaderVS2010Style_Loaded(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrEmpty(ToolTip) && !double.IsInfinity(MaxWidth) && _txtControl.ActualWidth >= MaxWidth)
				ToolTipService.SetToolTip(_txtControl, Text);
		}

		/// <summary>
		/// The TabItem comes from GetVisualParent, and its Parent must be a TabControl. If either
		/// is missing, the header keeps its unpainted foreground and never reacts to selection. The
		/// current selection is applied before subscribing, so the color is right before any
		/// SelectionChanged fires.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_tabItem = this.GetVisualParent<TabItem>();
			if (_tabItem != null)
			{
				_tabControl = _tabItem.Parent as TabControl;
				if (_tabControl != null)
				{
					_tabControlOnSelectionChanged();
					_tabControl.SelectionChanged += _tabControl_SelectionChanged;
				}
			}
		}

		/// <summary>
		/// Handled is reset to false before the subscribers run, so they see an unhandled event
		/// even though the button handled it. The sender passed on is the close button, not the
		/// header.
		/// </summary>
		private void _btnCloseControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (CloseButtonMouseLeftButtonUpEvents != null)
			{
				e.Handled = false;
				CloseButtonMouseLeftButtonUpEvents(sender, e);
			}
		}

		private void _tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			_tabControlOnSelectionChanged();
		}

		/// <summary>
		/// Shared by OnApplyTemplate and the SelectionChanged handler. It compares SelectedItem
		/// with this header's own TabItem by reference.
		/// </summary>
		private void _tabControlOnSelectionChanged()
		{
			if (_tabControl == null || _tabItem == null)
				return;
			if (_tabControl.SelectedItem == _tabItem)
				_txtControl.Foreground = ForegroundSelected;
			else
				_txtControl.Foreground = ForegroundUnselected;
		}

		private void _tabItem_MouseEnter(object sender, MouseEventArgs e)
		{
			if (HasCloseButton)
			{
				_brdBufferControl.Width = 5;
				_btnCloseControl.Visibility = Visibility.Visible;
			}
		}

		private void _tabItem_MouseLeave(object sender, MouseEventArgs e)
		{
			if (HasCloseButton)
			{
				_brdBufferControl.Width = 5 + _btnCloseControl.Width;
				_btnCloseControl.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Re-reads both brushes after a theme switch. The property callbacks repaint the text only
		/// for the state that matches the current selection, so the visible color changes at once.
		/// </summary>
		public void OnThemeChanged()
		{
			ForegroundSelected = App.TheApp.Resources.Contains("TabItemHeaderVS2010SelectedForegroundBrush") ? App.TheApp.Resources["TabItemHeaderVS2010SelectedForegroundBrush"] as Brush : new SolidColorBrush(Colors.Black);
			ForegroundUnselected = App.TheApp.Resources.Contains("TabItemHeaderVS2010UnselectedForegroundBrush") ? App.TheApp.Resources["TabItemHeaderVS2010UnselectedForegroundBrush"] as Brush : new SolidColorBrush(Colors.White);
		}

		/// <summary>
		/// A fresh delegate is enough for RemoveHandler, because delegates with the same target and
		/// method compare equal. Unsubscribing from SelectionChanged drops the reference the
		/// TabControl holds to this header; subscribers of CloseButtonClicked are not cleared.
		/// </summary>
		public void Dispose()
		{
			if (_btnCloseControl != null)
				_btnCloseControl.RemoveHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(_btnCloseControl_MouseLeftButtonUp));

			if (_tabControl != null)
				_tabControl.SelectionChanged -= _tabControl_SelectionChanged;
		}
	}
}
