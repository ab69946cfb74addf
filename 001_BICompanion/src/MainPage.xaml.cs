/*
 * Hosts a BI control, exposes itself to page script as "BIC", and at load time sets the control's
 * connection options from the downloaded app config and the query string. It then does one of
 * three things: it downloads a report from a query-string URL, reopens the report saved in
 * isolated storage, or connects to the default perspective. Loading is started either by the
 * control's Loaded event or by the app's OptionsLoaded event, and both end in BIControl_Loaded.
 * The save and open events write and read a single isolated-storage file, but only when
 * bUseIsolatedStorage is set. After loading, the page script function onBICLoad is called when
 * running in the browser.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Browser;
using SilverlightOlap;

namespace BICompanion
{
    [ScriptableType]
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Isolated-storage file name for the saved report; its part before the first '.' ("Test")
        /// is passed as the report name when it is reopened.
        /// </summary>
        private string reportName = "Test.xml";
        /// <summary>
        /// Kept only so the download error message can show which URL failed.
        /// </summary>
        private string lastDownloadUrl = "";
        /// <summary>
        /// Becomes false only after a report is read back from isolated storage; while true,
        /// loading falls through to a default connection.
        /// </summary>
        internal bool bReportNotLoaded = true;
        /// <summary>
        /// Set in the finally block of BIControl_Loaded, so the "create and save" prompt in
        /// BIControl_ReportOpened appears only for opens after loading has finished.
        /// </summary>
        private bool IsLoaded = false;
        /// <summary>
        /// Defaults to false and stays false unless the UseFileStorage config entry parses as
        /// false.
        /// </summary>
        private bool bUseIsolatedStorage;

        public MainPage()
        {
            InitializeComponent();
            // Registering under "BIC" lets page JavaScript call the [ScriptableMember] methods,
            // such as ChangeDataSource.
            HtmlPage.RegisterScriptableObject("BIC", this);

            this.BIControl.OnOpenReport += new EventHandler(BIControl_ReportOpened);
            this.BIControl.OnSaveReport += new EventHandler(BIControl_ReportSaved);
            this.BIControl.Loaded += new RoutedEventHandler(BIControl_Loaded);

            // OptionsLoaded can arrive before or after the control's Loaded event; either route
            // runs BIControl_Loaded.
            App.TheApp.OptionsLoaded += new EventHandler<EventArgs>(TheApp_OptionsLoaded);
        }

        /// <summary>
        /// Removing the handler is harmless if it is already detached, since delegates with the
        /// same target and method compare equal. The null event args flow on into
        /// BIControl_ReportOpened, which ignores them.
        /// </summary>
        void TheApp_OptionsLoaded(object sender, EventArgs e)
        {
            //unassign the event
            this.BIControl.Loaded -= new RoutedEventHandler(BIControl_Loaded);

            //load the main control
            BIControl_Loaded(this, null);
        }

        private void BIControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Because the Loaded path can run first without options and OptionsLoaded can run it
            // again afterwards, this method may execute twice, and the second run sees the
            // downloaded options.
            try
            {
                //makes sure we only call this again later
                this.BIControl.Loaded -= new RoutedEventHandler(BIControl_Loaded);

                // With downloaded options, query-string values first override entries in
                // AppConfig, and only then are non-empty AppConfig entries copied into AppOptions.
                if (App.OptionsDownloaded && this.BIControl != null)
                {
                    //transfer app config parameters
                    this.BIControl.AppConfig = App.TheApp.AppConfig;

                    #region Set query params to BIControl

                    //Set the query params to the BIControl
                    foreach (string prmName in App.QueryStringParameters.Keys)
                    {
                        // Keys are matched case-insensitively and unknown keys are ignored. The
                        // continue skips a blank value, so the config entry keeps its value; for
                        // example "?cube=Sales&database=" sets only Cube.
                        switch (prmName.ToLower())
                        {
                            case "xmlaserver":
                                if (string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                                    continue;
                                this.BIControl.AppConfig["XmlaServer"] = App.QueryStringParameters[prmName];
                                break;
                            case "datasource":
                                if (string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                                    continue;
                                this.BIControl.AppConfig["Datasource"] = App.QueryStringParameters[prmName];
                                break;
                            case "database":
                                if (string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                                    continue;
                                this.BIControl.AppConfig["Database"] = App.QueryStringParameters[prmName];
                                break;
                            case "cube":
                                if (string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                                    continue;
                                this.BIControl.AppConfig["Cube"] = App.QueryStringParameters[prmName];
                                break;
                            case "perspective":
                                if (string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                                    continue;
                                this.BIControl.AppConfig["Perspective"] = App.QueryStringParameters[prmName];
                                break;
                            case "measuregroup":
                                if (string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                                    continue;
                                this.BIControl.AppConfig["MeasureGroup"] = App.QueryStringParameters[prmName];
                                break;
                        }
                    }

                    // A missing or empty entry leaves the matching AppOptions property as it was.
                    if (this.BIControl.AppConfig.ContainsKey("XmlaServer") && this.BIControl.AppConfig["XmlaServer"] != "")
                        this.BIControl.AppOptions.XmlaServer = this.BIControl.AppConfig["XmlaServer"].ToString();
                    if (this.BIControl.AppConfig.ContainsKey("Datasource") && this.BIControl.AppConfig["Datasource"] != "")
                        this.BIControl.AppOptions.DataSource = this.BIControl.AppConfig["Datasource"].ToString();
                    if (this.BIControl.AppConfig.ContainsKey("Database") && this.BIControl.AppConfig["Database"] != "")
                        this.BIControl.AppOptions.Database = this.BIControl.AppConfig["Database"].ToString();
                    // Only in this branch does Cube also set BaseCube.
                    if (this.BIControl.AppConfig.ContainsKey("Cube") && this.BIControl.AppConfig["Cube"] != "")
                        this.BIControl.AppOptions.BaseCube = this.BIControl.AppOptions.Cube = this.BIControl.AppConfig["Cube"].ToString();
                    if (this.BIControl.AppConfig.ContainsKey("Perspective") && this.BIControl.AppConfig["Perspective"] != "")
                        this.BIControl.AppOptions.Perspective = this.BIControl.AppConfig["Perspective"].ToString();
                    if (this.BIControl.AppConfig.ContainsKey("MeasureGroup") && this.BIControl.AppConfig["MeasureGroup"] != "")
                        this.BIControl.AppOptions.MeasureGroup = this.BIControl.AppConfig["MeasureGroup"].ToString();

                    #endregion

                    //Use file storage
                    bool bUseFileStorage;
                    // The flag is inverted: "False" turns isolated storage on and "True" turns it
                    // off. A missing or unparsable entry keeps the current value.
                    if (App.TheApp.AppConfig.ContainsKey("UseFileStorage") && bool.TryParse(App.TheApp.AppConfig["UseFileStorage"], out bUseFileStorage))
                        this.bUseIsolatedStorage = !bUseFileStorage;
                }
                else
                {
                    //if we cant' load downloaded options, assume we're running this locally using the query strings

                    #region Set query params to BIControl

                    foreach (string prmName in App.QueryStringParameters.Keys)
                    {
                        // Without downloaded options, query values go straight to AppOptions.
                        // BaseCube and bUseIsolatedStorage are left untouched here, so isolated
                        // storage stays off in this branch.
                        switch (prmName.ToLower())
                        {
                            case "xmlaserver":
                                if (string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                                    continue;
                                this.BIControl.AppOptions.XmlaServer = App.QueryStringParameters[prmName];
                                break;
                            case "datasource":
                                if (string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                                    continue;
                                this.BIControl.AppOptions.DataSource = App.QueryStringParameters[prmName];
                                break;
                            case "database":
                                if (string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                                    continue;
                                this.BIControl.AppOptions.Database = App.QueryStringParameters[prmName];
                                break;
                            case "cube":
                                if (string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                                    continue;
                                this.BIControl.AppOptions.Cube = App.QueryStringParameters[prmName];
                                break;
                            case "perspective":
                                if (string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                                    continue;
                                this.BIControl.AppOptions.Perspective = App.QueryStringParameters[prmName];
                                break;
                            case "measuregroup":
                                if (string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                                    continue;
                                this.BIControl.AppOptions.MeasureGroup = App.QueryStringParameters[prmName];
                                break;
                        }
                    }
                    #endregion
                }

                // Clears results before any report download or connection starts.
                this.BIControl.ClearResults();

                #region Download a Report
                // The first non-blank loadreporturl starts an asynchronous download and returns,
                // skipping the default connection. The finally block still runs, so onBICLoad
                // fires before the report arrives.
                foreach (string prmName in App.QueryStringParameters.Keys)
                {
                    if (prmName.ToLower() == "loadreporturl" &&
                        !string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                    {
                        WebClient client = new WebClient();
                        client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
                        // RelativeOrAbsolute allows the URL to be relative to the application's
                        // location.
                        client.DownloadStringAsync(new Uri(App.QueryStringParameters[prmName], UriKind.RelativeOrAbsolute));
                        lastDownloadUrl = App.QueryStringParameters[prmName];
                        return;
                    }
                }
                #endregion

                // True unless a report was already opened from isolated storage, for example on a
                // second run of this method.
                if (this.bReportNotLoaded)
                {
                    if (!this.bUseIsolatedStorage)
                        this.BIControl.ConnectToDefaultPerspective();
                    else
                    {
                        //Reconnect 
                        IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
                        if (isoStore.FileExists(this.reportName))
                        {
                            // Called only when the file exists, so the "First create and save"
                            // prompt in that method is not reached from here.
                            this.BIControl_ReportOpened(sender, e);
                        }
                        else
                            this.BIControl.ConnectToDefaultPerspective();
                    }
                }
            }
            catch (Exception exLoaded)
            {
                // Any load failure is reported to the user, and the finally block still marks the
                // page loaded.
                MessageBox.Show(exLoaded.Message);
            }
            finally
            {
                this.IsLoaded = true;
                try
                {
                    // The call is made only in the browser with the HTML bridge enabled; any
                    // failure of the script call is swallowed.
                    if (!System.Windows.Application.Current.IsRunningOutOfBrowser && HtmlPage.IsEnabled)
                        HtmlPage.Window.Invoke("onBICLoad", new object[] { this, HtmlPage.Plugin.Id });
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs when the download started in BIControl_Loaded finishes. It reads the optional
        /// filter query parameters and loads the downloaded text as a report.
        /// </summary>
        void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // e.Result is read only when there is no error.
            if (e.Error == null)
            {
                try
                {
                    string reportXml = e.Result;
                    if (string.IsNullOrWhiteSpace(reportXml))
                        MessageBox.Show("The report is empty");
                    else
                    {
                        #region Get Filter param from QueryString
                        string filter = null;
                        foreach (string prmName in App.QueryStringParameters.Keys)
                        {
                            // Only the first non-blank filter key is used; a null filter is passed
                            // on when none is given.
                            if (prmName.ToLower() == "filter" && !string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                            {
                                filter = App.QueryStringParameters[prmName];
                                break;
                            }
                        }
                        bool filterIsInverse = false;
                        foreach (string prmName in App.QueryStringParameters.Keys)
                        {
                            if (prmName.ToLower() == "filterisinverseselection" && !string.IsNullOrWhiteSpace(App.QueryStringParameters[prmName]))
                            {
                                // bool.TryParse ignores case, so "TRUE" gives true; unparsable
                                // text leaves the flag false.
                                bool.TryParse(App.QueryStringParameters[prmName], out filterIsInverse);
                                break;
                            }
                        }
                        #endregion

                        // The report text is encoded as UTF-8 bytes because the control loads
                        // reports from bytes.
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reportXml);
                        this.BIControl.LoadReportFromBytes(bytes, false, "", "", filter, filterIsInverse);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Report Downlaoding Error: " + ex.Message);
                }
            }
            else
                MessageBox.Show("Download Error: " + e.Error.Message + (string.IsNullOrEmpty(lastDownloadUrl) ? "" : "\n\nUrl: " + lastDownloadUrl));
        }

        /// <summary>
        /// Saves only in isolated-storage mode; otherwise it returns without writing or showing
        /// anything.
        /// </summary>
        private void BIControl_ReportSaved(object sender, EventArgs e)
        {
            if (!this.bUseIsolatedStorage) return;

            try
            {
                IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
                // Always writes to the single file named by reportName, so each save targets the
                // same report.
                FileStream write = isoStore.CreateFile(this.reportName);
                byte[] bytes = this.BIControl.SaveReportToBytes(false);
                if (bytes != null)
                {
                    write.Write(bytes, 0, bytes.Length);
                    write.Close();
                }
                // The confirmation appears after the write; any exception from storage or
                // serialization is shown instead.
                MessageBox.Show("Report Saved");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Loads the saved report when isolated storage is in use. Every exception is swallowed by
        /// the empty catch, so a failed read shows nothing.
        /// </summary>
        private void BIControl_ReportOpened(object sender, EventArgs e)
        {
            try
            {
                if (!this.bUseIsolatedStorage) return;
                // Storage can be disabled by the user, in which case the report cannot be read and
                // the method stops after telling them.
                if (!IsolatedStorageFile.IsEnabled)
                {
                    MessageBox.Show("IsolatedStorage is not enabled. Report cannot be retrieved.");
                    return;
                }
                IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
                if (isoStore.FileExists(this.reportName))
                {
                    FileStream reader = isoStore.OpenFile(this.reportName, FileMode.Open);
                    byte[] bytes = new byte[reader.Length];
                    // The whole file is read in a single Read call into a buffer sized to the
                    // stream length.
                    reader.Read(bytes, 0, bytes.Length);
                    reader.Close();

                    // Split('.')[0] turns "Test.xml" into the report name "Test".
                    this.BIControl.LoadReportFromBytes(bytes, false, reportName.Split('.')[0], "");
                    bReportNotLoaded = false;
                }
                else if (IsLoaded)
                {
                    // Shown only after loading has finished, so a user-triggered open with no
                    // saved file gets the prompt.
                    MessageBox.Show("First create and save the Test report.");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expose a method to the JavaScript
        /// </summary>
        [ScriptableMember]
        public void ChangeDataSource(string xmlaServer, string datasource, string database, string cube, string perspective, string measureGroup, string perspectiveDescriptions)
        {
            // Results are cleared before switching connection. All seven arguments from script are
            // passed through unchanged.
            this.BIControl.ClearResults();
            this.BIControl.ConnectToPerspective(xmlaServer, datasource, database, cube, perspective, measureGroup, perspectiveDescriptions);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Passes null for the first five connection arguments and fixed text for the last two;
            // how nulls are handled is up to ConnectToPerspective.
            this.BIControl.ConnectToPerspective(null, null, null, null, null, "Adventure Works", "This is the main cube with all dimensions");
        }
    }
}
