using System.Windows;

namespace SilverlightBI.Library
{
    /// <summary>ShowWarning: the content as a question to confirm, titled "Warning"; OK raises OkClick.</summary>
    public partial class DialogWindow
    {
        public void ShowWarning(UIElement content)
        {
            Show(TalteVo.Translate("rsWarning", "Warning"), content);
        }
    }
}
