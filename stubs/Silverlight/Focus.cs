// Stand-in for Silverlight's FocusManager.GetFocusedElement() (no argument): the element that has
// the keyboard focus.
namespace System.Windows.Input
{
    public static partial class SilverlightFocusExtensions
    {
        extension(FocusManager)
        {
            public static object GetFocusedElement()
            {
                return Keyboard.FocusedElement;
            }
        }
    }
}
