/*
 * Commands for items in the reports tree. They can back up an item into a Backup folder under My
 * Reports, open it in Report Builder, or view and edit its raw definition. Others show the
 * server's system settings, add a web link resource, and enable, disable, create or edit data
 * sources. Each command that calls the server follows the same pattern: show the progress window,
 * create a helper, subscribe to its Completed event, then start the call; the handler hides the
 * progress window and reports errors through MessageWindow. Several commands chain requests by
 * starting the next one inside the previous handler, so each step can use the result of the one
 * before. The data source commands gather a definition, the integrated-security setting and, on
 * newer servers, the list of data extensions before handing everything to ShowDataSource.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SilverlightBI.Library;
using System.Threading.Tasks;
using SilverlightBI.Controls;
using SilverlightBI.Helpers;
using SilverlightSSRS.ReportService;
using System.Windows.Markup;
using System.Xml.Linq;
using Telerik.Windows.Controls;
using Task = System.Threading.Tasks.Task;
using System.ComponentModel;
using System.Windows.Browser;
using System.Text;
using SilverlightOlap;
using System.IO;
using TeltaTia;
using TalteVo = SilverlightBI.Library.TalteVo;

namespace SilverlightBI
{
    public partial class ReportsExplorer
    {
        
        /// <summary>
        /// Copies reportItem into a "Backup" folder under My Reports, creating that folder first
        /// when it is absent. The copy is named after the item plus a timestamp. Returns silently
        /// when the item or the My Reports node is missing.
        /// </summary>
        void createBackup(ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            // Without a My Reports node there is nowhere to put the backup, so the method stops
            // before the progress window is shown.
            var myReportsItem = ReportsHelper.GetMyReportsItem();
            ReportTreeItem backupItem = null;
            if (myReportsItem == null)
                return;
            // Shown here and hidden by whichever completion handler runs, for folder creation or
            // for the copy.
            ProgressWindow.Show();
            // The work runs off the calling thread because it blocks on tcs.Task.Wait below; the
            // copy itself is only started here and finishes through CopyItemCompleted.
            Task.Factory.StartNew(() =>
            {
                // Set to false by a failed folder creation so the outer task stops before
                // attempting the copy; the completion handlers capture it.
                bool bContinue = true;

                // The folder is found by matching the display name "Backup" among the My Reports
                // children.
                backupItem = myReportsItem.FindChild(x => x.DisplayName.EqualsX("Backup"));
                if (backupItem == null)
                {
                    // Turns the event-based CreateFolder call into something the outer task can
                    // wait on. The handler sets the result on both failure and success, so the
                    // wait ends once the event fires.
                    var tcs = new TaskCompletionSource<object>();
                    // CreateFolder is started from a separate task while the outer task waits on
                    // tcs.
                    Task.Factory.StartNew(() =>
                    {
                        IReportsHelper createBackupHelper = ReportsHelper.CreateInstance();
                        createBackupHelper.CreateFolderCompleted += (s1, e1) =>
                        {
                            ProgressWindow.Hide();            
                            if (e1.Error != null)
                            {
                                bContinue = false;
                                MessageWindow.ShowError(e1.Error, "Create Backup");
                            }
                            else
                            {
                                // The new folder is looked up again by name under My Reports; if
                                // it is still not found, backupItem stays null and the copy is
                                // skipped below.
                                backupItem = myReportsItem.FindChild(x => x.DisplayName.EqualsX("Backup"));
                            }
                            tcs.TrySetResult(null);
                        };
                        createBackupHelper.CreateFolder(myReportsItem, 0, "Backup", "", null);
                    });
                    // Blocks until CreateFolderCompleted has run, so bContinue and backupItem hold
                    // their final values before they are read.
                    tcs.Task.Wait();               
                    if (!bContinue)
                        return;
                }
                if (backupItem == null)
                    return;
                // A fresh helper is used for the copy. Its handler only hides the progress window
                // and reports errors, so a successful backup shows no message.
                IReportsHelper reportsHelper = ReportsHelper.CreateInstance();                         
                reportsHelper.CopyItemCompleted += (s1, e1) =>                 
                {                     
                    ProgressWindow.Hide();                     
                    if (e1.Error != null)                         
                    {
                        bContinue = false; 
                        MessageWindow.ShowError(e1.Error, "Create Backup");
                    }            
                };
                // The copy name is the display name, a space, and the current local time formatted
                // as year-month-day then hour-minute-second with dashes. hh is the 12-hour clock,
                // so a morning and an evening time look alike.
                reportsHelper.CopyItem(reportItem, backupItem, reportItem.DisplayName + " " + DateTime.Now.ToString("yyyy-MM-dd hh-mm-ss"), true, null);
            });
        }

        /// <summary>
        /// Opens the item in Report Builder by joining the endpoint path, the server's
        /// ReportBuilderLaunchURL system property and the item path. Reads the properties cached in
        /// ReportsHelper.SystemProperties under EndPointPath. Returns with no message when nothing
        /// is cached there, and warns when the launch URL property is blank.
        /// </summary>
        private void editInReportBuilder(ReportTreeItem reportItem)
        {
            var dctEndPoint = ReportsHelper.SystemProperties.GetValue(EndPointPath);
            if (dctEndPoint == null)
                return;
            string RBLaunchUrl = dctEndPoint.GetValue("ReportBuilderLaunchURL");
            if (RBLaunchUrl.IsNullOrWhiteSpace())
            {
                MessageWindow.ShowWarning("Could not find ReportBuilderLaunchURL property among the system properties.");
                return;
            }
            // Slashes are trimmed at each join so exactly one separates the parts. With
            // EndPointPath "E/", launch URL "/L" and item path "/F/R", the result is "E/L?E/F/R":
            // the item's full address is passed as the query.
            RBLaunchUrl = EndPointPath.TrimEnd('/') + "/" + RBLaunchUrl.TrimStart('/') + "?" + EndPointPath.TrimEnd('/') + "/" + reportItem.Path.TrimStart('/');
            // With UriKind.Absolute the constructor throws if the joined text is not an absolute
            // address.
            var uri = new Uri(RBLaunchUrl, UriKind.Absolute);
            // HtmlPage.Window is only usable inside the browser; out of browser the address is
            // opened through a NavigationButton instead.
            if (!Application.Current.IsRunningOutOfBrowser)
            {
                HtmlPage.Window.Navigate(uri);
            }
            else
            {
                var nb = new NavigationButton(RBLaunchUrl);
                nb.Navigate();
            }            
        }

        /// <summary>
        /// Fetches the item's stored definition and shows it as text in a dialog. When the item may
        /// be updated, OK saves the edited text back. An item with a blank path only gets an
        /// information message.
        /// </summary>
        private void editReportDefintion(ReportTreeItem reportItem)
        {
            if (reportItem == null)
            {
                return;
            }
            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                ProgressWindow.Show();
                IReportsHelper reportsHelperGetReport = ReportsHelper.CreateInstance();
                reportsHelperGetReport.GetReportDefinitionCompleted += delegate(object s1, CompletedEventArgs e1)
                {
                    try
                    {
                        ProgressWindow.Hide();
                        if(e1.Error != null)
                        {
                            MessageWindow.ShowError(e1.Error, "Item Retrieval");
                            return;
                        }
                        // The definition arrives as bytes and is decoded as UTF-8; the save below
                        // encodes the edited text back with UTF-8 as well.
                        string sReportDefinition = Encoding.UTF8.GetString((byte[]) e1.Result, 0, ((byte[]) e1.Result).Length);

                        // Read-only unless the item can be updated. The size limits keep a long
                        // definition scrolling inside the box instead of growing the dialog.
                        var tb = new TextBox()
                        {
                            MinWidth = 200, MaxWidth = 640, MinHeight = 100, MaxHeight = 480, 
                            Text = sReportDefinition, AcceptsReturn=true, IsReadOnly = !reportItem.CanUpdate,
                            TextWrapping = TextWrapping.NoWrap, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility=ScrollBarVisibility.Auto,
                            Margin = TalteVo.DefaultMargin
                        };
                        var dw = new DialogWindow();
                        // Without update rights the OK button is hidden, leaving the dialog as a
                        // viewer only.
                        if(! reportItem.CanUpdate)
                        {
                            dw.btOk.Visibility = Visibility.Collapsed;                            
                        }
                        dw.OkClick += delegate(object p, EventArgs m)
                        {
                            // Checked again here because the OkClick handler is attached whatever
                            // the item's rights are.
                            if (reportItem.CanUpdate)
                            {
                                ProgressWindow.Show();
                                // The save reuses the helper that fetched the definition,
                                // subscribing to its SaveReportCompleted event just before the
                                // call.
                                reportsHelperGetReport.SaveReportCompleted += (s2, e2) =>
                                    {
                                        ProgressWindow.Hide();
                                        if (e2.Error != null)
                                        {
                                            MessageWindow.ShowError(e2.Error);
                                            return;
                                        }
                                        MessageWindow.ShowInformation( String.Format( TalteVo.Translate("rsItemUpdated" , "The item:'{0}' has been updated."), reportItem.Path));                               
                                    };
                                // All metadata is passed back unchanged from reportItem; only the
                                // content bytes come from the edited text.
                                reportsHelperGetReport.SaveReport(
                                    reportItem,
                                    reportItem.Parent,
                                    reportItem.ConfigurationID,
                                    reportItem.DisplayName,
                                    reportItem.Description,                                   
                                    Encoding.UTF8.GetBytes(tb.Text),
                                    reportItem.Type,
                                    reportItem.IsHidden, reportItem.IsDefault, reportItem.IsCompressed,                                    
                                    reportItem.Extension, null);
                            }
                        };
                        // The caption depends on the type: a report gets the RDL caption, any
                        // other item the generic content caption, followed by its display name.
                        dw.Show(((reportItem.Type == ReportTreeItemType.Report) ? TalteVo.Translate("rsReportRDLFor", "Report RDL For") : TalteVo.Translate("rsContentFor", "Content For")) +" " +  reportItem.DisplayName, tb);
                       
                        
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }  
                };
                reportsHelperGetReport.GetReportDefinition(reportItem);

            }
            else
            {
                MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."));
                
            }
        }       

        /// <summary>
        /// Loads all server system properties into a SystemSettings editor. Users with
        /// CanUpdateSystemProperties get a Save button that writes the edited values back. Uses the
        /// SSRS helper directly, not ReportsHelper.CreateInstance.
        /// </summary>
        private void showSystemSettings(ReportTreeItem serverItem)
        {
            if (serverItem == null)
                return;
            if (!string.IsNullOrWhiteSpace(serverItem.Path))
            {
                ProgressWindow.Show();
                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.GetSystemPropertiesCompleted += delegate(object s1, CompletedEventArgs<Property[]> e1)
                {
                   
                    try
                    {
                        ProgressWindow.Hide();
                        if (e1.Error != null)
                        {
                            MessageWindow.ShowError(e1.Error, "Read System Settings");
                            return;
                        }
                        bool bCanUpdate = serverItem.CanUpdateSystemProperties;
                        SystemSettings se = new SystemSettings();
                        // The third argument is the server's major version: the first two
                        // characters of the version string stored for the SSRS endpoint, parsed as
                        // a number, so "10.50" gives 10. A version string shorter than two
                        // characters makes Substring throw, and the surrounding catch reports it.
                        se.LoadItems(bCanUpdate, e1.Result , ReportsHelper.ServerVersions.GetValue(App.TheApp.SSRSEndpoint.TrimEndTo("/")).Substring(0,2).ToInt32(9));
                        DialogWindow dw = new DialogWindow();
                        if (!bCanUpdate)
                            dw.btOk.Visibility = Visibility.Collapsed;
                        else
                        {
                            // Renamed to Save and handled through the button's own Click event,
                            // not the dialog's OkClick used by the other commands.
                            dw.btOk.Content = TalteVo.Translate("rsSave", "Save");
                            dw.btOk.Click += delegate(object s2, RoutedEventArgs e2)
                            {
                                ProgressWindow.Show();                                
                                reportsHelper.SetSystemPropertiesCompleted += delegate(object s3, CompletedEventArgs e3)
                                {
                                    try
                                    {
                                        ProgressWindow.Hide();
                                        if (e3.Error != null)
                                        {
                                            MessageWindow.ShowError(e3.Error, "System Settings Saving");
                                        }
                                        else
                                        {
                                            MessageWindow.ShowInformation(TalteVo.Translate("rsSystemSettingsUpdated", "The System Settings have been updated."));
                                        }
                                    }
                                    catch (Exception exSys)
                                    {
                                        MessageWindow.ShowError(exSys);
                                    }  
                                };
                                // SaveItems builds the property list from the editor's current
                                // values; the outcome is reported by the
                                // SetSystemPropertiesCompleted handler above.
                                reportsHelper.SetSystemProperties(se.SaveItems());
                            };
                        }
                        dw.Show(TalteVo.Translate("rsSystemSettings", "System Settings"),  se);
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }
                };
                reportsHelper.GetSystemProperties();
            }
            else
            {
                MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."));                
            }
        }

        /// <summary>
        /// Prompts for a name, a link and a description, then stores the link as a Resource item in
        /// folderItem. The link box starts with the clipboard text.
        /// </summary>
        private void addWebLink(ReportTreeItem folderItem)
        {
            if (folderItem == null)
                return;
            if (!string.IsNullOrWhiteSpace(folderItem.Path))
            {
                 DialogWindow dw = new DialogWindow();                                
                // Two columns: labels sized to their content, and inputs taking the rest of the
                // 420-pixel width. Three auto-height rows hold name, link and description.
                Grid grd = new Grid()
                {
                     Width = 420                   
            
                };
                grd.ColumnDefinitions.Add(
                    new ColumnDefinition() { Width = GridLength.Auto });

                grd.ColumnDefinitions.Add(
                    new ColumnDefinition() { Width =  new GridLength(1, GridUnitType.Star) });
                
                
                grd.RowDefinitions.Add(
                     new RowDefinition() { Height = GridLength.Auto }
    
                );


                grd.RowDefinitions.Add(
                    new RowDefinition() { Height = GridLength.Auto }

                );


                grd.RowDefinitions.Add(
                     new RowDefinition() { Height = GridLength.Auto }

                );

                TextBlock txt = new TextBlock()
                {                   
                    Text = TalteVo.Translate("rsName", "Name:"), Margin = TalteVo.DefaultMargin                   
                };
                grd.Children.Add(txt);
                Grid.SetRow(txt, 0);
                Grid.SetColumn(txt, 0);

                // The txt variable is reused for each label; each TextBlock is a separate child
                // already added to the grid.
                txt = new TextBlock()
                {
                    
                    Text = TalteVo.Translate("rsLink", "Link:"), Margin = TalteVo.DefaultMargin                    
                };
                grd.Children.Add(txt);
                Grid.SetRow(txt, 1);
                Grid.SetColumn(txt, 0);

                txt = new TextBlock()
                {

                    Text = TalteVo.Translate("rsDescription2", "Description:"), Margin = TalteVo.DefaultMargin
                };
                grd.Children.Add(txt);
                Grid.SetRow(txt, 2);
                Grid.SetColumn(txt, 0);

             

                TextBox tbxName = new TextBox()
                {
                    Text = "", Margin = TalteVo.DefaultMargin
                };
                grd.Children.Add(tbxName);
                Grid.SetRow(tbxName, 0);
                Grid.SetColumn(tbxName, 1);

                TextBox tbxURL = new TextBox()
                {
                    Text = readClipboardText(),
                    Margin = TalteVo.DefaultMargin
                };
                grd.Children.Add(tbxURL);
                Grid.SetRow(tbxURL, 1);
                Grid.SetColumn(tbxURL, 1);

                TextBox tbxDesc = new TextBox()
                {
                    Margin = TalteVo.DefaultMargin
                };
                grd.Children.Add(tbxDesc);
                Grid.SetRow(tbxDesc, 2);
                Grid.SetColumn(tbxDesc, 1);
                
                
                // Keeps the dialog open while OK is pressed with a blank name or link; any other
                // close is allowed. The description may stay empty because OkClick falls back to
                // the link.
                dw.ValidateClose += delegate(object s3, ClosingEventArgs e3)
                {
                    // Closing is refused by default and only allowed once one of the branches
                    // below approves it.
                    e3.AllowClose = false;
                    if (e3.IsOkPressed)
                    {
                        var sName = tbxName.Text.Trim();
                        var sURL = tbxURL.Text;

                        if (string.IsNullOrWhiteSpace(sName) || string.IsNullOrWhiteSpace(sURL))
                        {
                            MessageWindow.ShowInformation(TalteVo.Translate("rsAllInputsNeeded", "Please, provide values for both all inputs."));
                            return;
                        }
                        e3.AllowClose = true;
                    }
                    else
                    {
                        e3.AllowClose = true;
                    }

                };
                dw.OkClick += delegate(object p, EventArgs m)
                {
                    string sURL = tbxURL.Text.Trim();
                    string sDescription = tbxDesc.Text.Trim();
                    // An empty description is replaced by the link itself, so the stored item
                    // always has a non-empty description.
                    if(string.IsNullOrWhiteSpace(sDescription))
                    {
                        sDescription = sURL;
                    }
                    ProgressWindow.Show();
                    IReportsHelper helper = ReportsHelper.CreateInstance();
                    helper.CreateItemCompleted += delegate(object s1, CompletedEventArgs<ReportTreeItem> e1)
                    {
                        try
                        {
                            ProgressWindow.Hide();
                            if (e1.Error != null)
                            {
                                MessageWindow.ShowError(e1.Error, "Create Resource");
                            }
                            else
                            {
                                MessageWindow.ShowCompletion(TalteVo.Translate("rsItemSaved", "The Item has been saved."),null,1500);                           
                            }
                        }
                        catch (Exception e2)
                        {
                            MessageWindow.ShowError(e2);
                        } 
                    };
                    // The stored content is the trimmed link as UTF-8 bytes, with extension "web".
                    // The name goes through Extensions.CheckName and then loses trailing dots.
                    // Compression follows the application's CompressReportBeforeSaving setting.
                    helper.CreateItem(folderItem, folderItem.ConfigurationID, Extensions.CheckName(tbxName.Text.Trim()).TrimEnd('.'), sDescription, Encoding.UTF8.GetBytes(sURL), ReportTreeItemType.Resource, false, false, App.TheApp.CompressReportBeforeSaving, "web", true);
                };
                dw.Show(TalteVo.Translate("rsAddWebLink", "Add Web Link"),  grd);               
            }
            else
            {
                MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."));
            }
        }

        /// <summary>
        /// Silverlight raises SecurityException when clipboard access is refused. That case returns
        /// an empty string, so the web link dialog still opens with an empty link box.
        /// </summary>
        private static string readClipboardText()
        {
            try
            {
                return Clipboard.GetText();
            }
            catch (System.Security.SecurityException)
            {
                return "";
            }
        }

        /// <summary>
        /// Asks the server to enable the data source at the item's path and reports the outcome in
        /// a message. A blank path only gets an information message.
        /// </summary>
        private void enableDatasource(ReportTreeItem dataSourceItem)
        {
            if (dataSourceItem == null)
                return;
            if (!string.IsNullOrWhiteSpace(dataSourceItem.Path))
            {
                ProgressWindow.Show();                
                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.EnableDataSourceCompleted += delegate(object s1, CompletedEventArgs e1)
                {

                    try
                    {
                        ProgressWindow.Hide();
                        if (e1.Error != null)
                        {
                            MessageWindow.ShowError(e1.Error, "Datasource Enabling");
                        }
                        else
                        {
                            MessageWindow.ShowInformation(TalteVo.Translate("rsDataSourceEnabled", "The Data Source has been enabled."));
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }
                };
                reportsHelper.EnableDataSource(dataSourceItem.Path);
            }
            else
            {
                MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."));
            }
        }

        /// <summary>
        /// Mirrors enableDatasource, calling DisableDataSource instead and reporting with its own
        /// messages.
        /// </summary>
        private void disableDatasource(ReportTreeItem dataSourceItem)
        {
            if (dataSourceItem == null)
                return;
            if (!string.IsNullOrWhiteSpace(dataSourceItem.Path))
            {
                ProgressWindow.Show();
                
                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.DisableDataSourceCompleted += delegate(object s1, CompletedEventArgs e1)
                {

                    try
                    {
                        ProgressWindow.Hide();
                        if (e1.Error != null)
                        {
                            MessageWindow.ShowError(e1.Error, "Datasource Disabling");
                        }
                        else
                        {
                            MessageWindow.ShowInformation(TalteVo.Translate("rsDataSourceDisabled", "The Data Source has been disabled."));
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }
                };
                reportsHelper.DisableDataSource(dataSourceItem.Path);

            }
            else
            {
                MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."));
            }
        }

        /// <summary>
        /// Opens the data source editor for a new data source in folderItem. It first reads the
        /// EnableIntegratedSecurity system property. For server major versions above 9 it then
        /// fetches the list of data extensions, and passes whatever it obtained to ShowDataSource.
        /// Returns silently for a null item or one that is not a folder.
        /// </summary>
        private void newDatasource(ReportTreeItem folderItem)
        {
            if (folderItem == null || !folderItem.IsFolder)
                return;

            if (!string.IsNullOrWhiteSpace(folderItem.Path))
            {
                ProgressWindow.Show();
                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.GetSystemPropertiesCompleted += delegate(object s2, CompletedEventArgs<Property[]> e2)
                {
                    try
                    {
                        ProgressWindow.Hide();
                        // Stays false, keeping Windows integrated security on offer, when the
                        // property read fails or returns nothing.
                        bool bHideWindowsIntegrated = false;

                        if (e2.Error == null && e2.Result.Length > 0)
                        {
                            // Only the single requested property is expected, so the first result
                            // is read. Its value is lowered before comparing, so "False" and
                            // "false" both hide the option.
                            bHideWindowsIntegrated = e2.Result[0].Value.ToLower() == "false";
                        }
                        

                        // The major version is taken as in showSystemSettings. "10.50" gives 10
                        // and leads to the extension request, while older servers skip that call
                        // and the editor gets no extension list.
                        if (ReportsHelper.ServerVersions.GetValue(App.TheApp.SSRSEndpoint.TrimEndTo("/")).Substring(0,2).ToInt32(9) > 9)
                        {
                            // The progress window, hidden above, is shown again for the second
                            // request.
                            ProgressWindow.Show();
                            reportsHelper.ListExtensionsCompleted += delegate(object s3, CompletedEventArgs<Extension[]> e3)
                            {
                                try
                                {
                                    ProgressWindow.Hide();
                                    if (e3.Error != null)
                                    {
                                        // A failed extension request is not reported; the editor
                                        // still opens, just without an extension list.
                                        ShowDataSource(null, folderItem, null, null, bHideWindowsIntegrated);
                                    }
                                    else
                                    {
                                        ShowDataSource(null, folderItem, null, e3.Result, bHideWindowsIntegrated);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MessageWindow.ShowError(ex);
                                }
                            };
                            reportsHelper.ListExtensions(ExtensionTypeEnum.Data);
                        }
                        else
                        {
                            ShowDataSource(null, folderItem, null, null, bHideWindowsIntegrated);
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }

                };
                // Only EnableIntegratedSecurity is requested, which is why the handler reads
                // Result[0].
                reportsHelper.GetSystemProperties(
                    new Property[]{
                        new Property() { 
                            Name = "EnableIntegratedSecurity" 
                        } 
                    }
                );             
            }
            else
            {
                MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."));
            }
        }

        /// <summary>
        /// Opens the data source editor on an existing data source. Three requests run in a chain
        /// on one helper, each started from the previous handler: the definition, the
        /// EnableIntegratedSecurity property, and, for major versions above 9, the data extensions.
        /// Unlike newDatasource, it passes the item and its definition to ShowDataSource and no
        /// folder.
        /// </summary>
        private void editDataSource(ReportTreeItem dataSourceItem)
        {
            if (dataSourceItem == null)
                return;
            if (!string.IsNullOrWhiteSpace(dataSourceItem.Path))
            {
                ProgressWindow.Show();
                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.GetDataSourceContentsCompleted += delegate(object s1, CompletedEventArgs<DataSourceDefinition> e1)
                {

                    try
                    {
                        ProgressWindow.Hide();
                        if (e1.Error != null)
                        {
                            // A failed definition fetch ends the chain with an error message; no
                            // editor is shown.
                            MessageWindow.ShowError(e1.Error, "Datasource Retrieval");
                        }
                        else
                        {
                            // Captured by the nested handlers so the definition reaches
                            // ShowDataSource after the later requests finish.
                            DataSourceDefinition ds = e1.Result;
                                                                                            
                            ProgressWindow.Show();
                            reportsHelper.GetSystemPropertiesCompleted += delegate(object s2, CompletedEventArgs<Property[]> e2)
                            {
                                try
                                {
                                    ProgressWindow.Hide();
                                    bool bHideWindowsIntegrated = false;

                                    // Same rule as in newDatasource: the integrated option is
                                    // hidden only when the read succeeds and the value is "false".
                                    if (e2.Error == null && e2.Result.Length > 0)
                                    {
                                        bHideWindowsIntegrated = e2.Result[0].Value.ToLower() == "false";
                                    }

                                    if (ReportsHelper.ServerVersions.GetValue(App.TheApp.SSRSEndpoint.TrimEndTo("/")).Substring(0, 2).ToInt32(9) > 9)
                                    {
                                        ProgressWindow.Show();
                                        reportsHelper.ListExtensionsCompleted += delegate(object s3, CompletedEventArgs<Extension[]> e3)
                                        {
                                            try
                                            {
                                                ProgressWindow.Hide();
                                                if (e3.Error != null)
                                                {
                                                    // As for a new data source, an extension request
                                                    // error still opens the editor, with no extension
                                                    // list.
                                                    ShowDataSource(dataSourceItem, null, ds, null, bHideWindowsIntegrated);
                                                }
                                                else
                                                {
                                                    ShowDataSource(dataSourceItem, null, ds, e3.Result, bHideWindowsIntegrated);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                MessageWindow.ShowError(ex);
                                            }
                                        };
                                        reportsHelper.ListExtensions(ExtensionTypeEnum.Data);
                                    }
                                    else
                                    {
                                        ShowDataSource(dataSourceItem, null, ds, null, bHideWindowsIntegrated);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    MessageWindow.ShowError(ex);
                                }
                            };
                            reportsHelper.GetSystemProperties(
                                new Property[]{
                                    new Property() { 
                                        Name = "EnableIntegratedSecurity" 
                                    } 
                                }
                            ); 


                            
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }
                };
                // Starts the chain; every later step happens in the handlers above.
                reportsHelper.GetDataSourceContents(dataSourceItem.Path);

            }
            else
            {
                MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."));
            }
        }

    }
}
