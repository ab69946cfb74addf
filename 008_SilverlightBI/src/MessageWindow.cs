/*
 * Builds and shows a message box on a Telerik RadWindow with a text or custom content area, an
 * optional picture, up to three labelled buttons and an optional expandable section holding
 * request and response text. The static Show, ShowQuestion and ShowCompletion methods run their
 * setup on the UI dispatcher; a call from another thread queues that setup and blocks until it has
 * run. Setup goes through prepareDialog, which sets text, picture, button labels, default focus
 * and the details rows before the base window is shown. Button clicks, arrow keys, Escape and size
 * changes are then handled by the instance handlers, which focus buttons, close the window or keep
 * it centered and inside the root visual.
 */
using TeltaTia;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using ResizeMode = Telerik.Windows.Controls.ResizeMode;

namespace SilverlightBI
{
    public partial class MessageWindow : Telerik.Windows.Controls.RadWindow
    {
        /// <summary>
        /// Each member names the label sets prepareDialog writes into Button1, Button2 and Button3
        /// in that order; for example CancelNoYes puts Cancel on Button1 and Yes on Button3, and
        /// None writes no label at all.
        /// </summary>
        public enum Buttons
        {
            None,
            OK,
            OKCancel,
            CancelOK,
            YesNo,
            NoYes,
            YesNoCancel,
            CancelNoYes
        }

        /// <summary>
        /// Bit flags tested with HasFlag in centerWindow; All is 0x3, the union of Horizonatal
        /// (0x1) and Vertical (0x2), so it matches both tests.
        /// </summary>
        private enum CenterDirection
        {
            Horizonatal = 0x1,
            Vertical = 0x2,
            All = 0x3,
            
        }

        /// <summary>
        /// The values 0 to 2 match the positions of the buttons in ButtonsArray; First is an alias
        /// of Button1 and so gives the same focus behaviour.
        /// </summary>
        public enum DefaultButton
        {
            Button1 = 0,
            Button2 = 1,
            Button3 = 2,
            First = Button1
        }

        /// <summary>
        /// Several members share one picture in prepareDialog: Hand, Stop and Error get the same
        /// image, and so do Asterisk and Information. None collapses the image element instead of
        /// loading one.
        /// </summary>
        public enum Images
        {
            None,
            Hand,
            Question,
            Exclamation,
            Asterisk,
            Stop,
            Error,
            Warning,
            Information,
            OK,
            Success
        }

        /// <summary>
        /// Read once in each constructor, so a new value affects only windows constructed
        /// afterwards; until assigned it holds the enum's default value.
        /// </summary>
        public static VerticalAlignment ImageVerticalAlignment;


        /// <summary>
        /// Fixed order Button1, Button2, Button3: the static show methods use entry i of their
        /// style list for position i, and OnKeyDown cycles through the entries in this order.
        /// </summary>
        private  Button[] _ButtonsArray;
        public Button[] ButtonsArray
        {
            get { return _ButtonsArray; }
        }

        /// <summary>
        /// Hides the inherited Content and routes to the inner ctrlContent element, so supplied
        /// content replaces only that area and leaves the picture, buttons and details around it;
        /// Show(UIElement) relies on this.
        /// </summary>
        public object Content
        {
            get
            {
                return  ctrlContent.Content;
            }
            set
            {
                ctrlContent.Content = value;
            }
        }

        /// <summary>
        /// Only read in OnApplyTemplate, so it must be set before the template is applied;
        /// ShowCompletion sets it right after construction.
        /// </summary>
        private Visibility _HeaderVisibility;
        public Visibility HeaderVisibility
        {
            get { return _HeaderVisibility; }
            set { _HeaderVisibility = value; }
        }


