namespace SilverlightMaps
{
    /// <summary>
    /// Silverlight's Application, the base of the map's App: WPF's Application with the members of
    /// Silverlight's that App calls (RootVisual, UnhandledException), from stubs/Silverlight.
    /// </summary>
    public class Application : System.Windows.SilverlightApplication
    {
    }
}
