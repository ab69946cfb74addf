/*
 * Builds the application's single map view, connects it to a GIS web service and opens it on a
 * fixed starting key. When the user drills on a map area, the click position and arguments are
 * stored on a shared context menu, and the service is asked for the maps that match that point.
 * The asynchronous result comes back to ProcessGisMapListResults, which shows a notice for an
 * error or an empty list, or fills the menu with one item per map. Picking an item loads that map.
 * Unhandled exceptions are passed to the hosting page as a JavaScript error.
 */
using Microsoft.Maps.MapControl;
using Microsoft.Maps.MapControl.Core;
using SilverlightBI.Library;
using SilverlightMaps.GISMapService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace SilverlightMaps
{
    public partial class App : Application
    {
        /// <summary>
        /// Created once in Application_Startup and then used as the root visual, the host for the
        /// context menu and the target of every GIS call.
        /// </summary>
        private Map     mapFull;
        private string  GISEndpoint = @"http://localhost:55583/Services/GISMapService.asmx";
        private string  MapName = "";
        /// <summary>
        /// The library's menu, not the ContextMenu class in this namespace. It is shared by every
        /// drill, so each drill clears its items first.
        /// </summary>
        private SilverlightBI.Library.ContextMenu contextMenu;

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            mapFull = new Map();
            contextMenu = new SilverlightBI.Library.ContextMenu(mapFull.MainCanvas);
            mapFull.Drill += new Map.PathClickDelegate(mapFull_Drill);

            // Configuration is set before SetGisDataByKey so the first load already uses the GIS
            // endpoint and caching.
            mapFull.Configuration.UseGIS = true;
            mapFull.Configuration.GISMapServiceEndpoint = GISEndpoint;
            mapFull.Configuration.IsCachingEnabled = true;

            mapFull.SetGisDataByKey("24,189","");

            
            RootVisual = mapFull;
            // Scriptable objects can only be registered when a host HTML page exists, so this step
            // is skipped out of browser.
            if (!Application.Current.IsRunningOutOfBrowser)
            {
                HtmlPage.RegisterScriptableObject("Map", RootVisual);
            }
        }

        /// <summary>
        /// Handles the Drill event clicked on a map
        /// </summary>
        /// <param name="args"></param>
        void mapFull_Drill(PathClickArgs args)
        {
            // The menu is rebuilt and placed at the click point before the asynchronous request
            // starts. The callback then only adds items and shows the menu.
            contextMenu.Items.Clear();
            contextMenu.Position = args.MouseArgs.GetPosition(mapFull);
            contextMenu.Tag = args;
            mapFull.GetGisMapList(args.Longitude, args.Latitude, args.Data, ProcessGisMapListResults);
        }
        /// <summary>
        /// Callback for GetGisMapList. A null state does nothing, an Exception is shown as a
        /// notice, and a list of GISMap becomes menu items.
        /// </summary>
        private void ProcessGisMapListResults(object state)
        {
            if (state == null) return;
            if (state is Exception)
                TalteVo.NotifyBox(TalteVo.ToFormattedString((Exception)state));
            else if (state is List<GISMapService.GISMap>)
            {
                var List = (List<GISMapService.GISMap>)state;
                // A first entry with ID 0 and Level 0 is treated as an error record, and its Type
                // text is shown as the message.
                if (List.Count > 0 && List[0].ID == 0 && List[0].Level == 0)
                {
                    var d = new DialogWindow();
                    d.btCancel.Visibility = Visibility.Collapsed;
                    d.Show("GIS " + TalteVo.Translate("rsError", "Error"), new TextBlock { Text = List[0].Type });
                    return;
                }

                foreach (var item in List)
                {
                    // The icon index is Level - 1, capped at 11. For example, Level 5 gives l4.png
                    // and Level 15 gives l11.png.
                    SilverlightBI.Library.MenuItem mi = new SilverlightBI.Library.MenuItem(item.Type, "/SilverlightOlap;component/Images/l"+ (item.Level - 1 > 11 ? "11" : (item.Level - 1).ToString()) +".png", mapFull.MainCanvas) { Tag = item };
                    mi.Click += (s, a) =>
                        {
                            contextMenu.Hide();
                            // The clicked item's Tag holds its GISMap, so the lambda does not
                            // depend on the loop variable.
                            var gis = (GISMapService.GISMap)((SilverlightBI.Library.MenuItem)s).Tag;
                            mapFull.SetGisData(gis.Level, gis.ID,"");
                            contextMenu.Tag=null;
                        };
                    contextMenu.Items.Add(mi);
                }
                // An empty list shows an information dialog in place of the menu.
                if (contextMenu.Items.Count > 0)
                    contextMenu.ShowContextMenu();
                else
                {
                    var d = new DialogWindow();
                    d.btCancel.Visibility = Visibility.Collapsed;
                    d.Show(TalteVo.Translate("rsInformation", "Information"), new TextBlock { Text = TalteVo.Translate("rsNoMapsFound", "No Maps have been found.") });
                }
            }

        }


        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Exceptions that are already handled are left alone. With a debugger attached, the
            // exception is marked handled but not reported to the page.
            if (e.Handled)
                return;
            e.Handled = true;
            if ( !Debugger.IsAttached )
            {
                e.Handled = true;
                // BeginInvoke defers the report to the dispatcher, so the page call happens
                // outside the exception handler.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become apostrophes so the message cannot end the JavaScript string
                // literal early, and CRLF becomes a literal \n escape so the script stays on one
                // line.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                // Any failure here, such as no HTML page being available, is swallowed so the
                // report cannot raise a second unhandled exception.
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
