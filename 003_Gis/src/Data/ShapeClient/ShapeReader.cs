/*
 * Exposes shapefile features as a forward-only DbDataReader. Each Read asks the wrapped
 * ShapeReader2 for the next record number and skips records it returns null for, such as null
 * shapes or shapes outside the search envelope. The result is kept as the current feature. Every
 * column accessor turns an ordinal into an attribute key by walking the current feature's keys in
 * enumeration order, then casts the stored value. The constructor opens the files, so Close
 * releases them, and accessors need a successful Read first because they use the current feature.
 */
using System;
using System.Data;
using Gis.Geometries;

namespace Gis.Data.ShapeClient {
	public class ShapeReader : System.Data.Common.DbDataReader, System.Collections.IEnumerable {
		/// <summary>
		/// Feature produced by the last Read; null before the first Read and after reading past the
		/// last record.
		/// </summary>
		private Feature _enum;
		/// <summary>
		/// Zero-based record number last tried; it starts at -1 so the first pre-increment in
		/// ReadIterator reads record 0.
		/// </summary>
		private int _index = -1;
		private ShapeReader2 _sf;

		private bool _isClosed = false;

		public ShapeReader(string filename)
			: this(filename, null) {
		}

		public ShapeReader(string filename, Envelope box) {
			_sf = new ShapeReader2(filename, box);
			// Opens the .shp and .shx streams, and the .dbf if one exists, and reads the header,
			// so a missing or corrupt index fails here rather than on the first Read.
			_sf.Initialize();
		}

		#region DbDataReader Members

		public override int Depth {
			get { return 0; }
		}

		public override int FieldCount {
			// The column count comes from the current feature, so it needs a current feature and
			// can differ from record to record.
			get { return _enum.Attributes.Count; }
		}

		public override bool GetBoolean(int ordinal) {
			return (bool)_enum.Attributes[GetName(ordinal)];
		}

		public override byte GetByte(int ordinal) {
			return (byte)_enum.Attributes[GetName(ordinal)];
		}

		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) {
			// Delegates to the private byte-copy overload below, which copies at most length bytes
			// and returns how many it copied.
			return GetValue(ordinal, dataOffset, buffer, bufferOffset, length);
		}

