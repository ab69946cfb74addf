namespace SilverlightBI.Library
{
    /// <summary>
    /// Kind of an item of the reports tree: catalogue items of either storage (folders, reports, data sources,
    /// resources), the nodes the explorer adds (servers, cubes, data-source metadata) and the kinds of dashboard
    /// elements. The value of a saved item is its TypeID in the SQL Server storage.
    /// </summary>
    public enum ReportTreeItemType
    {
        Unknown = 0,
        Folder, Report, Dashboard, Image, DataSource, File, Resource, LinkedReport, RdlFile, Xaml, Tiff, Video, Audio,
        Document, PowerPoint, Sql, Rsr, RSM, DM, Olap, ReportOlap, ReportBic, AdhocReport, DataMiningReport, MobileReport,
        QueryReport, AnalysisReport, OlapReport, RIAReport, ItemTypeReport, ItemTypeDashboard, ItemTypeTextReport,
        SSRSReport, SSRSLinkedReport, SsrsReport, SsrsReportModel, SSRS_Report, RSReport, RsReport, SsReport, RsLinkedReport,
        ASOrSPRSReport, ReportModel, RS, SubRS, ReportViewer, RSDataSource, Datasource, DataSourceItem, SimpleDataSource,
        ExternalDataSource, DataConnection, AsDataSource, AS2005Cube, AsDimensionSchema, AsCubeProperties, AsCubePropertyInfo,
        AsMeasureGroup, AsMeasure, Level, Measure, OLAP, SchemaXMLLight, DataSet, Dataset, Datafile, ApplicationFile, Asset,
        Configuration, Default, Server, ReportsRoot, ReportExplorerRoot, DataFolderRoot, DataReports, DataCubes, DataSchemas,
        Directory, DirectoryOnly, TELVILIOFolder, Media, MediaMP3, MediaWMV, ImageTIFF, Widget, Snaphshot,
        ReportSsrsNew, ReportOlapNew, ReportBicNew, Chart, Map, TextBlock, Rectangle, EmptyGridItem, CommandButtonGridItem,
        TextBoxGridItem, MenuItemGridItem, ReportBandGridItem, TabsItemGridItem, SSRSTreeDataSet, SSRSTreeMapDataSet,
        RSCTreeItem, SLRSCTreeDataSet, OlapOrder, DataAggregatorOrder, All,
        folder, xaml
    }

    /// <summary>Where the permissions of an item stand: not asked yet, being asked, known.</summary>
    public enum ReportItemPermissionsStatus
    {
        Initial, Requested, Retrieved
    }

    /// <summary>Loading of an item's children: none asked, being loaded, loaded.</summary>
    public enum ReportTreeItemStateEvent
    {
        None, LoadChildrenStarted, LoadChildrenCompleted
    }

    /// <summary>The storage an item comes from.</summary>
    public enum ReportTreeStorageType
    {
        Server, SQLServer, SharePoint
    }
}
