/*
 * Names the two states a login window can be in: signing in or registering.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SilverlightBI.Login
{
    public enum LoginRegistrationWindowState
    {
        AtLogin,
        AtRegistration
    }
}
