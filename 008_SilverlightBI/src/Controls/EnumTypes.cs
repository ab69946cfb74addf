/*
 * Two enums give the role and subscription editors the same three modes: none, edit, create.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SilverlightBI.Controls
{
    public enum RolesEditorModeEnum
    {
        /// <summary>
        /// Being zero, None is the default value of an unset mode field.
        /// </summary>
        None = 0,
        Edit = 1,
        Create = 2
    }

    public enum SubscriptionsEditorModeEnum
    {
        None = 0,
        Edit = 1,
        Create = 2
    }
}
