/*
 * Fills the analysis control's connection options from the downloaded configuration and the page's
 * query string, then clears its results and, unless a report was loaded, connects it. The setup
 * runs from the control's Loaded event, from the application's OptionsLoaded event, or from both,
 * in which case it runs a second time once the options have arrived.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SysaBexCompanion
{
    /// <summary>
    /// The companion's page: the analysis view, connected once it has loaded and the options are in,
    /// with the configuration's server, data source, database, cube, perspective and measure group,
    /// which the page's query string overrides.
    /// </summary>
    public partial class MainPage : UserControl
    {
        internal bool bReportNotLoaded = true;

        public MainPage()
        {
            InitializeComponent();
            BIControl.Loaded += BIControl_Loaded;
            // When the options arrive, the setup runs with them. The Loaded handler is removed
            // first so that a later Loaded event does not repeat the setup.
            App.TheApp.OptionsLoaded += (s, e) =>
            {
                BIControl.Loaded -= BIControl_Loaded;
                BIControl_Loaded(this, null);
            };
        }

        private void BIControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler here means Loaded triggers the setup at most once, even if the
            // control is loaded again.
            BIControl.Loaded -= BIControl_Loaded;
            // Keys match case-insensitively, so a query parameter "cube" replaces the
            // configuration's "Cube".
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (App.OptionsDownloaded)
            {
                BIControl.AppConfig = App.TheApp.AppConfig;
                foreach (var setting in App.TheApp.AppConfig) settings[setting.Key] = setting.Value;
            }
            // Query-string values go in after the configuration, so they win. Blank ones are
            // skipped and leave the configured value.
            foreach (var parameter in App.QueryStringParameters)
                if (!string.IsNullOrWhiteSpace(parameter.Value)) settings[parameter.Key] = parameter.Value;
            string value;
            // An empty value from either source leaves the option as it is.
            if (settings.TryGetValue("XmlaServer", out value) && value != "") BIControl.AppOptions.XmlaServer = value;
            if (settings.TryGetValue("Datasource", out value) && value != "") BIControl.AppOptions.DataSource = value;
            if (settings.TryGetValue("Database", out value) && value != "") BIControl.AppOptions.Database = value;
            if (settings.TryGetValue("Cube", out value) && value != "") BIControl.AppOptions.BaseCube = BIControl.AppOptions.Cube = value;
            if (settings.TryGetValue("Perspective", out value) && value != "") BIControl.AppOptions.Perspective = value;
            if (settings.TryGetValue("MeasureGroup", out value) && value != "") BIControl.AppOptions.MeasureGroup = value;
            BIControl.ClearResults();
            // Results are cleared either way; only the connection depends on bReportNotLoaded.
            if (bReportNotLoaded)
                BIControl.ConnectToDefaultPerspective();
        }
    }
}
