namespace TELVILIO.ReportingServices.DataExtension
{
    /// <summary>
    /// Base of the field metadata written to XML, such as a dimension level
    /// </summary>
    public class Field
    {
    }
}
