// Stand-in for Silverlight's trust and COM automation: Application.HasElevatedPermissions (a trusted
// application out of the browser; here one running out of the browser has the desktop's full trust) and
// AutomationFactory.IsAvailable (COM automation, which only Windows has).
namespace System.Windows
{
    public partial class SilverlightApplication
    {
        public bool HasElevatedPermissions
        {
            get { return IsRunningOutOfBrowser; }
        }
    }
}

namespace System.Runtime.InteropServices.Automation
{
    public static class AutomationFactory
    {
        public static bool IsAvailable
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }
    }
}
