namespace TELVILIO.ReportingServices.Security
{
    /// <summary>
    /// Importance of a message, as the CDO "urn:schemas:httpmail:importance" field takes it.
    /// </summary>
    public enum cdoImportanceValues
    {
        cdoLow = 0,
        cdoNormal = 1,
        cdoHigh = 2
    }
}
