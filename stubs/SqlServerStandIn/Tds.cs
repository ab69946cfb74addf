// Stand-in for SQL Server: the TDS wire format (packets, tokens, data types) that
// System.Data.SqlClient speaks to a SQL Server, written from the MS-TDS specification.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
	/// <summary>Packet types of the TDS header.</summary>
	static class PacketType
	{
		public const byte SqlBatch = 0x01;
		public const byte Rpc = 0x03;
		public const byte TabularResult = 0x04;
		public const byte Attention = 0x06;
		public const byte BulkLoad = 0x07;
		public const byte TransactionManager = 0x0E;
		public const byte Login7 = 0x10;
		public const byte PreLogin = 0x12;
	}

	/// <summary>One client message: the packets up to end-of-message, joined.</summary>
	sealed class TdsMessage
	{
		public byte Type;
		public bool ResetConnection;
		public byte[] Data;
	}

	/// <summary>Reads messages from and writes messages to one client stream.</summary>
	sealed class TdsStream
	{
		readonly Stream _stream;
		public int PacketSize = 4096;

		public TdsStream(Stream stream) { _stream = stream; }

		public TdsMessage Read()
		{
			var body = new MemoryStream();
			var header = new byte[8];
			TdsMessage message = null;
			while (true)
			{
				if (!ReadExactly(header, 8)) return null;
				int length = (header[2] << 8) | header[3];
				var payload = new byte[length - 8];
				if (!ReadExactly(payload, payload.Length)) return null;
				// Status bits 0x08 and 0x10 both set ResetConnection here, whereas SQL Server
				// treats 0x10 as a reset that keeps the open transaction.
				if (message == null)
					message = new TdsMessage { Type = header[0], ResetConnection = (header[1] & 0x18) != 0 };
				body.Write(payload, 0, payload.Length);
				if ((header[1] & 0x01) != 0) break;
			}
			message.Data = body.ToArray();
			return message;
		}

		bool ReadExactly(byte[] buffer, int count)
		{
			int read = 0;
			while (read < count)
			{
				int n = _stream.Read(buffer, read, count - read);
				if (n <= 0) return false;
				read += n;
			}
			return true;
		}

		public void Write(byte type, byte[] data)
		{
			int max = PacketSize - 8;
			int offset = 0;
			byte packetId = 1;
			do
			{
				int chunk = Math.Min(max, data.Length - offset);
				bool last = offset + chunk >= data.Length;
				var packet = new byte[chunk + 8];
				packet[0] = type;
				packet[1] = (byte)(last ? 0x01 : 0x00);
				packet[2] = (byte)((chunk + 8) >> 8);
				packet[3] = (byte)(chunk + 8);
				// Bytes 4–5 (SPID) and byte 7 (window) stay zero, whereas SQL Server puts the
				// session's process ID in bytes 4–5 of the packets it sends.
				packet[6] = packetId++;
				Buffer.BlockCopy(data, offset, packet, 8, chunk);
				_stream.Write(packet, 0, packet.Length);
				offset += chunk;
			} while (offset < data.Length);
			_stream.Flush();
		}
	}

	/// <summary>Little-endian reader over a message body.</summary>
	sealed class TdsReader
	{
		readonly byte[] _data;
		public int Position;

		public TdsReader(byte[] data, int position = 0) { _data = data; Position = position; }

		public bool AtEnd { get { return Position >= _data.Length; } }
		public byte PeekByte() { return _data[Position]; }
		public byte Byte() { return _data[Position++]; }
		public ushort UInt16() { var v = BitConverter.ToUInt16(_data, Position); Position += 2; return v; }
		public int Int32() { var v = BitConverter.ToInt32(_data, Position); Position += 4; return v; }
		public uint UInt32() { var v = BitConverter.ToUInt32(_data, Position); Position += 4; return v; }
		public long Int64() { var v = BitConverter.ToInt64(_data, Position); Position += 8; return v; }
		public ulong UInt64() { var v = BitConverter.ToUInt64(_data, Position); Position += 8; return v; }
		public byte[] Bytes(int count) { var b = new byte[count]; Buffer.BlockCopy(_data, Position, b, 0, count); Position += count; return b; }
		public string Unicode(int chars) { var s = Encoding.Unicode.GetString(_data, Position, chars * 2); Position += chars * 2; return s; }
		public string BVarChar() { return Unicode(Byte()); }
		public string USVarChar() { return Unicode(UInt16()); }

		/// <summary>Skips the ALL_HEADERS block that batches, RPCs and transaction requests start with.</summary>
		public void SkipAllHeaders()
		{
			// The headers are stepped over unread, so a transaction descriptor in them has no
			// effect here, unlike on SQL Server. A block whose stated total doesn't fit the data
			// is left unskipped, with no error.
			if (_data.Length - Position < 4) return;
			int total = BitConverter.ToInt32(_data, Position);
			if (total >= 4 && total <= _data.Length - Position) Position += total;
		}

		/// <summary>Reads a partially length-prefixed value; null for PLP_NULL.</summary>
		public byte[] Plp()
		{
			ulong total = UInt64();
			if (total == 0xFFFFFFFFFFFFFFFF) return null;
			var ms = new MemoryStream();
			while (true)
			{
				int chunk = Int32();
				if (chunk == 0) break;
				ms.Write(_data, Position, chunk);
				Position += chunk;
			}
			return ms.ToArray();
		}
	}

	/// <summary>Little-endian writer for response tokens.</summary>
	sealed class TdsWriter
	{
		public readonly MemoryStream Stream = new MemoryStream();

		public void Byte(byte v) { Stream.WriteByte(v); }
		public void Bytes(byte[] b) { Stream.Write(b, 0, b.Length); }
		public void UInt16(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
		public void Int32(int v) { Bytes(BitConverter.GetBytes(v)); }
		public void UInt32(uint v) { Bytes(BitConverter.GetBytes(v)); }
		public void Int64(long v) { Bytes(BitConverter.GetBytes(v)); }
		public void Unicode(string s) { Bytes(Encoding.Unicode.GetBytes(s)); }
		public void BVarChar(string s) { s = s ?? ""; Byte((byte)s.Length); Unicode(s); }
		public void USVarChar(string s) { s = s ?? ""; UInt16(s.Length); Unicode(s); }
		public byte[] ToArray() { return Stream.ToArray(); }
	}

	/// <summary>Data type codes of TYPE_INFO.</summary>
	static class TdsType
	{
		public const byte Null = 0x1F, Int1 = 0x30, Bit = 0x32, Int2 = 0x34, Int4 = 0x38, Int8 = 0x7F,
			DateTim4 = 0x3A, Flt4 = 0x3B, Money = 0x3C, DateTime = 0x3D, Flt8 = 0x3E, Money4 = 0x7A,
			Guid = 0x24, IntN = 0x26, BitN = 0x68, Decimal = 0x37, Numeric = 0x3F, DecimalN = 0x6A, NumericN = 0x6C,
			FltN = 0x6D, MoneyN = 0x6E, DateTimeN = 0x6F, Date = 0x28, Time = 0x29, DateTime2 = 0x2A, DateTimeOffset = 0x2B,
			Char = 0x2F, VarChar = 0x27, Binary = 0x2D, VarBinary = 0x25,
			BigVarBinary = 0xA5, BigVarChar = 0xA7, BigBinary = 0xAD, BigChar = 0xAF, NVarChar = 0xE7, NChar = 0xEF,
			Xml = 0xF1, Udt = 0xF0, Text = 0x23, Image = 0x22, NText = 0x63, Variant = 0x62;
	}

	/// <summary>A column's or parameter's TYPE_INFO, with the value codec for it.</summary>
	sealed class TypeInfo
	{
		public byte Type;
		public int MaxLength;          // byte length for fixed/var types, 0xFFFF for MAX
		public byte Precision, Scale;
		public byte[] Collation;       // 5 bytes for character types
		public string UdtName;         // user-defined type: the SQL Server type name (geometry, geography)

		public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
		static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);

		bool IsPlp { get { return MaxLength == 0xFFFF && (Type == TdsType.BigVarBinary || Type == TdsType.BigVarChar || Type == TdsType.NVarChar) || Type == TdsType.Xml || Type == TdsType.Udt; } }
		bool IsUnicode { get { return Type == TdsType.NVarChar || Type == TdsType.NChar || Type == TdsType.NText || Type == TdsType.Xml; } }
		bool IsChar { get { return Type == TdsType.BigVarChar || Type == TdsType.BigChar || Type == TdsType.Char || Type == TdsType.VarChar || Type == TdsType.Text; } }

		public static TypeInfo Read(TdsReader r)
		{
			var t = new TypeInfo { Type = r.Byte() };
			switch (t.Type)
			{
				case TdsType.Null: case TdsType.Int1: case TdsType.Bit: case TdsType.Int2: case TdsType.Int4: case TdsType.Int8:
				case TdsType.DateTim4: case TdsType.Flt4: case TdsType.Money: case TdsType.DateTime: case TdsType.Flt8: case TdsType.Money4:
				case TdsType.Date:
					break;
				case TdsType.Guid: case TdsType.IntN: case TdsType.BitN: case TdsType.FltN: case TdsType.MoneyN: case TdsType.DateTimeN:
				case TdsType.Char: case TdsType.VarChar: case TdsType.Binary: case TdsType.VarBinary:
					t.MaxLength = r.Byte();
					break;
				case TdsType.Decimal: case TdsType.Numeric: case TdsType.DecimalN: case TdsType.NumericN:
					t.MaxLength = r.Byte(); t.Precision = r.Byte(); t.Scale = r.Byte();
					break;
				case TdsType.Time: case TdsType.DateTime2: case TdsType.DateTimeOffset:
					t.Scale = r.Byte();
					break;
				case TdsType.BigVarBinary: case TdsType.BigBinary:
					t.MaxLength = r.UInt16();
					break;
				case TdsType.BigVarChar: case TdsType.BigChar: case TdsType.NVarChar: case TdsType.NChar:
					t.MaxLength = r.UInt16(); t.Collation = r.Bytes(5);
					break;
				case TdsType.Text: case TdsType.NText:
					t.MaxLength = r.Int32(); t.Collation = r.Bytes(5);
					break;
				case TdsType.Image: case TdsType.Variant:
					t.MaxLength = r.Int32();
					break;
				case TdsType.Xml:
					if (r.Byte() != 0) { r.BVarChar(); r.BVarChar(); r.USVarChar(); }
					break;
				case TdsType.Udt:
					// UDT_INFO of a parameter: database, schema and type name (e.g. "", "", "Geometry"); the value follows as PLP.
					r.BVarChar(); r.BVarChar(); t.UdtName = r.BVarChar().ToLowerInvariant(); t.MaxLength = 0xFFFF;
					break;
				// Data types outside this switch throw here, where SQL Server accepts more of the
				// TDS types.
				default:
					throw new NotSupportedException("TDS data type 0x" + t.Type.ToString("X2") + " is not supported by this stand-in.");
			}
			return t;
		}

		public void Write(TdsWriter w)
		{
			w.Byte(Type);
			switch (Type)
			{
				case TdsType.Guid: case TdsType.IntN: case TdsType.BitN: case TdsType.FltN: case TdsType.MoneyN: case TdsType.DateTimeN:
				case TdsType.Char: case TdsType.VarChar: case TdsType.Binary: case TdsType.VarBinary:
					w.Byte((byte)MaxLength); break;
				case TdsType.Decimal: case TdsType.Numeric: case TdsType.DecimalN: case TdsType.NumericN:
					w.Byte((byte)MaxLength); w.Byte(Precision); w.Byte(Scale); break;
				case TdsType.Time: case TdsType.DateTime2: case TdsType.DateTimeOffset:
					w.Byte(Scale); break;
				case TdsType.BigVarBinary: case TdsType.BigBinary:
					w.UInt16(MaxLength); break;
				case TdsType.BigVarChar: case TdsType.BigChar: case TdsType.NVarChar: case TdsType.NChar:
					w.UInt16(MaxLength); w.Bytes(Collation ?? DefaultCollation); break;
				case TdsType.Text: case TdsType.NText:
					w.Int32(MaxLength); w.Bytes(Collation ?? DefaultCollation); break;
				case TdsType.Image:
					w.Int32(MaxLength); break;
				case TdsType.Xml:
					w.Byte(0); break;
				case TdsType.Udt:
					// max size (unlimited), database, schema, type name, the .NET type that SqlClient loads
					w.UInt16(0xFFFF); w.BVarChar(""); w.BVarChar("sys"); w.BVarChar(UdtName);
					w.USVarChar("Microsoft.SqlServer.Types.Sql" + (UdtName == "geography" ? "Geography" : "Geometry") + ", Microsoft.SqlServer.Types");
					break;
			}
		}

		/// <summary>SQL Server's spatial type for a column of PostgreSQL type sqlserver_geometry or
		/// sqlserver_geography (bytes in SQL Server's binary form); null for any other column.</summary>
		public static TypeInfo UdtFor(string pgType)
		{
			if (pgType == null) return null;
			string name = pgType.Substring(pgType.LastIndexOf('.') + 1);
			if (name == "sqlserver_geometry" || name == "sqlserver_geography")
				return new TypeInfo { Type = TdsType.Udt, MaxLength = 0xFFFF, UdtName = name.Substring("sqlserver_".Length) };
			return null;
		}

		// ---- values ----

		public object ReadValue(TdsReader r)
		{
			switch (Type)
			{
				case TdsType.Null: return null;
				case TdsType.Int1: return (int)r.Byte();
				case TdsType.Bit: return r.Byte() != 0;
				case TdsType.Int2: return (short)r.UInt16();
				case TdsType.Int4: return r.Int32();
				case TdsType.Int8: return r.Int64();
				case TdsType.Flt4: return BitConverter.ToSingle(r.Bytes(4), 0);
				case TdsType.Flt8: return BitConverter.ToDouble(r.Bytes(8), 0);
				case TdsType.DateTime: return ReadDateTime(r, 8);
				case TdsType.DateTim4: return ReadDateTime(r, 4);
				case TdsType.Money: return ReadMoney(r, 8);
				case TdsType.Money4: return ReadMoney(r, 4);
				case TdsType.Date: { int n = r.Byte(); return n == 0 ? null : (object)ReadDate(r); }
			}
			if (IsPlp) return Decode(r.Plp());
			int len;
			switch (Type)
			{
				case TdsType.BigVarBinary: case TdsType.BigBinary: case TdsType.BigVarChar: case TdsType.BigChar:
				case TdsType.NVarChar: case TdsType.NChar:
					len = r.UInt16(); if (len == 0xFFFF) return null;
					return Decode(r.Bytes(len));
				case TdsType.Text: case TdsType.NText: case TdsType.Image:
				{
					int ptr = r.Byte();
					if (ptr == 0) return null;
					r.Bytes(ptr); r.Bytes(8);
					len = r.Int32();
					return Decode(r.Bytes(len));
				}
				case TdsType.Variant:
					len = r.Int32(); if (len == 0) return null;
					{
						var inner = new TypeInfo { Type = r.Byte() };
						int props = r.Byte();
						var propBytes = r.Bytes(props);
						var pr = new TdsReader(propBytes);
						switch (inner.Type)
						{
							case TdsType.DecimalN: case TdsType.NumericN: inner.Precision = pr.Byte(); inner.Scale = pr.Byte(); break;
							case TdsType.BigVarChar: case TdsType.BigChar: case TdsType.NVarChar: case TdsType.NChar: inner.Collation = pr.Bytes(5); inner.MaxLength = pr.UInt16(); break;
							case TdsType.BigVarBinary: case TdsType.BigBinary: inner.MaxLength = pr.UInt16(); break;
							case TdsType.Time: case TdsType.DateTime2: case TdsType.DateTimeOffset: inner.Scale = pr.Byte(); break;
						}
						var raw = r.Bytes(len - 2 - props);
						return inner.DecodeFixed(raw);
					}
			}
			len = r.Byte();
			if (len == 0 && Type != TdsType.Char && Type != TdsType.VarChar && Type != TdsType.Binary && Type != TdsType.VarBinary) return null;
			return DecodeFixed(r.Bytes(len));
		}

		object Decode(byte[] b)
		{
			if (b == null) return null;
			if (IsUnicode) return Encoding.Unicode.GetString(b);
			// Character data is read as code page 1252 whatever the Collation bytes say, whereas
			// SQL Server uses the code page of the column's collation. Encode does the same when
			// writing.
			if (IsChar) return Encoding.GetEncoding(1252).GetString(b);
			return b;
		}

		/// <summary>Decodes a value whose length is already known (the length byte read).</summary>
		object DecodeFixed(byte[] b)
		{
			var r = new TdsReader(b);
			switch (Type)
			{
				case TdsType.IntN: case TdsType.Int1: case TdsType.Int2: case TdsType.Int4: case TdsType.Int8:
					switch (b.Length) { case 1: return (int)b[0]; case 2: return (short)r.UInt16(); case 4: return r.Int32(); default: return r.Int64(); }
				case TdsType.BitN: case TdsType.Bit: return b[0] != 0;
				case TdsType.FltN: case TdsType.Flt4: case TdsType.Flt8: return b.Length == 4 ? (object)BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
				case TdsType.MoneyN: case TdsType.Money: case TdsType.Money4: return ReadMoney(r, b.Length);
				case TdsType.DateTimeN: case TdsType.DateTime: case TdsType.DateTim4: return ReadDateTime(r, b.Length);
				case TdsType.Guid: return new Guid(b);
				case TdsType.Decimal: case TdsType.Numeric: case TdsType.DecimalN: case TdsType.NumericN:
				{
					bool positive = b[0] == 1;
					var mag = new byte[b.Length];
					Buffer.BlockCopy(b, 1, mag, 0, b.Length - 1);
					var value = new BigInteger(mag);
					decimal d = (decimal)value;
					for (int i = 0; i < Scale; i++) d /= 10m;
					return positive ? d : -d;
				}
				case TdsType.Date: return ReadDate(r);
				case TdsType.Time: return ReadTime(r, b.Length);
				case TdsType.DateTime2: { var t = ReadTime(r, b.Length - 3); return ReadDate(r) + t; }
				case TdsType.DateTimeOffset:
				{
					var t = ReadTime(r, b.Length - 5); var d = ReadDate(r); int offset = (short)r.UInt16();
					return new DateTimeOffset(DateTime.SpecifyKind(d + t, DateTimeKind.Unspecified), TimeSpan.Zero).ToOffset(TimeSpan.FromMinutes(offset));
				}
				case TdsType.BigVarChar: case TdsType.BigChar: case TdsType.NVarChar: case TdsType.NChar: case TdsType.Char: case TdsType.VarChar:
					return Decode(b);
				default: return b;
			}
		}

		static DateTime ReadDateTime(TdsReader r, int length)
		{
			if (length == 4) { int days = r.UInt16(); int minutes = r.UInt16(); return SqlEpoch.AddDays(days).AddMinutes(minutes); }
			int d = r.Int32(); uint ticks = r.UInt32();
			return SqlEpoch.AddDays(d).AddTicks((long)Math.Round(ticks * (10000000.0 / 300.0)));
		}

		static decimal ReadMoney(TdsReader r, int length)
		{
			long v = length == 4 ? r.Int32() : ((long)r.Int32() << 32) | r.UInt32();
			return v / 10000m;
		}

		static DateTime ReadDate(TdsReader r)
		{
			var b = r.Bytes(3);
			return new DateTime(1, 1, 1).AddDays(b[0] | (b[1] << 8) | (b[2] << 16));
		}

		TimeSpan ReadTime(TdsReader r, int length)
		{
			var b = r.Bytes(length);
			long v = 0;
			for (int i = length - 1; i >= 0; i--) v = (v << 8) | b[i];
			for (int i = Scale; i < 7; i++) v *= 10;
			return new TimeSpan(v);
		}

		/// <summary>Writes a value (null for NULL) in this type's wire form.</summary>
		public void WriteValue(TdsWriter w, object value)
		{
			if (value is DBNull) value = null;
			if (IsPlp)
			{
				if (value == null) { w.Int64(-1); return; }
				var b = Encode(value);
				w.Int64(b.Length);
				if (b.Length > 0) { w.Int32(b.Length); w.Bytes(b); }
				w.Int32(0);
				return;
			}
			switch (Type)
			{
				case TdsType.BigVarBinary: case TdsType.BigBinary: case TdsType.BigVarChar: case TdsType.BigChar:
				case TdsType.NVarChar: case TdsType.NChar:
				{
					if (value == null) { w.UInt16(0xFFFF); return; }
					var b = Encode(value);
					if (b.Length > MaxLength) Array.Resize(ref b, MaxLength);
					w.UInt16(b.Length); w.Bytes(b); return;
				}
				case TdsType.Text: case TdsType.NText: case TdsType.Image:
				{
					if (value == null) { w.Byte(0); return; }
					var b = Encode(value);
					w.Byte(16); w.Bytes(new byte[16]); w.Bytes(new byte[8]); w.Int32(b.Length); w.Bytes(b); return;
				}
			}
			if (value == null) { w.Byte(0); return; }
			switch (Type)
			{
				case TdsType.IntN:
				{
					long v = Convert.ToInt64(value);
					w.Byte((byte)MaxLength);
					switch (MaxLength) { case 1: w.Byte((byte)v); break; case 2: w.UInt16((int)v); break; case 4: w.Int32((int)v); break; default: w.Int64(v); break; }
					return;
				}
				case TdsType.BitN: w.Byte(1); w.Byte((byte)(ToBool(value) ? 1 : 0)); return;
				case TdsType.FltN:
					if (MaxLength == 4) { w.Byte(4); w.Bytes(BitConverter.GetBytes(Convert.ToSingle(value))); }
					else { w.Byte(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(value))); }
					return;
				case TdsType.MoneyN:
				{
					long v = (long)Math.Round(Convert.ToDecimal(value) * 10000m);
					if (MaxLength == 4) { w.Byte(4); w.Int32((int)v); }
					else { w.Byte(8); w.Int32((int)(v >> 32)); w.UInt32((uint)v); }
					return;
				}
				case TdsType.DateTimeN:
				{
					var d = ToDateTime(value);
					if (MaxLength == 4)
					{
						var span = d - SqlEpoch;
						w.Byte(4); w.UInt16((int)span.TotalDays); w.UInt16((int)Math.Round(span.TotalMinutes - Math.Floor(span.TotalDays) * 1440));
						return;
					}
					int days = (int)Math.Floor((d.Date - SqlEpoch).TotalDays);
					uint ticks = (uint)Math.Round(d.TimeOfDay.Ticks * 300.0 / 10000000.0);
					if (ticks >= 300u * 86400u) { days++; ticks = 0; }
					w.Byte(8); w.Int32(days); w.UInt32(ticks);
					return;
				}
				case TdsType.Guid:
					w.Byte(16); w.Bytes(value is Guid ? ((Guid)value).ToByteArray() : new Guid(value.ToString()).ToByteArray()); return;
				case TdsType.DecimalN: case TdsType.NumericN:
				{
					decimal d = Convert.ToDecimal(value);
					bool positive = d >= 0;
					if (!positive) d = -d;
					var fraction = d - decimal.Truncate(d);
					var big = new BigInteger(decimal.Truncate(d));
					for (int i = 0; i < Scale; i++) { fraction *= 10; big = big * 10 + (int)decimal.Truncate(fraction); fraction -= decimal.Truncate(fraction); }
					var mag = big.ToByteArray();
					var buf = new byte[16];
					Buffer.BlockCopy(mag, 0, buf, 0, Math.Min(mag.Length, 16));
					// The value always goes out as 17 bytes, whatever MaxLength or Precision say,
					// whereas SQL Server sizes a decimal by its precision as 5, 9, 13 or 17 bytes.
					w.Byte(17); w.Byte((byte)(positive ? 1 : 0)); w.Bytes(buf);
					return;
				}
				case TdsType.Date:
				{
					int days = (int)(ToDateTime(value).Date - DateTime.MinValue).TotalDays;
					w.Byte(3); w.Byte((byte)days); w.Byte((byte)(days >> 8)); w.Byte((byte)(days >> 16));
					return;
				}
				case TdsType.Time: case TdsType.DateTime2: case TdsType.DateTimeOffset:
				{
					int timeLen = Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5;
					DateTime d; int offset = 0;
					if (value is DateTimeOffset) { var o = (DateTimeOffset)value; d = o.UtcDateTime; offset = (int)o.Offset.TotalMinutes; }
					else if (value is TimeSpan) d = DateTime.MinValue + (TimeSpan)value;
					else d = ToDateTime(value);
					long t = d.TimeOfDay.Ticks;
					for (int i = Scale; i < 7; i++) t /= 10;
					int total = timeLen + (Type == TdsType.Time ? 0 : 3) + (Type == TdsType.DateTimeOffset ? 2 : 0);
					w.Byte((byte)total);
					for (int i = 0; i < timeLen; i++) { w.Byte((byte)t); t >>= 8; }
					if (Type != TdsType.Time)
					{
						int days = (int)(d.Date - DateTime.MinValue).TotalDays;
						w.Byte((byte)days); w.Byte((byte)(days >> 8)); w.Byte((byte)(days >> 16));
					}
					if (Type == TdsType.DateTimeOffset) w.UInt16(offset);
					return;
				}
			}
			// Fixed-length types such as Int4 or Flt8, and sql_variant, end here, though SQL
			// Server does send values of these types.
			throw new NotSupportedException("Writing TDS data type 0x" + Type.ToString("X2") + " is not supported by this stand-in.");
		}

		byte[] Encode(object value)
		{
			if (value is byte[]) return (byte[])value;
			string s = value is string ? (string)value : ToText(value);
			if (IsUnicode) return Encoding.Unicode.GetBytes(s);
			if (IsChar) return Encoding.GetEncoding(1252).GetBytes(s);
			return Encoding.UTF8.GetBytes(s);
		}

		static string ToText(object value)
		{
			if (value is bool) return (bool)value ? "1" : "0";
			if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fffffff");
			if (value is IFormattable) return ((IFormattable)value).ToString(null, System.Globalization.CultureInfo.InvariantCulture);
			if (value is Array)
			{
				var parts = new List<string>();
				foreach (var item in (Array)value) parts.Add(item == null ? "NULL" : ToText(item));
				return "{" + string.Join(",", parts) + "}";
			}
			return value.ToString();
		}

		static bool ToBool(object value)
		{
			if (value is bool) return (bool)value;
			if (value is string) { var s = ((string)value).Trim(); return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase); }
			return Convert.ToInt64(value) != 0;
		}

		static DateTime ToDateTime(object value)
		{
			if (value is DateTime) return (DateTime)value;
			if (value is DateTimeOffset) return ((DateTimeOffset)value).DateTime;
			return Convert.ToDateTime(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		// ---- type choice for result columns ----

		public static TypeInfo Int(int bytes) { return new TypeInfo { Type = TdsType.IntN, MaxLength = bytes }; }
		public static TypeInfo NVarCharMax() { return new TypeInfo { Type = TdsType.NVarChar, MaxLength = 0xFFFF }; }

		/// <summary>The TDS type for a PostgreSQL column, given its .NET type and PG type name.</summary>
		public static TypeInfo ForColumn(Type clr, string pgType, IEnumerable<object> values)
		{
			if (clr == typeof(int)) return Int(4);
			if (clr == typeof(long)) return Int(8);
			if (clr == typeof(short)) return Int(2);
			if (clr == typeof(byte) || clr == typeof(char)) return Int(1);   // PostgreSQL "char" (one byte): tinyint
			if (clr == typeof(bool)) return new TypeInfo { Type = TdsType.BitN, MaxLength = 1 };
			if (clr == typeof(double)) return new TypeInfo { Type = TdsType.FltN, MaxLength = 8 };
			if (clr == typeof(float)) return new TypeInfo { Type = TdsType.FltN, MaxLength = 4 };
			if (clr == typeof(Guid)) return new TypeInfo { Type = TdsType.Guid, MaxLength = 16 };
			if (clr == typeof(byte[])) return new TypeInfo { Type = TdsType.BigVarBinary, MaxLength = 0xFFFF };
			if (clr == typeof(DateTime))
			{
				if (pgType == "date") return new TypeInfo { Type = TdsType.Date };
				return new TypeInfo { Type = TdsType.DateTimeN, MaxLength = 8 };
			}
			if (clr == typeof(DateTimeOffset)) return new TypeInfo { Type = TdsType.DateTimeOffset, Scale = 7 };
			if (clr == typeof(TimeSpan) && pgType != null && pgType.StartsWith("time")) return new TypeInfo { Type = TdsType.Time, Scale = 7 };
			if (clr == typeof(decimal))
			{
				int scale = 0;
				foreach (var v in values)
					if (v is decimal) scale = Math.Max(scale, (decimal.GetBits((decimal)v)[3] >> 16) & 0xFF);
				return new TypeInfo { Type = TdsType.DecimalN, MaxLength = 17, Precision = 38, Scale = (byte)scale };
			}
			return NVarCharMax();
		}
	}
}
