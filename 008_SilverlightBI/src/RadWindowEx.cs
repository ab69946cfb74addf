/*
 * A RadWindow subclass whose look comes from a control template parsed from the inline XAML string
 * at construction. The template names header buttons, OK and Cancel buttons and a progress host.
 * The constructor stores the button mask and turns off resizing when none of Minimize, Maximize or
 * Restore is asked for. OnApplyTemplate then collapses each named button whose flags are absent
 * from the mask, and wires OK and Cancel to set DialogResult and close. ProgressWindow applies the
 * template on first use, so its host panel exists before the indicator is built over it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using SilverlightBI.Library;
using Telerik.Windows.Controls;

namespace SilverlightBI
{
    /// <summary>
    /// The client's dialog window: a RadWindow with a header (text and icon), a size, and the buttons its mask
    /// asks for — minimize, maximize, close in the header; OK and Cancel under the content, which close the
    /// window with DialogResult true or false.
    /// </summary>
    public class RadWindowEx : RadWindow
    {
        /// <summary>
        /// Each value is a single bit, so the values combine with '|'. OkCancel also carries Close,
        /// so an OkCancel window shows the header close button too. All leaves out Ok and Cancel,
        /// so an All window shows no bottom buttons.
        /// </summary>
        [Flags]
        public enum SystemButtons
        {
            None = 0,
            Minimize = 1,
            Maximize = 2,
            Restore = 4,
            Close = 8,
            Ok = 16,
            Cancel = 32,
            OkCancel = Ok | Cancel | Close,
            All = Minimize | Maximize | Restore | Close,
        }

        /// <summary>
        /// OnApplyTemplate and ProgressWindow find the PART_ elements by name. If a part here is
        /// renamed without changing those lookups, GetTemplateChild returns null. That button then
        /// keeps its default visibility and gets no click handler, or the progress host is missing.
        /// </summary>
        const string ChromeXaml =
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='HeaderedContentControl'>" +
            "<Border Background='White' BorderBrush='#FF6F8196' BorderThickness='1' CornerRadius='2'><DockPanel>" +
            "<Grid x:Name='Header' DockPanel.Dock='Top' Background='#FFE4EAF1'>" +
            "<ContentPresenter ContentSource='Header' Margin='6,3,66,3' VerticalAlignment='Center'/>" +
            "<StackPanel Orientation='Horizontal' HorizontalAlignment='Right' Margin='3'>" +
            "<Button x:Name='PART_MinimizeButton' Content='_' Width='18' Height='16'/>" +
            "<Button x:Name='PART_MaximizeButton' Content='[]' Width='18' Height='16'/>" +
            "<Button x:Name='PART_CloseButton' Content='x' Width='18' Height='16'/></StackPanel></Grid>" +
            "<StackPanel DockPanel.Dock='Bottom' Orientation='Horizontal' HorizontalAlignment='Right' Margin='6'>" +
            "<Button x:Name='PART_OkButton' Content='OK' Width='75' Margin='3'/>" +
            "<Button x:Name='PART_CancelButton' Content='Cancel' Width='75' Margin='3'/></StackPanel>" +
            "<Grid x:Name='PART_ProgressHost'><ContentPresenter/></Grid></DockPanel></Border></ControlTemplate>";

        /// <summary>
        /// Buttons is stored first because Show reads it whenever the template is applied.
        /// </summary>
        public RadWindowEx(SystemButtons systemButtons)
        {
            Buttons = systemButtons;
            Template = (ControlTemplate)XamlReader.Parse(ChromeXaml);
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Example: OkCancel is 16|32|8 = 56, which shares no bit with 1|2|4, so the window
            // cannot be resized.
            if ((systemButtons & (SystemButtons.Minimize | SystemButtons.Maximize | SystemButtons.Restore)) == 0)
                ResizeMode = Telerik.Windows.Controls.ResizeMode.NoResize;
        }

        /// <summary>
        /// A null or empty headerImageUri adds no icon. Otherwise the URI may be relative or
        /// absolute and is shown at 16x16.
        /// </summary>
        public RadWindowEx(string headerText, string headerImageUri, double width, double height, SystemButtons systemButtons)
            : this(systemButtons)
        {
            Header = headerText;
            Width = width;
            Height = height;
            if (!string.IsNullOrEmpty(headerImageUri))
                Icon = new Image { Source = new BitmapImage(new Uri(headerImageUri, UriKind.RelativeOrAbsolute)), Width = 16, Height = 16 };
        }

        ProgressIndicator _progressWindow;

        /// <summary>The busy indicator over the window's content (made with the window's template).</summary>
        public ProgressIndicator ProgressWindow
        {
            get
            {
                if (_progressWindow == null)
                {
                    // Forcing the template here lets GetTemplateChild find PART_ProgressHost even
                    // before the window is shown. If the part is missing, the 'as' cast passes
                    // null.
                    ApplyTemplate();
                    _progressWindow = new ProgressIndicator(GetTemplateChild("PART_ProgressHost") as Panel);
                }
                return _progressWindow;
            }
        }

        /// <summary>The buttons the window shows.</summary>
        public SystemButtons Buttons { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Show("PART_MinimizeButton", SystemButtons.Minimize);
            // Show tests for any shared bit, so the maximize button appears when either Maximize
            // or Restore is in the mask.
            Show("PART_MaximizeButton", SystemButtons.Maximize | SystemButtons.Restore);
            Show("PART_CloseButton", SystemButtons.Close);
            var ok = Show("PART_OkButton", SystemButtons.Ok);
            if (ok != null)
                ok.Click += (s, e) => { DialogResult = true; Close(); };
            var cancel = Show("PART_CancelButton", SystemButtons.Cancel);
            if (cancel != null)
                cancel.Click += (s, e) => { DialogResult = false; Close(); };
        }

        /// <summary>
        /// Returns the button, or null when the template has no such part, so the caller can wire
        /// handlers only when the button exists.
        /// </summary>
        Button Show(string part, SystemButtons buttons)
        {
            var button = GetTemplateChild(part) as Button;
            if (button != null)
                button.Visibility = (Buttons & buttons) != 0 ? Visibility.Visible : Visibility.Collapsed;
            return button;
        }
    }
}
