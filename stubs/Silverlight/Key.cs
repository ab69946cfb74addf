// Stand-in for Silverlight's Key.Shift, the one value of either Shift key (WPF tells LeftShift from RightShift;
// the left one stands for both here).
namespace System.Windows.Input
{
    public static partial class SilverlightKeyExtensions
    {
        extension(Key)
        {
            public static Key Shift => Key.LeftShift;
        }
    }
}
