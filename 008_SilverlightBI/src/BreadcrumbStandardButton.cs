/*
 * Subclasses Button without adding any state or behavior; the constructor body is empty.
 */
using System.Windows.Controls;

namespace SilverlightBI
{
    public class BreadcrumbStandardButton : Button
    {
        public BreadcrumbStandardButton()
        {
        }
    }
}
