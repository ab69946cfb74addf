// Stand-in for Silverlight's Application.Install() and InstallStateChanged. Installing out of the browser is
// the plug-in's work, which is not rebuilt: an application runs here either in a browser (not installed;
// Install asks for what no host here can do and answers false, as Silverlight does when the install is not
// started) or out of it (installed already). InstallState does not change, so InstallStateChanged is not raised.
namespace System.Windows
{
    public partial class SilverlightApplication
    {
        public event EventHandler InstallStateChanged;

        public bool Install()
        {
            return false;
        }
    }
}
