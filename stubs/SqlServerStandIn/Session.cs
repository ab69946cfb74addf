// Stand-in for SQL Server: one client connection. Answers pre-login and login, then runs each
// SQL batch, RPC (procedure call, sp_executesql) and transaction request on PostgreSQL.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace SqlServerStandIn
{
	/// <summary>A parameter of an RPC request.</summary>
	sealed class RpcParameter
	{
		public string Name;            // without the leading @, trimmed
		public string WireName;        // as the client sent it
		public bool Output;
		public bool UseDefault;
		public TypeInfo Type;
		public object Value;
	}

	/// <summary>Thrown for errors reported to the client as an ERROR token.</summary>
	sealed class TdsError : Exception
	{
		public readonly int Number;
		public TdsError(int number, string message) : base(message) { Number = number; }
	}

	sealed class Session
	{
		const byte DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
		const byte TokenDone = 0xFD, TokenDoneProc = 0xFE, TokenDoneInProc = 0xFF;

		readonly TcpClient _client;
		readonly TdsStream _tds;
		string _database;
		NpgsqlConnection _pg;
		NpgsqlTransaction _transaction;
		long _transactionId;
		static long _transactionCounter;

		public Session(TcpClient client)
		{
			_client = client;
			_tds = new TdsStream(client.GetStream());
		}

		public void Run()
		{
			try
			{
				while (true)
				{
					var message = _tds.Read();
					if (message == null) break;
					if (message.ResetConnection) ResetConnection();
					var w = new TdsWriter();
					switch (message.Type)
					{
						case PacketType.PreLogin: PreLogin(w); break;
						case PacketType.Login7: if (!Login(message.Data, w)) { Send(w); return; } break;
						case PacketType.SqlBatch: Batch(message.Data, w); break;
						case PacketType.Rpc: Rpc(message.Data, w); break;
						case PacketType.TransactionManager: TransactionRequest(message.Data, w); break;
						// An attention message only gets a DONE with the attention bit back. Each
						// request here runs to completion before the next message is read, so
						// nothing is cancelled. SQL Server stops the running request on attention.
						case PacketType.Attention: Done(w, TokenDone, DoneAttention, 0); break;
						default:
							Error(w, 40000, "TDS message type 0x" + message.Type.ToString("X2") + " is not supported by this stand-in.");
							Done(w, TokenDone, DoneError, 0);
							break;
					}
					Send(w);
				}
			}
			catch (Exception ex)
			{
				Program.Log("session ended: " + ex.Message);
			}
			finally
			{
				try { if (_transaction != null) _transaction.Rollback(); } catch { }
				if (_pg != null) _pg.Dispose();
				_client.Close();
			}
		}

		void Send(TdsWriter w) { _tds.Write(PacketType.TabularResult, w.ToArray()); }

		void ResetConnection()
		{
			if (_transaction != null)
			{
				try { _transaction.Rollback(); } catch { }
				_transaction = null;
			}
		}

		// ---- pre-login and login ----

		void PreLogin(TdsWriter w)
		{
			// Options: VERSION, ENCRYPTION (not supported: the whole session stays clear), INSTOPT, THREADID, MARS.
			var options = new List<Tuple<byte, byte[]>>
			{
				Tuple.Create((byte)0, new byte[] { 11, 0, 0x08, 0x34, 0, 0 }),
				Tuple.Create((byte)1, new byte[] { 2 }),
				Tuple.Create((byte)2, new byte[] { 0 }),
				Tuple.Create((byte)3, new byte[0]),
				Tuple.Create((byte)4, new byte[] { 0 }),
			};
			int offset = options.Count * 5 + 1;
			foreach (var o in options)
			{
				w.Byte(o.Item1);
				w.Byte((byte)(offset >> 8)); w.Byte((byte)offset);
				w.Byte((byte)(o.Item2.Length >> 8)); w.Byte((byte)o.Item2.Length);
				offset += o.Item2.Length;
			}
			w.Byte(0xFF);
			foreach (var o in options) w.Bytes(o.Item2);
		}

		bool Login(byte[] data, TdsWriter w)
		{
			var r = new TdsReader(data);
			r.Int32();                                  // length
			uint tdsVersion = r.UInt32();
			int packetSize = r.Int32();
			string Field(int at)
			{
				int off = BitConverter.ToUInt16(data, at), len = BitConverter.ToUInt16(data, at + 2);
				return len == 0 ? "" : Encoding.Unicode.GetString(data, off, len * 2);
			}
			// The password in the login record is never read or checked, so any user name is let
			// in. SQL Server authenticates the login and refuses a wrong password.
			string user = Field(40), app = Field(48), database = Field(68);
			// A login naming no database lands in the PostgreSQL database "postgres". SQL Server
			// uses the login's default database instead.
			if (string.IsNullOrEmpty(database)) database = "postgres";
			if (packetSize >= 512 && packetSize <= 32767) _tds.PacketSize = packetSize;

			try { OpenDatabase(database); }
			catch (Exception ex)
			{
				Error(w, 4060, "Cannot open database \"" + database + "\" requested by the login. The login failed. (" + ex.Message + ")", 11);
				Done(w, TokenDone, DoneError, 0);
				return false;
			}
			Program.Log("login user=" + user + " app=" + app + " database=" + database);

			EnvChange(w, 1, database, "master");
			EnvChange(w, 2, "us_english", "");
			var collation = new TdsWriter();
			collation.Byte(7); collation.Byte(5); collation.Bytes(TypeInfo.DefaultCollation); collation.Byte(0);
			Token(w, 0xE3, collation.ToArray());

			var ack = new TdsWriter();
			ack.Byte(1);
			if (tdsVersion > 0x74000004) tdsVersion = 0x74000004;
			ack.Byte((byte)(tdsVersion >> 24)); ack.Byte((byte)(tdsVersion >> 16)); ack.Byte((byte)(tdsVersion >> 8)); ack.Byte((byte)tdsVersion);
			ack.BVarChar("Microsoft SQL Server");
			ack.Byte(11); ack.Byte(0); ack.Byte(0x08); ack.Byte(0x34);
			Token(w, 0xAD, ack.ToArray());
			EnvChange(w, 4, _tds.PacketSize.ToString(), "4096");
			Done(w, TokenDone, 0, 0);
			return true;
		}

		void OpenDatabase(string database)
		{
			var builder = new NpgsqlConnectionStringBuilder(Program.PostgresConnection) { Database = database };
			var pg = new NpgsqlConnection(builder.ConnectionString);
			pg.Open();
			if (_pg != null) _pg.Dispose();
			_pg = pg;
			_database = database;
		}

		// ---- SQL batches ----

		void Batch(byte[] data, TdsWriter w)
		{
			var r = new TdsReader(data);
			r.SkipAllHeaders();
			string text = Encoding.Unicode.GetString(data, r.Position, data.Length - r.Position);
			Program.Log("batch: " + OneLine(text));
			bool saved = false;
			try
			{
				// USE is honoured only when it is the whole batch. A batch with USE among other
				// statements is translated and sent to PostgreSQL, while SQL Server switches
				// databases mid-batch.
				var use = System.Text.RegularExpressions.Regex.Match(text, @"^\s*use\s+\[?([^\]\s;]+)\]?\s*;?\s*$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				if (use.Success)
				{
					string old = _database;
					OpenDatabase(use.Groups[1].Value);
					EnvChange(w, 1, _database, old);
					Done(w, TokenDone, 0, 0);
					return;
				}
				saved = Save();
				int affected = RunText(Translate.Batch(text), null, w, TokenDone);
				if (saved) _transaction.Release("statement");
				Done(w, TokenDone, (byte)(affected >= 0 ? DoneCount : 0), affected < 0 ? 0 : affected, affected >= 0 ? 0xC3 : 0xC1);
			}
			catch (Exception ex)
			{
				if (saved) RollbackStatement();
				ReportError(w, ex);
				Done(w, TokenDone, DoneError, 0);
			}
		}

		/// <summary>In a transaction of the client's, SQL Server undoes a failing statement and goes on with the
		/// transaction (a constraint violation, e.g.), where PostgreSQL would abort it: a savepoint per statement.</summary>
		bool Save()
		{
			if (_transaction == null) return false;
			_transaction.Save("statement");
			return true;
		}

		void RollbackStatement()
		{
			try { _transaction.Rollback("statement"); } catch { }
		}

		/// <summary>Runs SQL text on PostgreSQL and writes each result set; returns the rows affected (-1 if none).</summary>
		int RunText(string sql, List<RpcParameter> parameters, TdsWriter w, byte doneToken)
		{
			using (var cmd = new NpgsqlCommand(sql, _pg, _transaction))
			{
				if (parameters != null)
					foreach (var p in parameters)
					{
						// A string takes the type of where it stands, as SQL Server converts nvarchar to the other operand's type.
						var parameter = new NpgsqlParameter(p.Name, p.Value ?? DBNull.Value);
						if (p.Value is string) parameter.NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;
						cmd.Parameters.Add(parameter);
					}
				using (var reader = cmd.ExecuteReader())
				{
					do
					{
						if (reader.FieldCount > 0)
						{
							var rs = ResultSet.Read(reader);
							rs.Write(w);
							Done(w, doneToken, DoneMore | DoneCount, rs.Rows.Count);
						}
					} while (reader.NextResult());
					if (doneToken == TokenDoneInProc && reader.RecordsAffected >= 0)
						Done(w, doneToken, DoneMore | DoneCount, reader.RecordsAffected, 0xC3);
					return reader.RecordsAffected;
				}
			}
		}

		// ---- RPC ----

		void Rpc(byte[] data, TdsWriter w)
		{
			var r = new TdsReader(data);
			r.SkipAllHeaders();
			while (!r.AtEnd)
			{
				string name;
				int procId = 0;
				int nameLength = r.UInt16();
				if (nameLength == 0xFFFF) { procId = r.UInt16(); name = ProcName(procId); }
				else name = r.Unicode(nameLength);
				r.UInt16();                                   // option flags
				var parameters = new List<RpcParameter>();
				while (!r.AtEnd)
				{
					byte next = r.PeekByte();
					if (next == 0xFF || next == 0x80 || next == 0xFE) { r.Byte(); break; }
					var p = new RpcParameter();
					p.WireName = r.BVarChar();
					p.Name = p.WireName.TrimStart('@').Trim();
					byte status = r.Byte();
					p.Output = (status & 0x01) != 0;
					p.UseDefault = (status & 0x02) != 0;
					p.Type = TypeInfo.Read(r);
					p.Value = p.Type.ReadValue(r);
					if (p.Type.UdtName != null && p.Value is byte[]) p.Value = Spatial.ToEwkb((byte[])p.Value, p.Type.UdtName);
					parameters.Add(p);
				}
				bool more = !r.AtEnd;
				Program.Log("rpc: " + name + "(" + Describe(parameters) + ")");
				RunRpc(name, parameters, w, more);
			}
		}

		static string ProcName(int id)
		{
			switch (id)
			{
				case 10: return "sp_executesql";
				case 11: return "sp_prepare";
				case 12: return "sp_execute";
				case 13: return "sp_prepexec";
				case 15: return "sp_unprepare";
				default: return "sp_" + id;
			}
		}

		void RunRpc(string name, List<RpcParameter> parameters, TdsWriter w, bool more)
		{
			string plain = name.Replace("[", "").Replace("]", "");
			bool own = _transaction == null;
			NpgsqlTransaction tx = null;
			bool saved = false;
			try
			{
				if (own) tx = _transaction = _pg.BeginTransaction();
				else saved = Save();
				if (plain.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase))
				{
					if (parameters.Count == 0) throw new TdsError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
					string text = Convert.ToString(parameters[0].Value);
					// The second sp_executesql parameter, the declaration list, is skipped unread,
					// and values are bound by name as they come. SQL Server parses that list and
					// checks and converts each value against it.
					var values = parameters.GetRange(Math.Min(2, parameters.Count), Math.Max(0, parameters.Count - 2));
					var exec = Exec.Match(text);
					if (exec.Success) ExecProcedure(exec, values, parameters.Count - values.Count, w);
					else
					{
						RunText(Translate.Batch(text), values, w, TokenDoneInProc);
						WriteReturnStatus(w, 0);
					}
					if (own) { tx.Commit(); _transaction = null; }
					if (saved) _transaction.Release("statement");
					Done(w, TokenDoneProc, (byte)(more ? DoneMore : 0), 0);
					return;
				}
				var call = Procedure.Call(_pg, _transaction, plain, parameters);
				// The return value goes out at the end, as SQL Server sends it; where there are result sets it also
				// goes out before them, for callers that read it before closing the reader (Mono's membership provider).
				if (call.ResultSets.Count > 0) WriteReturnStatus(w, call.ReturnStatus);
				foreach (var rs in call.ResultSets)
				{
					rs.Write(w);
					Done(w, TokenDoneInProc, DoneMore | DoneCount, rs.Rows.Count);
				}
				if (own) { tx.Commit(); _transaction = null; }
				if (saved) _transaction.Release("statement");
				WriteReturnStatus(w, call.ReturnStatus);
				for (int i = 0; i < parameters.Count; i++)
				{
					var p = parameters[i];
					if (!p.Output) continue;
					object value;
					if (!call.Outputs.TryGetValue(p.Name.ToLowerInvariant(), out value)) value = p.Value;
					WriteReturnValue(w, i, p, value);
				}
				Done(w, TokenDoneProc, (byte)(more ? DoneMore : 0), 0);
			}
			catch (Exception ex)
			{
				if (own && tx != null)
				{
					try { tx.Rollback(); } catch { }
					_transaction = null;
				}
				if (saved) RollbackStatement();
				ReportError(w, ex, name);
				Done(w, TokenDoneProc, (byte)(DoneError | (more ? DoneMore : 0)), 0);
			}
		}

		// EXEC [@ret =] procedure [@name =] value [OUTPUT], ... as LINQ to SQL's DataContext.ExecuteMethodCall sends it.
		static readonly System.Text.RegularExpressions.Regex Exec = new System.Text.RegularExpressions.Regex(
			@"^\s*EXEC(?:UTE)?\s+(?:(@\w+)\s*=\s*)?([\w\[\]\.]+)\s*(.*?)\s*;?\s*$",
			System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
		static readonly System.Text.RegularExpressions.Regex ExecArgument = new System.Text.RegularExpressions.Regex(
			@"^\s*(?:(@\w+)\s*=\s*)?(@\w+|N?'(?:[^']|'')*'|[-+\w.]+)\s*(OUT|OUTPUT)?\s*$",
			System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);

		/// <summary>Runs an EXEC statement given to sp_executesql as a procedure call; its return value and
		/// output arguments go back through the sp_executesql parameters they name.</summary>
		void ExecProcedure(System.Text.RegularExpressions.Match exec, List<RpcParameter> values, int ordinalBase, TdsWriter w)
		{
			var byName = new Dictionary<string, RpcParameter>(StringComparer.OrdinalIgnoreCase);
			foreach (var v in values) byName[v.Name] = v;
			var arguments = new List<RpcParameter>();
			var targets = new Dictionary<RpcParameter, string>();     // sp_executesql parameter <- procedure output
			foreach (var part in SplitArguments(exec.Groups[3].Value))
			{
				var m = ExecArgument.Match(part);
				if (!m.Success) throw new TdsError(102, "Incorrect syntax near '" + part.Trim() + "'.");
				var a = new RpcParameter { WireName = m.Groups[1].Value, Name = m.Groups[1].Value.TrimStart('@'), Output = m.Groups[3].Success };
				string value = m.Groups[2].Value;
				RpcParameter source;
				if (value.StartsWith("@"))
				{
					if (!byName.TryGetValue(value.TrimStart('@'), out source)) throw new TdsError(137, "Must declare the scalar variable \"" + value + "\".");
					a.Value = source.Value; a.Type = source.Type;
					if (a.Output) targets[source] = a.Name;
				}
				else if (value.Equals("NULL", StringComparison.OrdinalIgnoreCase) || value.Equals("DEFAULT", StringComparison.OrdinalIgnoreCase))
					a.UseDefault = value.Equals("DEFAULT", StringComparison.OrdinalIgnoreCase);
				else if (value.EndsWith("'")) a.Value = value.Substring(value.IndexOf('\'') + 1, value.Length - value.IndexOf('\'') - 2).Replace("''", "'");
				else
				{
					long l; decimal d;
					if (long.TryParse(value, out l)) a.Value = l;
					else if (decimal.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)) a.Value = d;
					else a.Value = value;
				}
				arguments.Add(a);
			}
			var call = Procedure.Call(_pg, _transaction, exec.Groups[2].Value.Replace("[", "").Replace("]", ""), arguments);
			foreach (var rs in call.ResultSets)
			{
				rs.Write(w);
				Done(w, TokenDoneInProc, DoneMore | DoneCount, rs.Rows.Count);
			}
			WriteReturnStatus(w, 0);
			string returnTarget = exec.Groups[1].Success ? exec.Groups[1].Value.TrimStart('@') : null;
			for (int i = 0; i < values.Count; i++)
			{
				var p = values[i];
				if (!p.Output) continue;
				object value = p.Value;
				string from;
				if (returnTarget != null && p.Name.Equals(returnTarget, StringComparison.OrdinalIgnoreCase)) value = call.ReturnStatus;
				else if (targets.TryGetValue(p, out from) && call.Outputs.ContainsKey(from.ToLowerInvariant())) value = call.Outputs[from.ToLowerInvariant()];
				WriteReturnValue(w, ordinalBase + i, p, value);
			}
		}

		static List<string> SplitArguments(string text)
		{
			var parts = new List<string>();
			var current = new StringBuilder();
			bool inString = false;
			foreach (char c in text)
			{
				if (c == '\'') inString = !inString;
				if (c == ',' && !inString) { parts.Add(current.ToString()); current.Clear(); continue; }
				current.Append(c);
			}
			if (current.ToString().Trim().Length > 0) parts.Add(current.ToString());
			return parts;
		}

		static void WriteReturnValue(TdsWriter w, int ordinal, RpcParameter p, object value)
		{
			w.Byte(0xAC);
			w.UInt16(ordinal);
			w.BVarChar(p.WireName);
			w.Byte(0x01);
			w.Int32(0);
			w.UInt16(0);
			p.Type.Write(w);
			p.Type.WriteValue(w, value);
		}

		static void WriteReturnStatus(TdsWriter w, int status) { w.Byte(0x79); w.Int32(status); }

		// ---- transactions ----

		void TransactionRequest(byte[] data, TdsWriter w)
		{
			var r = new TdsReader(data);
			r.SkipAllHeaders();
			// Only the request type is read. The isolation level and name that follow a begin
			// request are ignored, so every transaction gets PostgreSQL's default level rather
			// than the one SqlClient asked for.
			int request = r.UInt16();
			try
			{
				switch (request)
				{
					case 5:                                   // TM_BEGIN_XACT
						if (_transaction != null) throw new TdsError(3902, "A transaction is already active on this connection.");
						_transaction = _pg.BeginTransaction();
						_transactionId = System.Threading.Interlocked.Increment(ref _transactionCounter);
						EnvChangeBytes(w, 8, BitConverter.GetBytes(_transactionId), new byte[0]);
						break;
					case 7:                                   // TM_COMMIT_XACT
					case 8:                                   // TM_ROLLBACK_XACT
						if (_transaction == null) throw new TdsError(3902, "The COMMIT/ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
						try { if (request == 7) _transaction.Commit(); else _transaction.Rollback(); }
						finally { _transaction = null; }
						EnvChangeBytes(w, (byte)(request == 7 ? 9 : 10), new byte[0], BitConverter.GetBytes(_transactionId));
						break;
					// Requests other than begin, commit and rollback are refused. This includes
					// the save-point request and the distributed-transaction ones, which SQL
					// Server serves.
					default:
						throw new TdsError(40000, "Transaction request " + request + " is not supported by this stand-in.");
				}
				Done(w, TokenDone, 0, 0);
			}
			catch (Exception ex)
			{
				ReportError(w, ex);
				Done(w, TokenDone, DoneError, 0);
			}
		}

		// ---- tokens ----

		static void Token(TdsWriter w, byte token, byte[] body)
		{
			w.Byte(token); w.UInt16(body.Length); w.Bytes(body);
		}

		static void EnvChange(TdsWriter w, byte type, string newValue, string oldValue)
		{
			var b = new TdsWriter();
			b.Byte(type); b.BVarChar(newValue); b.BVarChar(oldValue);
			Token(w, 0xE3, b.ToArray());
		}

		static void EnvChangeBytes(TdsWriter w, byte type, byte[] newValue, byte[] oldValue)
		{
			var b = new TdsWriter();
			b.Byte(type); b.Byte((byte)newValue.Length); b.Bytes(newValue); b.Byte((byte)oldValue.Length); b.Bytes(oldValue);
			Token(w, 0xE3, b.ToArray());
		}

		/// <summary>DONE, DONEPROC or DONEINPROC; curCmd 0xC1 (SELECT) for a result set's row count,
		/// 0xC3 (INSERT) for rows affected, which SqlClient adds up for ExecuteNonQuery.</summary>
		static void Done(TdsWriter w, byte token, byte status, long count, int curCmd = 0xC1)
		{
			w.Byte(token); w.UInt16(status); w.UInt16(curCmd); w.Int64(count);
		}

		static void Error(TdsWriter w, int number, string message, byte severity = 16, string proc = "")
		{
			if (message.Length > 4000) message = message.Substring(0, 4000);
			var b = new TdsWriter();
			b.Int32(number); b.Byte(1); b.Byte(severity);
			b.USVarChar(message); b.BVarChar("SqlServerStandIn"); b.BVarChar(proc ?? ""); b.Int32(1);
			Token(w, 0xAA, b.ToArray());
		}

		void ReportError(TdsWriter w, Exception ex, string proc = "")
		{
			int number = 50000;
			string message = ex.Message;
			var tds = ex as TdsError;
			var pg = ex as PostgresException;
			// PostgreSQL errors outside the few mapped SQLSTATEs keep number 50000. SQL Server
			// uses that number for user messages raised without one, so clients checking specific
			// error numbers will not match them.
			if (tds != null) number = tds.Number;
			else if (pg != null)
			{
				message = pg.MessageText;
				if (pg.SqlState == "23505") number = 2627;
				else if (pg.SqlState == "23503" || pg.SqlState == "23514") number = 547;
				else if (pg.SqlState == "42P01") number = 208;
				else if (pg.SqlState == "42883") number = string.IsNullOrEmpty(proc) ? 195 : 2812;
			}
			Program.Log("error " + number + ": " + message);
			Error(w, number, message, 16, proc);
		}

		static string OneLine(string s)
		{
			s = s.Replace("\r", " ").Replace("\n", " ");
			return s.Length > 300 ? s.Substring(0, 300) + "..." : s;
		}

		static string Describe(List<RpcParameter> parameters)
		{
			var parts = new List<string>();
			foreach (var p in parameters)
			{
				string v = p.Value == null ? "NULL" : (p.Name.EndsWith("password", StringComparison.OrdinalIgnoreCase) || p.Name.EndsWith("answer", StringComparison.OrdinalIgnoreCase)) ? "***" : p.Value is byte[] ? "<" + ((byte[])p.Value).Length + " bytes>" : OneLine(p.Value.ToString());
				if (v.Length > 80) v = v.Substring(0, 80) + "...";
				parts.Add(p.WireName + " 0x" + p.Type.Type.ToString("X2") + (p.Output ? " OUT" : "") + (p.UseDefault ? " DEFAULT" : "") + "=" + v);
			}
			return string.Join(", ", parts);
		}
	}
}
