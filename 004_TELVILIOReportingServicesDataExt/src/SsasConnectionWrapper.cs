namespace TELVILIO.ReportingServices.DataExtension
{
    using System;
    using Microsoft.AnalysisServices.AdomdClient;
    using Microsoft.ReportingServices.DataProcessing;

    /// <summary>
    /// Analysis Services connection: opens with the current user's connection options
    /// (Roles/CustomData/EffectiveUserName) and creates the filtering SsasCommand
    /// </summary>
    public sealed class SsasConnectionWrapper : ConnectionExtension
    {
        public SsasConnectionWrapper()
            : base(new AdomdConnection())
        {
        }

        public override void Open()
        {
            UnderlyingConnection.ConnectionString = AppendCredentials() + ";" + Utils.GetConnectionOptions(false);
            UnderlyingConnection.Open();
        }

        // The report server's user name and password go into the connection string (AppendCredentials).
        protected override System.Data.Common.DbConnectionStringBuilder GetDbConnectionStringBuilder()
        {
            return new System.Data.Common.DbConnectionStringBuilder { ConnectionString = m_connectionString };
        }

        public override IDbCommand CreateCommand()
        {
            return new SsasCommand(UnderlyingConnection.CreateCommand(), IntPtr.Zero);
        }

        public override string LocalizedName
        {
            get { return "TELVILIO SSAS Services"; }
        }
    }
}
