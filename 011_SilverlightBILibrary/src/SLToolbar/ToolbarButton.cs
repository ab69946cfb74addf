using System.Windows;
using System.Windows.Controls;

namespace SLToolbar
{
    /// <summary>
    /// Flat toolbar button: no border or background until the mouse is over it.
    /// </summary>
    public class ToolbarButton : Button
    {
        public ToolbarButton()
        {
            Margin = new Thickness(1);
            Padding = new Thickness(4, 2, 4, 2);
            BorderThickness = new Thickness(0);
            Background = null;
        }
    }

    /// <summary>
    /// Toolbar toggle: buttons with a GroupName are exclusive like radio buttons (checking one
    /// unchecks the others of the group); one without a GroupName toggles on its own.
    /// </summary>
    public class ToolbarToggleButton : RadioButton
    {
        public ToolbarToggleButton()
        {
            Margin = new Thickness(1);
            Padding = new Thickness(4, 2, 4, 2);
            // Drawn as a toggle button, not as a radio circle.
            SetResourceReference(StyleProperty, typeof(System.Windows.Controls.Primitives.ToggleButton));
        }

        protected override void OnToggle()
        {
            if (string.IsNullOrEmpty(GroupName))
                IsChecked = IsChecked != true;
            else
                base.OnToggle();
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            // RadioButton would uncheck the ungrouped buttons of the same panel.
            if (string.IsNullOrEmpty(GroupName))
                RaiseEvent(e);
            else
                base.OnChecked(e);
        }
    }
}
