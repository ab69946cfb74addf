namespace SysaBexCompanion
{
    /// <summary>
    /// Silverlight's Application, the base of the companion's App: WPF's Application with the members of
    /// Silverlight's that App calls (RootVisual, UnhandledException, install and update), from stubs/Silverlight.
    /// </summary>
    public class Application : System.Windows.SilverlightApplication
    {
    }
}
