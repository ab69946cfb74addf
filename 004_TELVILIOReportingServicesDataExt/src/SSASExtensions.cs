/*
 * Supplies a Reporting Services data extension with per-user connection settings, taken either
 * from the ASP.NET membership user or from values placed on the logical call context. The static
 * constructor reads the app settings once into the static fields of Utils. GetConnectionOptions
 * then combines those flags with the current user: for SQL it yields a role list or a user name,
 * and for Analysis Services a Roles=, CustomData= or EffectiveUserName= connection-string
 * fragment. GetCustomData and GetUserEmailAddress use the same approval checks, and LogEntry sends
 * diagnostics to the Windows event log with a text-file fallback. OleDbConnectionWrapper adds SSPI
 * integrated security to OLE DB connection strings that name a SQL Server provider or a file.
 */
using System;
using System.Collections.Generic;
using Microsoft.ReportingServices.DataProcessing;
using Microsoft.AnalysisServices.AdomdClient;
using System.Configuration;
using System.IO;
using System.Security.Principal;
using System.Text.RegularExpressions;
using Microsoft.AnalysisServices;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;
using System.Diagnostics;
using System.Web;
using System.Web.Security;
using System.Runtime.Remoting.Messaging;

namespace TELVILIO.ReportingServices.DataExtension
{
    internal static class Utils
    {
        /// <summary>
        /// Event log source passed to EventLog.WriteEntry in LogEntry; if writing under it fails,
        /// LogEntry falls back to a text file.
        /// </summary>
        internal static string SourceApp = "TELVILIO SSAS Data Extension";

        /// <summary> We need that group if nothing is set </summary>
        internal static string UnattendedExecutionRole = "";

        /// <summary>
        /// Win32 logon import; SetLastError lets a caller read the failure code through
        /// Marshal.GetLastWin32Error, and the token comes back through the ref parameter.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.DLL", SetLastError = true)]
        internal static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        /// <summary>
        /// Numeric values follow the Win32 SECURITY_IMPERSONATION_LEVEL order, so a member can be
        /// cast to int for DuplicateToken's impersonationLevel argument.
        /// </summary>
        public enum ImpersonationLevel
        {
            SecurityAnonymous = 0,
            SecurityIdentification = 1,
            SecurityImpersonation = 2,
            SecurityDelegation = 3
        }

        /// <summary>
        /// Returns an int rather than a bool; nonzero means the duplicate token was written to
        /// hNewToken.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        internal static extern int DuplicateToken(IntPtr hToken, int impersonationLevel, ref IntPtr hNewToken);

        [System.Runtime.InteropServices.DllImport("advapi32.DLL")]
        public static extern bool ImpersonateLoggedOnUser(IntPtr hToken);

        /// <summary>
        /// Ends any impersonation on the calling thread, returning it to the process identity;
        /// GetConnectionOptions calls it in the EffectiveUserName branch.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.DLL")]
        public static extern bool RevertToSelf();

        /// <summary>
        /// The initial values below are the defaults used when a setting is missing, empty or not a
        /// valid Boolean; the static constructor overwrites them.
        /// </summary>
        internal static bool DebugMode = false;
        internal static bool UseSsasRoles = false;

        /// <summary>
        /// Unlike UseSsasRoles, this starts as true, so SQL connections use role lists unless the
        /// setting says false.
        /// </summary>
        internal static bool UseSqlRoles = true;
        internal static bool UseEffectiveUserName = false;
        internal static bool UseUserNameInCustomData = true;
        internal static string SsasWindowsAccount = null;
        internal static string SsasWindowsPassword = null;
        internal static string SqlWindowsAccount = null;
        internal static string SqlWindowsPassword = null;
        /// <summary>
        /// Replaced only by a non-empty SqlRolePassword setting, and masked as **** in the startup
        /// log.
        /// </summary>
        internal static string SqlRolePassword = "P@ssword";
        /// <summary>
        /// Read from the connectionStrings section rather than appSettings.
        /// </summary>
        internal static string SqlStorageConnectionString = "";
        internal static bool UseManualFiltering = false;
        /// <summary>
        /// Filled from the pipe-separated CubeNames setting, without duplicate entries.
        /// </summary>
        internal static List<string> CubeNames = new List<string>();
        internal static string FilterSqlStatement = null;
        internal static bool UseManualFilterCaching = true;
        internal static Dictionary<string, string> ManualUsersFilters = new Dictionary<string, string>();
        internal static Dictionary<string, IntPtr> usersPrimaryTokens = new Dictionary<string, IntPtr>();

