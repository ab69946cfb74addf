namespace SilverlightBI
{
    using System.ComponentModel;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.Serialization.Json;
    using System.Security;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
#if !LowFeatures
    using System.Windows.Documents;
#endif
    using System.Windows.Threading;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using Microsoft.Win32;
    using SilverlightBI.Library;
    using TalteVo = SilverlightBI.Library.TalteVo;
    using SilverlightBI.Library.GZip;
    using SilverlightBI.Utils;
    using SilverlightOlap;
    using Telerik.Windows.Controls;
    using System.Collections.Generic;
    using Microsoft.Win32;
    using System.IO;
    using SilverlightOlap;
    using System.Net;
    using Telerik.Windows.Controls;
    using System.Windows;
    using System.Xml.Linq;
    using System.IO.IsolatedStorage;
    using System.Text;

    public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, IViewer
    {
        internal void MakeXmlaRequest(FrameworkElement fe)
        {
            try
            {
                string serviceURL = null;
                string command = null;

                AppOptions currentAppOptions = fe is ChartControl ? ((ChartControl)fe).ChartOptions : fe.Tag is GaugeDefinition ? ((GaugeDefinition)fe.Tag).Options : fe.Tag as AppOptions;

                if (currentAppOptions == null)
                    return;

                if (appOptions == null)
                    appOptions = currentAppOptions;

                serviceURL = currentAppOptions.XmlaServer;

                if (currentAppOptions.ExpandedMembers == null)
                    currentAppOptions.ExpandedMembers = new Dictionary<string, Dictionary<string, ExpandedMember>>();

                if (currentAppOptions.RowList == null || currentAppOptions.ColumnList == null)
                {
                    currentAppOptions.OriginalExpandedItems = new Dictionary<string, string>();
                    Dictionary<string, PanelItem> filters = new Dictionary<string, PanelItem>();

                    foreach (PanelItem i in currentAppOptions.ItemsOnFilter)
                        filters.AddSafe(i.UniqueName, i);

                    currentAppOptions.Filters = filters;

                    Dictionary<string, List<PanelItem>> levels = new Dictionary<string, List<PanelItem>>();
                    Dictionary<string, List<string>> rowList = new Dictionary<string, List<string>>();

                    foreach (PanelItem i in currentAppOptions.ItemsOnRow)
                    {
                        if (i != null && !i.UniqueName.StartsWith("[Measures]"))
                        {
                            switch ((TreeNodeType)i.NodeType)
                            {
                                case TreeNodeType.TabularAttribute:
                                    if (rowList.ContainsKey(i.UniqueName))
                                        continue;
                                    rowList.Add(i.UniqueName, new List<string>() { i.UniqueName });
                                    continue;
                                case TreeNodeType.TabularLevel:
                                case TreeNodeType.TabularHierarchy:
                                    if (rowList.ContainsKey(i.UniqueName))
                                        continue;
                                    rowList.Add(i.UniqueName, new List<string>() { i.UniqueName });
                                    continue;
                                case TreeNodeType.TabularMeasure:
                                case TreeNodeType.TabularKPI:
                                    if (currentAppOptions.ObjectVisibility.ContainsKey(i.UniqueName) && !currentAppOptions.ObjectVisibility[i.UniqueName])
                                        continue;
                                    if (!rowList.ContainsKey("[Measures]"))
                                        rowList.Add("[Measures]", new List<string>() { "[Measures].[" + i.DisplayName + "]" });
                                    else
                                        rowList["[Measures]"].Add("[Measures].[" + i.DisplayName + "]");

                                    if (levels.ContainsKey("[Measures]"))
                                        levels["[Measures]"].Add(i);
                                    else
                                        levels.Add("[Measures]", new List<PanelItem>() { i });
                                    continue;
                            }

                            if (i.NodeType == (int)TreeNodeType.SSASMember || i.NodeType == (int)TreeNodeType.TabularMember)
                            {
                                var memberParts = i.UniqueName.Split(TalteVo.PartsSplitter, StringSplitOptions.RemoveEmptyEntries);

                                string newName = (memberParts[0] + "]."
                                    + (memberParts.Length > 1 ? memberParts[1] : memberParts[0]).TrimEnd(']')) + "]";

                                if (!rowList.ContainsKey(newName))
                                    rowList.Add(newName, new List<string>() { i.UniqueName });
                                else
                                    rowList[newName].Add(i.UniqueName);

                                if (levels.ContainsKey(newName))
                                    levels[newName].Add(i);
                                else
                                    levels.Add(newName, new List<PanelItem>() { i });
                                continue;
                            }

                            if (!currentAppOptions.ObjectVisibility.ContainsKey(i.UniqueName) || currentAppOptions.ObjectVisibility[i.UniqueName])
                            {
                                if (!rowList.ContainsKey("[Measures]"))
                                    rowList.Add("[Measures]", new List<string>() { i.UniqueName });
                                else
                                    rowList["[Measures]"].Add(i.UniqueName);

                                if (levels.ContainsKey("[Measures]"))
                                    levels["[Measures]"].Add(i);
                                else
                                    levels.Add("[Measures]", new List<PanelItem>() { i });
                            }
                        }
                    }

                    {
                        Dictionary<string, List<string>> colList = new Dictionary<string, List<string>>();


                        foreach (PanelItem i in currentAppOptions.ItemsOnColumns)
                        {
                            if (i != null && !i.UniqueName.StartsWith("[Measures]"))
                            {
                                switch ((TreeNodeType)i.NodeType)
                                {
                                    case TreeNodeType.TabularAttribute:
                                        if (colList.ContainsKey(i.UniqueName))
                                            continue;
                                        colList.Add(i.UniqueName, new List<string>() { i.UniqueName });
                                        continue;
                                    case TreeNodeType.TabularLevel:
                                    case TreeNodeType.TabularHierarchy:
                                        if (colList.ContainsKey(i.UniqueName))
                                            continue;
                                        colList.Add(i.UniqueName, new List<string>() { i.UniqueName });
                                        continue;
                                    case TreeNodeType.TabularMeasure:
                                    case TreeNodeType.TabularKPI:
                                        if (currentAppOptions.ObjectVisibility.ContainsKey(i.UniqueName) && !currentAppOptions.ObjectVisibility[i.UniqueName])
                                            continue;



                                        if (!colList.ContainsKey("[Measures]"))
                                            colList.Add("[Measures]", new List<string>() { "[Measures].[" + i.DisplayName + "]" });
                                        else
                                            colList["[Measures]"].Add("[Measures].[" + i.DisplayName + "]");

                                        if (levels.ContainsKey("[Measures]"))
                                            levels["[Measures]"].Add(i);
                                        else
                                            levels.Add("[Measures]", new List<PanelItem>() { i });
                                        continue;
                                }

                                if (i.NodeType == (int)TreeNodeType.SSASMember || i.NodeType == (int)TreeNodeType.TabularMember)
                                {
                                    var memberParts = i.UniqueName.Split(TalteVo.PartsSplitter, StringSplitOptions.RemoveEmptyEntries);

                                    string newName = (memberParts[0] + "]."
                                        + (memberParts.Length > 1 ? memberParts[1] : memberParts[0]).TrimEnd(']')) + "]";

                                    if (!colList.ContainsKey(newName))
                                        colList.Add(newName, new List<string>() { i.UniqueName });
                                    else
                                        colList[newName].Add(i.UniqueName);

                                    if (levels.ContainsKey(newName))
                                        levels[newName].Add(i);
                                    else
                                        levels.Add(newName, new List<PanelItem>() { i });
                                    continue;
                                }

                                if (!currentAppOptions.ObjectVisibility.ContainsKey(i.UniqueName) || currentAppOptions.ObjectVisibility[i.UniqueName])
                                {
                                    if (!colList.ContainsKey("[Measures]"))
                                        colList.Add("[Measures]", new List<string>() { i.UniqueName });
                                    else
                                        colList["[Measures]"].Add(i.UniqueName);

                                    if (levels.ContainsKey("[Measures]"))
                                        levels["[Measures]"].Add(i);
                                    else
                                        levels.Add("[Measures]", new List<PanelItem>() { i });
                                }
                            }
                        }

                        if (currentAppOptions.MeasuresOnColumns && !levels.ContainsKey("[Measures]") && currentAppOptions.ShowDefaultMember)
                            colList.Add("[Measures]", new List<string>() { currentAppOptions.ShowDefaultMember ? "[Measures].DefaultMember" : "" });
                        else if (!currentAppOptions.MeasuresOnColumns && !levels.ContainsKey("[Measures]") && currentAppOptions.ShowDefaultMember)
                            rowList.Add("[Measures]", new List<string>() { currentAppOptions.ShowDefaultMember ? "[Measures].DefaultMember" : "" });

                        currentAppOptions.RowList = rowList;
                        currentAppOptions.ColumnList = colList;
                        currentAppOptions.HierachyLevels = levels;
                    }

                }

                if (fe is SilverlightGauges.Gauge)
                {
                    GaugeDefinition gd = fe.Tag as GaugeDefinition;
                    if (gd == null || gd.Options == null)
                        return;
                    gd.IsRequested = true;

                    serviceURL = gd.Options.XmlaServer;

                    command = BuildRequest(gd.Options, true);
                }
                else if (fe is ChartControl)
                {
                    ChartControl cc = fe as ChartControl;

                    if (cc == null || cc.ChartOptions == null)
                        return;

                    command = BuildRequest(cc.ChartOptions, false);
                }
                else if (fe is SilverlightMaps.Map)
                {
                    var map = (SilverlightMaps.Map)fe;
                    if (map == null)
                        return;

                    command = BuildRequest(currentAppOptions, false);
                }

                else if (fe is GridEx)
                {
                    GridEx map = (GridEx)fe;
                    if (map == null)
                        return;

                    if (map.Parent is Border)
                        ((Border)map.Parent).Background = solidTransparent;

                    command = BuildRequest(currentAppOptions, false);
                    map.Rebuild -= new EventHandler(gridex_Rebuild);
                    map.Rebuild += new EventHandler(gridex_Rebuild);
                }


                if (string.IsNullOrEmpty(serviceURL) || string.IsNullOrEmpty(command))
                    return;

                MakeXmlaRequest(serviceURL, fe, command);
            }
            catch (Exception ex)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    IsExecutingRequest = false;
                    RaiseErrorEvent(ex.Message);
                });
            }
        }

        private void MakeXmlaRequest(string serviceURL, FrameworkElement fe, string strCommand)
        {
            try
            {
                SetProgress(false);
                if (string.IsNullOrEmpty(serviceURL) || string.IsNullOrEmpty(strCommand))
                    return;

                if (!CurrentObjects.ContainsKey(fe))
                    CurrentObjects.Add(fe, strCommand);
                else
                {
                    if (CurrentObjects[fe] == strCommand)
                        return;
                    CurrentObjects[fe] = strCommand;
                }

                SetProgress(true);

                ProcessXmlaResultsDelegate processResults = new ProcessXmlaResultsDelegate(ProcessExecuteXmlaResults);

                HttpWebRequest req;

                if (App.TheApp.UseBrowserHttpStack)
                    req = (HttpWebRequest)WebRequest.Create(new Uri(serviceURL));
                else
                {
                    req = WebRequest.CreateHttp(new Uri(serviceURL));

                    if (App.TheApp.SharedCookieContainer == null)
                        App.TheApp.SharedCookieContainer = new CookieContainer();
#if !OFFLINE
                    if (!App.TheApp.UseBrowserHttpStack)
                        req.CookieContainer = App.TheApp.SharedCookieContainer;
#endif
                }

                req.UseDefaultCredentials = true;
                byte[] cmdBytes = Encoding.UTF8.GetBytes(strCommand);
                req.ContentType = "text/xml; charset=utf-8";
                req.Accept = "gzip, deflate";
                WebHeaderCollection headers = req.Headers;

                headers["SOAPAction"] = "urn:schemas-microsoft-com:xml-analysis:Execute";
                req.Method = "post";
                req.AllowReadStreamBuffering = true;

                req.BeginGetRequestStream(EndGetExecuteStream, new object[] { req, cmdBytes, fe, processResults });

                this.IsExecutingRequest = true;
            }
            catch (Exception ex)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    IsExecutingRequest = false;
                    RaiseErrorEvent(ex.Message);
                });
            }   
        }

        private void EndGetExecuteStream(IAsyncResult asynchronousResult)
        {
            Stream req = null;
            try
            {
                object[] state = (object[])asynchronousResult.AsyncState;
                HttpWebRequest webReq = (HttpWebRequest)state[0];
                byte[] strCommand = (byte[])state[1];

                req = webReq.EndGetRequestStream(asynchronousResult);

                req.Write(strCommand, 0, strCommand.Length);
                req.Close();

                webReq.BeginGetResponse(EndGetExecuteResponse, asynchronousResult.AsyncState);
            }
            catch (Exception ex)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    IsExecutingRequest = false;
                    RaiseErrorEvent(ex.Message);
                });
            }
        }

        private static Stream DecompressStream(Stream stream)
        {
            if (stream.Length < 1 || stream.ReadByte() != 31)
            {
                stream.Position = 0;
                return stream;
            }

            stream.Position = 0;

            MemoryStream stream1 = new MemoryStream();
            int totalRead = 0;
            int bytesSize = 32768;
            byte[] buffer = new byte[bytesSize];

            using (GZipInputStream gzipStream = new GZipInputStream(stream))
            {
                while (true)
                {
                    int size = gzipStream.Read(buffer, 0, bytesSize);
                    if (size <= 0) break;

                    stream1.Write(buffer, 0, size);
                    totalRead += size;
                }
            }
            stream1.Position = 0;
            return stream1;
        }

        private void EndGetExecuteResponse(IAsyncResult asynchronousResult)
        {
            IsExecutingRequest = false;
            XDocument xdoc = null;
            XNamespace ns = (XNamespace)@"http://schemas.xmlsoap.org/soap/envelope/";

            try
            {
                object[] state = (object[])asynchronousResult.AsyncState;
                HttpWebRequest webReq = (HttpWebRequest)state[0];
                Delegate d = (Delegate)state[3];
                HttpWebResponse webResp = (HttpWebResponse)webReq.EndGetResponse(asynchronousResult);

                using (webResp)
                using (var stream1 = DecompressStream(webResp.GetResponseStream()))
                using (StreamReader reader = new StreamReader(stream1))
                {
                    xdoc = XDocument.Load(reader);
                }


                var faults = from el in xdoc.Root.Descendants(ns + "Fault") select el;

                if (faults.Count() > 0)
                {
                    foreach (var element in faults)
                    {
                        Dispatcher d1 = Deployment.Current.Dispatcher;
                        d1.BeginInvoke(() =>
                        {
                            this.SetProgress(false);
                            MessageWindow.ShowWarning(GetXmlNodeValue(element.Element(ns + "faultstring")), null);
                        });
                        return;
                    }

                    return;
                }

                XNamespace nsError = @"urn:schemas-microsoft-com:xml-analysis:exception";

                faults = from el in xdoc.Root.Descendants(nsError + "Error") select el;

                foreach (var element in faults)
                {
                    string message;

                    if (element.Attribute("Description") != null)
                        message = element.Attribute("Description").Value;
                    else
                        message = element.ToString();

                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        SetProgress(false);
                        MessageWindow.ShowWarning(message, null);
                    });
                    return;
                }

                faults = from el in xdoc.Root.Descendants(nsError + "Warning") select el;
                foreach (var element in faults)
                {
                    string message;

                    if (element.Attribute("Description") != null)
                        message = element.Attribute("Description").Value;
                    else
                        message = element.ToString();

                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        SetProgress(false);
                        MessageWindow.ShowWarning(message, null);
                    });
                    return;
                }

                Deployment.Current.Dispatcher.BeginInvoke(d, new[] { new object[] { webReq, xdoc, state[2] } });
            }
            catch (SecurityException ex)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    this.RaiseErrorEvent(ex.Message);
                });
            }
            catch (Exception ex)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        RaiseErrorEvent(ex.Message);
                    });
            }
        }
    }
}
