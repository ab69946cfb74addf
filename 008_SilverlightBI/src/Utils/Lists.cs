/*
 * Declares two enums: a dashboard's layout kind, and whether a dashboard is being edited or shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Linq.Expressions;
using Telerik.Windows.Controls;

namespace SilverlightBI.Utils
{
    public enum DashboardTypes
    {
        /// <summary>
        /// As the first member it has value 0, the default for an unset DashboardTypes.
        /// </summary>
        Unknown,
        FreeForm,
        GridLayout
    }

    public enum DashboardMode
    {
        Edit,
        Show
    }
}
