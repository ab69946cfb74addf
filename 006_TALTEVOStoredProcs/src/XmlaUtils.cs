/*
 * Exposes server-side stored procedures that report the calling client's culture, sample Windows
 * performance counters and run WMI queries, each returning its results as rows of a DataTable.
 * PerformanceCounters reads counter requests from an XML string and turns each request into one
 * row, or one row per instance. Counter objects it creates are kept in static dictionaries and
 * reused by later calls. WmiDiscover flattens every property of every WMI result object into
 * name/value rows. Both table-returning methods turn failures into error rows, after routing them
 * through WriteToEventLog, instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using System.Data;
using System.Management;

using Microsoft.AnalysisServices.AdomdServer;

namespace TALTEVO.StoredProcs
{
    public static class XmlaUtils
    {
        /// <summary>
        /// Created lazily by the first WriteToEventLog call, then reused by every later call.
        /// </summary>
        static EventLog log = null;
        /// <summary>
        /// Counters without an instance, keyed "category|counter", kept across calls so that later
        /// NextValue calls sample the same counter object again.
        /// </summary>
        static Dictionary<string, PerformanceCounter> noninstanceCounters = new Dictionary<string, PerformanceCounter>();
        /// <summary>
        /// Counters with an instance, keyed "category|counter|instance"; the three-part key keeps
        /// each instance of one counter separate.
        /// </summary>
        static Dictionary<string, PerformanceCounter> instanceCounters = new Dictionary<string, PerformanceCounter>();

        /// <summary>
        /// SafeToPrepare(true) lets the server call these methods while it prepares a query, not
        /// only when it runs it.
        /// </summary>
        [SafeToPrepare(true)]
        public static int GetClientLCID()
        {
            // Falls back to 0 when the connection reports no client culture.
            if (Context.CurrentConnection.ClientCulture != null)
                return Context.CurrentConnection.ClientCulture.LCID;
            else
                return 0;
        }

        [SafeToPrepare(true)]
        public static string GetClientLanguage()
        {
            // Falls back to an empty string when the connection reports no client culture.
            if (Context.CurrentConnection.ClientCulture != null)
                return Context.CurrentConnection.ClientCulture.TwoLetterISOLanguageName;
            else
                return "";
        }

        /// <summary>
        /// Reports an exception both as a server trace event and as an event log entry, putting the
        /// inner exception's message before the outer one when there is one.
        /// </summary>
        static void WriteToEventLog(Exception objError)
        {
            try
            {
                if (log == null)
                {
                    log = new EventLog();
                    log.Source = "Application";
                }
                if (objError.InnerException != null)
                {
                    Context.TraceEvent(100, 0, "TELVILIO Custom Security:\n" + objError.InnerException.Message.ToString() + "\n" + objError.Message.ToString());
                    log.WriteEntry("TELVILIO Custom Security:\n" + objError.InnerException.Message.ToString() + "\n" + objError.Message.ToString());
                }
                else
                {
                    Context.TraceEvent(100, 0, "TELVILIO Custom Security:\n" + objError.Message.ToString());
                    log.WriteEntry("TELVILIO Custom Security:\n" + objError.Message.ToString());
                }
            }
            catch (Exception ex)
            {
                Context.TraceEvent(100, 0, "Log Writing Error: " + ex.Message);
            }
        }

        [SafeToPrepare(true)]
        public static DataTable PerformanceCounters(string XML, bool IncludeHelp)
        {
            // Column order matters: the rows below fill cells by index, 0 to 5, in this order.
            DataTable dt = new DataTable("Metadata");

            dt.Columns.Add("Category", typeof(System.String));
            dt.Columns.Add("Name", typeof(System.String));
            dt.Columns.Add("Instance", typeof(System.String));
            dt.Columns.Add("Value", typeof(System.Double));
            dt.Columns.Add("Error", typeof(System.String));
            dt.Columns.Add("Description", typeof(System.String));

            try
            {
                XmlDocument xXML = new XmlDocument();
                // With no resolver set, external entities and DTDs named in the input are not
                // fetched.
                xXML.XmlResolver = null;
                xXML.LoadXml(XML);

                foreach (XmlNode xNode in xXML.DocumentElement.ChildNodes)
                {
                    // Child nodes that lack any of the Category, Name or Instance attributes are
                    // skipped and produce no row at all.
                    if (xNode.Attributes.Count >= 3 &&
                        xNode.Attributes["Category"] != null &&
                        xNode.Attributes["Name"] != null &&
                        xNode.Attributes["Instance"] != null)
                    {
                        string category = xNode.Attributes["Category"].Value;
                        string counter = xNode.Attributes["Name"].Value;
                        string instance = xNode.Attributes["Instance"].Value;

                        // The row keeps the category exactly as the caller wrote it, even when the
                        // lookup below uses a rewritten name.
                        DataRow objRow = dt.NewRow();
                        objRow[0] = category;
                        objRow[1] = counter;
                        objRow[2] = instance;

                        // Rewrites the category only for a named server instance: with server
                        // "HOST\INST" and category "MSAS 2008:Memory", the lookup uses
                        // "MSOLAP$INST:Memory".
                        if ((Context.Server.Name.Contains("\\") &&
                            category.StartsWith("MSAS 2008")) &&
                            category.Contains(":"))
                            category = "MSOLAP$" +
                                Context.Server.Name.Split('\\')[1] +
                                ":" +
                                category.Split(':')[1];

                        if (PerformanceCounterCategory.CounterExists(counter, category))
                        {
                            try
                            {
                                // An empty Instance attribute reads a counter without an instance;
                                // "*" expands to every instance of the category; any other text
                                // must name an existing instance.
                                if (string.IsNullOrEmpty(instance))
                                {
                                    string key = category + "|" + counter;
                                    if (!noninstanceCounters.ContainsKey(key))
                                        noninstanceCounters.Add(key, new PerformanceCounter(category, counter));

                                    // For counters computed from two samples, NextValue on a newly
                                    // created counter returns 0, so the cached counter gives a
                                    // meaningful value only from the second call onward.
                                    objRow[3] = noninstanceCounters[key].NextValue();
                                    objRow[4] = DBNull.Value;
                                    if (IncludeHelp)
                                        objRow[5] = noninstanceCounters[key].CounterHelp; 

                                    dt.Rows.Add(objRow);
                                }
                                else
                                {
                                    PerformanceCounterCategory pcc = new PerformanceCounterCategory(category);

                                    // The wildcard adds one row per instance name reported now,
                                    // and none when the category has no instances.
                                    if (instance == "*")
                                    {
                                        string[] instances = pcc.GetInstanceNames();

                                        for (int i = 0; i < instances.Length; i++)
                                        {
                                            string sInstance = instances[i];
                                            // Each instance gets a fresh row; the row created
                                            // before the loop is never added on this path.
                                            objRow = dt.NewRow();
                                            objRow[0] = category;
                                            objRow[1] = counter;
                                            objRow[2] = sInstance;

                                            string key = category + "|" + counter + "|" + sInstance;
                                            if (!instanceCounters.ContainsKey(key))
                                                instanceCounters.Add(key, new PerformanceCounter(category, counter, sInstance));

                                            objRow[3] = instanceCounters[key].NextValue();
                                            objRow[4] = DBNull.Value;
                                            if (IncludeHelp)
                                                objRow[5] = instanceCounters[key].CounterHelp;

                                            dt.Rows.Add(objRow);
                                        }
                                    }
                                    else
                                    {
                                        if (pcc.InstanceExists(instance))
                                        {
                                            string key = category + "|" + counter + "|" + instance;
                                            if (!instanceCounters.ContainsKey(key))
                                                instanceCounters.Add(key, new PerformanceCounter(category, counter, instance));

                                            objRow[3] = instanceCounters[key].NextValue();
                                            objRow[4] = DBNull.Value;
                                            if (IncludeHelp)
                                                objRow[5] = instanceCounters[key].CounterHelp;

                                            dt.Rows.Add(objRow);
                                        }
                                        else
                                        {
                                            // A missing instance is reported in the Error column
                                            // rather than skipped, so the caller sees one result
                                            // for every request.
                                            objRow[3] = DBNull.Value;
                                            objRow[4] = instance + ": Instance does not exist";
                                            objRow[5] = DBNull.Value;
                                            dt.Rows.Add(objRow);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                objRow[3] = DBNull.Value;
                                objRow[4] = ex.Message;
                                objRow[5] = DBNull.Value;
                                dt.Rows.Add(objRow);
                            }
                        }
                        else
                        {
                            // Row for a counter that CounterExists reports missing, added with
                            // only the Error column set.
                            objRow[3] = DBNull.Value;
                            objRow[4] = "Counter does not exist";
                            objRow[5] = DBNull.Value;
                            dt.Rows.Add(objRow);
                        }
                    }
                }
            }
            catch (Exception objError)
            {
                WriteToEventLog(objError);
                DataRow objRow = dt.NewRow();
                objRow[0] = DBNull.Value;
                objRow[1] = DBNull.Value;
                objRow[2] = DBNull.Value;
                objRow[3] = DBNull.Value;
                objRow[4] = objError.Message;
                dt.Rows.Add(objRow);
            }

            return dt;
        }

        [SafeToPrepare(true)]
        public static DataTable WmiDiscover(string sNamespace, string sRequest)
        {
            Context.TraceEvent(100, 0, "WMI Discover: Starting (" + sRequest + ")");

            // Every value is stored as text in three columns: object path text, property name and
            // property value.
            DataTable dt = new DataTable("Metadata");
            dt.Columns.Add("c1", typeof(System.String));
            dt.Columns.Add("c2", typeof(System.String));
            dt.Columns.Add("c3", typeof(System.String));

            Context.TraceEvent(100, 0, "WMI Discover: About to Establish WMI Connection");
            //Connect to the server
            try
            {
                // Prefixes the local machine: "root\cimv2" and "\root\cimv2" both become
                // "\\.\root\cimv2", and a namespace already starting with "\\." is left as is.
                if (!sNamespace.StartsWith("\\\\."))
                    sNamespace = "\\\\." + (sNamespace.StartsWith("\\") ? "" : "\\") + sNamespace;

                // sRequest is placed directly after "SELECT * FROM", so it may carry a class name
                // and any further query clauses.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(sNamespace,
                    "SELECT * FROM " + sRequest);

                Context.TraceEvent(100, 0, "WMI Discover: WMI Connection established");

                //Execute the request and collect the results
                foreach (ManagementObject m in searcher.Get())
                {
                    // Keeps the text after the first '.' in the object's path, with quotes
                    // removed; a path ending in Win32_Service.Name="Spooler" with no earlier dot
                    // yields Name=Spooler.
                    string sServer = m.Path.ToString().Substring(1 + m.Path.ToString().IndexOf('.'))
                            .Replace("\"", "");

                    foreach (PropertyData p in m.Properties)
                    {
                        DataRow row = dt.NewRow();
                        row[0] = sServer;
                        // Null names and values are stored as empty strings so every cell holds
                        // text.
                        if (p.Name == null)
                            row[1] = "";
                        else
                            row[1] = p.Name.ToString();
                        if (p.Value == null)
                            row[2] = "";
                        else if (p.Value.GetType().IsArray)
                        {
                            string s = "";
                            Array values = (Array)p.Value;

                            // Array values are joined with "; " after each element, so {1, 2}
                            // becomes "1; 2; ".
                            for (int i = 0; i < values.Length; i++)
                                s += ((Array)p.Value).GetValue(i).ToString() + "; ";

                            row[2] = s;
                        }
                        else
                            row[2] = p.Value.ToString();
                        dt.Rows.Add(row);
                    }
                }

                Context.TraceEvent(100, 0, "WMI Discover: WMI Request Executed");
            }
            catch (Exception objError)
            {
                WriteToEventLog(objError);
                DataRow row = dt.NewRow();
                row[0] = "Error: " + objError.Message;
                row[1] = "";
                row[2] = "";
                dt.Rows.Add(row);
            }
            finally
            {
                // Traced whether or not the query succeeded.
                Context.TraceEvent(100, 0, "WMI Discover: WMI Connection disconnected");
            }

            Context.TraceEvent(100, 0, "WMI Discover: Finished");

            return dt;
        }
    }
}
