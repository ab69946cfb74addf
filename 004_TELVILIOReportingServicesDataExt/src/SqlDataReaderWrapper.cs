/*
 * Passes each member through to the wrapped ADO.NET reader, so SQL Server rows reach Reporting
 * Services through the base wrapper.
 */
namespace TELVILIO.ReportingServices.DataExtension
{
	using System.Data;
	using System.Data.SqlClient;
	using Microsoft.ReportingServices.DataProcessing;
	using IDataReader = System.Data.IDataReader;

	/// <summary>
	/// Sql specific DataReader wrapper
	/// </summary>
	public class SqlDataReaderWrapper : DataReaderWrapper
	{
		#region fields
		private bool?[] m_spatialInfo;
		#endregion //

		/// <summary>
		/// constructor
		/// </summary>
		public SqlDataReaderWrapper(IDataReader underlyingReader)
			: base(underlyingReader) { }

		/// <summary>
		/// GetValue mehtod
		/// </summary>
		public override object GetValue(int fieldIndex)
		{
            // Returns the underlying value unchanged, including DBNull for SQL NULL.
            object value = UnderlyingReader.GetValue(fieldIndex);
            return value;
		}
	}
}
