namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    /// <summary>
    /// Describes the install state of a SQL Instance
    /// </summary>
    public enum InstalledStatusEnum
    {
        /// <summary>
        /// Unknown is zero, so a newly created RsItem reports Unknown until CheckInstallation sets
        /// its status.
        /// </summary>
        True = 1, 
        Unknown=0, 
        False = 2
    }
}