        /// <summary>
        /// The NoResize set here is replaced by prepareDialog, which chooses CanResize or NoResize
        /// depending on whether details are shown.
        /// </summary>
        public MessageWindow()
        {
            InitializeComponent();
            
            // Built after InitializeComponent because the named buttons only exist once the markup
            // has loaded.
            _ButtonsArray = new Button[3] { Button1, Button2, Button3 };
            
            MinWidth = 325;
            MinHeight = 145;

            Header = string.Empty;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            WindowState = WindowState.Normal;
            ResizeMode = ResizeMode.NoResize;
            
            
            // With IsRestricted set, each non-user size change calls repositionRestrictedWindow to
            // pull the window back inside the root visual.
            IsRestricted = true;
            ModalBackground.Opacity = 0.3;

            // Applies the static alignment to the picture at construction time.
            imgMessage.VerticalAlignment = ImageVerticalAlignment;

            // Loaded sets focus and marks the window loaded; SizeChanged needs that mark before it
            // does its one-time centering.
            Loaded += MessageWindow_Loaded;
            SizeChanged += MessageWindow_SizeChanged;
        }

        /// <summary>
        /// _isLoaded becomes true at the end of the Loaded handler; _isCenteredOnStartup makes the
        /// startup centering in SizeChanged happen once only.
        /// </summary>
        private bool _isLoaded = false;
        private bool _isCenteredOnStartup = false;
        /// <summary>
        /// Focuses the default button stored by prepareDialog once the visual tree exists; a value
        /// outside the three cases focuses nothing.
        /// </summary>
        private void MessageWindow_Loaded(object sender, RoutedEventArgs e)
        {
            switch (_defaultButton)
            {
                case DefaultButton.Button1:
                    Button1.Focus();
                    break;
                case DefaultButton.Button2:
                    Button2.Focus();
                    break;
                case DefaultButton.Button3:
                    Button3.Focus();
                    break;
            }
            _isLoaded = true;
        }

        /// <summary>
        /// Two paths: while the user drags a border the details grid is resized to follow the
        /// border; any other size change keeps the window inside the root and performs the one-time
        /// startup centering.
        /// </summary>
        private void MessageWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (IsResizing)
            {
                // On the first user resize the width cap on the content area is lifted, so the
                // content can widen with the window.
                if (ctrlContent != null && !double.IsInfinity(ctrlContent.MaxWidth))
                {
                    ctrlContent.MaxWidth = Double.PositiveInfinity;
                }
                // The grid takes the border width less 5, e.g. a 400 wide border gives 395; a
                // width of 5 or less is kept unchanged.
                grdDetails.Width = brdDetails.ActualWidth;

                if (grdDetails.Width > 5)
                {
                    grdDetails.Width -= 5;
                }
                if (expDetails.IsExpanded)
                {
                    // Height follows the same pattern only while the expander is open, less 27,
                    // e.g. 300 becomes 273.
                    grdDetails.Height = brdDetails.ActualHeight;

                    if (grdDetails.Height > 27)
                    {
                        grdDetails.Height -= 27;
                    }
                }
            }
            else
            {
                if (IsRestricted)
                {
                    repositionRestrictedWindow();
                }
                // Centering waits for a size change after Loaded, because sizes reported earlier
                // are ignored; later size changes no longer recenter.
                if (_isLoaded && !_isCenteredOnStartup && (this.WindowStartupLocation == WindowStartupLocation.CenterScreen))
                {
                    _isCenteredOnStartup = true;
                    centerWindow();
                }
            }
        }

        /// <summary>
        /// Hides the minimize and maximize template parts and, when HeaderVisibility is Collapsed,
        /// the Grid named Header; the code expects the template to provide these named parts with
        /// those types.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            var btn = GetTemplateChild("PART_MinimizeButton") as Button;
            btn.Visibility = System.Windows.Visibility.Collapsed;
            btn = GetTemplateChild("PART_MaximizeButton") as Button;
            btn.Visibility = System.Windows.Visibility.Collapsed;
            if (HeaderVisibility == System.Windows.Visibility.Collapsed)
            {
                var hdr = GetTemplateChild("Header") as Grid;
                hdr.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Both mouse button overrides only forward to the base class.
        /// </summary>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
        }

