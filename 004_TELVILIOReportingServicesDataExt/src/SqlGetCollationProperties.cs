/*
 * Reads the current database's collation name and LCID in one query. The culture comes from the
 * LCID and the comparison flags from suffixes in the collation name. Any exception makes the
 * method return false; otherwise it returns true, even when no row was read.
 */
using System;
using System.Data;

namespace TELVILIO.ReportingServices.DataExtension
{
	using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.Security;
    using System.Security.Permissions;
	using System.Globalization;

	/// <summary>
	/// Reads the collation of the current database and derives its culture and comparison flags
	/// </summary>
	internal static class SqlGetCollationProperties
	{
        internal static bool GetCollationProperties(IDbCommand command, out CultureInfo culture, out bool caseSensitive, out bool accentSensitive, out bool kanatypeSensitive, out bool widthSensitive)
		{
			culture = null;
            caseSensitive = false;
            accentSensitive = false;
            kanatypeSensitive = false;
            widthSensitive = false;
            IDataReader reader=null;   
			try
			{
				// The second column casts the collation name to char so that COLLATIONPROPERTY can
				// return its LCID.
				command.CommandText = "SELECT DATABASEPROPERTYEX(DB_NAME(), 'Collation'), COLLATIONPROPERTY(CONVERT(char, DATABASEPROPERTYEX(DB_NAME(), 'collation')), 'LCID')";
				command.CommandType = CommandType.Text;
				reader = command.ExecuteReader(CommandBehavior.SingleResult);
		
				if (reader.Read())
				{   
					// A NULL in either column fails the cast, and the catch then returns false.
					string collationName = (string)reader.GetValue(0);
					int lcid = (int)reader.GetValue(1);

					// The reader is released before the client-side work; the finally block still
					// disposes it if an exception came earlier.
					reader.Dispose();
					reader = null;

					GetCompareFlagsfromAutoDetectedCollation(collationName, out caseSensitive, out accentSensitive, out kanatypeSensitive, out widthSensitive);
                    // An LCID that CultureInfo cannot map throws here, so false is returned with
                    // the flags already set.
                    culture = new CultureInfo(lcid);
				}       
			}   
			catch
			{
                return false;
			}
			finally
			{
                if(reader != null)
                {
                    reader.Dispose();
                    reader = null;
				}
			}

			return true;
		}

        /// <summary>
        /// cannot call method in sql, need to calculate the collation property in client side
        /// </summary>
		private static void GetCompareFlagsfromAutoDetectedCollation(string autoCollation, out bool caseSensitivity, out bool accentSensitivity, out bool kanatypeSensitivity, out bool widthSensitivity)
		{
			caseSensitivity = false;
			accentSensitivity = false;
			kanatypeSensitivity = false;
			widthSensitivity = false;
			if (autoCollation != null)
			{
				// The match must come after position 0. "Latin1_General_BIN" sets all four flags,
				// while "SQL_Latin1_General_CP1_CI_AS" sets only accent sensitivity.
				if (autoCollation.IndexOf("_BIN", StringComparison.Ordinal) > 0)
				{
					caseSensitivity = true;
					accentSensitivity = true;
					kanatypeSensitivity = true;
					widthSensitivity = true;
				}
				else
				{
					caseSensitivity = autoCollation.IndexOf("_CS", StringComparison.Ordinal) > 0;
					accentSensitivity = autoCollation.IndexOf("_AS", StringComparison.Ordinal) > 0;
					kanatypeSensitivity = autoCollation.IndexOf("_KS", StringComparison.Ordinal) > 0;
					widthSensitivity = autoCollation.IndexOf("_WS", StringComparison.Ordinal) > 0;
				}
			}
		}
	}
}
