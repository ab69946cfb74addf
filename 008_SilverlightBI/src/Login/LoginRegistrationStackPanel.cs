/*
 * A plain StackPanel subclass with an empty constructor that adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SilverlightBI.Login
{
    public class LoginRegistrationStackPanel : StackPanel
    {
        public LoginRegistrationStackPanel()
        {
        }
    }
}
