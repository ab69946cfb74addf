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
