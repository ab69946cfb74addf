using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace Gis.Data.Dbase
{
    /// <summary>
    /// Reads the attribute rows of a dBASE III (.dbf) file. Field types: C gives string, N gives
    /// double with decimals or else int (up to 9 characters) or long (wider, so that every value the
    /// width allows fits; DbfWriter's 11-character Int32 fields read as long), F gives float, L gives
    /// bool and D gives DateTime. Blank numbers, dates and logicals give DBNull.
    /// </summary>
    internal class DbaseTable
    {
        private class Field
        {
            public string Name;
            public char Type;
            public int Length;
            public int Decimals;
            public int Offset;
            public Type DataType;
        }

        private readonly string _path;
        private BinaryReader _reader;
        private List<Field> _fields;
        private int _recordCount;
        private int _headerLength;
        private int _recordLength;

        public DbaseTable(string path)
        {
            _path = path;
        }

        public void Open()
        {
            if (_reader != null)
                return;
            _reader = new BinaryReader(new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.Read));
            _reader.BaseStream.Seek(4, SeekOrigin.Begin);
            _recordCount = _reader.ReadInt32();
            _headerLength = _reader.ReadInt16();
            _recordLength = _reader.ReadInt16();

            // Field descriptors are 32 bytes each from byte 32 up to the 0x0D terminator. Each
            // record starts with a one-byte deletion flag, so the first field is at offset 1.
            _fields = new List<Field>();
            int offset = 1;
            for (int pos = 32; pos + 32 <= _headerLength; pos += 32)
            {
                _reader.BaseStream.Seek(pos, SeekOrigin.Begin);
                byte[] d = _reader.ReadBytes(32);
                if (d.Length < 32 || d[0] == 0x0D)
                    break;
                Field f = new Field();
                f.Name = Encoding.ASCII.GetString(d, 0, 11).TrimEnd('\0', ' ');
                f.Type = char.ToUpperInvariant((char)d[11]);
                f.Length = d[16];
                f.Decimals = d[17];
                f.Offset = offset;
                f.DataType = GetDataType(f);
                offset += f.Length;
                _fields.Add(f);
            }
        }

        public void Close()
        {
            if (_reader != null)
            {
                _reader.Close();
                _reader = null;
            }
        }

        private static Type GetDataType(Field f)
        {
            switch (f.Type)
            {
                case 'N':
                    if (f.Decimals > 0) return typeof(double);
                    return f.Length <= 9 ? typeof(int) : typeof(long);
                case 'F': return typeof(float);
                case 'L': return typeof(bool);
                case 'D': return typeof(DateTime);
                default: return typeof(string);
            }
        }

        /// <summary>
        /// The values of one record, keyed by field name in file order.
        /// </summary>
        public Dictionary<string, object> GetValuesAtRow(int row)
        {
            if (_reader == null)
                throw new InvalidOperationException("The .dbf file is not open");
            if (row < 0 || row >= _recordCount)
                throw new ArgumentOutOfRangeException("row");

            _reader.BaseStream.Seek(_headerLength + (long)row * _recordLength, SeekOrigin.Begin);
            byte[] record = _reader.ReadBytes(_recordLength);
            if (record.Length < _recordLength)
                throw new InvalidDataException("The .dbf file ends inside a record");

            Dictionary<string, object> values = new Dictionary<string, object>(_fields.Count);
            foreach (Field f in _fields)
                values[f.Name] = Parse(f, Encoding.UTF8.GetString(record, f.Offset, f.Length).Trim('\0', ' '));
            return values;
        }

        private static object Parse(Field f, string text)
        {
            if (f.DataType == typeof(string))
                return text;
            if (text.Length == 0)
                return DBNull.Value;

            if (f.DataType == typeof(bool))
            {
                if ("TtYy".IndexOf(text[0]) >= 0) return true;
                if ("FfNn".IndexOf(text[0]) >= 0) return false;
                return DBNull.Value;
            }
            if (f.DataType == typeof(DateTime))
            {
                DateTime d;
                return DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                    ? (object)d : DBNull.Value;
            }
            int i;
            if (f.DataType == typeof(int))
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? (object)i : DBNull.Value;
            if (f.DataType == typeof(long))
            {
                long l;
                return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l) ? (object)l : DBNull.Value;
            }
            double v;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                return DBNull.Value;
            return f.DataType == typeof(float) ? (object)(float)v : v;
        }

        /// <summary>
        /// One row per field, with the columns a DbDataReader schema table uses.
        /// </summary>
        public DataTable GetSchemaTable()
        {
            DataTable schema = new DataTable("SchemaTable");
            schema.Columns.Add("ColumnName", typeof(string));
            schema.Columns.Add("ColumnOrdinal", typeof(int));
            schema.Columns.Add("ColumnSize", typeof(int));
            schema.Columns.Add("NumericPrecision", typeof(short));
            schema.Columns.Add("NumericScale", typeof(short));
            schema.Columns.Add("DataType", typeof(Type));
            schema.Columns.Add("AllowDBNull", typeof(bool));
            for (int i = 0; i < _fields.Count; i++)
            {
                Field f = _fields[i];
                schema.Rows.Add(f.Name, i, f.Length, (short)f.Length, (short)f.Decimals, f.DataType, true);
            }
            return schema;
        }

        /// <summary>
        /// New columns on every call, so each can be added to a table of its own.
        /// </summary>
        public DataColumn[] GetDataColumns()
        {
            DataColumn[] columns = new DataColumn[_fields.Count];
            for (int i = 0; i < _fields.Count; i++)
                columns[i] = new DataColumn(_fields[i].Name, _fields[i].DataType);
            return columns;
        }
    }
}