        /// <summary>
        /// Runs once before the first use of Utils. An exception at any step skips every later
        /// step, so the remaining fields keep their defaults, and only a generic error is logged.
        /// </summary>
        static Utils()
        {
            try
            {
                string debugMode = ConfigurationManager.AppSettings["DebugMode"];
                bool mode = false;
                if (!string.IsNullOrEmpty(debugMode))
                {
                    // TryParse accepts "true" or "false" in any letter case; a value such as "yes"
                    // fails and leaves the default. The shared variable mode is assigned to a
                    // field only on success.
                    if (Boolean.TryParse(debugMode, out mode))
                        DebugMode = mode;
                }

                string useSsasRoles = ConfigurationManager.AppSettings["UseSsasRoles"];
                if (!string.IsNullOrEmpty(useSsasRoles))
                {
                    if (Boolean.TryParse(useSsasRoles, out mode))
                        UseSsasRoles = mode;
                }

                string useSqlRoles = ConfigurationManager.AppSettings["UseSqlRoles"];
                if (!string.IsNullOrEmpty(useSqlRoles))
                {
                    if (Boolean.TryParse(useSqlRoles, out mode))
                        UseSqlRoles = mode;
                }

                string unattendedExecutionRole = ConfigurationManager.AppSettings["UnattendedExecutionRole"];
                if (!string.IsNullOrEmpty(unattendedExecutionRole))
                    UnattendedExecutionRole = unattendedExecutionRole.Trim();

                string useEffectiveUserName = ConfigurationManager.AppSettings["UseEffectiveUserName"];
                if (!string.IsNullOrEmpty(useEffectiveUserName))
                {
                    if (Boolean.TryParse(useEffectiveUserName, out mode))
                        UseEffectiveUserName = mode;
                }

                string useUserNameInCustomData = ConfigurationManager.AppSettings["UseUserNameInCustomData"];
                if (!string.IsNullOrEmpty(useUserNameInCustomData))
                {
                    if (Boolean.TryParse(useUserNameInCustomData, out mode))
                        UseUserNameInCustomData = mode;
                }

                // Raw reads: a missing key leaves the field null; no trimming or default is
                // applied.
                SqlWindowsAccount = ConfigurationManager.AppSettings["SqlWindowsAccount"];
                SqlWindowsPassword = ConfigurationManager.AppSettings["SqlWindowsPassword"];

                SsasWindowsAccount = ConfigurationManager.AppSettings["SsasWindowsAccount"];
                SsasWindowsPassword = ConfigurationManager.AppSettings["SsasWindowsPassword"];

                string sqlRolePassword = ConfigurationManager.AppSettings["SqlRolePassword"];
                if (!string.IsNullOrEmpty(sqlRolePassword))
                    SqlRolePassword = ConfigurationManager.AppSettings["SqlRolePassword"];

                // The indexer returns null when no entry has this name, so the property access
                // throws and control jumps to the catch, leaving UseManualFiltering, CubeNames,
                // UseManualFilterCaching and FilterSqlStatement at their defaults.
                SqlStorageConnectionString = ConfigurationManager.ConnectionStrings["SqlStorageConnectionString"].ConnectionString;

                string useManualFiltering = ConfigurationManager.AppSettings["UseManualFiltering"];
                if (!string.IsNullOrEmpty(useManualFiltering))
                {
                    if (Boolean.TryParse(useManualFiltering, out mode))
                        UseManualFiltering = mode;
                }

                string cubeNames = ConfigurationManager.AppSettings["CubeNames"];
                if (!string.IsNullOrEmpty(cubeNames))
                {
                    // Example: "Sales|Finance|Sales" yields Sales and Finance. Segments are not
                    // trimmed, so " Sales" counts as a distinct name, and "A||B" keeps an empty
                    // entry.
                    string[] cubeNameArray = cubeNames.Split(new char[] { '|' });
                    for (int n = 0; n < cubeNameArray.Length; n ++)
                    {
                        if (!CubeNames.Contains(cubeNameArray[n]))
                            CubeNames.Add(cubeNameArray[n]);
                    }
                }

                string useManualFilterCaching = ConfigurationManager.AppSettings["UseManualFilterCaching"];
                if (!string.IsNullOrEmpty(useManualFilterCaching))
                {
                    if (Boolean.TryParse(useManualFilterCaching, out mode))
                        UseManualFilterCaching = mode;
                }

                FilterSqlStatement = ConfigurationManager.AppSettings["FilterSqlStatement"];

                // Only the role password appears here, and only as a mask; the two Windows
                // passwords are not included.
                Utils.LogEntry(String.Format("Configuration: DebugMode={0}, UseSsasRoles={1},  UseSqlRoles={2}, UseUserNameInCustomData = {3}, SqlRolePassword={4}, SsasWindowsAccount={5}, SqlWindowsAccount={6}, UseManualFiltering = {7}, CubeNames = {8}, FilterSqlStatement = {9}, UseManualFilterCaching = {10}", DebugMode, UseSsasRoles, UseSqlRoles, UseUserNameInCustomData, string.IsNullOrEmpty(SqlRolePassword) ? "" : "****", SsasWindowsAccount, SqlWindowsAccount, UseManualFiltering, cubeNames, FilterSqlStatement, UseManualFilterCaching), EventLogEntryType.Information);
            }
            catch (Exception ex)
            {
                // The exception's message is not written, only this fixed text.
                Utils.LogEntry("Configuration Parsing Error", EventLogEntryType.Error);
            }

        }

