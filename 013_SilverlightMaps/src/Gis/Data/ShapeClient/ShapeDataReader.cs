/*
 * Reads shapefile records one feature at a time and exposes the current feature's geometry and
 * attributes through a cursor-style reader. The constructor gives the three binary readers and the
 * envelope to a ShapeFile. Read moves a shared record index forward until ShapeFile.ReadFeature
 * returns a non-null feature. Attribute getters look up values on currentFeature, turning an
 * ordinal into a name by walking the Attributes keys in order. Read must succeed before any
 * attribute or geometry access, because currentFeature is null until then and again after the last
 * record.
 */
namespace Gis.Data.ShapeClient {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using Gis.Data.Dbase;
    using Gis.Geometries;

    internal class ShapeDataReader {
        private Feature currentFeature;
        /// <summary>
        /// Starts at -1 so that the first pre-increment in ReadNextFeature reads record 0.
        /// </summary>
        private int recordIndex;
        private ShapeFile shapeFile;
        private bool isClosed;

        //Spatial Reader

        internal ShapeDataReader(BinaryReader binaryReaderShp, BinaryReader binaryReaderShx, BinaryReader binaryReaderDbf, Envelope envelope) {
            this.recordIndex = -1;
            this.isClosed = false;
            this.shapeFile = new ShapeFile(binaryReaderShp, binaryReaderShx, binaryReaderDbf, envelope);
        }

        private bool ReadNextFeature() {
            this.currentFeature = null;
            // Records for which ReadFeature returns null are skipped. With three records where
            // record 0 gives null and record 1 gives a feature, one call leaves recordIndex at 1
            // and returns true. Once the index reaches the record count, the method returns false
            // and currentFeature stays null.
            while (this.currentFeature == null && ++this.recordIndex < this.shapeFile.GetRecordCount()) {
                this.currentFeature = this.shapeFile.ReadFeature(this.recordIndex);
            }
            return (this.currentFeature != null);
        }

        /// <summary>
        /// The attribute must hold a byte array. At most length bytes are copied, stopping early at
        /// the end of the data, and the number copied is returned. For example, 10 bytes of data
        /// with dataOffset 8 and length 5 copies 2 bytes and returns 2.
        /// </summary>
        private long CopyBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) {
            var data = this.currentFeature.Attributes[this.GetName(ordinal)] as byte[];
            long copied = 0L;
            while ((copied < length) && ((copied + dataOffset) < data.Length)) {
                buffer[(int)(copied + bufferOffset)] = data[(int)(copied + dataOffset)];
                copied += 1L;
            }
            return copied;
        }

        internal Geometry GetGeometry() {
            return this.currentFeature.Geometry;
        }

        internal void Close() {
            this.shapeFile.Close();
            this.isClosed = true;
        }

        internal ShapeType GetShapeType() {
            return this.shapeFile.GetShapeType();
        }

        internal Feature GetCurrentFeature() {
            return this.currentFeature;
        }

        internal int GetRecordCount() {
            return this.shapeFile.GetRecordCount();
        }

        internal Envelope GetEnvelope() {
            return this.shapeFile.GetExtent();
        }

        internal int Depth {
            get {
                return 0;
            }
        }

        internal int FieldCount {
            get {
                return this.currentFeature.Attributes.Count;
            }
        }

        internal bool IsClosed {
            get {
                return this.isClosed;
            }
        }

        internal object this[int ordinal] {
            get {
                return this.currentFeature.Attributes[this.GetName(ordinal)];
            }
        }

        internal object this[string name] {
            get {
                return this.currentFeature.Attributes[name];
            }
        }

        /// <summary>
        /// Always -1, since reading features changes no records.
        /// </summary>
        internal int RecordsAffected {
            get {
                return -1;
            }
        }

        /// <summary>
        /// This getter and the other typed getters unbox the stored object directly, so the stored
        /// type must match exactly. For example, an int attribute read through GetInt64 throws
        /// InvalidCastException.
        /// </summary>
        internal bool GetBoolean(int ordinal) {
            return (bool)this.currentFeature.Attributes[this.GetName(ordinal)];
        }

        internal byte GetByte(int ordinal) {
            return (byte)this.currentFeature.Attributes[this.GetName(ordinal)];
        }

