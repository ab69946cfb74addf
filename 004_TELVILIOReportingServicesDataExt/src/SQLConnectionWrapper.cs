namespace TELVILIO.ReportingServices.DataExtension
{
	using System.Data.Common;
	using System.Data.SqlClient;
	using System.Security;
	using System.Security.Permissions;
	using System.Security.Principal;
	using Microsoft.ReportingServices.DataProcessing;

    /// <summary>
    /// Sql wrapper class for ConnectionWrapper
    /// </summary>
	public sealed class SqlConnectionWrapper : SqlConnectionWrapperBase
	{
		/// <summary>
		/// LocalizedName method - supports the IExtension interface
		/// </summary>
		public override string LocalizedName
		{
			get
			{
				// The name the report server shows for this data extension.
				return "TELVILIO SQL Services";
			}
		}

		/// <summary>
		/// constructor
		/// </summary>
		public SqlConnectionWrapper() : base() {}
	}
}