        /// <summary>
        /// Resolves an identifier for the current user from one of three sources: the membership
        /// user, else call-context values while an HTTP request is present, else call-context
        /// values outside a request. Each path returns the e-mail when it is non-empty and
        /// otherwise the user name. A failed approval or name check throws SecurityException after
        /// logging.
        /// </summary>
        internal static string GetUserEmailAddress()
        {
            MembershipUser currentUser = Membership.GetUser();
            if (currentUser != null)
            {
                // Verify that the user is registered and is not locked out.
                if (!currentUser.IsApproved)
                {
                    LogEntry("Connection String:  ASP.NET User is not logged in.", EventLogEntryType.Error);
                    throw new System.Security.SecurityException("User is not logged in.");
                }

                // Make sure the login name is present.
                if (string.IsNullOrEmpty(currentUser.UserName))
                {
                    LogEntry("Connection String: Invalid ASP.NET User Name.", EventLogEntryType.Error);
                    throw new System.Security.SecurityException("Invalid User Name.");
                }

                // Example: a user named user1 with an empty Email returns "user1"; with an Email
                // set, the Email is returned.
                return string.IsNullOrEmpty(currentUser.Email) ? currentUser.UserName : currentUser.Email;
            }
            else
            {
                string UserName;
                string Email;
                string Roles;
                string IsApproved;

                // Membership.GetUser returned null here, so identity must come from the logical
                // call context for both request and non-request execution.
                if (HttpContext.Current != null && HttpContext.Current.Request != null)
                {
                    // The user that the e-mail delivery extension runs the report for, never the request's own query string.
                    UserName = CallContext.LogicalGetData("UserName") as string;
                    Email = CallContext.LogicalGetData("Email") as string;
                    Roles = CallContext.LogicalGetData("Roles") as string;
                    IsApproved = CallContext.LogicalGetData("IsApproved") as string;

                    // Approval requires the exact string "1"; null, "true" or "0" all throw.
                    if (IsApproved != "1")
                    {
                        LogEntry("Connection String:  ASP.NET User is not logged in.", EventLogEntryType.Error);
                        throw new System.Security.SecurityException("User is not logged in.");
                    }

                    // No user-name check is made on this path, so with neither value on the call
                    // context the result is null.
                    return string.IsNullOrEmpty(Email) ? UserName : Email;
                }
                else
                {
                    UserName = CallContext.LogicalGetData("UserName") as string;
                    Email = CallContext.LogicalGetData("Email") as string;
                    Roles = CallContext.LogicalGetData("Roles") as string;
                    IsApproved = CallContext.LogicalGetData("IsApproved") as string;

                    if (string.IsNullOrEmpty(UserName))
                    {
                        LogEntry("Data Extension Error: Invalid Membership User. ", EventLogEntryType.Error);
                        throw new System.Security.SecurityException("Data Extension Error: Invalid Membership User");
                    }

                    if (IsApproved != "1")
                    {
                        LogEntry("Connection String:  ASP.NET User is not logged in.", EventLogEntryType.Error);
                        throw new System.Security.SecurityException("Data Extension Error: User is not logged in.");
                    }

                    return string.IsNullOrEmpty(Email) ? UserName : Email;
                }
            }
        }

