// Stand-in for the data-processing interfaces of the report server's
// Microsoft.ReportingServices.Interfaces.dll (namespace Microsoft.ReportingServices.DataProcessing):
// what a data extension implements and what the report server calls on it.
using System;
using System.Collections;
using Microsoft.ReportingServices.Interfaces;

namespace Microsoft.ReportingServices.DataProcessing
{
    // Same values as System.Data.CommandBehavior, so a cast carries them over.
    [Flags]
    public enum CommandBehavior
    {
        SingleResult = 1,
        SchemaOnly = 2
    }

    // Same values as System.Data.CommandType.
    public enum CommandType
    {
        Text = 1,
        StoredProcedure = 4,
        TableDirect = 512
    }

    public interface IDbConnection : IDisposable, IExtension
    {
        string ConnectionString { get; set; }
        int ConnectionTimeout { get; }
        IDbTransaction BeginTransaction();
        IDbCommand CreateCommand();
        void Open();
        void Close();
    }

    public interface IDbConnectionExtension : IDbConnection
    {
        string Impersonate { set; }
        string UserName { set; }
        string Password { set; }
        bool IntegratedSecurity { get; set; }
    }

    public interface IDbTransaction : IDisposable
    {
        void Commit();
        void Rollback();
    }

    public interface IDbCommand : IDisposable
    {
        string CommandText { get; set; }
        int CommandTimeout { get; set; }
        CommandType CommandType { get; set; }
        IDataParameterCollection Parameters { get; }
        IDbTransaction Transaction { get; set; }
        void Cancel();
        IDataParameter CreateParameter();
        IDataReader ExecuteReader(CommandBehavior behavior);
    }

    public interface IDataParameter
    {
        string ParameterName { get; set; }
        object Value { get; set; }
    }

    public interface IDataMultiValueParameter : IDataParameter
    {
        object[] Values { get; set; }
    }

    public interface IDataParameterCollection : IEnumerable
    {
        int Add(IDataParameter parameter);
    }

    public interface IDataReader : IDisposable
    {
        int FieldCount { get; }
        Type GetFieldType(int fieldIndex);
        string GetName(int fieldIndex);
        int GetOrdinal(string fieldName);
        object GetValue(int fieldIndex);
        bool Read();
    }

    public interface IDbCollationProperties
    {
        bool GetCollationProperties(out string cultureName, out bool caseSensitive, out bool accentSensitive, out bool kanatypeSensitive, out bool widthSensitive);
    }

    public interface IDbConnectionWrapper
    {
        System.Data.IDbConnection Connection { get; }
    }
}
