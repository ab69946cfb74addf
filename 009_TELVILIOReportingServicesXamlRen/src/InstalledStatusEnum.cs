namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    /// <summary>
    /// Describes the install state of a SQL Instance
    /// </summary>
    public enum InstalledStatusEnum
    {
        /// <summary>
        /// True is zero, so a newly created RsItem reports True until CheckInstallation sets its
        /// status.
        /// </summary>
        True = 0, 
        Unknown=1, 
        False = 2
    }
}
