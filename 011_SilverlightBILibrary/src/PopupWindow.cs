/*
 * Each window parses its own copy of the chrome template when it is constructed. Its title bar
 * shows the Title property through a binding, and the offset transform places it inside its panel.
 * The same transform is what the move code shifts. OffsetX and OffsetY read and write that
 * transform directly. Show puts a hidden window back into its panel before making it visible.
 * OnApplyTemplate connects the template's close button to Hide.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace SilverlightBI.Library
{
    /// <summary>
    /// A window drawn inside the panel it is added to: a title bar with a close button above its
    /// content, placed OffsetX/OffsetY from the panel's top-left corner. It is hidden until Show;
    /// the close button takes it out of the panel.
    /// </summary>
    public partial class PopupWindow : ContentControl
    {
        /// <summary>
        /// CloseButton and PinButton are found by these names, here and in Part, so renaming either
        /// breaks closing and pinning; the pin starts collapsed.
        /// </summary>
        private const string ChromeXaml =
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='ContentControl'>" +
            "<Border Background='White' BorderBrush='#FF7F9DB9' BorderThickness='1' CornerRadius='3'><DockPanel>" +
            "<Grid DockPanel.Dock='Top' Background='#FFDDEEFF'>" +
            "<TextBlock Text='{Binding Title, RelativeSource={RelativeSource TemplatedParent}}' FontWeight='Bold' Margin='6,3,24,3'/>" +
            "<Button x:Name='CloseButton' Content='x' HorizontalAlignment='Right' Width='18' Height='16' Margin='3'/>" +
            "<ToggleButton x:Name='PinButton' Content='Pin' Visibility='Collapsed' HorizontalAlignment='Right' Width='28' Height='16' Margin='3,3,24,3'/></Grid>" +
            "<ContentPresenter Margin='2'/></DockPanel></Border></ControlTemplate>";

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(PopupWindow), null);

        private readonly TranslateTransform offset = new TranslateTransform();

        public PopupWindow()
        {
            Template = (ControlTemplate)XamlReader.Parse(ChromeXaml);
            // Left and top alignment make the offsets count from the panel's top-left corner
            // rather than from wherever stretching or centring would put it.
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;
            // The position lives in a render transform, so moving the window never re-runs the
            // panel's layout.
            RenderTransform = offset;
            Visibility = Visibility.Collapsed;
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public double OffsetX
        {
            get { return offset.X; }
            set { offset.X = value; }
        }

        public double OffsetY
        {
            get { return offset.Y; }
            set { offset.Y = value; }
        }

        public void Show()
        {
            // A window that Hide took out of its panel is added back to OriginalParent first.
            ReturnToParent();
            Visibility = Visibility.Visible;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The part may be missing if the template is replaced, so the click is only hooked
            // when it exists.
            var close = GetTemplateChild("CloseButton") as Button;
            if (close != null)
                close.Click += (s, e) => Hide();
        }
    }
}
