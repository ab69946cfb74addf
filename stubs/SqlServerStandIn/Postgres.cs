// Stand-in for SQL Server: the PostgreSQL side. Procedure calls become calls of the PostgreSQL
// function of the same name; result sets, output parameters and the return value come back from it.
//
// Conventions for the PostgreSQL functions (schema "dbo" is dropped, other schemas are kept):
//   - name: the procedure name lower-cased (PostgreSQL folds unquoted names), e.g.
//     dbo.aspnet_Membership_CreateUser -> aspnet_membership_createuser.
//   - parameters: same names without @ (matched case-insensitively), passed by name, each cast to
//     the declared argument type; parameters the caller leaves out take the function's DEFAULT.
//   - RETURNS SETOF ... / RETURNS TABLE (...)       -> one result set, return value 0.
//   - RETURNS integer / bigint / smallint            -> the procedure's return value, no result set.
//   - RETURNS void                                   -> nothing, return value 0.
//   - RETURNS refcursor / SETOF refcursor            -> each cursor is one result set, in order.
//   - OUT / INOUT parameters (not a set): one row whose columns are the output parameters; an OUT
//     column named return_value is the return value; OUT columns of type refcursor are result sets.
//   - any other single value                         -> a one-row, one-column result set.
// Result columns of the PostgreSQL types sqlserver_geometry / sqlserver_geography (bytes in SQL
// Server's binary spatial form, e.g. 002_BIPortal/sql/gis.sql) go out as SQL Server's geometry /
// geography types, which SqlClient reads as Microsoft.SqlServer.Types.SqlGeometry / SqlGeography.
// Result columns of PostgreSQL's one-byte type "char" (e.g. smallint_value::int::"char") go out as tinyint.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn
{
	sealed class ResultSet
	{
		public List<string> Names = new List<string>();
		public List<TypeInfo> Types = new List<TypeInfo>();
		public List<object[]> Rows = new List<object[]>();

		public static ResultSet Read(NpgsqlDataReader reader)
		{
			var rs = new ResultSet();
			int n = reader.FieldCount;
			while (reader.Read())
			{
				var row = new object[n];
				for (int i = 0; i < n; i++)
					row[i] = reader.IsDBNull(i) ? null : TypeInfo.UdtFor(reader.GetDataTypeName(i)) != null ? reader.GetFieldValue<byte[]>(i) : reader.GetValue(i);
				rs.Rows.Add(row);
			}
			for (int i = 0; i < n; i++)
			{
				rs.Names.Add(reader.GetName(i));
				int column = i;
				rs.Types.Add(TypeInfo.UdtFor(reader.GetDataTypeName(i)) ?? TypeInfo.ForColumn(reader.GetFieldType(i), reader.GetDataTypeName(i), rs.Rows.Select(r => r[column])));
			}
			return rs;
		}

		public void Write(TdsWriter w)
		{
			w.Byte(0x81);
			w.UInt16(Names.Count);
			for (int i = 0; i < Names.Count; i++)
			{
				w.Int32(0);          // user type
				w.UInt16(0x0001);    // nullable
				Types[i].Write(w);
				w.BVarChar(Names[i]);
			}
			foreach (var row in Rows)
			{
				w.Byte(0xD1);
				for (int i = 0; i < row.Length; i++) Types[i].WriteValue(w, row[i]);
			}
		}
	}

	/// <summary>The outcome of one procedure call.</summary>
	sealed class CallResult
	{
		public List<ResultSet> ResultSets = new List<ResultSet>();
		public Dictionary<string, object> Outputs = new Dictionary<string, object>();
		public int ReturnStatus;
	}

	static class Procedure
	{
		sealed class Signature
		{
			public string Schema, Name, ReturnType;
			public bool ReturnsSet;
			public int Defaults;           // the last Defaults input arguments have a DEFAULT
			public string[] ArgNames, ArgModes, ArgTypes;
		}

		public static CallResult Call(NpgsqlConnection pg, NpgsqlTransaction tx, string name, List<RpcParameter> parameters)
		{
			var parts = name.Split('.');
			string function = parts[parts.Length - 1].Trim();
			string schema = parts.Length > 1 ? parts[parts.Length - 2].Trim() : "";
			if (schema.Equals("dbo", StringComparison.OrdinalIgnoreCase) || schema.Length == 0) schema = null;
			else schema = schema.ToLowerInvariant();

			var sig = Find(pg, tx, schema, function, parameters);
			var sql = new StringBuilder("SELECT * FROM ");
			sql.Append(Quote(sig.Schema)).Append('.').Append(Quote(sig.Name)).Append('(');
			var cmd = new NpgsqlCommand { Connection = pg, Transaction = tx };
			var inputs = Enumerable.Range(0, sig.ArgModes.Length).Where(i => sig.ArgModes[i] == "i" || sig.ArgModes[i] == "b" || sig.ArgModes[i] == "v").ToList();
			int positional = 0, n = 0;
			foreach (var p in parameters)
			{
				int arg;
				if (p.Name.Length == 0)
				{
					if (positional >= inputs.Count) throw new TdsError(8144, "Procedure or function " + function + " has too many arguments specified.");
					arg = inputs[positional++];
				}
				else
				{
					arg = inputs.FirstOrDefault(i => string.Equals(sig.ArgNames[i], p.Name, StringComparison.OrdinalIgnoreCase));
					if (!inputs.Any(i => string.Equals(sig.ArgNames[i], p.Name, StringComparison.OrdinalIgnoreCase)))
					{
						if (p.Output) continue;      // output only: comes back from the OUT column
						throw new TdsError(8145, "@" + p.Name + " is not a parameter for procedure " + function + ".");
					}
				}
				// A parameter sent as DEFAULT takes the function's default where it has one, else NULL.
				if (p.UseDefault && inputs.IndexOf(arg) >= inputs.Count - sig.Defaults) continue;
				if (n > 0) sql.Append(", ");
				string placeholder = "@p" + n;
				if (sig.ArgNames[arg].Length > 0) sql.Append(Quote(sig.ArgNames[arg])).Append(" => ");
				sql.Append(placeholder).Append("::").Append(sig.ArgTypes[arg]);
				cmd.Parameters.Add(new NpgsqlParameter("p" + n, ToPostgres(p.Value)));
				n++;
			}
			sql.Append(')');
			cmd.CommandText = sql.ToString();

			var result = new CallResult();
			var cursors = new List<string>();
			bool hasOut = sig.ArgModes.Any(m => m == "o" || m == "b");
			using (cmd)
			using (var reader = cmd.ExecuteReader())
			{
				if (sig.ReturnType == "void") { }
				else if (sig.ReturnType == "refcursor")
				{
					while (reader.Read()) if (!reader.IsDBNull(0)) cursors.Add(reader.GetString(0));
				}
				else if (sig.ReturnsSet) result.ResultSets.Add(ResultSet.Read(reader));
				else if (hasOut)
				{
					if (reader.Read())
						for (int i = 0; i < reader.FieldCount; i++)
						{
							string column = reader.GetName(i);
							object value = reader.IsDBNull(i) ? null : reader.GetValue(i);
							if (reader.GetDataTypeName(i) == "refcursor") { if (value != null) cursors.Add((string)value); }
							else if (column.Equals("return_value", StringComparison.OrdinalIgnoreCase)) result.ReturnStatus = value == null ? 0 : Convert.ToInt32(value);
							else result.Outputs[column.ToLowerInvariant()] = value;
						}
				}
				else if (sig.ReturnType == "integer" || sig.ReturnType == "bigint" || sig.ReturnType == "smallint")
				{
					if (reader.Read() && !reader.IsDBNull(0)) result.ReturnStatus = Convert.ToInt32(reader.GetValue(0));
				}
				else result.ResultSets.Add(ResultSet.Read(reader));
			}
			foreach (var cursor in cursors)
				using (var fetch = new NpgsqlCommand("FETCH ALL FROM " + Quote(cursor), pg, tx))
				using (var reader = fetch.ExecuteReader())
					result.ResultSets.Add(ResultSet.Read(reader));
			return result;
		}

		static Signature Find(NpgsqlConnection pg, NpgsqlTransaction tx, string schema, string function, List<RpcParameter> parameters)
		{
			const string query = @"SELECT n.nspname, p.proname, p.proretset, format_type(p.prorettype, NULL),
       coalesce(p.proargnames, '{}'::text[]), coalesce(p.proargmodes::text[], '{}'::text[]),
       ARRAY(SELECT format_type(t, NULL) FROM unnest(coalesce(p.proallargtypes, p.proargtypes::oid[])) WITH ORDINALITY AS a(t, o) ORDER BY o),
       p.pronargdefaults
FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
WHERE p.prokind = 'f' AND lower(p.proname) = lower(@name)
  AND (CASE WHEN @schema::text IS NULL THEN n.nspname = ANY (current_schemas(false)) ELSE n.nspname = @schema::text END)
ORDER BY array_position(current_schemas(false), n.nspname::text), p.oid";
			var found = new List<Signature>();
			using (var cmd = new NpgsqlCommand(query, pg, tx))
			{
				cmd.Parameters.AddWithValue("name", function);
				cmd.Parameters.AddWithValue("schema", (object)schema ?? DBNull.Value);
				using (var r = cmd.ExecuteReader())
					while (r.Read())
					{
						var s = new Signature
						{
							Schema = r.GetString(0), Name = r.GetString(1), ReturnsSet = r.GetBoolean(2), ReturnType = r.GetString(3),
							ArgNames = (string[])r.GetValue(4), ArgModes = (string[])r.GetValue(5), ArgTypes = (string[])r.GetValue(6), Defaults = r.GetInt16(7),
						};
						if (s.ArgModes.Length == 0) s.ArgModes = s.ArgTypes.Select(t => "i").ToArray();
						if (s.ArgNames.Length < s.ArgTypes.Length) s.ArgNames = s.ArgNames.Concat(Enumerable.Repeat("", s.ArgTypes.Length - s.ArgNames.Length)).ToArray();
						found.Add(s);
					}
			}
			if (found.Count == 0)
				throw new TdsError(2812, "Could not find stored procedure '" + function + "'.");
			// Among overloads, take the first whose input names cover the named parameters sent.
			foreach (var s in found)
			{
				bool fits = parameters.Where(p => p.Name.Length > 0 && !p.Output && !p.UseDefault)
					.All(p => Enumerable.Range(0, s.ArgNames.Length).Any(i => s.ArgModes[i] != "o" && s.ArgModes[i] != "t" && string.Equals(s.ArgNames[i], p.Name, StringComparison.OrdinalIgnoreCase)));
				if (fits) return s;
			}
			return found[0];
		}

		static object ToPostgres(object value)
		{
			if (value == null) return DBNull.Value;
			return value;
		}

		public static string Quote(string identifier) { return "\"" + identifier.Replace("\"", "\"\"") + "\""; }
	}

	/// <summary>Light T-SQL to PostgreSQL translation of batch text.</summary>
	static class Translate
	{
		/// <summary>Outside string literals: square-bracket identifiers become plain identifiers, the
		/// schema prefix dbo. is dropped (as for procedure names) and CONVERT's type becomes a string
		/// (builtins.sql); COUNT gives int; the table DDL and spatial forms below (SpatialAndTables).</summary>
		public static string Batch(string sql)
		{
			// T-SQL control flow (IF, BEGIN ... END, EXEC) runs as a PL/pgSQL block; CREATE PROCEDURE makes the function.
			if (Regex.IsMatch(sql, @"^\s*IF\b", RegexOptions.IgnoreCase))
			{
				int i = 0;
				return "DO $batch$ BEGIN " + Block(Tokens(sql), ref i) + "END $batch$";
			}
			var procedure = CreateProcedure.Match(sql);
			if (procedure.Success)
			{
				int i = 0;
				string parameters = string.Join(", ", Regex.Matches(procedure.Groups[2].Value, @"@(\w+)\s+(\w+)(?:\s*\([^)]*\))?").Cast<Match>()
					.Select(p => p.Groups[1].Value + " " + (p.Groups[2].Value.EndsWith("char", StringComparison.OrdinalIgnoreCase) ? "text" : p.Groups[2].Value)));
				return "CREATE FUNCTION " + Code(procedure.Groups[1].Value) + "(" + parameters + ") RETURNS void LANGUAGE plpgsql AS $procedure$ BEGIN " +
					Block(Tokens(procedure.Groups[3].Value), ref i) + "END $procedure$";
			}
			var sb = new StringBuilder(sql.Length);
			var code = new StringBuilder();
			bool inString = false;
			foreach (char c in sql)
			{
				if (c == '\'')
				{
					if (!inString) { sb.Append(Code(code.ToString())); code.Clear(); }
					inString = !inString;
					sb.Append(c);
					continue;
				}
				if (inString) sb.Append(c); else code.Append(c);
			}
			sb.Append(Code(code.ToString()));
			return sb.ToString();
		}

		static string Code(string part)
		{
			// GRANT SELECT ON SCHEMA::s TO [p]: the schema's use and its tables (the name in brackets keeps its case).
			part = Regex.Replace(part, @"\bGRANT\s+SELECT\s+ON\s+SCHEMA\s*::\s*\[?(\w+)\]?\s+TO\s+\[?([^\]\s;]*)\]?",
				"GRANT USAGE ON SCHEMA $1 TO \"$2\"; GRANT SELECT ON ALL TABLES IN SCHEMA $1 TO \"$2\"", RegexOptions.IgnoreCase);
			part = part.Replace("[", "").Replace("]", "");
			// The owner dbo is the database's owner; INSERT takes INTO.
			part = Regex.Replace(part, @"\s+AUTHORIZATION\s+dbo\b", "", RegexOptions.IgnoreCase);
			part = Regex.Replace(part, @"(^|;)(\s*)INSERT\s+(?!INTO\b)", "$1$2INSERT INTO ", RegexOptions.IgnoreCase);
			part = Regex.Replace(part, @"\bCONVERT\s*\(\s*(\w+)\s*,", "CONVERT('$1',", RegexOptions.IgnoreCase);
			// COUNT(x) is int in SQL Server (COUNT_BIG is bigint), bigint in PostgreSQL.
			part = Regex.Replace(part, @"\bCOUNT\s*\(\s*((?:DISTINCT\s+)?[\w.*]+)\s*\)", "CAST(COUNT($1) AS int)", RegexOptions.IgnoreCase);
			part = SpatialAndTables(part);
			return Regex.Replace(part, @"(?<![\w.""])dbo\.", "", RegexOptions.IgnoreCase);
		}

		static readonly Regex CreateProcedure = new Regex(@"^\s*CREATE\s+PROC(?:EDURE)?\s+([\w.\[\]]+)\s*((?:@\w+\s+\w+(?:\s*\([^)]*\))?\s*,?\s*)*)AS\b(.*)$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		static readonly Regex ApplicationRole = new Regex(@"^\s*(CREATE|ALTER)\s+APPLICATION\s+ROLE\s+\[?((?:[^\]]|\]\])+?)\]?\s+WITH\s+PASSWORD\s*=\s*(N?'(?:[^']|'')*')\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		static List<string> Tokens(string sql)
		{
			return Regex.Matches(sql, @"N?'(?:[^']|'')*'|\[(?:[^\]]|\]\])*\]|@?\w+|\s+|.", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).ToList();
		}

		static bool Is(List<string> t, int i, string word) { return i < t.Count && t[i].Equals(word, StringComparison.OrdinalIgnoreCase); }

		static void Skip(List<string> t, ref int i) { while (i < t.Count && (t[i].Trim().Length == 0 || t[i] == ";")) i++; }

		/// <summary>Statements up to END or the end of the text.</summary>
		static string Block(List<string> t, ref int i)
		{
			var sb = new StringBuilder();
			for (Skip(t, ref i); i < t.Count && !Is(t, i, "END"); Skip(t, ref i)) sb.Append(Statement(t, ref i));
			i++;
			return sb.ToString();
		}

		/// <summary>Tokens up to the statement's end (";", ELSE or END outside parentheses), as text.</summary>
		static string Collect(List<string> t, ref int i)
		{
			var sb = new StringBuilder();
			for (int depth = 0; i < t.Count && !(depth == 0 && (t[i] == ";" || Is(t, i, "ELSE") || Is(t, i, "END"))); i++)
			{
				depth += t[i] == "(" ? 1 : t[i] == ")" ? -1 : 0;
				sb.Append(t[i]);
			}
			return sb.ToString();
		}

		/// <summary>One T-SQL statement as PL/pgSQL: IF [NOT] EXISTS (query) statement [ELSE statement]; BEGIN ... END;
		/// EXEC ('text' [+ @parameter ...]) as EXECUTE of the translated text; EXEC procedure arguments;
		/// CREATE/ALTER APPLICATION ROLE name WITH PASSWORD = 'p' as sp_addapprole/sp_approlepassword; others translated.</summary>
		static string Statement(List<string> t, ref int i)
		{
			if (Is(t, i, "IF"))
			{
				var condition = new StringBuilder();
				for (int depth = 0, opened = 0; ++i < t.Count && !(opened > 0 && depth == 0);)
				{
					if (t[i] == "(") { depth++; opened = 1; }
					else if (t[i] == ")") depth--;
					condition.Append(t[i]);
				}
				Skip(t, ref i);
				string then = Statement(t, ref i), otherwise = "";
				int next = i;
				Skip(t, ref next);
				if (Is(t, next, "ELSE")) { i = next + 1; Skip(t, ref i); otherwise = "ELSE " + Statement(t, ref i); }
				return "IF " + Batch(condition.ToString()) + " THEN " + then + otherwise + "END IF; ";
			}
			if (Is(t, i, "BEGIN")) { i++; return Block(t, ref i); }
			if (Is(t, i, "EXEC") || Is(t, i, "EXECUTE"))
			{
				i++;
				Skip(t, ref i);
				if (i < t.Count && t[i] == "(")
				{
					// The text with each parameter marked, translated, then the parameters spliced in at run time.
					var text = new StringBuilder();
					for (i++; i < t.Count && t[i] != ")"; i++)
						if (t[i].EndsWith("'")) text.Append(t[i].Substring(t[i].IndexOf('\'') + 1, t[i].Length - t[i].IndexOf('\'') - 2).Replace("''", "'"));
						else if (t[i].StartsWith("@")) text.Append('\u0001').Append(t[i].Substring(1)).Append('\u0001');
					i++;
					var parts = Batch(text.ToString()).Split('\u0001');
					return "EXECUTE " + string.Join(" || ", parts.Select((p, n) => n % 2 == 1 ? p : "'" + p.Replace("'", "''") + "'")) + "; ";
				}
				string call = Collect(t, ref i).Trim();
				int space = Regex.Match(call, @"\s|$").Index;
				return "PERFORM " + Code(call.Substring(0, space)) + "(" + Batch(call.Substring(space)) + "); ";
			}
			string statement = Collect(t, ref i);
			var role = ApplicationRole.Match(statement);
			if (role.Success)
				return "PERFORM sys." + (role.Groups[1].Value.Equals("CREATE", StringComparison.OrdinalIgnoreCase) ? "sp_addapprole" : "sp_approlepassword") +
					"('" + role.Groups[2].Value.Replace("]]", "]").Replace("'", "''") + "', " + role.Groups[3].Value + "); ";
			return Batch(statement) + "; ";
		}

		// A column's T-SQL type in CREATE TABLE (after "(" or "," and the column name) and its PostgreSQL type;
		// int, smallint, bigint, real, float, date, geometry and geography are the same in both (PostGIS).
		static readonly Regex ColumnType = new Regex(
			@"(\bCREATE\s+TABLE\s+[\w.]+\s*\(|,)(\s*\w+\s+)(nvarchar|nchar|varchar|char|datetime2?|smalldatetime|bit|tinyint|varbinary|binary|image|ntext|uniqueidentifier)\b(\s*\(\s*(?:\d+|max)\s*\))?",
			RegexOptions.IgnoreCase);

		static string PostgresType(Match m)
		{
			string size = m.Groups[4].Value;
			bool max = size.IndexOf("max", StringComparison.OrdinalIgnoreCase) >= 0;
			switch (m.Groups[3].Value.ToLowerInvariant())
			{
				case "nvarchar": case "varchar": return max ? "text" : "varchar" + size;
				case "nchar": case "char": return "char" + size;
				case "ntext": return "text";
				case "datetime": case "datetime2": case "smalldatetime": return "timestamp";
				case "bit": return "boolean";
				case "tinyint": return "smallint";
				case "uniqueidentifier": return "uuid";
				default: return "bytea";        // binary(n), varbinary(n|max), image
			}
		}

		static string SpatialAndTables(string part)
		{
			// Column types of CREATE TABLE only (limited to its column list, so a column named like a type stays).
			if (Regex.IsMatch(part, @"\bCREATE\s+TABLE\b", RegexOptions.IgnoreCase))
				part = ColumnType.Replace(part, m => m.Groups[1].Value + m.Groups[2].Value + PostgresType(m));
			// int IDENTITY(seed, increment) [PRIMARY KEY [NON]CLUSTERED] -> an identity column.
			part = Regex.Replace(part, @"\bIDENTITY\s*\(\s*(\d+)\s*,\s*(\d+)\s*\)", "GENERATED BY DEFAULT AS IDENTITY (START WITH $1 INCREMENT BY $2)", RegexOptions.IgnoreCase);
			part = Regex.Replace(part, @"\b(PRIMARY\s+KEY|UNIQUE)\s+(?:NON)?CLUSTERED\b", "$1", RegexOptions.IgnoreCase);
			// column.STSrid (the SRID of a geometry or geography value) -> ST_SRID(column).
			part = Regex.Replace(part, @"\b(\w+)\.STSrid\b", "ST_SRID($1)", RegexOptions.IgnoreCase);
			// CREATE SPATIAL INDEX name ON table(column) [USING GEOMETRY_GRID|GEOGRAPHY_GRID ...] [WITH (...)] -> a GiST
			// index. SQL Server's index names are per table, PostgreSQL's per schema: the name takes the table's in front.
			part = Regex.Replace(part,
				@"\bCREATE\s+SPATIAL\s+INDEX\s+(\w+)\s+ON\s+([\w.]+)\s*\(\s*(\w+)\s*\)(?:\s*USING\s+\w+)?(?:\s*WITH\s*\((?:[^()]|\([^()]*\))*\))?",
				m => "CREATE INDEX " + m.Groups[2].Value.Substring(m.Groups[2].Value.LastIndexOf('.') + 1) + "_" + m.Groups[1].Value +
					" ON " + m.Groups[2].Value + " USING GIST (" + m.Groups[3].Value + ")",
				RegexOptions.IgnoreCase);
			return part;
		}
	}
}
