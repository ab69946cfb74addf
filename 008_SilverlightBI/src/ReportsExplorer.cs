/*
 * Fills a report-server explorer tree on demand with data source details and database metadata.
 * Expanding a data source node asks the report server for its definition, and
 * client_GetDataSourceContentsCompleted adds a Schemas or Cubes node plus a Properties branch,
 * each carrying a delimited Tag. Expanding deeper nodes splits that Tag and picks a metadata query
 * from its operation segment and the data source extension. GetMetaData puts that query into a
 * report definition template and loads it on the execution service.
 * clientEx_LoadReportDefinitionCompleted then handles credential prompts and renders the result as
 * tab-delimited CSV to a default or per-request handler, with the LastRequestRequiredCredentials
 * flag carrying state from a credential prompt to the next load.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using SilverlightSSRS.ReportService;
using SilverlightBI.Helpers;
using SilverlightSSRS.ReportExecutionService;
using System.Text;
using System.ServiceModel;
using System.ComponentModel;
using System.Collections.Generic;
using SilverlightBI.Library;
using SilverlightRSC;
using System.Xml.Linq;

namespace SilverlightBI
{
    public partial class ReportsExplorer : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Retrieves nested items for particular data item and attaches them to it's Children collection
        /// Called when item is getting expanded and has IsLoadOnDemandEnabled flag set.
        /// </summary>
        /// <param name="reportItem"></param>
        /// <returns>true if nested items are being retrieved, false otherwise</returns>
        private bool DataSourceDescendantsLoadOnDemand(ReportTreeItem reportItem)
        {
            // A null item has nothing to load, so false tells the caller that no retrieval
            // started.
            if (reportItem == null)
                return false;

            // A data source node is expanded by fetching its definition from the report server;
            // every other node is handled through its Tag.
            if (reportItem.Type == ReportTreeItemType.DataSource)
            {
                ReportingService2005SoapClient client = ReportsHelperSSRS.CreateServiceClient();

                // The request is retried up to ReportsHelper.RequestRetries times, and reportItem
                // travels as the user state so client_GetDataSourceContentsCompleted knows which
                // node to fill. True is returned before any result arrives, because the children
                // are added in that handler.
                client.ExecuteAsyncRepeatedly<ReportingService2005Soap, GetDataSourceContentsCompletedEventArgs>(
                    () =>
                    {
                        client.GetDataSourceContentsAsync(reportItem.Path, reportItem);
                    },
                    handler => client.GetDataSourceContentsCompleted += handler,
                    client_GetDataSourceContentsCompleted, "GetDataSourceContentsCompleted", ReportsHelper.RequestRetries);

                return true;
            }else{
                // Without a Tag there is no operation to dispatch, so nothing is loaded.
                if (reportItem.Tag == null)
                {
                    return false;
                }else{
                    // fields[4] names the operation, fields[0] and fields[5] are handed to
                    // GetMetaData as ServerID and dataSource, and fields[9] is compared with
                    // extension names. The switch needs at least five segments, and most cases
                    // also read fields[9].
                    string[] fields = reportItem.Tag.ToString().Split(TalteVo.SplitterNodeTag, StringSplitOptions.None);
                    string v_query = "";
                    
                    // Each case builds a query, starts the request and returns true; an operation
                    // name not listed here falls through to return false.
                    switch (fields[4])
                    {
                        case "GetDataSchemas":
                             // The SQL Server query is the default, and the two extension checks
                             // below replace it; every query aliases its output as c1, c2 and c3.
                             v_query = "SELECT DISTINCT TABLE_SCHEMA AS c1, DB_NAME() as c2,'' as c3 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME NOT LIKE 'sys%' AND TABLE_NAME not like 'dtproperties' AND TABLE_SCHEMA not like 'INFORMATION_SCHEMA' ORDER BY TABLE_SCHEMA";
                             if (fields[9] == "ORACLE")
                                v_query = "SELECT DISTINCT OWNER AS c1, DB_NAME() as c2, '' as c3 FROM ALL_OBJECTS WHERE OWNER NOT LIKE 'SYS%' AND (OBJECT_TYPE = 'TABLE' OR OBJECT_TYPE = 'VIEW') ORDER BY OWNER";
                             if (fields[9] == "ESSOLEDB")
                                v_query = "GetTelvilioSchema(\"Schemas\")";
                             // Template 2 is chosen when ServerVersion compares at or after the
                             // string "100", otherwise template 1; most cases below repeat this
                             // choice.
                             GetMetaData(fields[0], reportItem, v_query, ServerVersion.CompareTo("100") >= 0 ? 2 : 1, fields[5], null);
                             return true;

                        case "GetDataObjects":
                            // fields[3] holds the schema name, and single quotes are doubled so it
                            // stays inside the string literal, e.g. O'Brien becomes O''Brien.
                            v_query = "SELECT TABLE_NAME AS c1,TABLE_SCHEMA as c2,TABLE_TYPE as c3 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = '" + fields[3].Replace("'", "''") + "' AND TABLE_NAME NOT LIKE 'sys%' AND TABLE_NAME NOT LIKE 'dtproperties' ORDER BY TABLE_NAME";
                            if (fields[9] == "ORACLE")
                                v_query = "SELECT DISTINCT OBJECT_NAME as c1, OWNER as c2,OBJECT_TYPE as c3 FROM ALL_OBJECTS WHERE OWNER = '" + fields[3].Replace("'", "''") + "' AND OBJECT_NAME NOT LIKE 'BIN$%' AND (OBJECT_TYPE = 'TABLE' OR OBJECT_TYPE = 'VIEW') ORDER BY OBJECT_NAME";
                            // For ESSOLEDB the word Default is removed from the schema, so a
                            // schema named Default leaves nothing after the leading pipe.
                            if (fields[9] == "ESSOLEDB")
                                v_query = "GetTelvilioSchema(\"Tables\",\"|"+fields[3].Replace("Default","")+"\")";
                             GetMetaData(fields[0], reportItem, v_query, ServerVersion.CompareTo("100") >= 0 ? 2 : 1, fields[5], null);
                             return true;
                            
                        case "GetDataColumns":
                            // fields[3] is the table and fields[6] its schema. c3 appends the
                            // maximum character length, so nvarchar with length 50 gives
                            // nvarchar(50), while a null length or one below 1 leaves the bare
                            // type name.
                            v_query = "select COLUMN_NAME as c1,DATA_TYPE as c2, case when CHARACTER_MAXIMUM_LENGTH is null or CHARACTER_MAXIMUM_LENGTH <1 then DATA_TYPE else DATA_TYPE + '('+convert(nvarchar(100),CHARACTER_MAXIMUM_LENGTH)+')' end as c3 from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = '" + fields[3].Replace("'", "''") + "' and TABLE_SCHEMA = '" + fields[6].Replace("'", "''") + "' ORDER BY COLUMN_NAME";
                            if (fields[9] == "ORACLE")
                                v_query = "SELECT c.column_name AS c1, t.type_name AS c2, t.type_name AS c3  FROM sys.all_types t INNER JOIN sys.all_tab_columns c ON c.data_type = t.type_name WHERE c.table_name = '" + fields[3].Replace("'", "''") + "' AND c.owner = '" + fields[6].Replace("'", "''") + "'";
                            // For ESSOLEDB the schema (with Default removed) and the table are
                            // joined by pipes inside the call text.
                            if (fields[9] == "ESSOLEDB")     
                                 v_query = "GetTelvilioSchema(\"Columns\", \"|"+fields[6].Replace("Default","")+"|"+fields[3]+"\")";
                             GetMetaData(fields[0], reportItem, v_query, ServerVersion.CompareTo("100") >= 0 ? 2 : 1, fields[5], null);
                             return true;

                        case "GetDataRecords":
                            // Reads up to appTopRecords values of column fields[3], converted to
                            // varchar(max). When fields[6] is empty or just Default, table
                            // fields[7] is used without a schema prefix. Closing brackets are
                            // doubled so names stay inside their brackets.
                            if (!String.IsNullOrEmpty(fields[6].Replace("Default", "")))
                                  v_query = "select top "+appTopRecords.ToString()+" convert(varchar(max),[" + fields[3].Replace("]", "]]") + "]) as c1,'' as c2, '' as c3  from [" + fields[6].Replace("]", "]]") + "].[" + fields[7].Replace("]", "]]") + "]";
                            else
                                  v_query = "select top "+appTopRecords.ToString()+" convert(varchar(max),[" + fields[3].Replace("]", "]]") + "]) as c1,'' as c2, '' as c3  from [" + fields[7].Replace("]", "]]") + "]";
                            GetMetaData(fields[0], reportItem, v_query, ServerVersion.CompareTo("100") >= 0 ? 2 : 1, fields[5], null);
                            return true;

                        case "GetDataProcs":
                            // Lists stored procedures in schema fields[3], returning the name,
                            // schema and current database.
                            v_query = "SELECT ROUTINE_NAME as c1, ROUTINE_SCHEMA AS c2, db_name() as c3 FROM INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_TYPE = 'PROCEDURE' and ROUTINE_SCHEMA = '" + fields[3].Replace("'", "''") + "' ORDER BY ROUTINE_NAME ";
                            if (fields[9] == "ESSOLEDB")
                                v_query = "GetTelvilioSchema(\"Procedures\",\"|"+fields[3].Replace("Default","")+"\")";
                             GetMetaData(fields[0], reportItem, v_query, ServerVersion.CompareTo("100") >= 0 ? 2 : 1, fields[5], null);
			                return true;

                        case "GetProcParams":
                            // fields[6] is the procedure's schema and fields[3] its name; the
                            // trailing * also returns every PARAMETERS column after c1 to c3.
                            v_query = "select PARAMETER_NAME as c1, DATA_TYPE as c2, case when CHARACTER_MAXIMUM_LENGTH is null or CHARACTER_MAXIMUM_LENGTH <1 then DATA_TYPE else DATA_TYPE + '('+convert(nvarchar(100),CHARACTER_MAXIMUM_LENGTH)+')' end as c3,* from INFORMATION_SCHEMA.PARAMETERS WHERE SPECIFIC_SCHEMA = '"+fields[6].Replace("'", "''")+"' and SPECIFIC_NAME = '"+fields[3].Replace("'", "''")+"'";
                            if (fields[9]=="ESSOLEDB")
                                v_query = "GetTelvilioSchema(\"ProcedureParameters\", \"|"+fields[6].Replace("Default","")+"|" + fields[3] + "\")";
                            GetMetaData(fields[0], reportItem, v_query, ServerVersion.CompareTo("100") >= 0 ? 2 : 1, fields[5], null);
			                return true;

                        case "GetProcColumns":

                            // One null argument is built for each child of the parent except one,
                            // so a parent with 4 children gives null,null,null, while 0 or 1
                            // children leave the list empty. The procedure is then called with
                            // every parameter null.
                            string v_params = "";
                            for (int i = 0; i < reportItem.Parent.Children.Count - 1; ++i)
                            {
                                if (v_params == "")
                                v_params = "null";
                                else
                                    v_params = v_params + ",null";
                            }
                            // For ESSOLEDB the procedure is named from fields[7], optional
                            // fields[8] and fields[6] in double quotes inside GetQueryColumns.
                            // Otherwise it runs through openquery with fmtonly on, so only its
                            // result shape lands in #v_results. Column names and types are then
                            // read from the tempdb and master catalogs, with max_length appended
                            // as in the column query. The temp table is dropped before and after.
                            if (fields[9]=="ESSOLEDB")
                                v_query = "GetQueryColumns(exec \""+fields[7]+"\"."+(String.IsNullOrEmpty(fields[8].Replace("Default",""))? "":"\"" +fields[8]+"\"")+".\""+fields[6]+"\" "+v_params.Replace("[","\"").Replace("]","\"")+")";
                            else
                                v_query = "if object_id('tempdb..#v_results') is not null drop table #v_results; select * into #v_results from openquery(LOCALHOST,'set fmtonly on; exec [" + fields[7].Replace("]", "]]").Replace("'", "''") + "].[" + fields[8].Replace("]", "]]").Replace("'", "''") + "].[" + fields[6].Replace("]", "]]").Replace("'", "''") + "] " + v_params + "; set fmtonly off') select c.name as c1, t.name as c2,case when (c.max_length<0 or c.max_length is null) then t.name else t.name +'(' + CONVERT(varchar(100),c.max_length) + ')' end as c3 from tempdb.sys.all_columns c inner join master.sys.types t on c.system_type_id=t.system_type_id where t.name <> 'sysname' and c.object_id = object_id('tempdb..#v_results') drop table #v_results";

                            // Only this case passes its own RenderCompleted handler. Its state is
                            // an array holding the item, the split fields and the exec text
                            // instead of the bare item, and clientEx_LoadReportDefinitionCompleted
                            // forwards both unchanged.
                            EventHandler<RenderCompletedEventArgs> callback = new EventHandler<RenderCompletedEventArgs>(clientEx_GetProcColumnsCompleted);
                            GetMetaData(fields[0], new object[] { reportItem, fields, "set fmtonly on; exec [" + fields[7] + "].[" + fields[8] + "].[" + fields[6] + "] " + v_params + "; set fmtonly off" },
                                     v_query, ServerVersion.CompareTo("100") >= 0 ? 2 : 1, fields[5], callback);
                            return true;

                        case "GetQuickProcs":
                            // Reads the quick procedure table, ordered by procedure and then
                            // parameter number. For ESSOLEDB an empty fields[3] drops the
                            // qualifier, and every square bracket in the finished query becomes a
                            // double quote.
                            if (fields[9]=="ESSOLEDB")
                                v_query = ("select [ProcName] as c1,[Description] as c2,db_name() as c3,[ParamCaption] as c4,[DisplayColumn] as c5,[ValueColumn] as c6,[AllowBlank] as c7,[Visible] as c8,[AllowNull] as c9,[AllowMultiples] as c10,[DefaultValue] as c11, [ParamTSQL] as c12 from "+(String.IsNullOrEmpty(fields[3])? "" : "["+fields[3]+"].")+"[tblTELVILIOQuickProcs] order by [ProcName],[ParamNumber]").Replace("[","\"").Replace("]","\"");
                            else
                                v_query = "select [ProcName] as c1,[Description] as c2,db_name() as c3,[ParamCaption] as c4,[DisplayColumn] as c5,[ValueColumn] as c6,[AllowBlank] as c7,[Visible] as c8,[AllowNull] as c9,[AllowMultiples] as c10,[DefaultValue] as c11, [ParamTSQL] as c12 from [" + fields[3].Replace("]", "]]") + "].[tblTELVILIOQuickProcs] order by [ProcName],[ParamNumber]";
                            // This query returns twelve columns, c1 to c12, and uses template 8 or
                            // 7 instead of 2 or 1 under the same version test.
                            GetMetaData(fields[0], reportItem, v_query, ServerVersion.CompareTo("100") >= 0 ? 8 : 7, fields[5], null);
			                return true;

                        case "GetOlapSchema":
                            // Passes fields[2], fields[7] and restriction XML asking for tabular
                            // data in the range 0 to 100 to the Discover call.
                            string Olap2005Query = "CALL TELVILIO.Discover(\"" + fields[2] + "\",\"" + fields[7] + "\",\"<Content>Data</Content><Format>Tabular</Format><BeginRange>0</BeginRange><EndRange>100</EndRange>\")";
                            GetMetaData(fields[0], reportItem, Olap2005Query, ServerVersion.CompareTo("100") >= 0 ? 2 : 1, fields[5], null);
                            return true;
                    }
                }
                // Reached only when fields[4] matches no case.
                return false;
            }
        }

        ///<summary>
        ///Send the metadata query to the designer.
        ///The schema is invoked using the report designer component for datasets.
        ///This is never visible to the user as it is only used to retrieve the data structure.
        ///</summary>
        private void GetMetaData(string ServerID, object state, string strSQL, int templateID, string dataSource, EventHandler<RenderCompletedEventArgs> callback)
        {
            // The template picked by templateID must contain DataSourceReference and CommandText
            // elements in the namespace chosen below; otherwise FirstOrDefault returns null and
            // the assignment throws.
            XDocument v_reportCopy = RSCompanion.TemplatesXML[templateID];
            // ServerVersion at or after "100" selects the newer report definition namespace, and
            // older versions the earlier one. The element lookups below only match names in this
            // namespace.
            XNamespace wsNS = ServerVersion.CompareTo("100") >= 0 ? "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition" : "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";

            // Only the first element of each kind is changed, pointing the dataset at the data
            // source path and setting its query text.
            v_reportCopy.Descendants(wsNS + "DataSourceReference").FirstOrDefault().Value = dataSource;
            v_reportCopy.Descendants(wsNS + "CommandText").FirstOrDefault().Value = strSQL;

            // XDocument.ToString leaves out the XML declaration, so one is prepended; the text is
            // then sent as UTF-8 bytes to match it.
            string v_reportDef = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + v_reportCopy.ToString();
            ReportExecutionServiceSoapClient clientEx = ReportsHelperSSRS.CreateExecutionClient();

            // The state array has four slots read on completion. Slot 0 is handed to the render
            // call, slot 1 picks the render handler, slot 2 carries the data source, and slot 3
            // keeps the definition text for a reload after credentials are supplied.
            clientEx.ExecuteAsyncRepeatedly<ReportExecutionServiceSoap, LoadReportDefinitionCompletedEventArgs>(
                   () =>
                   {
                       clientEx.LoadReportDefinitionAsync(Encoding.UTF8.GetBytes(v_reportDef), new object[] { state, callback, dataSource, v_reportDef });
                   },
                   handler => clientEx.LoadReportDefinitionCompleted += handler,
                   clientEx_LoadReportDefinitionCompleted, "LoadReportDefinitionCompleted", ReportsHelper.RequestRetries);
        }

        ///<summary>
        ///Handle response from server to show datasource level properties
        ///</summary>
        private void client_GetDataSourceContentsCompleted(object sender, GetDataSourceContentsCompletedEventArgs e)
        {
            // The node was passed as user state by DataSourceDescendantsLoadOnDemand; without it
            // there is nowhere to put results.
            ReportTreeItem reportItem = (ReportTreeItem)e.UserState;
            if (reportItem == null)
                return;

            try
            {
                ReportingService2005SoapClient client = sender as ReportingService2005SoapClient;
                if (client == null)
                {
                    return;
                }

                // Detaching here keeps a later completion on this client from running this method
                // again.
                client.GetDataSourceContentsCompleted -= client_GetDataSourceContentsCompleted;

                //Clear dummy item
                reportItem.Children.Clear();

                // On error the node is left with no children.
                if (e.Error != null)
                {
                    /// timed out, missing permissions, bad request, method not impelented etc..
                    MessageWindow.ShowError("Datasource Retrieval " + e.Error.ToFormattedString());
                }else{
                    
                    DataSourceDefinition datasource = e.Result;

                    // The extension is upper-cased, so sql and SQL match alike. Only the listed
                    // extensions continue; any other shows a warning and returns with the node's
                    // children empty.
                    switch (datasource.Extension.ToUpper())
                    {
                        case "SQLAZURE":
                        case "SQL":
                        case "ORACLE":
                        case "OLEDB-MD":
                        case "ESSAS":
                        case "ESSSQL":
                        case "ESSOLEDB":
                            //nested data...
                            break;

                        default:
                            MessageWindow.ShowWarning("Only SQL, SQL AZURE, ORACLE, SSAS and TELVILIO Datasources are currently supported.");
                            return;
                    }

                    ///This is an Olap request (Analysis Services).
                    ReportTreeItem olapItem;
                    // Analysis Services sources get a Cubes node and relational ones a Schemas
                    // node, both loading on demand.
                    if (datasource.Extension.ToUpper() == "OLEDB-MD" || datasource.Extension.ToUpper() == "ESSAS")
                    {
                        string olapTooltip = TalteVo.Translate("rsSchemasCollection", "Schemas Collection");
                        string olapImageUri = "/SilverlightRSC;component/Images/cube.png";

                        olapItem = new ReportTreeItem()
                        {
                            Parent = reportItem,
                            DisplayName = TalteVo.Translate("rsCubes", "Cubes"),
                            Description = olapTooltip,
                            Type = ReportTreeItemType.DataCubes,
                            ImageUri = olapImageUri,
                            Path = reportItem.Path,
                            Tooltip = olapTooltip,
                            IsLoadOnDemandEnabled = true,
                            HasPermissions = false
                        };
                        // The Tag's fifth segment, GetOlapSchema, is the operation
                        // DataSourceDescendantsLoadOnDemand dispatches on when this node expands,
                        // and the tenth carries the upper-cased extension.
                        olapItem.Tag = "-1-|-cubes-|-MDSCHEMA_CUBES-|-cube.png-|-GetOlapSchema-|-" + reportItem.Path + "-|-" + reportItem.ID + "-|--|-unused-|-unused-|-" + datasource.Extension.ToUpper() + "-|-" + reportItem.ID;

                    }else{

                        string tablesTooltip = TalteVo.Translate("rsSchemasCollection", "Schemas Collection");
                        string tablesImageUri = "/SilverlightRSC;component/Images/schemas.png";

                        olapItem = new ReportTreeItem()
                        {
                            Parent = reportItem,
                            DisplayName = TalteVo.Translate("rsSchemas", "Schemas"),
                            Description = tablesTooltip,
                            Type = ReportTreeItemType.DataSchemas,
                            ImageUri = tablesImageUri,
                            Path = reportItem.Path,
                            Tooltip = tablesTooltip,
                            IsLoadOnDemandEnabled = true,
                            HasPermissions = false
                        };

                        // Here the fifth segment is GetDataSchemas, the sixth is the data source
                        // path later read as fields[5], and the tenth is the extension tested for
                        // ORACLE or ESSOLEDB.
                        olapItem.Tag = "-1-|-schemas-|-" + reportItem.Path + "/Schemas-|-Schemas-|-GetDataSchemas-|-" + reportItem.Path + "-|-unused-|-unused-|-unused-|-" + datasource.Extension.ToUpper() + "-|-" + reportItem.ID;
                    }
                    // The Schemas or Cubes node becomes the first child, ahead of Properties.
                    reportItem.Children.Add(olapItem);

                    ///Datasource properties.
                    {
                        // The Properties branch is filled right away from the returned definition
                        // rather than on demand. Its Tag names GetDataSourceProperty, which has no
                        // case in DataSourceDescendantsLoadOnDemand.
                        ReportTreeItem propertiesRoot = new ReportTreeItem()
                        {
                            Parent = reportItem,
                            DisplayName = TalteVo.Translate("rsProperties", "Properties"),
                            Type = ReportTreeItemType.DataFolderRoot,
                            HasPermissions = false
                        };

                        propertiesRoot.Tag = "-1-|-properties-|-" + reportItem.Path + "-|-Properties-|-GetDataSourceProperty-|-" + reportItem.Path + "-|-unused-|-unused-|-unused-|-" + datasource.Extension.ToUpper() + "-|-" + reportItem.ID;
                        reportItem.Children.Add(propertiesRoot);

                        {
                            // Eleven leaf items follow, one per definition property, each showing
                            // a name and value, with Parent set to the data source node rather
                            // than propertiesRoot.
                            ReportTreeItem dataSourceItem = new ReportTreeItem()
                            {
                                Parent = reportItem,
                                Type = ReportTreeItemType.DataSourceItem,
                                DisplayName = "ConnectString: " + datasource.ConnectString ?? "",
                                HasPermissions = false
                            };
                            dataSourceItem.Tag = "-1-|-datasourceitem-|-ConnectString-|-" + datasource.ConnectString ?? "" + "-|-ListChildren";
                            propertiesRoot.Children.Add(dataSourceItem);

                            dataSourceItem = new ReportTreeItem()
                            {
                                Parent = reportItem,
                                Type = ReportTreeItemType.DataSourceItem,
                                DisplayName = "CredentialRetrieval: " + datasource.CredentialRetrieval ?? "",
                                HasPermissions = false
                            };
                            dataSourceItem.Tag = "-1-|-datasourceitem-|-CredentialRetrieval-|-" + datasource.CredentialRetrieval ?? "" + "-|-ListChildren";
                            propertiesRoot.Children.Add(dataSourceItem);

                            dataSourceItem = new ReportTreeItem()
                            {
                                Parent = reportItem,
                                Type = ReportTreeItemType.DataSourceItem,
                                DisplayName = "Enabled: " + datasource.Enabled ?? "",
                                HasPermissions = false
                            };
                            dataSourceItem.Tag = "-1-|-datasourceitem-|-Enabled-|-" + datasource.Enabled ?? "" + "-|-ListChildren";
                            propertiesRoot.Children.Add(dataSourceItem);

                            dataSourceItem = new ReportTreeItem()
                            {
                                Parent = reportItem,
                                Type = ReportTreeItemType.DataSourceItem,
                                DisplayName = "Extension: " + datasource.Extension ?? "",
                                HasPermissions = false
                            };
                            dataSourceItem.Tag = "-1-|-datasourceitem-|-Extension-|-" + datasource.Extension ?? "" + "-|-ListChildren";
                            propertiesRoot.Children.Add(dataSourceItem);

                            dataSourceItem = new ReportTreeItem()
                            {
                                Parent = reportItem,
                                Type = ReportTreeItemType.DataSourceItem,
                                DisplayName = "ImpersonateUser: " + datasource.ImpersonateUser ?? "",
                                HasPermissions = false
                            };
                            dataSourceItem.Tag = "-1-|-datasourceitem-|-ImpersonateUser-|-" + datasource.ImpersonateUser ?? "" + "-|-ListChildren";
                            propertiesRoot.Children.Add(dataSourceItem);

                            dataSourceItem = new ReportTreeItem()
                            {
                                Parent = reportItem,
                                Type = ReportTreeItemType.DataSourceItem,
                                DisplayName = "OriginalConnectStringExpressionBased: " + datasource.OriginalConnectStringExpressionBased ?? "",
                                HasPermissions = false
                            };
                            dataSourceItem.Tag = "-1-|-datasourceitem-|-OriginalConnectStringExpressionBased-|-" + datasource.OriginalConnectStringExpressionBased ?? "" + "-|-ListChildren";
                            propertiesRoot.Children.Add(dataSourceItem);

                            dataSourceItem = new ReportTreeItem()
                            {
                                Parent = reportItem,
                                Type = ReportTreeItemType.DataSourceItem,
                                DisplayName = "Prompt: " + datasource.Prompt ?? "",
                                HasPermissions = false
                            };
                            dataSourceItem.Tag = "-1-|-datasourceitem-|-Prompt-|-" + datasource.Prompt ?? "" + "-|-ListChildren";
                            propertiesRoot.Children.Add(dataSourceItem);

                            dataSourceItem = new ReportTreeItem()
                            {
                                Parent = reportItem,
                                Type = ReportTreeItemType.DataSourceItem,
                                DisplayName = "UseOriginalConnectString: " + datasource.UseOriginalConnectString ?? "",
                                HasPermissions = false
                            };
                            dataSourceItem.Tag = "-1-|-datasourceitem-|-UseOriginalConnectString-|-" + datasource.UseOriginalConnectString ?? "" + "-|-ListChildren";
                            propertiesRoot.Children.Add(dataSourceItem);

                            dataSourceItem = new ReportTreeItem()
                            {
                                Parent = reportItem,
                                Type = ReportTreeItemType.DataSourceItem,
                                DisplayName = "UserName: " + datasource.UserName ?? "",
                                HasPermissions = false
                            };
                            dataSourceItem.Tag = "-1-|-datasourceitem-|-UserName-|-" + datasource.UserName ?? "" + "-|-ListChildren";
                            propertiesRoot.Children.Add(dataSourceItem);

                            dataSourceItem = new ReportTreeItem()
                            {
                                Parent = reportItem,
                                Type = ReportTreeItemType.DataSourceItem,
                                DisplayName = "Password: " + datasource.Password ?? "",
                                HasPermissions = false
                            };
                            dataSourceItem.Tag = "-1-|-datasourceitem-|-Password-|-" + datasource.Password ?? "" + "-|-ListChildren";
                            propertiesRoot.Children.Add(dataSourceItem);

                            dataSourceItem = new ReportTreeItem()
                            {
                                Parent = reportItem,
                                Type = ReportTreeItemType.DataSourceItem,
                                DisplayName = "WindowsCredentials: " + datasource.WindowsCredentials ?? "",
                                HasPermissions = false
                            };
                            dataSourceItem.Tag = "-1-|-datasourceitem-|-WindowsCredentials-|-" + datasource.WindowsCredentials ?? "" + "-|-ListChildren";
                            propertiesRoot.Children.Add(dataSourceItem);

                            // Turning off load on demand keeps later expansions from fetching the
                            // definition again.
                            reportItem.IsLoadOnDemandEnabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Partly built children are removed and load on demand is re-enabled, so the next
                // expansion retries.
                reportItem.Children.Clear();
                reportItem.IsLoadOnDemandEnabled = true;
                MessageWindow.ShowError(ex, "Datasource Retrieval");
            }
        }

        ///<summary>
        ///Handle response from server for server side request to return Metadata column structure to the Report Designer
        ///</summary>
        private void clientEx_LoadReportDefinitionCompleted(object sender, LoadReportDefinitionCompletedEventArgs e)
        {
            ReportExecutionServiceSoapClient clientEx = sender as ReportExecutionServiceSoapClient;
            if (clientEx == null)
            {
                return;
            }

            try
            {
                // Unsubscribing first makes the handler fire once per load; the reload path below
                // subscribes again before its call.
                clientEx.LoadReportDefinitionCompleted -= clientEx_LoadReportDefinitionCompleted;
                if (e.Error != null)
                {
                    /// timed out, missing permissions, bad request, method not impelented etc..
                    MessageWindow.ShowError(e.Error);
                }
                else
                {
                    ExecutionInfo executionInfo = e.Result;
                    // With the inspector binding, the new execution id is stored and the outgoing
                    // SOAP headers are replaced by one ExecutionHeader holding it, so the
                    // following render call on this client targets the definition just loaded.
                    if (clientEx.Endpoint.Binding is BasicHttpMessageInspectorBinding)
                    {
                        BasicHttpMessageInspectorBinding binding = (BasicHttpMessageInspectorBinding)clientEx.Endpoint.Binding;
                        binding.LastExecutionID = executionInfo.ExecutionID;

                        BasicHttpMessageInspectorBinding.SoapHeader newHeader = new BasicHttpMessageInspectorBinding.SoapHeader(
                            "ExecutionID", "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", binding.LastExecutionID);
                        binding.SoapHeaders.Clear();
                        binding.SoapHeaders.Add(new BasicHttpMessageInspectorBinding.SoapHeader("ExecutionHeader", "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", "",
                            new List<BasicHttpMessageInspectorBinding.SoapHeader> (){newHeader}));
                    }
                    //Check to see if credentials are required and if so invoke creds request
                    if (executionInfo != null && executionInfo.CredentialsRequired)
                    {
                        // The flag tells the next completion that a credential round took place;
                        // CollectCredentials receives the data source prompts and these event
                        // args.
                        LastRequestRequiredCredentials = true;
                        CollectCredentials(clientEx, executionInfo.DataSourcePrompts, e);
                    }else{

                        // This is the four-slot array built in GetMetaData.
                        object[] outParams = (object[])e.UserState;

                        // After credentials were collected, the saved definition text in slot 3 is
                        // loaded once more. Clearing that slot afterwards makes the next
                        // completion render instead of reloading again.
                        if (LastRequestRequiredCredentials && outParams.Length > 3 && !String.IsNullOrWhiteSpace((string)outParams[3]))
                        {
                            LastRequestRequiredCredentials = false;
                            clientEx.LoadReportDefinitionCompleted += new EventHandler<LoadReportDefinitionCompletedEventArgs>(clientEx_LoadReportDefinitionCompleted);

                            clientEx.LoadReportDefinitionAsync(Encoding.UTF8.GetBytes((string)outParams[3]), outParams);
                            outParams[3] = null;
                        }else{

                            // Reset here too, so a later request does not take the reload path.
                            LastRequestRequiredCredentials = false;

                            //Nested tree
                            if (outParams.Length < 2 || outParams[1] == null)
                            {
                                clientEx.RenderCompleted += new EventHandler<RenderCompletedEventArgs>(clientEx_RenderCompleted);
                            }
                            else
                            {
                                //Custom callback
                                clientEx.RenderCompleted += (EventHandler<RenderCompletedEventArgs>)outParams[1];
                            }
                            // Renders as CSV with a tab field delimiter, passing slot 0 (the tree
                            // item or the GetProcColumns array) as the render state.
                            clientEx.RenderAsync("CSV", "<DeviceInfo><FieldDelimiter>\t</FieldDelimiter></DeviceInfo>", outParams[0]);
                        }
                    }
                }
            }catch (Exception ex)
            {
                // Any exception is shown to the user rather than propagated.
                MessageWindow.ShowError(ex);
            }
        }
    }
}