        /// <summary>
        /// Escape closes the window and marks the key handled. Left and Right move focus among the
        /// visible buttons and wrap around; any exception in this handling is swallowed.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            try
            {
                if (e.Key == Key.Escape)
                {
                    e.Handled = true;
                    Close();
                }
                else
                    if (e.Key == Key.Right || e.Key == Key.Left)
                    {
                        // Arrow keys only act while one of the three buttons holds focus, and only
                        // when at least two buttons are visible.
                        var ctl = ButtonsArray.FirstOrDefault(x => x.IsFocused);
                        if (ctl == null)
                        {
                            return;
                        }
                        var lst = ButtonsArray.Where(x => x.Visibility == System.Windows.Visibility.Visible).ToList();
                        if (lst.Count <= 1)
                        {
                            return;
                        }
                        if (e.Key == Key.Right)
                        {
                            // With three visible buttons and focus on index 2, (2 + 1) % 3 gives
                            // 0, wrapping to the first button.
                            var nextindex = (lst.IndexOf(ctl) + 1) % lst.Count;
                            lst[nextindex].Focus();
                        }
                        else
                        {
                            // Adding Count keeps the left operand non-negative: focus on index 0
                            // with three buttons gives (0 + 3 - 1) % 3 = 2, the last button.
                            var previndex = (lst.IndexOf(ctl) + lst.Count - 1) % lst.Count;
                            lst[previndex].Focus();
                        }
                    }
            }
            catch { }
        }

        /// <summary>
        /// Fires, when window maximized
        /// </summary>
        /// <param name="args"></param>
        protected override void OnWindowStateChanged(EventArgs args)
        {
            // Maximizing is undone. The state check runs on a later dispatcher pass rather than
            // inside the event, and centering is queued again after the state is reset to Normal,
            // so it runs after that change has been processed.
            base.OnWindowStateChanged(args);
            Dispatcher.BeginInvoke(() =>
            {
                if (WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;
                    Dispatcher.BeginInvoke(() => centerWindow());
                }
            });
        }


        /// <summary>
        /// A double click on the picture recenters the window in both directions.
        /// </summary>
        private void imgMessage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                centerWindow();
            }
        }

        /// <summary>
        /// A double click on the message text recenters the window in the same way.
        /// </summary>
        private void txtMessage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                centerWindow();
            }
        }

        /// <summary>
        /// Public delegate fields rather than events; the static ShowQuestion attaches its handlers
        /// here before the window is shown.
        /// </summary>
        public EventHandler<CancelRoutedEventArgs> Button1Clicked;
        public EventHandler<CancelRoutedEventArgs> Button2Clicked;
        public EventHandler<CancelRoutedEventArgs> Button3Clicked;

        /// <summary>
        /// One CancelRoutedEventArgs is created per click, and only the handler for the clicked
        /// button runs. If that handler sets Cancel the window stays open; otherwise, or with no
        /// handler, it closes.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            CancelRoutedEventArgs eMessageWindow = new CancelRoutedEventArgs();
            if (sender == Button1 && Button1Clicked != null)
            {
                Button1Clicked(sender, eMessageWindow);
            }
            if (sender == Button2 && Button2Clicked != null)
            {
                Button2Clicked(sender, eMessageWindow);
            }
            if (sender == Button3 && Button3Clicked != null)
            {
                Button3Clicked(sender, eMessageWindow);
            }

            if (eMessageWindow.Cancel)
            {
                return;
            }
            Close();
        }

        /// <summary>
        /// Deprecated. Use the static Show methods.
        /// </summary>
        [Obsolete]
        public new void Show()
        {
            // Hides the inherited Show for outside callers; the class itself reaches the base
            // version through base.Show in ShowPopup.
            throw new NotImplementedException("This method is deprecated.");
        }


        /// <summary>
        /// Written by prepareDialog and read by the Loaded handler to choose which button receives
        /// focus.
        /// </summary>
        private DefaultButton _defaultButton;

        /// <summary>
        /// Shared setup for ShowPopup and ShowDialog, run before the base window is shown. Null
        /// text or caption leaves the current value in place, which lets Show(UIElement) pass null
        /// text while supplying its own content.
        /// </summary>
        private void prepareDialog(string text, string caption = null,
                              string request = null, string response = null, Buttons buttons = Buttons.OK, Images image = Images.None,
                              DefaultButton defaultButton = DefaultButton.Button1)
        {
            // Resizing is allowed by default; a non-blank request or response below switches it
            // back to NoResize.
            ResizeMode = Telerik.Windows.Controls.ResizeMode.CanResize;
            if (text != null)
            {
                txtMessage.Text = text;
            }
            if (caption != null)
            {
                Header = caption;
            }

            // Maps the chosen picture to a relative image file; a member not covered by the switch
            // leaves imagePath null, so no source is set.
            if (image != Images.None)
            {
                string imagePath = null;
                switch (image)
                {
                    case Images.OK:
                    case Images.Success:
                        imagePath = "success-48x48.png";
                        break;
                    case Images.Hand:
                    case Images.Stop:
                    case Images.Error:
                        imagePath = "warning-48x48.png";
                        break;
                    case Images.Exclamation:
                    case Images.Warning:
                        imagePath = "alert-48x48.png";
                        break;
                    case Images.Question:
                        imagePath = "question-48x48.png";
                        break;
                    case Images.Asterisk:
                    case Images.Information:
                        imagePath = "information-48x48.png";
                        break;
                }

                if (imagePath != null)
                {
                    imgMessage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath, UriKind.RelativeOrAbsolute));
                }
            }
            else
            {
                imgMessage.Visibility = Visibility.Collapsed;
            }

            // Each button is shown only when its Content is a non-empty string. A button not named
            // by the chosen set keeps its earlier Content, so it is shown only if that Content is
            // already such a string; with Buttons.None none of the visibilities are changed here.
            if (buttons != Buttons.None)
            {
                switch (buttons)
                {
                    case Buttons.OK:
                        Button1.Content = SilverlightBI.Library.TalteVo.Translate("rsOK", "OK");
                        break;
                    case Buttons.OKCancel:
                        Button1.Content = SilverlightBI.Library.TalteVo.Translate("rsOK", "OK");
                        Button2.Content = SilverlightBI.Library.TalteVo.Translate("rsCancel", "Cancel");
                        break;
                    case Buttons.CancelOK:
                        Button1.Content = SilverlightBI.Library.TalteVo.Translate("rsCancel", "Cancel");
                        Button2.Content = SilverlightBI.Library.TalteVo.Translate("rsOK", "OK");
                        break;
                    case Buttons.YesNo:
                        Button1.Content = SilverlightBI.Library.TalteVo.Translate("rsYes", "Yes");
                        Button2.Content = SilverlightBI.Library.TalteVo.Translate("rsNo", "No");
                        break;
                    case Buttons.NoYes:
                        Button1.Content = SilverlightBI.Library.TalteVo.Translate("rsNo", "No");
                        Button2.Content = SilverlightBI.Library.TalteVo.Translate("rsYes", "Yes");
                        break;
                    case Buttons.YesNoCancel:
                        Button1.Content = SilverlightBI.Library.TalteVo.Translate("rsYes", "Yes");
                        Button2.Content = SilverlightBI.Library.TalteVo.Translate("rsNo", "No");
                        Button3.Content = SilverlightBI.Library.TalteVo.Translate("rsCancel", "Cancel");
                        break;
                    case Buttons.CancelNoYes:
                        Button1.Content = SilverlightBI.Library.TalteVo.Translate("rsCancel", "Cancel");
                        Button2.Content = SilverlightBI.Library.TalteVo.Translate("rsNo", "No");
                        Button3.Content = SilverlightBI.Library.TalteVo.Translate("rsYes", "Yes");
                        break;
                }

                Button1.Visibility = string.IsNullOrEmpty(Button1.Content as string) ? Visibility.Collapsed : System.Windows.Visibility.Visible;
                Button2.Visibility = string.IsNullOrEmpty(Button2.Content as string) ? Visibility.Collapsed : System.Windows.Visibility.Visible;
                Button3.Visibility = string.IsNullOrEmpty(Button3.Content as string) ? Visibility.Collapsed : System.Windows.Visibility.Visible;
            }
            // Button1 is skipped here because the Loaded handler focuses it anyway; another
            // default is focused now only if visible, and Loaded focuses it again later without
            // checking visibility.
            _defaultButton = defaultButton;
            if (defaultButton != DefaultButton.Button1)
            {
                Button selectedButton = null;
                switch (defaultButton)
                {
                    case DefaultButton.Button1:
                        selectedButton = Button1;
                        break;
                    case DefaultButton.Button2:
                        selectedButton = Button2;
                        break;
                    case DefaultButton.Button3:
                        selectedButton = Button3;
                        break;
                }
                if (selectedButton != null)
                {
                    if (selectedButton.Visibility == System.Windows.Visibility.Visible)
                    {
                        selectedButton.Focus();
                    }
                }
            }

            // для отображения подробностей запроса и ответа в информационном окне
            grdDetailsRoot.Visibility = System.Windows.Visibility.Collapsed;
            // A blank or whitespace-only request zeroes row 0 of the details grid, and a blank
            // response zeroes row 1. Either one being non-blank shows the details root and fixes
            // the window size; with both blank the section stays collapsed.
            if (string.IsNullOrWhiteSpace(request))
            {
                grdDetails.RowDefinitions[0].Height = new GridLength(0);
            }
            else
            {
                ResizeMode = Telerik.Windows.Controls.ResizeMode.NoResize;
                grdDetailsRoot.Visibility = System.Windows.Visibility.Visible;
                txtRequest.Text = request;
            }
            if (string.IsNullOrWhiteSpace(response))
            {
                grdDetails.RowDefinitions[1].Height = new GridLength(0);
            }
            else
            {
                ResizeMode = Telerik.Windows.Controls.ResizeMode.NoResize;
                grdDetailsRoot.Visibility = System.Windows.Visibility.Visible;
                txtResponse.Text = response;
            }


        }

        /// <summary>
        /// Shows the window through the base non-modal Show; ShowCompletion uses this path.
        /// </summary>
        public void ShowPopup(string text, string caption = null,
                              string request = null, string response = null, Buttons buttons = Buttons.OK, Images image = Images.None,
                              
                              DefaultButton defaultButton = DefaultButton.Button1)
        {
            prepareDialog(text, caption, request, response, buttons, image, defaultButton);
            base.Show();
        }


        /// <summary>
        /// Private overload that runs the same setup and then opens the window through the base
        /// ShowDialog; the static Show and ShowQuestion methods call it.
        /// </summary>
        private new void ShowDialog(string text, string caption = null,
                              string request = null, string response = null, Buttons buttons = Buttons.OK, Images image = Images.None,
                              DefaultButton defaultButton = DefaultButton.Button1)
        {
            prepareDialog(text, caption, request, response, buttons, image, defaultButton);

            base.ShowDialog();
        }

        /// <summary>
        /// Creates, styles and shows a modal window. On the UI thread it runs directly; otherwise
        /// the work is queued on the dispatcher and the caller blocks on the reset event until it
        /// finishes, and the finally block releases the caller even when setup throws, returning
        /// whatever wnd holds at that point.
        /// </summary>
        public static MessageWindow Show(string text, string caption, string request, string response, Buttons buttons = Buttons.OK, Images image = Images.None,
            DefaultButton defaultButton = DefaultButton.Button1, string[] buttonStyles = null)
        {
            MessageWindow wnd = null;
            Func<MessageWindow> fn = () =>
                {
                    wnd = new MessageWindow();
                    if (buttonStyles != null && buttonStyles.Length > 0)
                    {
                        for (int i = 0; i < buttonStyles.Length; i++)
                        {
                            // Entry i of buttonStyles is a resource key for ButtonsArray[i]; keys
                            // that do not resolve to a Style are skipped, and ButtonsArray has
                            // three slots, so the list lines up with at most three keys.
                            var style = App.TheApp.Resources[buttonStyles[i]] as Style;
                            if (style != null)
                            {
                                wnd.ButtonsArray[i].Style = style;
                            }
                        }
                    }
                    wnd.ShowDialog(text, caption, request, response, buttons, image, defaultButton);

                    return wnd;
                };
            // CheckAccess is true on the UI thread, where waiting on the reset event would block
            // the dispatcher that has to run fn.
            if (Deployment.Current.Dispatcher.CheckAccess())
            {
                wnd = fn();
            }
            else
            {
                // Manual reset with an initial false state, so WaitOne blocks until the queued
                // work calls Set.
                var resetEvent = new ManualResetEvent(false);
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        try { wnd = fn(); }
                        finally { resetEvent.Set(); }
                    });
                resetEvent.WaitOne();
            }
            return wnd;
        }

        /// <summary>
        /// Same threading pattern as the text overload, but the caller's element replaces the
        /// content area and the message text, request and response are passed as null.
        /// </summary>
        public static MessageWindow Show(UIElement content, string caption = null, Buttons buttons = Buttons.OK, Images image = Images.None,
            DefaultButton defaultButton = DefaultButton.Button1, string[] buttonStyles = null)
        {
            MessageWindow wnd = null;
            Func<MessageWindow> fn = () =>
            {
                wnd = new MessageWindow();
                wnd.Content = content;
                if (buttonStyles != null && buttonStyles.Length > 0)
                {
                    for (int i = 0; i < buttonStyles.Length; i++)
                    {
                        var style = App.TheApp.Resources[buttonStyles[i]] as Style;
                        if (style != null)
                        {
                            wnd.ButtonsArray[i].Style = style;
                        }
                    }
                }
                wnd.ShowDialog(null, caption, null, null, buttons, image, defaultButton);

                return wnd;
            };
            if (Deployment.Current.Dispatcher.CheckAccess())
            {
                wnd = fn();
            }
            else
            {
                var resetEvent = new ManualResetEvent(false);
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    try { wnd = fn(); }
                    finally { resetEvent.Set(); }
                });
                resetEvent.WaitOne();
            }
            return wnd;
        }

        /// <summary>
        /// ShowSuccess and ShowInformation are fixed OK-only calls to Show with Success and
        /// Information pictures and no details.
        /// </summary>
        public static MessageWindow ShowSuccess(string text, string caption = null)
        {
            return MessageWindow.Show(text, caption, null, null, Buttons.OK, Images.Success, DefaultButton.Button1);
        }
        public static MessageWindow ShowInformation(string text, string caption = null)
        {
            return MessageWindow.Show(text, caption, null, null, Buttons.OK, Images.Information, DefaultButton.Button1);
        }

        /// <summary>
        /// Uses the extracted message as the visible text and the full ex.ToString() as the
        /// response, so the details section is shown and the window is not resizable.
        /// </summary>
        public static MessageWindow ShowWarning(Exception ex, string caption = null)
        {
            return MessageWindow.Show(ex.ExtractMessage(), caption, null, ex.ToString(), Buttons.OK, Images.Warning, DefaultButton.Button1);
        }
        /// <summary>
        /// Plain-text warning with no details section.
        /// </summary>
        public static MessageWindow ShowWarning(string text, string caption = null)
        {
            return MessageWindow.Show(text, caption, null, null, Buttons.OK, Images.Warning, DefaultButton.Button1);
        }
        public static MessageWindow ShowError(Exception ex, string caption = null)
        {
            return MessageWindow.Show(ex.ExtractMessage(), caption, null, ex.ToString(), Buttons.OK, Images.Error, DefaultButton.Button1);
        }
        /// <summary>
        /// The visible text comes from ExtractExceptionMessage applied to text, and the unchanged
        /// text goes into the response details.
        /// </summary>
        public static MessageWindow ShowError(string text, string caption = null)
        {
            var subEx = text.ExtractExceptionMessage();
            return MessageWindow.Show(subEx, caption, null, text, Buttons.OK, Images.Error, DefaultButton.Button1);
        }
        /// <summary>
        /// Отображает текст ошибки из параметра text.
        /// Также, пользователь сможет просмотреть сообщение Exception в подробностях.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        public static MessageWindow ShowError(string text, Exception ex, string caption = null)
        {
            // The caller's text and the extracted exception message are joined on two lines; only
            // ex.Message, not ex.ToString(), is shown in the details.
            text = string.Format("{0}{1}{2}", text, Environment.NewLine, ex.ExtractMessage());
            return MessageWindow.Show(text, caption, null, ex.Message, Buttons.OK, Images.Error, DefaultButton.Button1);
        }
        /// <summary>
        /// Отображает MessageWindow в стиле "Завершено" и закрывает его через closeAfterMilliseconds мс.
        /// По нажатию кнопки ОК - закрывает окно. По нажатию Esc - закрывает окно
        /// </summary>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        /// <param name="closeAfterMilliseconds"></param>
        public static MessageWindow ShowCompletion(string text, string caption = null, int closeAfterMilliseconds = 1500)
        {
            // Shows a non-modal Success popup with no header, a transparent modal backdrop and a
            // minimum height of 100. When closeAfterMilliseconds is positive, a timer started on
            // Loaded closes it and is stopped on Closed; zero or less leaves it open until OK or
            // Escape.
            MessageWindow wnd = null;
            Func<MessageWindow> fn = () =>
            {
                wnd = new MessageWindow();
                wnd.HeaderVisibility = Visibility.Collapsed;
                wnd.MinHeight = 100;
                wnd.ResizeMode = Telerik.Windows.Controls.ResizeMode.CanResize;
                wnd.ModalBackground.Opacity = 0;
                if (closeAfterMilliseconds > 0)
                {
                    // TimeSpan built from milliseconds alone, e.g. the default 1500 gives a 1.5
                    // second interval.
                    var dt = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, closeAfterMilliseconds) };
                    dt.Tick += (s1, e1) =>
                        {
                            wnd.Close();
                        };
                    wnd.Loaded += (s1, e1) =>
                        {
                            dt.Start();
                        };
                    wnd.Closed += (s1, e1) =>
                        {
                            dt.Stop();
                            dt = null;
                        };
                }
                wnd.ShowPopup(text, caption, null, null, Buttons.OK, Images.Success, DefaultButton.Button1);
                return wnd;
            };
            if (Deployment.Current.Dispatcher.CheckAccess())
            {
                wnd = fn();
            }
            else
            {
                var resetEvent = new ManualResetEvent(false);
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    try { wnd = fn(); }
                    finally { resetEvent.Set(); }
                });
                resetEvent.WaitOne();
            }
            return wnd;
        }

        /// <summary>
        /// Defaults to Yes and No with a question picture and focus on Button2, which is No for
        /// YesNo. Handlers are attached before ShowDialog, so a handler can cancel the close from
        /// the first click.
        /// </summary>
        public static MessageWindow ShowQuestion(string text, string caption = null, Buttons buttons = Buttons.YesNo, Images image = Images.Question, 
            DefaultButton defaultButton = DefaultButton.Button2, string[] buttonStyles = null, 
            EventHandler<CancelRoutedEventArgs> button1Clicked = null,
            EventHandler<CancelRoutedEventArgs> button2Clicked = null,
            EventHandler<CancelRoutedEventArgs> button3Clicked = null)
        {
            MessageWindow wnd = null;
            Func<MessageWindow> fn = () =>
                {
                    wnd = new MessageWindow();
                    if (buttonStyles != null && buttonStyles.Length > 0)
                    {
                        for (int i = 0; i < buttonStyles.Length; i++)
                        {
                            var style = App.TheApp.Resources[buttonStyles[i]] as Style;
                            if (style != null)
                            {
                                wnd.ButtonsArray[i].Style = style;
                            }
                        }
                    }
                    if (button1Clicked != null)
                        wnd.Button1Clicked += button1Clicked;
                    if (button2Clicked != null)
                        wnd.Button2Clicked += button2Clicked;
                    if (button3Clicked != null)
                        wnd.Button3Clicked += button3Clicked;

                    wnd.ShowDialog(text, caption, null, null, buttons, image, defaultButton);

                    return wnd;
                };
            if (Deployment.Current.Dispatcher.CheckAccess())
            {
                wnd = fn();
            }
            else
            {
                var resetEvent = new ManualResetEvent(false);
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    try { wnd = fn(); }
                    finally { resetEvent.Set(); }
                });
                resetEvent.WaitOne();
            }
            return wnd;
        }

        /// <summary>
        /// Centers against the root visual's size: a root 1000 wide with a window 400 wide gives
        /// Left = (1000 - 400) / 2 = 300; a window larger than the root gets a negative offset.
        /// </summary>
        private void centerWindow(CenterDirection direction = CenterDirection.All)
        {
            var appWnd = App.Current.RootVisual as FrameworkElement;
            if (direction.HasFlag(CenterDirection.Horizonatal))
            {
                var newLeft = (appWnd.ActualWidth - this.ActualWidth) / 2;
                this.Left = newLeft;
            }
            
            if (direction.HasFlag(CenterDirection.Vertical))
            {
                var newTop = (appWnd.ActualHeight - this.ActualHeight) / 2;
                this.Top = newTop;
            }
        }

        /// <summary>
        /// Only the bottom edge is checked. With a root 700 high, Top 500 and height 300, 800
        /// exceeds 700, so Top becomes 400; a window 900 high instead gets Top 0 and Height 700.
        /// </summary>
        private void repositionRestrictedWindow()
        {
            if (!IsRestricted) return;
            var appWnd = App.Current.RootVisual as FrameworkElement;
            var currentTop = this.Top;
            var actualHeight = this.ActualHeight;
            if (currentTop + actualHeight > appWnd.ActualHeight)
            {
                if (actualHeight > appWnd.ActualHeight)
                {
                    Top = 0;
                    Height = appWnd.ActualHeight;
                }
                else
                {
                    this.Top =  appWnd.ActualHeight - actualHeight;
                }
            }
        }


        /// <summary>
        /// Setting Height to NaN lets the window size itself to the opened details; a numeric grid
        /// height below 200 is raised to 200, e.g. 150 becomes 200 while 273 stays.
        /// </summary>
        private void expDetails_Expanded(object sender, RoutedEventArgs e)
        {
            Height = double.NaN;
            grdDetails.Width = brdDetails.ActualWidth;
            grdDetails.Height = Math.Max(grdDetails.Height, 200);
        }

        /// <summary>
        /// NaN again lets the window shrink back to its content once the details close.
        /// </summary>
        private void expDetails_Collapsed(object sender, RoutedEventArgs e)
        {
            Height = double.NaN;
        }

        /// <summary>
        /// Copies the response first and the request second, as "Response:" plus the response text,
        /// a newline, then "Request:" plus the request text.
        /// </summary>
        private void btnCopyToClipboard_Click(object sender, RoutedEventArgs e)
        {
            string clipboardText =
                string.Format("Response:{1}{0}Request:{2}", Environment.NewLine, txtResponse.Text, txtRequest.Text);
            Clipboard.SetText(clipboardText);
        }
    }
}