        /// <summary>
        /// Follows the same three sources and checks as GetUserEmailAddress. The result is the user
        /// name when UseUserNameInCustomData is set, and otherwise the e-mail, falling back to the
        /// user name. Outside a request, a missing user name returns "" instead of throwing;
        /// GetConnectionOptions treats "" as no custom data.
        /// </summary>
        internal static string GetCustomData()
        {
            MembershipUser currentUser = Membership.GetUser();
            if (currentUser != null)
            {
                // Verify that the user is registered and is not locked out.
                if (!currentUser.IsApproved)
                {
                    LogEntry("Connection String:  ASP.NET User is not logged in.", EventLogEntryType.Error);
                    throw new System.Security.SecurityException("User is not logged in.");
                }

                // Make sure the login name is present.
                if (string.IsNullOrEmpty(currentUser.UserName))
                {
                    LogEntry("Connection String: Invalid ASP.NET User Name.", EventLogEntryType.Error);
                    throw new System.Security.SecurityException("Invalid User Name.");
                }

                // Example: with UseUserNameInCustomData false, user1 with Email set returns the
                // Email, and with an empty Email returns "user1".
                return UseUserNameInCustomData ? currentUser.UserName : (string.IsNullOrEmpty(currentUser.Email) ? currentUser.UserName : currentUser.Email);
            }
            else
            {
                string UserName;
                string Email;
                string Roles;
                string IsApproved;

                if (HttpContext.Current != null && HttpContext.Current.Request != null)
                {
                    // The user that the e-mail delivery extension runs the report for, never the request's own query string.
                    UserName = CallContext.LogicalGetData("UserName") as string;
                    Email = CallContext.LogicalGetData("Email") as string;
                    Roles = CallContext.LogicalGetData("Roles") as string;
                    IsApproved = CallContext.LogicalGetData("IsApproved") as string;

                    if (IsApproved != "1")
                    {
                        LogEntry("Connection String:  ASP.NET User is not logged in.", EventLogEntryType.Error);
                        throw new System.Security.SecurityException("User is not logged in.");
                    }

                    return UseUserNameInCustomData ? UserName : (string.IsNullOrEmpty(Email) ? UserName : Email);
                }
                else
                {
                    UserName = CallContext.LogicalGetData("UserName") as string;
                    Email = CallContext.LogicalGetData("Email") as string;
                    Roles = CallContext.LogicalGetData("Roles") as string;
                    IsApproved = CallContext.LogicalGetData("IsApproved") as string;

                    if (string.IsNullOrEmpty(UserName))
                    {
                        LogEntry("Data Extension Error: Invalid Membership User. ", EventLogEntryType.Error);
                        // This empty result lets unattended runs with no user continue: the SSAS
                        // roles branch then omits CustomData, and the CustomData branch
                        // substitutes UnattendedExecutionRole.
                        return "";
                    }

                    if (IsApproved != "1")
                    {
                        LogEntry("Connection String:  ASP.NET User is not logged in.", EventLogEntryType.Error);
                        throw new System.Security.SecurityException("Data Extension Error: User is not logged in.");
                    }

                    return UseUserNameInCustomData ? UserName : (string.IsNullOrEmpty(Email) ? UserName : Email);
                }
            }
        }

