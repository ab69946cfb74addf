// Stand-in for the report server's CommandWrapper and CommandWrapperExtension (data-extension base classes):
// a report-server command over an ADO.NET command, which writes the values of multi-value
// parameters into the command text, since the providers take one value per parameter.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.ReportingServices.DataProcessing
{
    public class CommandWrapper : BaseDataWrapper, IDbCommand
    {
        protected ParameterCollectionWrapper m_parameterCollection;
        private readonly bool m_rewriteMultiValueParameters;
        private IDbTransaction m_transaction;

        // rewriteMultiValueParameters: ExecuteReader writes multi-value parameters into the text.
        public CommandWrapper(System.Data.IDbCommand command, bool rewriteMultiValueParameters) : base(command)
        {
            m_rewriteMultiValueParameters = rewriteMultiValueParameters;
            m_parameterCollection = new ParameterCollectionWrapper(command.Parameters);
        }

        public System.Data.IDbCommand UnderlyingCommand
        {
            get { return (System.Data.IDbCommand)UnderlyingObject; }
        }

        public virtual string CommandText
        {
            get { return UnderlyingCommand.CommandText; }
            set { UnderlyingCommand.CommandText = value; }
        }

        public virtual int CommandTimeout
        {
            get { return UnderlyingCommand.CommandTimeout; }
            set { UnderlyingCommand.CommandTimeout = value; }
        }

        public virtual CommandType CommandType
        {
            get { return (CommandType)UnderlyingCommand.CommandType; }
            set { UnderlyingCommand.CommandType = (System.Data.CommandType)value; }
        }

        public virtual IDataParameterCollection Parameters
        {
            get { return m_parameterCollection; }
        }

        public virtual IDbTransaction Transaction
        {
            get { return m_transaction; }
            set
            {
                m_transaction = value;
                TransactionWrapper wrapper = value as TransactionWrapper;
                UnderlyingCommand.Transaction = wrapper == null ? null : wrapper.UnderlyingTransaction;
            }
        }

        public virtual void Cancel()
        {
            UnderlyingCommand.Cancel();
        }

        public virtual IDataParameter CreateParameter()
        {
            return new ParameterWrapper(UnderlyingCommand.CreateParameter());
        }

        public virtual IDataReader ExecuteReader(CommandBehavior behavior)
        {
            ArrayList list = null; int count = 0; string commandText = null; bool rewritten = false;
            if (m_rewriteMultiValueParameters)
            {
                SaveCommandObject(out list, out count, out commandText);
                rewritten = RewriteMultiValueParameters(count, ServerType.SQLServer);
            }
            try
            {
                return new DataReader(UnderlyingCommand.ExecuteReader(ConvertCommandBehavior(behavior)));
            }
            finally
            {
                if (rewritten)
                    RestoreCommandObject(list, count, commandText);
            }
        }

        protected System.Data.CommandBehavior ConvertCommandBehavior(CommandBehavior behavior)
        {
            System.Data.CommandBehavior result = System.Data.CommandBehavior.Default;
            if ((behavior & CommandBehavior.SingleResult) != 0) result |= System.Data.CommandBehavior.SingleResult;
            if ((behavior & CommandBehavior.SchemaOnly) != 0) result |= System.Data.CommandBehavior.SchemaOnly;
            return result;
        }

        // Keeps what the rewriting changes: the provider parameters with their values (list),
        // and the command text. count is the number of parameters that carry several values.
        protected void SaveCommandObject(out ArrayList list, out int count, out string commandText)
        {
            list = new ArrayList();
            count = 0;
            commandText = UnderlyingCommand.CommandText;
            foreach (System.Data.IDataParameter p in UnderlyingCommand.Parameters)
                list.Add(new DictionaryEntry(p, p.Value));
            foreach (IDataParameter p in m_parameterCollection)
            {
                IDataMultiValueParameter multi = p as IDataMultiValueParameter;
                if (multi != null && multi.Values != null)
                    count++;
            }
        }

        // Puts back the command text, the provider parameters and their values.
        protected void RestoreCommandObject(ArrayList list, int count, string commandText)
        {
            UnderlyingCommand.CommandText = commandText;
            UnderlyingCommand.Parameters.Clear();
            foreach (DictionaryEntry entry in list)
            {
                System.Data.IDataParameter p = (System.Data.IDataParameter)entry.Key;
                p.Value = entry.Value;
                UnderlyingCommand.Parameters.Add(p);
            }
        }

        // Each multi-value parameter's placeholder (@Name) in the text becomes the list of its
        // values, and the parameter leaves the provider command. Returns whether anything changed.
        protected bool RewriteMultiValueParameters(int count, ServerType serverType)
        {
            if (count <= 0)
                return false;
            bool rewritten = false;
            string text = UnderlyingCommand.CommandText;
            foreach (IDataParameter p in m_parameterCollection)
            {
                IDataMultiValueParameter multi = p as IDataMultiValueParameter;
                if (multi == null || multi.Values == null)
                    continue;
                string name = p.ParameterName.StartsWith("@", StringComparison.Ordinal) ? p.ParameterName : "@" + p.ParameterName;
                string values = GenerateStringFromMultiValue(multi, true, serverType);
                text = Regex.Replace(text, Regex.Escape(name) + @"(?![\w@#$])", m => values, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                ParameterWrapper parameterWrapper = p as ParameterWrapper;
                if (parameterWrapper != null)
                    UnderlyingCommand.Parameters.Remove(parameterWrapper.UnderlyingDataParameter);
                rewritten = true;
            }
            UnderlyingCommand.CommandText = text;
            return rewritten;
        }

        // The values of a multi-value parameter as a comma-separated list. With quoteStrings,
        // strings and dates become literals of the server's language (N'..' for SQL Server,
        // ".." for Analysis Services); without it, each value is written as it is (member names).
        public static string GenerateStringFromMultiValue(IDataMultiValueParameter parameter, bool quoteStrings, ServerType serverType)
        {
            StringBuilder sb = new StringBuilder();
            object[] values = parameter.Values ?? new object[0];
            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0) sb.Append(", ");
                sb.Append(Literal(values[i], quoteStrings, serverType));
            }
            return sb.ToString();
        }

        private static string Literal(object value, bool quoteStrings, ServerType serverType)
        {
            if (value == null || value is DBNull)
                return serverType == ServerType.SQLServer ? "NULL" : "null";
            if (value is bool)
                return serverType == ServerType.SQLServer ? ((bool)value ? "1" : "0") : ((bool)value ? "true" : "false");
            if (value is DateTime)
                value = ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
            else if (value is IFormattable && !(value is Enum))
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            string s = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (!quoteStrings)
                return s;
            if (serverType == ServerType.SQLServer)
                return "N'" + s.Replace("'", "''") + "'";
            return "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }

    public class CommandWrapperExtension : CommandWrapper
    {
        public CommandWrapperExtension(System.Data.IDbCommand command, bool rewriteMultiValueParameters)
            : base(command, rewriteMultiValueParameters) { }
    }

    // The report-server reader over an ADO.NET reader, as a base command returns it.
    public class DataReader : BaseDataWrapper, IDataReader
    {
        public DataReader(System.Data.IDataReader reader) : base(reader) { }
        protected System.Data.IDataReader Reader { get { return (System.Data.IDataReader)UnderlyingObject; } }
        public virtual int FieldCount { get { return Reader.FieldCount; } }
        public virtual Type GetFieldType(int fieldIndex) { return Reader.GetFieldType(fieldIndex); }
        public virtual string GetName(int fieldIndex) { return Reader.GetName(fieldIndex); }
        public virtual int GetOrdinal(string fieldName) { return Reader.GetOrdinal(fieldName); }
        public virtual object GetValue(int fieldIndex) { return Reader.GetValue(fieldIndex); }
        public virtual bool Read() { return Reader.Read(); }
    }
}
