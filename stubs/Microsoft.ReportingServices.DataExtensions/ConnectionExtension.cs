// Stand-in for the report server's ConnectionExtension (data-extension base classes):
// a report-server connection over an ADO.NET connection, with the credentials the report server sets.
using System;
using System.Data.Common;

namespace Microsoft.ReportingServices.DataProcessing
{
    public abstract class ConnectionExtension : BaseDataWrapper, IDbConnectionExtension
    {
        protected string m_connectionString;
        protected string m_userName;
        protected string m_password;
        protected bool m_integratedSecurity;

        protected ConnectionExtension(System.Data.IDbConnection connection) : base(connection) { }

        public System.Data.IDbConnection UnderlyingConnection
        {
            get { return (System.Data.IDbConnection)UnderlyingObject; }
        }

        public abstract string LocalizedName { get; }

        public virtual void SetConfiguration(string configuration) { }

        public virtual string ConnectionString
        {
            get { return m_connectionString; }
            set { m_connectionString = value; }
        }

        public virtual int ConnectionTimeout
        {
            get { return UnderlyingConnection.ConnectionTimeout; }
        }

        public virtual string Impersonate { set { } }
        public virtual string UserName { set { m_userName = value; } }
        public virtual string Password { set { m_password = value; } }
        public virtual bool IntegratedSecurity
        {
            get { return m_integratedSecurity; }
            set { m_integratedSecurity = value; }
        }

        // Puts the user name and password the report server set into the connection string,
        // through the provider's connection-string builder; without a builder the string stays as it is.
        protected virtual string AppendCredentials()
        {
            if (m_connectionString == null || (m_userName == null && m_password == null))
                return m_connectionString;
            DbConnectionStringBuilder builder = GetDbConnectionStringBuilder();
            if (builder == null)
                return m_connectionString;
            if (m_userName != null) builder["User ID"] = m_userName;
            if (m_password != null) builder["Password"] = m_password;
            return builder.ConnectionString;
        }

        protected virtual DbConnectionStringBuilder GetDbConnectionStringBuilder()
        {
            return null;
        }

        public virtual void Open()
        {
            UnderlyingConnection.ConnectionString = AppendCredentials();
            UnderlyingConnection.Open();
        }

        public virtual void Close()
        {
            UnderlyingConnection.Close();
        }

        public virtual IDbTransaction BeginTransaction()
        {
            return new TransactionWrapper(UnderlyingConnection.BeginTransaction());
        }

        public virtual IDbCommand CreateCommand()
        {
            return new CommandWrapper(UnderlyingConnection.CreateCommand(), true);
        }
    }

    // The report-server transaction over an ADO.NET transaction.
    public class TransactionWrapper : BaseDataWrapper, IDbTransaction
    {
        public TransactionWrapper(System.Data.IDbTransaction transaction) : base(transaction) { }

        public System.Data.IDbTransaction UnderlyingTransaction
        {
            get { return (System.Data.IDbTransaction)UnderlyingObject; }
        }

        public virtual void Commit() { UnderlyingTransaction.Commit(); }
        public virtual void Rollback() { UnderlyingTransaction.Rollback(); }
    }
}
