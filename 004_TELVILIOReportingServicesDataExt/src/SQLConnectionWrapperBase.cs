/*
 * Wraps a SqlConnection for Reporting Services and adds Windows impersonation and a SQL Server
 * application role to every connection it opens. Open first switches the connection string to
 * integrated security when it has no User ID. Under integrated security it may then impersonate a
 * Windows account, using logon tokens kept in the shared Utils.usersPrimaryTokens cache, which a
 * static lock guards. It then opens the base connection and activates the application role with
 * sys.sp_setapprole, keeping the cookie that call returns. Close undoes the impersonation, unsets
 * the role with that cookie and then closes the base connection.
 */
using System;
using System.Collections.Generic;

namespace TELVILIO.ReportingServices.DataExtension
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Common;
	using System.Data.SqlClient;
	using System.Diagnostics;
	using System.Globalization;
	using System.Security;
	using System.Security.Permissions;
	using System.Security.Principal;
	using System.Runtime.InteropServices;
	using System.Collections.Generic;
	using Microsoft.ReportingServices.DataProcessing;
	using IDbCommand = Microsoft.ReportingServices.DataProcessing.IDbCommand;
	using IDbTransaction = Microsoft.ReportingServices.DataProcessing.IDbTransaction;
	using IDbConnection = System.Data.IDbConnection;
	using CommandType = System.Data.CommandType;

	/// <summary>
	/// Base class for the Sql supported wrapper classes
	/// inherits from ConnectionWrapper and defines Microsoft.ReportingServices.DataProcessing.DataExtension interfaces
	/// that are available for specific data sources
	/// </summary>

	public abstract class SqlConnectionWrapperBase : ConnectionExtension,
					   IDbCollationProperties,
					   IDbConnectionWrapper
	{
		/// <summary>
		/// Set only through the Impersonate property; while it is non-null, ConnectionString
		/// appends Pooling=false and ImpersonateUser issues SETUSER with this value.
		/// </summary>
		private string m_impersonateUser;
		/// <summary>
		/// Holds either the duplicated token that Open impersonates with or the current identity's
		/// token; Close releases it only when an impersonation context exists.
		/// </summary>
		private IntPtr m_impersonationToken = IntPtr.Zero;
		/// <summary>
		/// Comes from WindowsIdentity.Impersonate in Open; Close undoes and disposes it, then
		/// releases m_impersonationToken.
		/// </summary>
		WindowsImpersonationContext context = null;
		byte[] roleCookie = null;
		/// <summary>
		/// Per instance, so each wrapper logs its connection string only on its first Open.
		/// </summary>
		private bool isNotShown = true;
		/// <summary>
		/// Static, so a single lock covers the token cache for all instances and threads.
		/// </summary>
		private static object syncObject = new object();

		/// <summary>
		/// Releases the duplicated impersonation token handle in Close.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool CloseHandle(IntPtr hObject);

		/// <summary>
		/// Each wrapper owns a new SqlConnection as its underlying connection.
		/// </summary>
		protected SqlConnectionWrapperBase() : base(new SqlConnection()) { }
		/// <summary>
		/// Under integrated security, appends SSPI to the raw stored string instead of credentials
		/// and returns null when no string was set; otherwise the base class builds the
		/// credentials.
		/// </summary>
		protected override string AppendCredentials()
		{
			if (!m_integratedSecurity)
			{
				return base.AppendCredentials();
			}

			if (m_connectionString != null)
			{
				return m_connectionString + ";Integrated Security=SSPI";
			}

			return null;
		}

		/// <summary>
		/// Remembers the last transaction so the collation query can join it; Close clears it.
		/// </summary>
		IDbTransaction m_transaction;
		public override IDbTransaction BeginTransaction()
		{
			m_transaction = base.BeginTransaction();
			return m_transaction;
		}

		/// <summary>
		/// Wrapping in SqlCommandWrapper gives commands multi-value parameter rewriting and its
		/// timeout rule.
		/// </summary>
		public override IDbCommand CreateCommand()
		{
			return new SqlCommandWrapper(UnderlyingConnection.CreateCommand());
		}

		#region IDbCollationProperties Members

		/// <summary>
		/// Every output starts at null or false, so callers get defined values even when the lookup
		/// fails and false is returned. The base command is cast to CommandWrapper to reach the raw
		/// ADO.NET command.
		/// </summary>
		public bool GetCollationProperties(out string cultureName, out bool caseSensitive, out bool accentSensitive, out bool kanatypeSensitive, out bool widthSensitive)
		{
			cultureName = null;
			caseSensitive = false;
			accentSensitive = false;
			kanatypeSensitive = false;
			widthSensitive = false;
			using(CommandWrapper command = (CommandWrapper) base.CreateCommand()) {
				// SqlClient rejects a command on a connection with a pending local transaction
				// unless the command is enlisted in it, so the current transaction is attached.
				if(m_transaction != null)
				{
					command.Transaction = m_transaction;
				}
				CultureInfo localCulture;
				bool collationRetrieved = SqlGetCollationProperties.GetCollationProperties(command.UnderlyingCommand, out localCulture, out caseSensitive, out accentSensitive, out kanatypeSensitive, out widthSensitive);
				// The culture stays null when no row came back or the query failed, and
				// cultureName then stays null too.
				if(localCulture != null)
				{
					cultureName = localCulture.Name;
				}
				return collationRetrieved;
			}
		}

		#endregion //

		/// <summary>
		/// Returns null instead of throwing when the stored string cannot be parsed.
		/// </summary>
		protected override DbConnectionStringBuilder GetDbConnectionStringBuilder()
		{
			DbConnectionStringBuilder cnstrObj;
			try
			{
				cnstrObj = new SqlConnectionStringBuilder(m_connectionString);
				return cnstrObj;
			}
			catch
			{}
			return null;
		}

		/// <summary>
		/// The order matters: the connection string is normalised, then impersonation starts, then
		/// the connection opens while impersonating, and only then is the application role set on
		/// that open session.
		/// </summary>
		public override void Open()
		{
			IntPtr presultToken = IntPtr.Zero;
			IntPtr primaryToken = IntPtr.Zero;

			// Example: "Data Source=s;Initial Catalog=d" has no User ID, so Integrated
			// Security=True is added, m_integratedSecurity becomes true and the rewritten string
			// is stored.
			SqlConnectionStringBuilder sqlBuilder = new SqlConnectionStringBuilder(this.ConnectionString);
				if (string.IsNullOrEmpty(sqlBuilder.UserID))
				{
					sqlBuilder.IntegratedSecurity = m_integratedSecurity = true;
					this.ConnectionString = sqlBuilder.ToString();
				}

			if (m_integratedSecurity)
			{
				// Impersonation happens only when a user name was supplied or a SqlWindowsAccount
				// is configured; a supplied user name takes precedence and brings its own
				// password.
				if (!string.IsNullOrEmpty(m_userName) || !string.IsNullOrEmpty(Utils.SqlWindowsAccount))
				{
					string userToUse = m_userName;
					string passwordToUse = m_password;
					if (string.IsNullOrEmpty(userToUse))
					{
						userToUse = Utils.SqlWindowsAccount;
						passwordToUse = Utils.SqlWindowsPassword;
					}

					// Primary tokens are cached per user and password, so a cached token serves only
					// the credentials that logged it on.
					string tokenKey = userToUse + "\n" + passwordToUse;
					// The cache is only read under the lock, and the Win32 calls run after the
					// lock is released.
					IntPtr cachedToken = IntPtr.Zero;
					bool isCached;
					lock (syncObject)
					{
						isCached = Utils.usersPrimaryTokens.ContainsKey(tokenKey);
						if (isCached)
							cachedToken = Utils.usersPrimaryTokens[tokenKey];
					}
					bool newToken = !isCached;
					// LogonUser runs once per account and password; each Open only duplicates the
					// cached token.
					if (isCached)
					{
						// Level 2 duplicates the token as an impersonation token, which
						// impersonating the thread requires.
						if (Utils.DuplicateToken(cachedToken, 2, ref presultToken) != 0)
						{
							context = WindowsIdentity.Impersonate(presultToken);
							m_impersonationToken = presultToken;				
							if (Utils.DebugMode) Utils.LogEntry("Service is running as User: " + userToUse, EventLogEntryType.Information);
						}
						else
						{
							// A cached token that can no longer be duplicated is removed, and the
							// code falls through to a fresh logon.
							lock (syncObject)
							{
								Utils.usersPrimaryTokens.Remove(tokenKey);
							}
							newToken = true;
						}
					}

					if (newToken)
					{
						// On success the primary token is cached and kept open, so later Opens
						// only duplicate it.
						if (Utils.LogonUser(userToUse, null, passwordToUse, 8, 0, ref primaryToken))
						{
							if (Utils.DuplicateToken(primaryToken, 2, ref presultToken) != 0)
							{
								context = WindowsIdentity.Impersonate(presultToken);
								m_impersonationToken = presultToken;				
								try
								{
									lock (syncObject)
									{
										// Checked again inside the lock because another thread may
										// have cached the same key in the meantime; any failure to
										// cache is ignored.
										if (!Utils.usersPrimaryTokens.ContainsKey(tokenKey))
											Utils.usersPrimaryTokens.Add(tokenKey, primaryToken);
									}
								}
								catch { }

								if (Utils.DebugMode) Utils.LogEntry("Service is running as User: " + userToUse, EventLogEntryType.Information);
							}
							else
							{
								Utils.LogEntry("DuplicateToken Error: User Name = " + userToUse, EventLogEntryType.Error);
								// A failed duplication surfaces as a Win32Exception that carries
								// the last Win32 error.
								throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
							}
						}
						else
						{
							// When the named user cannot log on, the configured SqlWindowsAccount
							// is tried, but its token is cached under the user and password that were requested.
							if (!string.IsNullOrEmpty(Utils.SqlWindowsAccount) && (Utils.LogonUser(Utils.SqlWindowsAccount, null, Utils.SqlWindowsPassword, 8, 0, ref primaryToken)))
							{
								if (Utils.DuplicateToken(primaryToken, 2, ref presultToken) != 0)
								{
									context = WindowsIdentity.Impersonate(presultToken);
									m_impersonationToken = presultToken;				
									try
									{
										lock (syncObject)
										{
											if (!Utils.usersPrimaryTokens.ContainsKey(tokenKey))
												Utils.usersPrimaryTokens.Add(tokenKey, primaryToken);
										}
									}
									catch { }

									if (Utils.DebugMode) Utils.LogEntry("Service is running with Configured SqlWindowsAccount: " + userToUse, EventLogEntryType.Information);
								}
								else
								{
									Utils.LogEntry("DuplicateToken Error: Configured SqlWindowsAccount = " + userToUse, EventLogEntryType.Error);
									throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
								}
							}
							else
							{
								// Reached when both the requested user and the configured account
								// fail to log on.
								Utils.LogEntry("LogonUser Error: User Name = " + userToUse, EventLogEntryType.Error);
								throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
							}
						}
					}
				}
				else if (m_integratedSecurity || (string.IsNullOrEmpty(m_userName) && string.IsNullOrEmpty(Utils.SqlWindowsAccount)))
					m_impersonationToken = WindowsIdentity.GetCurrent().Token;
			}
			else
			{
				// With a User ID present, the integrated flag is still taken from the string, and
				// the process's current token is recorded without impersonating; Close does not
				// release that token because no context exists.
				if (sqlBuilder.IntegratedSecurity)
				{
					m_integratedSecurity = sqlBuilder.IntegratedSecurity;
					m_impersonationToken = WindowsIdentity.GetCurrent().Token;
				}
			}

			// The logged copy drops the Password keyword, so the log holds the string without its
			// password.
			if (isNotShown)
			{
				isNotShown = false;
				SqlConnectionStringBuilder logBuilder = new SqlConnectionStringBuilder(this.ConnectionString);
				logBuilder.Remove("Password");
				Utils.LogEntry("Sql Connection String used by TELVILIO SQL Data Extension: " + logBuilder.ToString(), System.Diagnostics.EventLogEntryType.Information);
			}

			// Opening while impersonating means an integrated-security login uses the impersonated
			// account.
			base.Open();

			bool tryAgain = false;
			// The role name comes from Utils.GetConnectionOptions(true) and the password from
			// Utils.SqlRolePassword.
			string prName = Utils.GetConnectionOptions(true);
			string prPassword = Utils.SqlRolePassword;
			SqlCommand command = new SqlCommand("sys.sp_setapprole", (SqlConnection)this.UnderlyingConnection);
			command.CommandType = CommandType.StoredProcedure;

			SqlParameter pr1 = new SqlParameter();
			pr1.Direction = ParameterDirection.Input;
			pr1.ParameterName = "@rolename";
			pr1.Value = prName;
			command.Parameters.Add(pr1);

			SqlParameter pr2 = new SqlParameter();
			pr2.Direction = ParameterDirection.Input;
			pr2.ParameterName = "@password";
			pr2.Value = prPassword;
			command.Parameters.Add(pr2);

			// Asking for a cookie is what lets Close unset the role later; the @cookie output
			// buffer is 1000 bytes.
			SqlParameter pr3 = new SqlParameter();
			pr3.Direction = ParameterDirection.Input;
			pr3.ParameterName = "@fCreateCookie";
			pr3.DbType = DbType.Boolean;
			pr3.Value = 1;
			command.Parameters.Add(pr3);

			SqlParameter pr4 = new SqlParameter();
			pr4.Direction = ParameterDirection.Input;
			pr4.ParameterName = "@encrypt";
			pr4.Value = "none";
			command.Parameters.Add(pr4);

			SqlParameter pr5 = new SqlParameter();
			pr5.ParameterName = "@cookie";
			pr5.DbType = DbType.Binary;
			pr5.Direction = ParameterDirection.Output;
			pr5.Size = 1000;
			command.Parameters.Add(pr5);

			SqlConnection connectionToExec = (SqlConnection)this.UnderlyingConnection;
			// If the connection is not open at this point, it is reopened before the role
			// procedure runs.
			if (!(connectionToExec.State == ConnectionState.Open))
			{
				connectionToExec.Close();
				connectionToExec.Open();
			}

			// Allows at most one retry: the first SqlException either reopens the connection or
			// provisions the role, then sets tryAgain; a second SqlException throws
			// InvalidOperationException.
			while (true)
			{
				try
				{
					command.ExecuteNonQuery();
					SqlParameter pr5Out = command.Parameters["@cookie"];
					roleCookie = (byte[])pr5Out.Value;
	
					// Once the role is active, USER_NAME() returns the role name, so a mismatch
					// means the role was not applied. That InvalidOperationException is not a
					// SqlException, so it escapes the loop without a retry.
					SqlCommand commandName = new SqlCommand("SELECT USER_NAME();", connectionToExec);
					string retName = commandName.ExecuteScalar() as string;

					if (prName != retName) 
					{
						Utils.LogEntry("Cannot set the SQL Application Role: " + prName, System.Diagnostics.EventLogEntryType.Error);
						throw new InvalidOperationException("Cannot set the SQL Application Role: " + prName);
					}
				}
				catch(SqlException ex)
				{
					if (tryAgain)
					{
						Utils.LogEntry("Cannot set the SQL Application Role: " + prName, System.Diagnostics.EventLogEntryType.Error);
						throw new InvalidOperationException("Cannot set the SQL Application Role: " + prName);
					}

					// Only this one SqlException, matched by error code, class 11 and number 0, is
					// handled by reopening the connection and retrying without provisioning.
					if (ex.ErrorCode == -2146232060 && ex.Class == 11 && ex.Number == 0)
					{
						connectionToExec.Close();
						connectionToExec.Open();
						tryAgain = true;
						continue;
					}
					Utils.LogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Warning);

					if (!(connectionToExec.State == ConnectionState.Open))
					{
						connectionToExec.Close();
						connectionToExec.Open();
					}

					// Replaces the text with a batch that creates or re-passwords the application
					// role, creates the SqlRoles schema, and creates usp_ProvisionNewUser and
					// SqlRoles.tblTest if they are missing. It then grants the role SELECT on that
					// schema. Quotes are doubled inside string literals and ']' inside the
					// bracketed name.
					SqlCommand commandRole = new SqlCommand("sys.sp_setapprole", connectionToExec);
					commandRole.CommandText = string.Format("IF  EXISTS (SELECT * FROM sys.database_principals WHERE name = N'{0}' AND type = 'A')\n" +
													"ALTER APPLICATION ROLE  [{2}] WITH PASSWORD = '{1}'\n" +
													"ELSE\n" +
													"CREATE APPLICATION ROLE [{2}] WITH PASSWORD = '{1}'; " +
													"IF NOT EXISTS (SELECT 1 FROM sys.schemas WHERE [name] = 'SqlRoles') EXEC('CREATE SCHEMA [SqlRoles] AUTHORIZATION [dbo]'); " +
													"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[usp_ProvisionNewUser]') AND type in (N'P', N'PC')) BEGIN " + 
														"EXEC ('CREATE PROCEDURE usp_ProvisionNewUser @UserName NVARCHAR(2000) AS EXEC (''GRANT SELECT ON SCHEMA::[SqlRoles] TO [''+ @UserName +'']'')'); " +
														" CREATE TABLE [SqlRoles].[tblTest] ([CreationTime] DATETIME); INSERT [SqlRoles].[tblTest]([CreationTime]) VALUES(GetDate()); END; " +
													"EXEC usp_ProvisionNewUser  N'{0}';", prName.Trim().Replace("'", "''"), prPassword.Trim().Replace("'", "''"), prName.Trim().Replace("]", "]]"));

					// Logged before the batch runs, so the entry appears even if the batch fails.
					Utils.LogEntry("The New SQL Application Role '" + prName + "' has been automatically added to Server: " + sqlBuilder.DataSource + " and Database: " + sqlBuilder.InitialCatalog, System.Diagnostics.EventLogEntryType.Warning);
					commandRole.ExecuteScalar();
					tryAgain = true;
					continue;
				}
				break;
			}
		}

		/// <summary>
		/// Teardown runs in this order: end impersonation, unset the role, then close the base
		/// connection. The impersonation step swallows its errors so the later steps still run.
		/// </summary>
		public override void Close()
		{
			if (m_impersonationToken != IntPtr.Zero)
			{
				try
				{
					if (context != null)
					{
						context.Undo();
						context.Dispose();
						context = null;
						CloseHandle(m_impersonationToken);
						m_impersonationToken = IntPtr.Zero;
					}
				}
				catch {}
			}

			// The role is unset before base.Close because the cookie belongs to this open session;
			// on a SqlException only a warning is logged and roleCookie stays set.
			if(roleCookie != null)
			{
				try
				{
					SqlCommand command = new SqlCommand("sys.sp_unsetapprole", (SqlConnection)this.UnderlyingConnection);
					command.CommandType = CommandType.StoredProcedure;
					SqlParameter cookieParameter = new SqlParameter();
					cookieParameter.Direction = ParameterDirection.Input;
					cookieParameter.ParameterName = "@cookie";
					cookieParameter.Value = roleCookie;
					command.Parameters.Add(cookieParameter);
					command.ExecuteNonQuery();

					roleCookie = null;
				}
				catch(SqlException ex)
				{
					Utils.LogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Warning);
				}
			} 
			base.Close();
			m_transaction = null;
		}

		/// <summary>
		/// Does nothing while no user was set through Impersonate; otherwise runs SETUSER on the
		/// underlying connection, passing the name as a string parameter.
		/// </summary>
		private void ImpersonateUser()
		{
			if(m_impersonateUser != null)
			{
				string param = "@ImpersonatedUser";

				System.Data.IDbCommand command = UnderlyingConnection.CreateCommand();

				command.CommandText = "SETUSER " + param;

				IDbDataParameter p = command.CreateParameter();
				p.Direction = ParameterDirection.Input;
				p.ParameterName = param;
				p.DbType = DbType.String;
				p.Value = m_impersonateUser;

				command.Parameters.Add (p);
				command.ExecuteNonQuery();
			}
		}

		#region IDbConnection Members

		/// <summary>
		/// The getter adds Pooling=false only while an impersonated user is set; for example "Data
		/// Source=s" becomes "Data Source=s;Pooling=false". The setter stores the raw value that
		/// AppendCredentials and GetDbConnectionStringBuilder read.
		/// </summary>
		public override string ConnectionString
		{
			get
			{
				string modifiedConnectionString = base.ConnectionString;

				// Ok not to pool if we are impersonating
				if((modifiedConnectionString != null) &&
					(m_impersonateUser != null))
				{
					modifiedConnectionString += ";Pooling=false";
				}

				return modifiedConnectionString;
			}
			set
			{
				m_connectionString = value;
			}
		}

		/// <summary>
		/// Write-only; a null value switches off both the pooling change and SETUSER.
		/// </summary>
		public override string Impersonate
		{
			set
			{
				m_impersonateUser = value;
			}
		}
		#endregion

		#region IDbConnectionWrapper Members

		/// <summary>
		/// The current string is pushed to the connection only while it is closed, because
		/// SqlConnection does not accept a new connection string while it is open.
		/// </summary>
		IDbConnection IDbConnectionWrapper.Connection
		{
			get
			{
				IDbConnection connection = UnderlyingConnection;

				if (connection.State != ConnectionState.Open)
				{
					connection.ConnectionString=ConnectionString;
				}

				return connection;
			}
		}

		#endregion
	}
}