        internal long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) {
            return this.CopyBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        internal char GetChar(int ordinal) {
            throw new NotSupportedException();
        }

        internal long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) {
            throw new NotSupportedException();
        }

        internal string GetDataTypeName(int ordinal) {
            return this.GetFieldType(ordinal).FullName;
        }

        internal DateTime GetDateTime(int ordinal) {
            return (DateTime)this.currentFeature.Attributes[this.GetName(ordinal)];
        }

        internal decimal GetDecimal(int ordinal) {
            throw new NotSupportedException();
        }

        internal double GetDouble(int ordinal) {
            return (double)this.currentFeature.Attributes[this.GetName(ordinal)];
        }

        internal IEnumerator GetEnumerator() {
            return this.GetFeatures();
        }

        /// <summary>
        /// A null attribute value is reported as type object, because a null has no runtime type.
        /// </summary>
        internal Type GetFieldType(int ordinal) {
            object value = this.currentFeature.Attributes[this.GetName(ordinal)];
            return (value == null ? typeof(object) : value.GetType());
        }

        internal float GetFloat(int ordinal) {
            return (float)this.currentFeature.Attributes[this.GetName(ordinal)];
        }

        internal Guid GetGuid(int ordinal) {
            throw new NotSupportedException();
        }

        internal short GetInt16(int ordinal) {
            return (short)this.currentFeature.Attributes[this.GetName(ordinal)];
        }

        internal int GetInt32(int ordinal) {
            return (int)this.currentFeature.Attributes[this.GetName(ordinal)];
        }

        internal long GetInt64(int ordinal) {
            return (long)this.currentFeature.Attributes[this.GetName(ordinal)];
        }

        /// <summary>
        /// Ordinals follow the enumeration order of the Attributes keys. With keys ID then NAME,
        /// ordinal 1 gives NAME. An ordinal past the last key returns null.
        /// </summary>
        internal string GetName(int ordinal) {
            int index = 0;
            foreach (string key in this.currentFeature.Attributes.Keys) {
                if (index == ordinal) {
                    return key;
                }
                index++;
            }
            return null;
        }

        /// <summary>
        /// The match uses string equality, so it is case-sensitive. An unknown name throws instead
        /// of returning -1.
        /// </summary>
        internal int GetOrdinal(string name) {
            int index = 0;
            foreach (string key in this.currentFeature.Attributes.Keys) {
                if (key == name) {
                    return index;
                }
                ++index;
            }
            throw new IndexOutOfRangeException("The name specified is not a valid column name.");
        }

        internal DataTable GetSchemaTable() {
            return this.shapeFile.GetSchemaTable();
        }

        internal string GetString(int ordinal) {
            return (string)this.currentFeature.Attributes[this.GetName(ordinal)];
        }

        internal object GetValue(int ordinal) {
            object value = this.currentFeature.Attributes[this.GetName(ordinal)];
            return value;
        }

        /// <summary>
        /// Fills values from index 0 and stops when either the attributes or the array run out,
        /// then returns the number stored. Three attributes with a two-slot array store two and
        /// return 2, and an empty array returns 0.
        /// </summary>
        internal int GetValues(object[] values) {
            int index = -1;
            foreach (string key in this.currentFeature.Attributes.Keys) {
                if (index + 1 >= values.Length) {
                    break;
                }
                index++;
                values[index] = this.currentFeature.Attributes[key];
            }
            return index + 1;
        }

        /// <summary>
        /// Advances the same cursor that Read uses, so enumerating uses up the reader and cannot be
        /// restarted.
        /// </summary>
        internal IEnumerator<Feature> GetFeatures() {
            while (this.Read()) {
                yield return this.currentFeature;
            }
        }

        internal bool IsDBNull(int ordinal) {
            var value = this.currentFeature.Attributes[this.GetName(ordinal)];
            return (value == null);
        }

        /// <summary>
        /// Moves to the next feature, not to a separate result set.
        /// </summary>
        internal bool NextResult() {
            return this.Read();
        }

        internal bool Read() {
            return this.ReadNextFeature();
        }

        /// <summary>
        /// Based on the total record count, so it can be true even when every record is skipped and
        /// Read never returns true.
        /// </summary>
        internal bool HasRows {
            get {
                return (this.shapeFile.GetRecordCount() > 0);
            }
        }
    }
}