        /// <summary>
        /// For isSql true, returns a bare comma-separated role list or a user name. For isSql
        /// false, returns a connection-string fragment ending in a semicolon. Roles come from the
        /// membership Roles API, from the call-context Roles value, or from UnattendedExecutionRole
        /// as the last fallback. A SecurityException is thrown when no role can be found or
        /// approval fails.
        /// </summary>
        internal static string GetConnectionOptions(bool isSql)
        {
            string optionsString = "";
            string dimensionString = ""; /* Gets set latest in this method */

            MembershipUser currentUser;
            // && binds tighter than ||, so this reads (UseSsasRoles && !isSql) || (UseSqlRoles &&
            // isSql): roles are needed only when the flag for the requested target is on.
            if (UseSsasRoles && !isSql || UseSqlRoles && isSql)
            {
                currentUser = Membership.GetUser();
                if (currentUser != null)
                {
                    // Verify that the user is registered and is not locked out.
                    if (!currentUser.IsApproved)
                    {
                        LogEntry("Connection String:  ASP.NET User is not logged in.", EventLogEntryType.Error);
                        throw new System.Security.SecurityException("User is not logged in.");
                    }

                    // Make sure the login name is present.
                    if (string.IsNullOrEmpty(currentUser.UserName))
                    {
                        LogEntry("Connection String: Invalid ASP.NET User Name.", EventLogEntryType.Error);
                        throw new System.Security.SecurityException("Invalid User Name.");
                    }

                    // Roles here is the System.Web.Security.Roles class, because the local string
                    // named Roles exists only in the else block. Example: roles Sales and Admin
                    // give "Sales,Admin".
                    dimensionString = string.Join(",", Roles.GetRolesForUser());
                }
                else
                {
                    string UserName;
                    string Email;
                    string Roles;
                    string IsApproved;

                    // In Context or Processing

                    if (HttpContext.Current != null && HttpContext.Current.Request != null)
                    {
                        // The user that the e-mail delivery extension runs the report for, never the request's own query string.
                        UserName = CallContext.LogicalGetData("UserName") as string;
                        Email = CallContext.LogicalGetData("Email") as string;
                        Roles = CallContext.LogicalGetData("Roles") as string;
                        IsApproved = CallContext.LogicalGetData("IsApproved") as string;

                        if (IsApproved != "1")
                        {
                            LogEntry("Connection String:  ASP.NET User is not logged in.", EventLogEntryType.Error);
                            throw new System.Security.SecurityException("User is not logged in.");
                        }

                        // The call-context Roles string is used as supplied, without splitting or
                        // trimming; a null becomes "" and is resolved by the fallback further
                        // down.
                        dimensionString = Roles == null ? "" : Roles;
                    }
                    else
                    {
                        // Outside a request, roles are read before the approval check so an
                        // unattended run without a user can still proceed.
                        dimensionString = CallContext.LogicalGetData("Roles") as string;

                        if (string.IsNullOrEmpty(dimensionString))
                        {
                            dimensionString = UnattendedExecutionRole;
                            // This return skips the approval check below and, for SSAS, the
                            // CustomData part. Example: UnattendedExecutionRole "Reader" returns
                            // "Reader" for SQL and "Roles=Reader;" for SSAS.
                            if (!string.IsNullOrEmpty(dimensionString))
                                return isSql ? dimensionString : "Roles=" + dimensionString + ";";
                        }

                        IsApproved = CallContext.LogicalGetData("IsApproved") as string;

                        if (IsApproved != "1")
                        {
                            LogEntry("Data Extension Error: ASP.NET User is not logged in.(Roles)", EventLogEntryType.Error);
                            throw new System.Security.SecurityException("Data Extension Error: User is not logged in.(Roles)");
                        }
                    }
                }
            }
            else if (isSql)
            {
                // SQL without role mode: a membership user yields its user name. Without a
                // membership user, control falls through with an empty dimensionString, so the
                // fallback below returns UnattendedExecutionRole or throws.
                currentUser = Membership.GetUser();
                if (currentUser != null)
                {
                    // Verify that the user is registered and is not locked out.
                    if (!currentUser.IsApproved)
                    {
                        LogEntry("Connection String:  ASP.NET User is not logged in.", EventLogEntryType.Error);
                        throw new System.Security.SecurityException("User is not logged in.");
                    }

                    // Make sure the login name is present.
                    if (string.IsNullOrEmpty(currentUser.UserName))
                    {
                        LogEntry("Connection String: Invalid ASP.NET User Name.", EventLogEntryType.Error);
                        throw new System.Security.SecurityException("Invalid User Name.");
                    }

                    return currentUser.UserName;
                }
            }

            if (isSql)
            {
                // Reached with an empty dimensionString when no roles were found;
                // UnattendedExecutionRole is then the only option, and with it empty the call
                // fails.
                if (string.IsNullOrEmpty(dimensionString))
                {
                    dimensionString = UnattendedExecutionRole;
                    if (string.IsNullOrEmpty(dimensionString))
                    {
                        LogEntry("Connection String: Invalid ASP.NET Roles.  Please, contact the administrator to add you to the appropriate roles.", EventLogEntryType.Error);
                        throw new System.Security.SecurityException("Invalid ASP.NET Roles.  Please, contact the administrator to add you to the appropriate roles.");
                    }
                    return dimensionString;
                }
                else
                    return dimensionString;
            }
            else
            {
                // SSAS options are chosen in priority order: role impersonation, then
                // EffectiveUserName, then CustomData only.
                if (UseSsasRoles)
                {
                    if (string.IsNullOrEmpty(dimensionString))
                    {
                        dimensionString = UnattendedExecutionRole;
                        if (string.IsNullOrEmpty(dimensionString))
                        {
                            LogEntry("Connection String: Invalid ASP.NET Roles.  Please, contact the administrator to add you to the appropriate roles.", EventLogEntryType.Error);
                            throw new System.Security.SecurityException("Invalid ASP.NET Roles.  Please, contact the administrator to add you to the appropriate roles.");
                        }
                        // Example: UnattendedExecutionRole "Reader" gives "Roles=Reader;".
                        optionsString = "Roles=" + dimensionString + ";";
                    }
                    else
                        optionsString = "Roles=" + dimensionString + ";";

                    // GetCustomData runs twice, repeating its lookups and checks each time.
                    // Example result: "Roles=Sales,Admin;CustomData=user1;".
                    if (!string.IsNullOrEmpty(GetCustomData()))
                        optionsString += "CustomData=" + GetCustomData() + ";";
                }
                else if (UseEffectiveUserName)
                {
                    // Uses the Windows identity of the current thread, which is the impersonated
                    // user if impersonation is active at this point.
                    if (!WindowsIdentity.GetCurrent().IsAuthenticated)
                    {
                        LogEntry("Connection String: Invalid Current Windows Indentity.  Please, configure the web service account identity correctly.", EventLogEntryType.Error);
                        throw new System.Security.SecurityException("Invalid Current Windows Indentity.  Please, configure the web service account identity correctly.");
                    }
                    // The leading semicolon lets the fragment be appended to a string that lacks a
                    // trailing separator; the result looks like
                    // ";EffectiveUserName=DOMAIN\account;".
                    optionsString = ";EffectiveUserName=" + WindowsIdentity.GetCurrent().Name + ";";

                    // Runs after the name has been read, so the fragment keeps the impersonated
                    // name while the thread returns to the process identity.
                    RevertToSelf();
                }
                else
                {
                    // An empty custom-data value is replaced by UnattendedExecutionRole, so the
                    // result is "CustomData=Reader;" when that setting is "Reader", or
                    // "CustomData=;" when it is also empty.
                    string userName = GetCustomData();
                    if (string.IsNullOrEmpty(userName))
                        userName = UnattendedExecutionRole;
                    optionsString = "CustomData=" + userName + ";";
                }

                return optionsString;
            }
        }


