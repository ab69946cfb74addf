namespace SilverlightBI
{
    /// <summary>
    /// Silverlight's Application, the base of the client's App: WPF's Application with the members of
    /// Silverlight's that the client calls (RootVisual, UnhandledException, install and update), from stubs/Silverlight.
    /// </summary>
    public class Application : System.Windows.SilverlightApplication
    {
    }
}