		public override char GetChar(int ordinal) {
			throw new NotSupportedException();
		}

		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) {
			throw new NotSupportedException();
		}

		public override string GetDataTypeName(int ordinal) {
			return GetFieldType(ordinal).FullName;
		}

		public override DateTime GetDateTime(int ordinal) {
			return (DateTime)_enum.Attributes[GetName(ordinal)];
		}

		public override decimal GetDecimal(int ordinal) {
			throw new NotSupportedException();
		}

		public override double GetDouble(int ordinal) {
			return (double)_enum.Attributes[GetName(ordinal)];
		}

		public override System.Collections.IEnumerator GetEnumerator() {
			return GetFeatureEnumerator();
		}

		public override Type GetFieldType(int ordinal) {
			object value = _enum.Attributes[GetName(ordinal)];
			// A null value reports object because it has no runtime type; otherwise the type comes
			// from this row's value, not from the schema.
			return (value == null ? typeof(object) : value.GetType());
		}

		public override float GetFloat(int ordinal) {
			return (float)_enum.Attributes[GetName(ordinal)];
		}

		public override Guid GetGuid(int ordinal) {
			throw new NotSupportedException();
		}

		public override short GetInt16(int ordinal) {
			return (short)_enum.Attributes[GetName(ordinal)];
		}

		public override int GetInt32(int ordinal) {
			return (Int32)_enum.Attributes[GetName(ordinal)];
		}

		public override long GetInt64(int ordinal) {
			return (long)_enum.Attributes[GetName(ordinal)];
		}

		/// <summary>
		/// Ordinal n is the n-th key in the attribute collection's enumeration order; an ordinal
		/// past the end gives null rather than throwing.
		/// </summary>
		public override string GetName(int ordinal) {
			int index = 0;
			foreach (string name in _enum.Attributes.Keys) {
				if (index == ordinal)
					return name;
				index++;
			}
			return null;
		}

		public override int GetOrdinal(string name) {
			int index = 0;
			foreach (string s in _enum.Attributes.Keys) {
				if (s == name)
					return index;
				index++;
			}
			// Unlike GetName, an unknown name throws instead of returning a sentinel.
			throw new IndexOutOfRangeException("The name specified is not a valid column name.");
		}

		public override DataTable GetSchemaTable() {
			return _sf.GetSchemaTable();
		}

		public override string GetString(int ordinal) {
			return (string)_enum.Attributes[GetName(ordinal)];
		}

		public override object GetValue(int ordinal) {
			return (_enum.Attributes[GetName(ordinal)]);
		}

		public override int GetValues(object[] values) {
			if (values == null)
				return 0;
			// Fills at most values.Length slots in key order, with index as the last slot filled.
			// For example, with 5 attributes and an array of 3, it fills slots 0 to 2 and returns
			// 3.
			int index = -1;

			foreach (string name in _enum.Attributes.Keys) {
				if (index + 1 >= values.Length)
					break;
				index++;
				values[index] = _enum.Attributes[name];
			}

			return index + 1;
		}

		public System.Collections.Generic.IEnumerator<Feature> GetFeatureEnumerator() {
			// Drives this reader's own Read, so enumerating moves the reader's position and leaves
			// it past the end.
			while (Read())
				yield return _enum;
		}

		public override bool IsDBNull(int ordinal) {
			// A null attribute and DBNull.Value both count as DB null.
			return (_enum.Attributes[GetName(ordinal)] ?? DBNull.Value) == DBNull.Value;
		}

		public override bool NextResult() {
			// Moves to the next feature, since a shapefile has a single result set.
			return Read();
		}

		#endregion

		public override object this[int ordinal] {
			get { return _enum.Attributes[GetName(ordinal)]; }
		}

		public override object this[string name] {
			get { return _enum.Attributes[name]; }
		}

		public override int RecordsAffected {
			get { return -1; }
		}

		public override bool IsClosed {
			get { return _isClosed; }
		}

		public override void Close() {
			_sf.Close();
			_isClosed = true;
		}

		public Geometry GetGeometry() {
			return _enum.Geometry;
		}

		public ShapeType GetShapeType() {
			return _sf.GetShapeType();
		}

		public Feature GetCurrentFeature() {
			return _enum;
		}

		public int GetRecordCount() {
			return _sf.GetRecordCount();
		}

		public Envelope GetExtent() {
			return _sf.GetExtent();
		}

		private bool ReadIterator() {
			_enum = null;
			// Pre-increments _index and keeps looping while ReadFeature returns null, so filtered
			// or null-shape records are skipped without notice; once the last record is passed,
			// _index equals the record count.
			while (_enum == null && (++_index) < _sf.GetRecordCount()) {
				_enum = _sf.ReadFeature(_index);
			}

			return _enum != null;
		}

		private long GetValue(int ordinal, long dataIndex, byte[] buffer, int bufferIndex, int length) {
			// The attribute must hold a byte array, and dataIndex is where copying starts in it.
			// For example, with a 10-byte array, dataIndex 8 and length 5, it copies 2 bytes and
			// returns 2.
			byte[] array = (byte[])_enum.Attributes[GetName(ordinal)];
			long count = 0;

			for (count = 0; count < length; count++) {
				if (count + dataIndex >= array.Length) // Source field has no more bytes
					break;

				buffer[count + bufferIndex] = array[count + dataIndex];
			}

			return count;
		}

		public override bool HasRows {
			// Based on the header's record count, not on whether any record passes the search-box
			// filter.
			get { return _sf.GetRecordCount() > 0; }
		}


		public override bool Read() {
			return ReadIterator();
		}
	}
}
