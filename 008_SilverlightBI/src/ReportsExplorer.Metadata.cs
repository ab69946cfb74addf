using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using SilverlightBI.Library;
using SilverlightSSRS.ReportExecutionService;

namespace SilverlightBI
{
    /// <summary>
    /// The data source's metadata tree below a shared data source: the rows that the metadata reports render
    /// (CSV, tab-separated, fields c1, c2, c3...) become the children of the node they were asked for, each with the
    /// tag of the query that lists its own children (schemas, their tables and procedures, a table's columns and
    /// first records, a procedure's parameters and result columns, an analysis server's cubes).
    /// </summary>
    public partial class ReportsExplorer
    {
        /// <summary>The rows of a metadata query rendered as CSV (header row left out).</summary>
        private static List<string[]> ParseMetadataRows(byte[] csv)
        {
            var rows = new List<string[]>();
            if (csv == null || csv.Length == 0)
                return rows;

            string text = Encoding.UTF8.GetString(csv).TrimStart('\uFEFF');
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else field.Append(c);
                }
                else if (c == '"' && field.Length == 0) quoted = true;
                else if (c == '\t') { fields.Add(field.ToString()); field.Clear(); }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    fields.Add(field.ToString()); field.Clear();
                    rows.Add(fields.ToArray()); fields.Clear();
                }
                else field.Append(c);
            }
            if (field.Length > 0 || fields.Count > 0)
            {
                fields.Add(field.ToString());
                rows.Add(fields.ToArray());
            }
            rows.RemoveAll(r => r.Length == 1 && r[0].Length == 0);
            if (rows.Count > 0)
                rows.RemoveAt(0);
            return rows;
        }

        private static string Field(string[] row, int index)
        {
            return index < row.Length ? row[index] : string.Empty;
        }

        /// <summary>A node of the metadata tree below the node, its tag in the positions DataSourceDescendantsLoadOnDemand reads.</summary>
        private static ReportTreeItem MetadataNode(ReportTreeItem parent, string[] parentFields, string displayName, string description, string kind, string name,
            string operation, string field6, string field7, string field8, ReportTreeItemType type)
        {
            var node = new ReportTreeItem()
            {
                Parent = parent,
                DisplayName = displayName,
                Description = description,
                Tooltip = description,
                Type = type,
                Path = parent.Path,
                IsLoadOnDemandEnabled = operation != null,
                HasPermissions = false
            };
            if (operation != null)
                node.Tag = string.Join(TalteVo.SplitterNodeTag[0], new[] { parentFields[0], kind, parentFields[2], name, operation, parentFields[5],
                    field6, field7, field8, parentFields[9], Field(parentFields, 10) });
            return node;
        }

        /// <summary>The rows of a metadata query become the children of the node it was asked for.</summary>
        private void clientEx_RenderCompleted(object sender, RenderCompletedEventArgs e)
        {
            var clientEx = sender as ReportExecutionServiceSoapClient;
            if (clientEx != null)
                clientEx.RenderCompleted -= clientEx_RenderCompleted;

            ReportTreeItem reportItem = e.UserState as ReportTreeItem;
            if (reportItem == null)
                return;

            try
            {
                reportItem.Children.Clear();
                if (e.Error != null)
                {
                    reportItem.IsLoadOnDemandEnabled = true;
                    MessageWindow.ShowError(e.Error, "Metadata Retrieval");
                    return;
                }

                string[] fields = reportItem.Tag.ToString().Split(TalteVo.SplitterNodeTag, StringSplitOptions.None);
                var rows = ParseMetadataRows(e.Result);
                switch (fields[4])
                {
                    case "GetDataSchemas":
                        foreach (var row in rows)
                        {
                            // A schema lists its tables and views; its procedures and quick procedures hang below them.
                            var schema = MetadataNode(reportItem, fields, row[0], Field(row, 1), "schema", row[0], "GetDataObjects", "unused", "unused", "unused", ReportTreeItemType.DataSchemas);
                            reportItem.Children.Add(schema);
                        }
                        break;

                    case "GetDataObjects":
                        foreach (var row in rows)
                            reportItem.Children.Add(MetadataNode(reportItem, fields, row[0], Field(row, 2), "object", row[0], "GetDataColumns", Field(row, 1), row[0], "unused", ReportTreeItemType.DataSet));
                        reportItem.Children.Add(MetadataNode(reportItem, fields, TalteVo.Translate("rsProcedures", "Procedures"), null, "procedures", fields[3], "GetDataProcs", "unused", "unused", "unused", ReportTreeItemType.DataSchemas));
                        reportItem.Children.Add(MetadataNode(reportItem, fields, TalteVo.Translate("rsQuickProcedures", "Quick Procedures"), null, "quickprocs", fields[3], "GetQuickProcs", "unused", "unused", "unused", ReportTreeItemType.DataSchemas));
                        break;

                    case "GetDataColumns":
                        // A column lists its first records; the table and its schema go along (positions 7 and 6).
                        foreach (var row in rows)
                            reportItem.Children.Add(MetadataNode(reportItem, fields, row[0] + " (" + Field(row, 2) + ")", Field(row, 1), "column", row[0], "GetDataRecords", fields[6], fields[3], "unused", ReportTreeItemType.DataSourceItem));
                        break;

                    case "GetDataProcs":
                        // A procedure lists its parameters and, below them, its result columns (catalog, schema, name).
                        foreach (var row in rows)
                            reportItem.Children.Add(MetadataNode(reportItem, fields, row[0], null, "procedure", row[0], "GetProcParams", Field(row, 1), Field(row, 2), "unused", ReportTreeItemType.DataSet));
                        break;

                    case "GetProcParams":
                        foreach (var row in rows)
                            reportItem.Children.Add(MetadataNode(reportItem, fields, row[0] + " (" + Field(row, 2) + ")", Field(row, 1), "parameter", row[0], null, null, null, null, ReportTreeItemType.DataSourceItem));
                        reportItem.Children.Add(MetadataNode(reportItem, fields, TalteVo.Translate("rsColumns", "Columns"), null, "proccolumns", fields[3], "GetProcColumns", fields[3], fields[7], fields[6], ReportTreeItemType.DataSchemas));
                        break;

                    case "GetQuickProcs":
                        // One node per procedure (its rows are its parameters).
                        foreach (var group in rows.GroupBy(r => r[0]))
                            reportItem.Children.Add(MetadataNode(reportItem, fields, group.Key, Field(group.First(), 1), "quickproc", group.Key, null, null, null, null, ReportTreeItemType.DataSourceItem));
                        break;

                    default:
                        // Records, and an analysis server's schema rows: leaves named by their first field.
                        foreach (var row in rows)
                            reportItem.Children.Add(MetadataNode(reportItem, fields, row[0], Field(row, 1), "value", row[0], null, null, null, null, ReportTreeItemType.DataSourceItem));
                        break;
                }
                reportItem.IsLoadOnDemandEnabled = false;
                reportItem.IsExpanded = true;
            }
            catch (Exception ex)
            {
                reportItem.Children.Clear();
                reportItem.IsLoadOnDemandEnabled = true;
                MessageWindow.ShowError(ex, "Metadata Retrieval");
            }
        }

        /// <summary>
        /// A procedure's result columns (the state: the node, its tag's fields and the statement that describes the
        /// result without running it); the statement becomes the node's description, the query a designer takes.
        /// </summary>
        private void clientEx_GetProcColumnsCompleted(object sender, RenderCompletedEventArgs e)
        {
            var clientEx = sender as ReportExecutionServiceSoapClient;
            if (clientEx != null)
                clientEx.RenderCompleted -= clientEx_GetProcColumnsCompleted;

            object[] state = e.UserState as object[];
            ReportTreeItem reportItem = state == null ? null : state[0] as ReportTreeItem;
            if (reportItem == null)
                return;

            try
            {
                reportItem.Children.Clear();
                if (e.Error != null)
                {
                    reportItem.IsLoadOnDemandEnabled = true;
                    MessageWindow.ShowError(e.Error, "Procedure Columns Retrieval");
                    return;
                }
                string[] fields = (string[])state[1];
                reportItem.Description = state[2] as string;
                foreach (var row in ParseMetadataRows(e.Result))
                    reportItem.Children.Add(MetadataNode(reportItem, fields, row[0] + " (" + Field(row, 2) + ")", Field(row, 1), "column", row[0], null, null, null, null, ReportTreeItemType.DataSourceItem));
                reportItem.IsLoadOnDemandEnabled = false;
                reportItem.IsExpanded = true;
            }
            catch (Exception ex)
            {
                reportItem.Children.Clear();
                reportItem.IsLoadOnDemandEnabled = true;
                MessageWindow.ShowError(ex, "Procedure Columns Retrieval");
            }
        }

        /// <summary>
        /// The data source asks for credentials: those the user gave for it before this session, or else the user's
        /// answer to a prompt (a user name and a password for each of its prompts), are set on the execution; the
        /// load then goes on as its completion with credentials (the definition loaded again, then rendered).
        /// </summary>
        private void CollectCredentials(ReportExecutionServiceSoapClient clientEx, DataSourcePrompt[] prompts, LoadReportDefinitionCompletedEventArgs e)
        {
            object[] outParams = (object[])e.UserState;
            string dataSource = outParams.Length > 2 ? outParams[2] as string ?? string.Empty : string.Empty;
            prompts = prompts ?? new DataSourcePrompt[0];

            Action<Dictionary<string, DataSourceCredentials>> send = known =>
            {
                EventHandler<SetExecutionCredentialsCompletedEventArgs> completed = null;
                completed = (s1, e1) =>
                {
                    clientEx.SetExecutionCredentialsCompleted -= completed;
                    if (e1.Error != null)
                    {
                        credentials.Remove(dataSource);
                        LastRequestRequiredCredentials = false;
                        MessageWindow.ShowError(e1.Error, "Data Source Credentials");
                        return;
                    }
                    credentials[dataSource] = known;
                    clientEx_LoadReportDefinitionCompleted(clientEx, new LoadReportDefinitionCompletedEventArgs(new object[] { e1.Result }, null, false, outParams));
                };
                clientEx.SetExecutionCredentialsCompleted += completed;
                clientEx.SetExecutionCredentialsAsync(known.Values.ToArray(), outParams);
            };

            Dictionary<string, DataSourceCredentials> cached;
            if (credentials.TryGetValue(dataSource, out cached) && prompts.All(p => cached.ContainsKey(p.Name)))
            {
                send(cached);
                return;
            }

            PromptWindow wnd = new PromptWindow(prompts.Length * 2, PromptWindow.LabelPositionEnum.Left);
            wnd.Header = TalteVo.Translate("rsDataSourceCredentials", "Data Source Credentials");
            TextBlock[] labels = wnd.GetAllLabelControls();
            for (int i = 0; i < prompts.Length; i++)
            {
                labels[2 * i].Text = (string.IsNullOrEmpty(prompts[i].Prompt) ? prompts[i].Name : prompts[i].Prompt) + " - " + TalteVo.Translate("rsUserName", "User Name") + ":";
                labels[2 * i + 1].Text = TalteVo.Translate("rsPassword", "Password") + ":";
            }
            wnd.Closed += (s1, e1) =>
            {
                if (wnd.DialogResult != true)
                {
                    LastRequestRequiredCredentials = false;
                    return;
                }
                var known = new Dictionary<string, DataSourceCredentials>();
                for (int i = 0; i < prompts.Length; i++)
                    known[prompts[i].Name] = new DataSourceCredentials
                    {
                        DataSourceName = prompts[i].Name,
                        UserName = wnd.GetTextControl(2 * i).Text,
                        Password = wnd.GetTextControl(2 * i + 1).Text
                    };
                send(known);
            };
            wnd.ShowDialog();
        }
    }
}
