// Stand-in for the report server's Microsoft.ReportingServices.Interfaces.IExtension
// (Microsoft.ReportingServices.Interfaces.dll): the base interface of every report-server extension.
namespace Microsoft.ReportingServices.Interfaces
{
    public interface IExtension
    {
        string LocalizedName { get; }
        void SetConfiguration(string configuration);
    }
}
