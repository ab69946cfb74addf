// Stand-in for Silverlight's Key.Ctrl and Key.Alt, the one value of either Ctrl or Alt key (WPF tells left
// from right; the left one stands for both here, as for Key.Shift).
namespace System.Windows.Input
{
    public static partial class SilverlightKeyExtensions
    {
        extension(Key)
        {
            public static Key Ctrl => Key.LeftCtrl;

            public static Key Alt => Key.LeftAlt;
        }
    }
}
