namespace TELVILIO.ReportingServices.Security
{
    /// <summary>
    /// Why an e-mail address of a subscription is refused.
    /// </summary>
    internal enum InvalidAddressReason
    {
        None,
        InvalidAddress,
        HostName,
        Permission
    }
}
