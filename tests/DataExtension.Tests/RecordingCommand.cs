/*
 * Implements IDbCommand without a server. ExecuteReader records the command text and each
 * parameter as "name=value", then throws Failure if it is set, or else returns a reader over
 * Result. Parameter storage is borrowed from a SqlCommand so callers can add and remove
 * SqlParameter objects as they would on a real provider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DataExtension.Tests
{
    // A provider command that keeps what it was asked to run and answers with a fixed table.
    sealed class RecordingCommand : IDbCommand
    {
        /// <summary>
        /// Used only for its Parameters collection; ExecuteReader casts every entry to
        /// SqlParameter, which is what CreateParameter hands out.
        /// </summary>
        readonly SqlCommand holder = new SqlCommand();
        public DataTable Result = new DataTable();
        public Exception Failure;
        public string ExecutedText;
        public List<string> ExecutedParameters = new List<string>();

        public string CommandText { get; set; }
        public int CommandTimeout { get; set; }
        public CommandType CommandType { get; set; }
        public IDbConnection Connection { get; set; }
        public IDataParameterCollection Parameters { get { return holder.Parameters; } }
        public IDbTransaction Transaction { get; set; }
        public UpdateRowSource UpdatedRowSource { get; set; }
        public void Cancel() { }
        public IDbDataParameter CreateParameter() { return new SqlParameter(); }
        public int ExecuteNonQuery() { throw new NotSupportedException(); }
        public IDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }
        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            // Text and parameters are recorded before the Failure check, so a failing run still
            // shows exactly what was sent.
            ExecutedText = CommandText;
            foreach (SqlParameter p in holder.Parameters) ExecutedParameters.Add(p.ParameterName + "=" + p.Value);
            if (Failure != null) throw Failure;
            return Result.CreateDataReader();
        }
        public object ExecuteScalar() { throw new NotSupportedException(); }
        public void Prepare() { }
        public void Dispose() { }
    }
}
