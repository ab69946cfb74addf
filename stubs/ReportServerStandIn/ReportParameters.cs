// Part of the report-server stand-in (Program): the report parameters of a report (its RDL's ReportParameters:
// type, prompt, multi-value, static valid and default values) as ExecutionInfo lists them, the values an
// execution is given (SetExecutionParameters), checked against the valid values, the data set's query
// parameters bound to them (=Parameters!Name.Value; a multi-value parameter expands @Name to one SQL parameter
// per value, as the report server does), and the plain XAML pages of the viewer's XAML rendering (rows of the
// first data set, 40 a page, in the StackPanel named "Pages").
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace ReportServerStandIn
{
    partial class Program
    {
        const int RowsPerPage = 40;
        static readonly Dictionary<string, Dictionary<string, List<string>>> ParameterValues = new Dictionary<string, Dictionary<string, List<string>>>();
        static readonly Dictionary<string, string> ExecutionPaths = new Dictionary<string, string>();

        class ReportParameterDefinition
        {
            public string Name, DataType = "String", Prompt;
            public bool Nullable, AllowBlank, MultiValue, Hidden;
            public List<KeyValuePair<string, string>> ValidValues = new List<KeyValuePair<string, string>>();
            public List<string> Defaults = new List<string>();
        }

        static XmlDocument Rdl(string executionId)
        {
            byte[] bytes;
            lock (Executions)
                if (!Executions.TryGetValue(executionId ?? "", out bytes))
                    throw new SoapFault("rsExecutionNotFound", "Execution '" + executionId + "' cannot be found.");
            var rdl = new XmlDocument { XmlResolver = null };
            rdl.LoadXml(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
            return rdl;
        }

        static string Text(XmlNode node, string child)
        {
            var n = node.SelectSingleNode("*[local-name()='" + child + "']");
            return n == null ? null : n.InnerText;
        }

        static List<ReportParameterDefinition> ReportParameters(XmlDocument rdl)
        {
            var list = new List<ReportParameterDefinition>();
            foreach (XmlElement p in rdl.SelectNodes("//*[local-name()='ReportParameters']/*[local-name()='ReportParameter']"))
            {
                var d = new ReportParameterDefinition
                {
                    Name = p.GetAttribute("Name"),
                    DataType = Text(p, "DataType") ?? "String",
                    Prompt = Text(p, "Prompt"),
                    Nullable = Text(p, "Nullable") == "true",
                    AllowBlank = Text(p, "AllowBlank") == "true",
                    MultiValue = Text(p, "MultiValue") == "true",
                    Hidden = Text(p, "Hidden") == "true"
                };
                // Only static ValidValues are read: valid values that a report draws from a data
                // set are dropped, so such a parameter gets an empty list and any value passes the
                // check in SetExecutionParameters, unlike the report server, which runs that data
                // set for them.
                foreach (XmlNode v in p.SelectNodes("*[local-name()='ValidValues']/*[local-name()='ParameterValues']/*[local-name()='ParameterValue']"))
                    d.ValidValues.Add(new KeyValuePair<string, string>(Text(v, "Value"), Text(v, "Label") ?? Text(v, "Value")));
                // Defaults are read only from a static Values list and kept as literal text: an
                // expression such as =Today() stays that string and defaults drawn from a data set
                // are not read, unlike the report server, which evaluates both.
                foreach (XmlNode v in p.SelectNodes("*[local-name()='DefaultValue']/*[local-name()='Values']/*[local-name()='Value']"))
                    d.Defaults.Add(v.InnerText);
                list.Add(d);
            }
            return list;
        }

        /// <summary>The values a parameter has in an execution: those set, else its defaults.</summary>
        static List<string> ValuesOf(ReportParameterDefinition p, string executionId)
        {
            Dictionary<string, List<string>> set;
            List<string> values;
            lock (ParameterValues)
                if (ParameterValues.TryGetValue(executionId ?? "", out set) && set.TryGetValue(p.Name, out values))
                    return values;
            return p.Defaults;
        }

        static string ExecutionInfoXml(string executionId, string reportPath)
        {
            lock (ExecutionPaths)
            {
                if (reportPath != null) ExecutionPaths[executionId] = reportPath;
                else ExecutionPaths.TryGetValue(executionId, out reportPath);
            }
            var parameters = ReportParameters(Rdl(executionId));
            bool required;
            string xml = ParametersXml(parameters, p => ValuesOf(p, executionId), out required);
            // HasSnapshot, NumPages and AutoRefreshInterval are fixed values and the expiry is
            // always twenty minutes after the call, while the report server takes these from the
            // execution and its settings.
            return "<executionInfo><HasSnapshot>false</HasSnapshot><NeedsProcessing>true</NeedsProcessing><AllowQueryExecution>true</AllowQueryExecution>" +
                "<CredentialsRequired>false</CredentialsRequired><ParametersRequired>" + Bool(required) + "</ParametersRequired><ExpirationDateTime>" + DateTime.Now.AddMinutes(20).ToString("o") +
                "</ExpirationDateTime><ExecutionDateTime>" + DateTime.Now.ToString("o") + "</ExecutionDateTime><NumPages>1</NumPages>" +
                (parameters.Count > 0 ? "<Parameters>" + xml + "</Parameters>" : "") + "<HasDocumentMap>false</HasDocumentMap>" +
                "<ExecutionID>" + executionId + "</ExecutionID><ReportPath>" + Esc(reportPath) + "</ReportPath><AutoRefreshInterval>0</AutoRefreshInterval></executionInfo>";
        }

        /// <summary>The report parameters with their values (ExecutionInfo's and GetReportParameters' ReportParameter); required: one lacks a value.</summary>
        static string ParametersXml(List<ReportParameterDefinition> parameters, Func<ReportParameterDefinition, List<string>> valuesOf, out bool required)
        {
            var sb = new StringBuilder();
            required = false;
            foreach (var p in parameters)
            {
                var values = valuesOf(p);
                bool missing = values.Count == 0 && !p.Nullable;
                required |= missing;
                sb.Append("<ReportParameter><Name>" + Esc(p.Name) + "</Name><Type>" + Esc(p.DataType) + "</Type><Nullable>" + Bool(p.Nullable) + "</Nullable><AllowBlank>" +
                    Bool(p.AllowBlank) + "</AllowBlank><MultiValue>" + Bool(p.MultiValue) + "</MultiValue><QueryParameter>true</QueryParameter><Prompt>" + Esc(p.Prompt ?? p.Name) +
                    "</Prompt><PromptUser>" + Bool(!p.Hidden && p.Prompt != "") + "</PromptUser><ValidValuesQueryBased>false</ValidValuesQueryBased>");
                if (p.ValidValues.Count > 0)
                    sb.Append("<ValidValues>" + string.Concat(p.ValidValues.Select(v => "<ValidValue><Label>" + Esc(v.Value) + "</Label><Value>" + Esc(v.Key) + "</Value></ValidValue>")) + "</ValidValues>");
                sb.Append("<DefaultValuesQueryBased>false</DefaultValuesQueryBased>");
                if (values.Count > 0)
                    sb.Append("<DefaultValues>" + string.Concat(values.Select(v => "<Value>" + Esc(v) + "</Value>")) + "</DefaultValues>");
                sb.Append("<State>" + (missing ? "MissingValidValue" : "HasValidValue") + "</State></ReportParameter>");
            }
            return sb.ToString();
        }

        static string Bool(bool b)
        {
            return b ? "true" : "false";
        }

        static string SetExecutionParameters(XmlElement call, string executionId)
        {
            var parameters = ReportParameters(Rdl(executionId)).ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
            var values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (XmlNode v in call.SelectNodes("*[local-name()='Parameters']/*[local-name()='ParameterValue']"))
            {
                string name = Text(v, "Name"), value = Text(v, "Value");
                ReportParameterDefinition p;
                if (name == null || !parameters.TryGetValue(name, out p))
                    throw new SoapFault("rsUnknownReportParameter", "The report parameter '" + name + "' is not defined for this report.");
                if (p.ValidValues.Count > 0 && !p.ValidValues.Any(x => x.Key == value))
                    throw new SoapFault("rsInvalidReportParameter", "The value provided for the report parameter '" + p.Name + "' is not valid for its type.");
                if (!values.ContainsKey(p.Name)) values[p.Name] = new List<string>();
                values[p.Name].Add(value);
                if (values[p.Name].Count > 1 && !p.MultiValue)
                    throw new SoapFault("rsMultipleValuesForSingleValueParameter", "The report parameter '" + p.Name + "' takes a single value.");
            }
            lock (ParameterValues) ParameterValues[executionId] = values;
            return ExecutionInfoXml(executionId, null);
        }

        /// <summary>The data set's query parameters with the execution's values of the report parameters they name.</summary>
        static void AddParameters(SqlCommand cmd, XmlDocument rdl, XmlNode dataSet, string executionId)
        {
            var parameters = ReportParameters(rdl).ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
            foreach (XmlElement q in dataSet.SelectNodes("*[local-name()='Query']/*[local-name()='QueryParameters']/*[local-name()='QueryParameter']"))
            {
                string name = q.GetAttribute("Name").TrimStart('@');
                // Only a value of the exact form =Parameters!Name.Value is resolved; any other
                // expression falls back to a report parameter with the query parameter's own name,
                // unlike the report server, which evaluates the expression.
                var reference = Regex.Match(Text(q, "Value") ?? "", @"^=\s*Parameters!(\w+)\.Value\s*$");
                ReportParameterDefinition p;
                if (!parameters.TryGetValue(reference.Success ? reference.Groups[1].Value : name, out p))
                    throw new SoapFault("rsUnknownReportParameter", "The query parameter '" + name + "' names no report parameter.");
                var values = ValuesOf(p, executionId);
                if (values.Count == 0 && !p.Nullable)
                    throw new SoapFault("rsReportParameterValueNotSet", "The '" + p.Name + "' parameter is missing a value.");
                if (p.MultiValue)
                {
                    var names = values.Select((v, i) => "@" + name + "_" + i).ToList();
                    cmd.CommandText = Regex.Replace(cmd.CommandText, "@" + Regex.Escape(name) + @"\b", names.Count > 0 ? string.Join(", ", names) : "NULL", RegexOptions.IgnoreCase);
                    for (int i = 0; i < values.Count; i++)
                        cmd.Parameters.AddWithValue(names[i], Typed(p.DataType, values[i]));
                }
                else
                    cmd.Parameters.AddWithValue("@" + name, values.Count == 0 ? DBNull.Value : Typed(p.DataType, values[0]));
            }
        }

        static object Typed(string dataType, string value)
        {
            if (value == null) return DBNull.Value;
            switch (dataType)
            {
                case "Integer": return int.Parse(value, CultureInfo.InvariantCulture);
                case "Float": return double.Parse(value, CultureInfo.InvariantCulture);
                case "Boolean": return bool.Parse(value);
                case "DateTime": return DateTime.Parse(value, CultureInfo.InvariantCulture);
                default: return value;
            }
        }

        /// <summary>The rendered rows (tab-separated, a header line first) as XAML pages: a Grid of RowsPerPage rows
        /// each, the column names in bold on top, in the StackPanel named "Pages" of a UserControl.</summary>
        static string Xaml(string csv)
        {
            var rows = ReadDelimited(csv, '\t');
            var header = rows.Count > 0 ? rows[0] : new List<string>();
            var data = rows.Skip(1).ToList();
            var sb = new StringBuilder("<UserControl xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"><StackPanel x:Name=\"Pages\">");
            for (int start = 0; start < data.Count || start == 0; start += RowsPerPage)
            {
                var page = data.Skip(start).Take(RowsPerPage).ToList();
                sb.Append("<Grid Background=\"White\" Margin=\"24\"><Grid.ColumnDefinitions>" + string.Concat(header.Select(h => "<ColumnDefinition Width=\"Auto\" />")) +
                    "</Grid.ColumnDefinitions><Grid.RowDefinitions>" + string.Concat(Enumerable.Repeat("<RowDefinition Height=\"Auto\" />", page.Count + 1)) + "</Grid.RowDefinitions>");
                for (int r = 0; r <= page.Count; r++)
                {
                    var cells = r == 0 ? header : page[r - 1];
                    for (int c = 0; c < cells.Count && c < header.Count; c++)
                        sb.Append("<TextBlock Grid.Row=\"" + r + "\" Grid.Column=\"" + c + "\" Margin=\"4,1,12,1\"" + (r == 0 ? " FontWeight=\"Bold\"" : "") + " Text=\"" + Esc(cells[c]) + "\" />");
                }
                sb.Append("</Grid>");
            }
            return sb.Append("</StackPanel></UserControl>").ToString();
        }

        /// <summary>Delimited text as written by RenderData: values holding the delimiter or a quote are quoted.</summary>
        static List<List<string>> ReadDelimited(string text, char delimiter)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var value = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { value.Append('"'); i++; }
                    else if (ch == '"') quoted = false;
                    else value.Append(ch);
                }
                else if (ch == '"' && value.Length == 0) quoted = true;
                else if (ch == delimiter) { row.Add(value.ToString()); value.Clear(); }
                else if (ch == '\n') { row.Add(value.ToString().TrimEnd('\r')); value.Clear(); rows.Add(row); row = new List<string>(); }
                else value.Append(ch);
            }
            if (value.Length > 0 || row.Count > 0) { row.Add(value.ToString()); rows.Add(row); }
            return rows;
        }
    }
}
