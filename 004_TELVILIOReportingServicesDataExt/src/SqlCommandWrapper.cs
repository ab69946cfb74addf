/*
 * Runs SQL Server commands so that parameters can carry several values: parameters are created as
 * multi-value wrappers, and ExecuteReader expands them into the command only for the duration of
 * the execution.
 */
namespace TELVILIO.ReportingServices.DataExtension
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Data.Common;
	using System.Collections;
	using Microsoft.ReportingServices.DataProcessing;
	using IDbCommand = System.Data.IDbCommand;
	using IDataReader = Microsoft.ReportingServices.DataProcessing.IDataReader;
	using IDataParameter = Microsoft.ReportingServices.DataProcessing.IDataParameter;

	public sealed class SqlCommandWrapper : CommandWrapperExtension
	{
		internal SqlCommandWrapper(IDbCommand command)
			: base(command, true) { }

		/// <summary>
		/// A ParameterMultiValueWrapper can hold a Values array, which the rewrite expands when the
		/// command executes.
		/// </summary>
		public override IDataParameter CreateParameter() 
		{ 
			return new ParameterMultiValueWrapper(UnderlyingCommand.CreateParameter()); 
		}

		public override IDataReader ExecuteReader(Microsoft.ReportingServices.DataProcessing.CommandBehavior behavior)
		{
			string paramName; ArrayList list; int count; bool rewritten = false;
			IDataReader rd;

			// The text and parameter state are saved before the rewrite. The finally block
			// restores them only when the rewrite changed something, even if execution throws, so
			// the command keeps its original placeholders for later runs.
			base.SaveCommandObject(out list, out count, out paramName);
			try
			{
				rewritten = base.RewriteMultiValueParameters(count, ServerType.SQLServer);
				rd = new SqlDataReaderWrapper(UnderlyingCommand.ExecuteReader(ConvertCommandBehavior(behavior)));
			}
			finally
			{
				if (rewritten)
				{
					base.RestoreCommandObject(list, count, paramName);
				}
			}

			return rd;
		}

		/// <summary>
		/// Command Timeout Property
		/// </summary>
		public override int CommandTimeout 
		{
			get
			{
				return base.CommandTimeout;
			}
			set
			{
				// Zero or a negative value becomes Int32.MaxValue - 1; for example 0 gives
				// 2147483646.
				if (value <= 0)
				{
					base.CommandTimeout = Int32.MaxValue - 1;
				}
				else
				{
					base.CommandTimeout = value;
				}
			}
		}
	}
}
