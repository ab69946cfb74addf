namespace SilverlightBI
{
    /// <summary>
    /// The operations of HomePage's main menu (its MenuItems' Tag): create a report, dashboard or
    /// navigation tree, open a tool pane or page, subscriptions and schedules, about and log-out.
    /// </summary>
    public enum MainMenuOperations
    {
        NewSSRSReport,
        NewSSRSReportBuilder,
        NewOLAPReport,
        NewBICReport,
        NewDashboard,
        NewDMReport,
        NewReportsExplorer,
        NewReportsExplorer2,
        OpenReportsExplorer,
        OpenProperties,
        OpenReportsBrowser,
        OpenDMCompanion,
        OpenCubeDesigner,
        OpenAdministration,
        OpenReportsPreviewer,
        OpenRSCompanion,
        SubscriptionsMySubscriptions,
        SubscriptionsSharedSchedules,
        About,
        Logout
    }
}
