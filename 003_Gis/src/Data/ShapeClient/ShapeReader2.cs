/*
 * Reads a shapefile. The .shx index gives each record's offset and length in the .shp file, and
 * its header gives the record count, shape type and extent. A .dbf file with the same base name,
 * if present, supplies the attribute row with the same record number. The constructor only records
 * the file name and leaves the reader closed; Initialize opens the streams and loads the header,
 * and the read paths check that the reader is open first. ReadFeature seeks to a record, decodes
 * point, multipoint, polyline or polygon geometry with optional Z and M values, filters it by the
 * search envelope and pairs it with its attribute row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Gis.Geometries;
using Gis.Data.Dbase;

#pragma warning disable 1591

namespace Gis.Data.ShapeClient {
	internal class ShapeReader2 : IDisposable, System.Collections.Generic.IEnumerable<Feature> {
		private DbaseTable _dbfFile;
		private BinaryReader _readerIndex;
		private BinaryReader _readerMain;
		/// <summary>
		/// Stays -1 until LoadHeader computes it from the index file length.
		/// </summary>
		private int _recordCount;
		/// <summary>
		/// Optional filter; null lets every non-null shape through.
		/// </summary>
		private Envelope _searchBox;
		private bool _disposed;
		private string _shapeFilename;
		private ShapeType _shapeType;
		/// <summary>
		/// Header bounding box, with its Z and M ranges filled in for those shape types.
		/// </summary>
		private Envelope _srcExtents;
		/// <summary>
		/// True from construction until Open succeeds, and again after CleanUp.
		/// </summary>
		private bool _isClosed;

		public ShapeReader2(string fileName) : this(fileName, null) {}

		public ShapeReader2(string fileName, Envelope box) {
			_recordCount = -1;
			_searchBox = box;
			SetFile(fileName);
		}
		public string GetFilePath() {
			return _shapeFilename;
		}
		private Coordinate GetPoint() {
			// Reads X then Y as two little-endian doubles from the current .shp position.
			return new Coordinate(_readerMain.ReadDouble(), _readerMain.ReadDouble());
		}

		private ShapeType GetShapeType(ShapeType shapeType) {
			// MultiPatch is kept as it is; any other code is reduced to its last decimal digit, so
			// 23 becomes 3 and 15 becomes 5, which folds Z and M variants onto their base type.
			return (shapeType == ShapeType.MultiPatch ? ShapeType.MultiPatch : (ShapeType)((int)shapeType % 10));
		}

		internal Feature ReadFeature(int row) {
			CheckOpen();
			// A null geometry means no feature. This covers a null shape, an empty part list and a
			// shape outside the search box, so callers must skip nulls.
			Geometry g = GetShape(row, _searchBox);
			if (g == null)
				return null;
			// The attribute row is looked up by the same zero-based record number as the shape.
			return _dbfFile != null ? new Feature(g, _dbfFile.GetValuesAtRow(row)) : new Feature(g);
		}

		private static void PolygonFixup(CoordinateCollection cc) {
			if (cc.Count == 0)
				return;

			// Closes an open ring by appending its first coordinate; an empty or already closed
			// ring is left as it is.
			if (cc[0].X != cc[cc.Count - 1].X || cc[0].Y != cc[cc.Count - 1].Y) // First point must equal last point
				cc.Add(cc[0]);
		}

		public void SetExtent(Envelope value) {
			_srcExtents = value;
		}

		private void Dispose(bool disposing) {
			// A second call returns at once; the disposing path closes the streams and clears the
			// extent.
			if (_disposed)
				return;

			if (disposing) {
				Close();
				SetExtent(null);
			}

			_disposed = true;
		}

		private static int SwapEndian(int value) {
			// BinaryReader decodes little-endian, so reversing the four bytes yields the
			// big-endian value the index stores.
			byte[] array = BitConverter.GetBytes(value);
			Array.Reverse(array, 0, array.Length);
			return BitConverter.ToInt32(array, 0);
		}

		private void SetShapeFilename(string value) {
			_shapeFilename = value;
		}

		private static Geometry GetPolygon(CoordinateCollection[] cc) {
			if (cc.Length == 0)
				return null;

			// A single part is always taken as the exterior ring of one polygon, with no hole
			// detection.
			if (cc.Length == 1) {
				PolygonFixup(cc[0]);
				Polygon poly = new Polygon();
				poly.ExteriorRing = cc[0];
				Polygon pgon = poly;
				pgon.EnsureRingOrientation();

				return pgon;
			}

			//Polygons are a little bit odd, because they can contain
			//multiple polygons as well as holes.
			//Holes are defined with the opposite vertex order of their
			//container polygon. We look for holes and drop the extra
			//vertices in the Interior rings.

			//Multipolygon
			MultiPolygon multiPolygon = new MultiPolygon();

			// Each ring becomes a hole of an existing polygon if their envelopes overlap and that
			// polygon contains the ring's first point; otherwise it becomes a new shell. The ring
			// order in the file decides which, so a hole read before its shell is regrouped by the
			// sweep below.
			for (int i = 0; i < cc.Length; i++) {
				PolygonFixup(cc[i]);
				bool addInterior = false;
				Envelope env = cc[i].GetEnvelope();

				//Find Shell containing hull
				for (int j = 0; j < multiPolygon.Geometries.Count; j++) {
					if (env.Intersects(multiPolygon.Geometries[j].GetEnvelope()) && multiPolygon.Geometries[j].ContainsPoint(cc[i][0])) {
						multiPolygon.Geometries[j].InteriorRings.Add(cc[i]);
						addInterior = true;
						break;
					}
				}


				//Sweep hulls and add to containing polygon.
				if (!addInterior) {
					Polygon newPoly = new Polygon();
					newPoly.ExteriorRing = cc[i];

					// The new shell takes in at most one earlier polygon whose first shell point
					// it contains, turning that polygon's shell and holes into its own holes; the
					// break stops at the first match.
					for (int j = 0; j < multiPolygon.Geometries.Count; j++) {
						if (env.Intersects(multiPolygon.Geometries[j].GetEnvelope()) && cc[i].ContainsPoint(multiPolygon.Geometries[j].ExteriorRing[0])) {
							newPoly.InteriorRings.Add(multiPolygon.Geometries[j].ExteriorRing);
							newPoly.InteriorRings.AddRange(multiPolygon.Geometries[j].InteriorRings);
							multiPolygon.Geometries.Remove(multiPolygon.Geometries[j]);
							break;
						}
					}

					multiPolygon.Geometries.Add(newPoly);
				}
			}

			// Orientation is set only after grouping, because grouping uses envelopes and
			// containment rather than vertex order.
			foreach (Polygon pgon in multiPolygon.Geometries)
				pgon.EnsureRingOrientation();

			// A lone polygon is returned unwrapped, so callers may get either a Polygon or a
			// MultiPolygon.
			if (multiPolygon.Geometries.Count == 1)
				return multiPolygon.Geometries[0];

			return multiPolygon;
		}

		private Geometry GetShape(int row, Envelope searchBox) {
			int length;

			int offset = GetFileOffset(row, out length);

			// Skips the 8-byte record header (record number and content length) to reach the shape
			// type at the start of the record content.
			_readerMain.BaseStream.Seek(offset + 8, SeekOrigin.Begin);
			ShapeType type = (ShapeType)_readerMain.ReadInt32();

			switch (type) {
				case ShapeType.Null:
					return null;
				case ShapeType.MultiPatch:
					throw new NotSupportedException("Multipatch shapes not supported");
			}
			ShapeType tShapeType;
			// Dispatch uses the base type, so Z and M variants share one decoder; the original
			// type is passed on to decide whether Z and M blocks follow.
			switch ((tShapeType = GetShapeType(type))) {
				case ShapeType.Point:
					return GetPoint(offset + 8 + length, type, searchBox);
				case ShapeType.MultiPoint:
					return GetMultiPoint(offset + 8 + length, type, searchBox);
				default:
					// Base codes at or below Point that reach here are rejected; higher codes go
					// to the part-based decoder, which accepts only PolyLine and Polygon.
					if (tShapeType <= ShapeType.Point)
						throw new NotSupportedException("Shape type " + type + " not supported");
					return GetPolyLine(length, type, tShapeType, searchBox);
			}
		}

		private int GetFileOffset(int row, out int length) {
			// Each .shx entry is 8 bytes after the 100-byte header, so row 3 sits at byte 124.
			int position = 100 + (8 * row);

			// A row past the end of the index reports -1 for both offset and length.
			if (_readerIndex.BaseStream.Length <= position) {
				length = -1;
				return -1;
			}

			_readerIndex.BaseStream.Seek(position, SeekOrigin.Begin);

			// Offset and length are stored big-endian in 16-bit words, hence the swap and the
			// doubling: a stored offset of 50 becomes byte 100.
			int offset = SwapEndian(_readerIndex.ReadInt32()) * 2;
			length = SwapEndian(_readerIndex.ReadInt32()) * 2;

			return offset;
		}

		private Geometry GetMultiPoint(long stopOffset, ShapeType shapeType, Envelope searchBox) {
			// With a search box, the record's own bounding box is read and tested before any
			// points are read; without one, the 32-byte box is skipped.
			if (searchBox != null) {
				Envelope envelop = new Envelope(_readerMain.ReadDouble(),
												_readerMain.ReadDouble(),
												_readerMain.ReadDouble(),
												_readerMain.ReadDouble());

				if (!envelop.Intersects(searchBox))
					return null;
			} else {
				_readerMain.BaseStream.Seek(32 + _readerMain.BaseStream.Position, SeekOrigin.Begin);
			}

			int numPoints = _readerMain.ReadInt32();
			if (numPoints == 0)
				return null;

			// Rejects negative counts, and counts that would need more bytes at 16 per point than
			// the file has left, before allocating.
			if (numPoints < 0 || 16L * numPoints > _readerMain.BaseStream.Length - _readerMain.BaseStream.Position)
				throw new InvalidDataException("Invalid point count in shape record.");

			MultiPoint mpoints = new MultiPoint(numPoints);

			for (int i = 0; i < numPoints; i++)
				mpoints.Geometries.Add(new Point() { Coordinate = GetPoint() });

			// Read z and m extension if present: MultiPointZ holds a Z block and then an M block,
			// MultiPointM an M block only.
			if (shapeType == ShapeType.MultiPointZ) {
				// The Z block, a 16-byte range followed by 8 bytes per point, is read only if it
				// fits before stopOffset.
				if (_readerMain.BaseStream.Position + 16 + 8 * numPoints <= stopOffset) {
					_readerMain.ReadDouble();
					_readerMain.ReadDouble();

					foreach (Point point in mpoints.Geometries) {
						point.Z = _readerMain.ReadDouble();
						if (point.Z == Double.MinValue) // No data value
							point.Z = Double.NaN;
					}
				}
			}

			// The M block comes after Z for MultiPointZ, or straight after the points for
			// MultiPointM, with the same 16 + 8·n layout and fit check.
			if ((shapeType == ShapeType.MultiPointM || shapeType == ShapeType.MultiPointZ) && _readerMain.BaseStream.Position + 16 + 8 * numPoints <= stopOffset) {
				_readerMain.ReadDouble();
				_readerMain.ReadDouble();

				foreach (Point point in mpoints.Geometries) {
					point.M = _readerMain.ReadDouble();
					if (point.M == Double.MinValue) // No data value
						point.M = Double.NaN;
				}
			}

			return mpoints;
		}

		private Geometry GetPolyLine(long stopOffset, ShapeType shapeType, ShapeType baseShapeType, Envelope searchBox) {
			if (searchBox != null) {
				Envelope envelop = new Envelope(_readerMain.ReadDouble(),
												_readerMain.ReadDouble(),
												_readerMain.ReadDouble(),
												_readerMain.ReadDouble());

				if (!envelop.Intersects(searchBox))
					return null;
			} else {
				_readerMain.BaseStream.Seek(32 + _readerMain.BaseStream.Position, SeekOrigin.Begin);
			}

			int numParts = _readerMain.ReadInt32();

			// A record with no parts gives no geometry, which ReadFeature turns into no feature.
			if (numParts == 0)
				return null;

			int numPoints = _readerMain.ReadInt32();
			// Each part offset takes 4 bytes and each point 16; counts whose total exceeds the
			// bytes left in the file are rejected before any array is allocated.
			if (numParts < 0 || numPoints < 0 ||
				4L * numParts + 16L * numPoints > _readerMain.BaseStream.Length - _readerMain.BaseStream.Position)
				throw new InvalidDataException("Invalid part or point count in shape record.");

			// An extra slot holds numPoints as an end marker, so part i spans offsetArr[i] up to
			// offsetArr[i+1]. For example, parts starting at 0 and 4 with 10 points give points 0
			// to 3 and 4 to 9.
			int[] offsetArr = new int[numParts + 1];

			for (int i = 0; i < numParts; i++) {
				offsetArr[i] = _readerMain.ReadInt32();
				// Offsets must lie in 0..numPoints so the ranges bounded by the end marker stay
				// within the point count.
				if (offsetArr[i] < 0 || offsetArr[i] > numPoints)
					throw new InvalidDataException("Invalid part offset in shape record.");
			}

			offsetArr[numParts] = numPoints;

			CoordinateCollection[] cc = new CoordinateCollection[numParts];

			// Points are read in file order, part by part, so the collections line up with the Z
			// and M values read later in the same traversal order.
			for (int i = 0; i < numParts; i++) {
				CoordinateCollection currentCc = new CoordinateCollection();
				for (int j = offsetArr[i]; j < offsetArr[i + 1]; j++) {
					currentCc.Add(GetPoint());
				}
				cc[i] = currentCc;
			}

			// Read z and m extension if present
			if (shapeType >= ShapeType.PointZ && shapeType <= ShapeType.MultiPointZ) {
				// If this is Z type then read Z extension
				if (numPoints * 8 + 16 < stopOffset) {
					_readerMain.ReadDouble();
					_readerMain.ReadDouble();

					foreach (CoordinateCollection currentCc in cc) {
						foreach (Coordinate currentC in currentCc) {
							currentC.SetZ(_readerMain.ReadDouble());
							if (currentC.Z == Double.MinValue) // No data value
								currentC.SetZ(Double.NaN);
						}
					}
				}
			}

			// If this is z or measure type then read measure values
			if (shapeType >= ShapeType.PointZ && numPoints * 8 + 16 < stopOffset) {
				_readerMain.ReadDouble(); // Read min. measure value
				_readerMain.ReadDouble(); // Read max. measure value

				foreach (CoordinateCollection currentCc in cc) {
					foreach (Coordinate currentC in currentCc) {
						currentC.SetMeasure(_readerMain.ReadDouble());
						if (currentC.M == Double.MinValue) // No data value
							currentC.SetMeasure(Double.NaN);
					}
				}
			}

			// Polylines become one or more line strings, polygons go through ring grouping, and
			// any other base type is rejected.
			if (baseShapeType == ShapeType.PolyLine)
				return GetMultiLine(cc);

			if (baseShapeType != ShapeType.Polygon)
				throw new NotSupportedException("Shape type " + shapeType + " not supported");

			return GetPolygon(cc);
		}

		private void CheckOpen() {
			if (IsClosed())
				throw new InvalidOperationException("Cannot read from a closed datasource");
		}

		private void SetShapeType(ShapeType value) {
			_shapeType = value;
		}

		private static Geometry GetMultiLine(CoordinateCollection[] cc) {
			MultiLineString multiLineString = new MultiLineString(cc.Length);
			
			// One LineString per part, using that part's coordinate collection; a single part is
			// returned unwrapped.
			foreach (CoordinateCollection row in cc) {
				multiLineString.Geometries.Add(new LineString() { Vertices = row });
			}
			
			if (multiLineString.Geometries.Count == 1)
				return multiLineString.Geometries[0];

			return multiLineString;
		}

		private void SetClosed(bool value) {
			_isClosed = value;
		}

		private void SetFile(string fileName) {
			SetShapeFilename(fileName);
			// The reader stays closed until Initialize opens the streams; only the .dbf table
			// object is created here, and only if the .dbf file exists.
			SetClosed(true);

			string dbfFileName = Path.ChangeExtension(fileName, ".dbf");
			if (File.Exists(dbfFileName))
				_dbfFile = new DbaseTable(dbfFileName);
		}

		private Point GetPoint(long stopOffset, ShapeType shapeType, Envelope searchBox) {
			Point point = new Point() { Coordinate = GetPoint() };

			// The box test runs after X and Y are read; leaving the stream mid-record is harmless
			// because GetShape seeks again for every record.
			if (searchBox != null && !searchBox.Intersects(point))
				return null;

			// PointZ holds X, Y, Z and M; PointM holds X, Y and M.
			if (shapeType == ShapeType.PointZ) {
				// Z is read only if 8 more bytes fit before the end of the record.
				if (_readerMain.BaseStream.Position + 8 <= stopOffset)
					point.Z = _readerMain.ReadDouble();
			}

			if ((shapeType == ShapeType.PointM || shapeType == ShapeType.PointZ) && _readerMain.BaseStream.Position + 8 <= stopOffset)
				point.M = _readerMain.ReadDouble();

			return point;
		}

		internal System.Data.DataTable GetSchemaTable() {
			CheckOpen();
			// Without a .dbf there is no schema, and null is returned.
			if (_dbfFile != null)
				return _dbfFile.GetSchemaTable();
			return null;
		}

		public System.Collections.Generic.IEnumerator<Feature> GetFeatureEnumerator() {
			CheckOpen();

			// Walks every index record and drops those for which ReadFeature returns null.
			for (int i = 0; i < _recordCount; i++) {
				Feature f = ReadFeature(i);
				if (f != null)
					yield return f;
			}
		}

		#region IEnumerable<Geometry> Members

		public System.Collections.Generic.IEnumerator<Feature> GetEnumerator() {
			return GetFeatureEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetFeatureEnumerator();
		}

		#endregion

		public void Close() {
			CleanUp();
		}

		public Envelope GetExtent() {
			return _srcExtents;
		}

		public bool IsClosed() {
			return _isClosed;
		}


		protected void DisposeManaged() {
			Dispose();
		}


		public void Initialize() {
			Open();
		}

		private void Open() {
			// Calling this while already open does nothing.
			if (!IsClosed())
				return;

			_readerIndex = new System.IO.BinaryReader(
			  new System.IO.FileStream(
				System.IO.Path.ChangeExtension(
				  GetFilePath(),
				  ".shx"),
				System.IO.FileMode.Open,
				System.IO.FileAccess.Read),
			  System.Text.Encoding.Unicode);
			_readerMain = new System.IO.BinaryReader(
			  new System.IO.FileStream(
				GetFilePath(),
				System.IO.FileMode.Open,
				System.IO.FileAccess.Read));

			// The header has to be loaded here because it sets the record count used by
			// GetRecordCount and the enumerators.
			LoadHeader();

			_readerIndex.BaseStream.Seek(100, System.IO.SeekOrigin.Begin);

			if (_dbfFile != null)
				_dbfFile.Open();

			// The reader is marked open only after both streams are open and the header has been
			// parsed.
			SetClosed(false);
		}

		private void LoadHeader() {
			_readerIndex.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
			if (_readerIndex.ReadInt32() != 0x0A270000) { // File code 9994 big endian
				throw new System.ArgumentException("Corrupt shapefile index. Please rebuild your .shx file.");
			}
			_readerIndex.BaseStream.Seek(24, System.IO.SeekOrigin.Begin);
			int indexLength = SwapEndian(_readerIndex.ReadInt32());
			// The file length at byte 24 is big-endian, in 16-bit words; doubling gives bytes,
			// then the 100-byte header is removed and the rest divided by 8 bytes per entry. For
			// example, 74 words gives (148 - 100) / 8 = 6 records.
			_recordCount = (2 * indexLength - 100) / 8;

			_readerIndex.BaseStream.Seek(32, System.IO.SeekOrigin.Begin);
			// The shape type at byte 32 is little-endian, unlike the length, so it is read without
			// a swap; the four doubles after it form the XY bounding box.
			SetShapeType((ShapeType)_readerIndex.ReadInt32());
			SetExtent(new Envelope(_readerIndex.ReadDouble(),
								   _readerIndex.ReadDouble(),
								   _readerIndex.ReadDouble(),
								   _readerIndex.ReadDouble()));

			// Read the Z values if the shapefile is Z
			if (GetShapeType() >= ShapeType.PointZ && GetShapeType() <= ShapeType.MultiPointZ) {
				// For Z types, the Z range follows the XY box directly at byte 68.
				GetExtent().MinZ = _readerIndex.ReadDouble();
				GetExtent().MaxZ = _readerIndex.ReadDouble();
			}

			// Read the M values if the shapefile is Z or M; they follow the Z range's slot, which
			// the M types leave unused.
			if (GetShapeType() >= ShapeType.PointZ) {
				// Seeks explicitly to byte 84 because for M types the Z range was not read, so the
				// stream is still at byte 68.
				_readerIndex.BaseStream.Seek(84, System.IO.SeekOrigin.Begin);
				GetExtent().MinM = _readerIndex.ReadDouble();
				GetExtent().MaxM = _readerIndex.ReadDouble();
			}
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public int GetRecordCount() {
			// Throws if the reader was never initialized or has been closed.
			CheckOpen();
			return _recordCount;
		}

		public DataColumn[] GetColumns() {
			if (_dbfFile != null)
				return _dbfFile.GetDataColumns();

			return new DataColumn[0];
		}

		public ShapeType GetShapeType() {
			return _shapeType;
		}

		private void CleanUp() {
			// Runs only once per open: after close or dispose it does nothing. The nulled streams
			// are never reached afterwards because CheckOpen throws first.
			if (!_disposed && !IsClosed()) {
				_readerMain.Close();
				_readerIndex.Close();
				_readerIndex = null;
				_readerMain = null;

				if (_dbfFile != null)
					_dbfFile.Close();

				SetClosed(true);
			}
		}
	}
}

#pragma warning restore 1591