        /// <summary>
        /// &amp; is replaced first so the ampersands introduced by the later replacements are not
        /// escaped again. Example: "a&lt;b&amp;c" becomes "a&amp;lt;b&amp;amp;c". Null and "" are
        /// returned as given.
        /// </summary>
        public static string EncodeXml(string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;
            else
                return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&apos;").Replace("\"", "&quot;");
        }

        /// <summary>
        /// Reverses the five entities produced by EncodeXml; null and "" are returned unchanged.
        /// </summary>
        public static string DecodeXml(string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;
            else
                return s.Replace("&amp;", "&").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&apos;", "'").Replace("&quot;", "\"");
        }

        /// <summary>
        /// Never throws: event-log failures fall back to a file, and failures there are swallowed.
        /// </summary>
        internal static void LogEntry(string message, EventLogEntryType type)
        {
            try
            {
                System.Diagnostics.EventLog.WriteEntry(SourceApp, message, type);
            }
            catch (Exception ex)
            {
                try
                {
                    // The relative path resolves against the process's current directory. The
                    // message is written followed by the reason the event-log write failed.
                    System.IO.StreamWriter sw = System.IO.File.AppendText("TELVILIODataExtensionLog.txt");
                    sw.Write(message + "\n" + ex.Message);
                    sw.Close();
                }
                catch
                {
                }
            }
        }

    }

    /// <summary>
    /// Reporting Services connection over OLE DB: an OleDbConnection is passed to
    /// ConnectionExtension, and commands created from it are wrapped in CommandWrapperExtension.
    /// </summary>
    public sealed class OleDbConnectionWrapper : ConnectionExtension
    {
        /// <summary>
        /// Matches a provider name that starts, after an optional brace and whitespace, with
        /// SQLNCLI, SQLOLEDB or SNACOLEDB in any letter case; "SQLNCLI11" matches, while a Jet or
        /// ACE provider does not.
        /// </summary>
        static Regex m_SQLServerProviderRegex = new Regex("^(?:{?\\s*(?:(?:SQLNCLI)|(?:SQLOLEDB)|(?:SNACOLEDB)))", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        public OleDbConnectionWrapper()
            : base(new OleDbConnection())
        {
        }

        /// <summary>
        /// Without integrated security, the base class builds the credentials. With integrated
        /// security, SSPI is added only when GetDbConnectionStringBuilder recognises the provider;
        /// otherwise the string is returned unchanged.
        /// </summary>
        protected override string AppendCredentials()
        {
            if (!m_integratedSecurity)
            {
                return base.AppendCredentials();
            }
            if (m_connectionString == null)
            {
                return null;
            }
            try
            {
                // The builder is non-null only for a matching SQL Server provider or a non-empty
                // FileName, and any exception while checking falls to returning the unchanged
                // string.
                if (GetDbConnectionStringBuilder() != null)
                {
                    // Example: "Provider=SQLOLEDB;Data Source=srv" becomes "Provider=SQLOLEDB;Data
                    // Source=srv;Integrated Security=SSPI".
                    return m_connectionString + ";Integrated Security=SSPI";
                }
            }
            catch
            {
            }
            return m_connectionString;
        }

        public override Microsoft.ReportingServices.DataProcessing.IDbCommand CreateCommand()
        {
            // Each command comes from the underlying OleDbConnection and is wrapped so Reporting
            // Services receives its IDbCommand interface.
            return new CommandWrapperExtension(UnderlyingConnection.CreateCommand(), true);
        }

        /// <summary>
        /// A malformed connection string makes the builder throw; that is caught, and null is
        /// returned just as for an unrecognised provider.
        /// </summary>
        protected override System.Data.Common.DbConnectionStringBuilder GetDbConnectionStringBuilder()
        {
            try
            {
                OleDbConnectionStringBuilder connStringBuilder = new OleDbConnectionStringBuilder(m_connectionString);
                // FileName reads as an empty string when the key is absent, so only strings that
                // name a file pass through this second test.
                if (m_SQLServerProviderRegex.Match(connStringBuilder.Provider.Trim()).Success || connStringBuilder.FileName != string.Empty)
                {
                    return connStringBuilder;
                }
            }
            catch
            {
            }
            return null;
        }

        public override string LocalizedName
        {
            // Display name Reporting Services shows for this extension.
            get { return "TELVILIO OLEDB Services"; }
        }
    }
}
