/*
 * Subclasses ToggleButton without adding any state or behavior; its constructor is empty.
 */
namespace SilverlightBI
{
    public class BreadcrumbToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public BreadcrumbToggleButton()
        {
        }
    }
}
