/*
 * Converts geometries to and from Well-known Binary. Reading starts in HandleWKBType, which reads
 * a byte-order byte and a type code from the stream and hands off to one reader per geometry
 * family. Those readers share ReadCount, ReadCoordinate and the byte-order-aware ReadDouble and
 * ReadUInt32, and the collection readers call back into them. Writing fills a MemoryStream with
 * the byte order from the wkbByteOrder property, then a type code built from the geometry's class
 * and the includeZ and includeM flags, then the body from a per-type writer. The configured byte
 * order is used only when writing; reading follows the byte stored in the input.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Gis.Converters
{
	/// <summary>
	/// Well-known Binary
	/// </summary>
	public class Wkb
	{
		/// <summary>
		/// Type codes accepted on read are the base codes plus 1000 for Z, 2000 for M and 3000 for
		/// both, so 1003 is a polygon with Z and 3002 a line string with Z and M. HandleWKBType has
		/// cases only for codes 1 to 7 and their offsets, so 15, 16, 17 and their variants pass the
		/// IsDefined check but end in NotSupportedException. ReadCoordinate depends on this numeric
		/// layout in its range tests.
		/// </summary>
		private enum wkbGeometryType : uint
		{
			wkbPoint = 1,
            wkbLineString = 2,
            wkbPolygon = 3,
            wkbMultiPoint = 4,
            wkbMultiLineString = 5,
            wkbMultiPolygon = 6,
            wkbGeometryCollection = 7,
            wkbPolyhedralSurface = 15,
            wkbTIN = 16,
            wkbTriangle = 17,
			
			wkbPointZ = 1001,
            wkbLineStringZ = 1002,
            wkbPolygonZ = 1003,
            wkbMultiPointZ = 1004,
            wkbMultiLineStringZ = 1005,
			wkbMultiPolygonZ = 1006,
            wkbGeometryCollectionZ = 1007,
            wkbPolyhedralSurfaceZ = 1015,
            wkbTINZ = 1016,
            wkbTriangleZ = 1017,
			
			wkbPointM = 2001,
            wkbLineStringM = 2002,
            wkbPolygonM = 2003,
            wkbMultiPointM = 2004,
            wkbMultiLineStringM = 2005,
			wkbMultiPolygonM = 2006,
            wkbGeometryCollectionM = 2007,
            wkbPolyhedralSurfaceM = 2015,
            wkbTINM = 2016,
            wkbTriangleM = 2017,
            
			wkbPointZM = 3001,
            wkbLineStringZM = 3002,
            wkbPolygonZM = 3003,
            wkbMultiPointZM = 3004,
            wkbMultiLineStringZM = 3005,
            wkbMultiPolygonZM = 3006,
			wkbGeometryCollectionZM = 3007,
            wkbPolyhedralSurfaceZM = 3015,
            wkbTINZM = 3016,
            wkbTriangleZM = 3017
		}
		
		/// <summary>
		/// Represents the two types of "endianness", or byte-order. Big endian means the 
		/// most-significant bit is on the left. Little endian means the opposite. Little
		/// endian is the more common, and wkbNDR (the default here) is little endian.
		/// </summary>
		public enum WkbByteOrder : byte 
		{ 
			/// <summary>
			/// Big endian [00] (most significant bit first).
			/// </summary>
			wkbXDR = 00, 
			/// <summary>
			/// Little endian [01] (least significant bit first).
			/// </summary>
			wkbNDR = 01
		};
		
		/// <summary>
		/// Backing field for wkbByteOrder. It sets the order of the bytes written by WriteGeometry,
		/// WriteDouble and WriteInt32, and reading never consults it.
		/// </summary>
		private Wkb.WkbByteOrder _byteOrder;

		#region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Wkb"/> class. 
        /// The default encoding is little endian.
        /// </summary>
		public Wkb() : this(Wkb.WkbByteOrder.wkbNDR) {}
        /// <summary>
        /// Initializes a new instance of the <see cref="Wkb"/> class. 
        /// The default encoding is little endian.
        /// </summary>
        /// <param name="byteOrder">The byte order.</param>
        public Wkb(Wkb.WkbByteOrder byteOrder) { _byteOrder = byteOrder; }
		
		#endregion
		
		#region Read Methods
        /// <summary>
        /// Converts Geometry from Well-known Binary
        /// </summary>
        /// <param name="bytes">The Byte array to parse.</param>
        /// <returns>Gis.Geometries.Geometry</returns>
        public Gis.Geometries.Geometry Read(byte[] bytes)
        {
            // Wrapping the array in a seekable MemoryStream lets ReadCount compare each claimed
            // element count with the bytes actually left.
            using (MemoryStream mem = new MemoryStream(bytes))
            {
                using (BinaryReader rdr = new BinaryReader(mem))
                {
                    return Read(rdr);
                }
            }
        }

        /// <summary>
        /// Converts Geometry from Well-known Binary
        /// </summary>
        /// <param name="reader">The BinaryReader to parse.</param>
        /// <returns>Gis.Geometries.Geometry</returns>
        public Gis.Geometries.Geometry Read(BinaryReader reader)
        {
            // Reads one geometry from the reader's current position and leaves the reader just
            // after it, which is how ReadGeometryCollection reads one member after another.
            return HandleWKBType(reader);
        }
		
		private Gis.Geometries.Geometry HandleWKBType(BinaryReader br)
		{
            // The first byte of every geometry selects its byte order; IsDefined accepts only 0
            // (big endian) and 1 (little endian).
            byte byteOrder = br.ReadByte();
            if (!Enum.IsDefined(typeof(Wkb.WkbByteOrder), byteOrder))
                throw new ArgumentException("Byte order not recognized");

            // The type code is read in that byte order: 01 03 00 00 00 gives 3 (polygon), and 00
            // 00 00 00 03 gives the same code in big endian.
            uint geometryType = ReadUInt32(br, (Wkb.WkbByteOrder)byteOrder);
            if (!Enum.IsDefined(typeof(wkbGeometryType), geometryType))
                throw new ArgumentException("Geometry type not recognized");
			wkbGeometryType geometryTypeEnum = (wkbGeometryType)geometryType;
			// The 2D, Z, M and ZM codes of one family share a reader, and the enum value is passed
			// on so ReadCoordinate knows how many doubles each vertex holds.
			switch((wkbGeometryType)geometryType)
			{
                case wkbGeometryType.wkbPoint:
                case wkbGeometryType.wkbPointZ:
                case wkbGeometryType.wkbPointM:
                case wkbGeometryType.wkbPointZM:
                    return ReadPoint(br, (Wkb.WkbByteOrder)byteOrder, geometryTypeEnum);
                case wkbGeometryType.wkbLineString:
                case wkbGeometryType.wkbLineStringZ:
                case wkbGeometryType.wkbLineStringM:
                case wkbGeometryType.wkbLineStringZM:
                    return ReadLineString(br, (WkbByteOrder)byteOrder, geometryTypeEnum);
                case wkbGeometryType.wkbPolygon:
                case wkbGeometryType.wkbPolygonZ:
                case wkbGeometryType.wkbPolygonM:
                case wkbGeometryType.wkbPolygonZM:
                    return ReadPolygon(br, (Wkb.WkbByteOrder)byteOrder, geometryTypeEnum);
                case wkbGeometryType.wkbMultiPoint:
                case wkbGeometryType.wkbMultiPointZ:
                case wkbGeometryType.wkbMultiPointM:
                case wkbGeometryType.wkbMultiPointZM:
                    return ReadMultiPoint(br, (WkbByteOrder)byteOrder, geometryTypeEnum);
                case wkbGeometryType.wkbMultiLineString:
                case wkbGeometryType.wkbMultiLineStringZ:
                case wkbGeometryType.wkbMultiLineStringM:
                case wkbGeometryType.wkbMultiLineStringZM:
                    return ReadMultiLineString(br, (WkbByteOrder)byteOrder, geometryTypeEnum);
                case wkbGeometryType.wkbMultiPolygon:
                case wkbGeometryType.wkbMultiPolygonZ:
                case wkbGeometryType.wkbMultiPolygonM:
                case wkbGeometryType.wkbMultiPolygonZM:
                    return ReadMultiPolygon(br, (WkbByteOrder)byteOrder, geometryTypeEnum);
                case wkbGeometryType.wkbGeometryCollection:
                case wkbGeometryType.wkbGeometryCollectionZ:
                case wkbGeometryType.wkbGeometryCollectionM:
                case wkbGeometryType.wkbGeometryCollectionZM:
                    return ReadGeometryCollection(br, (WkbByteOrder)byteOrder, geometryTypeEnum);
				default:
                    throw new NotSupportedException("Geometry type '" + geometryType.ToString() + "' not supported");
			}
		}
		#endregion
		
		#region Read Collections
        #region Read Points
        /// <summary>
        /// A point body is just X, Y and, depending on the type code, Z and M; no count comes
        /// before it.
        /// </summary>
        private Gis.Geometries.Point ReadPoint(BinaryReader reader, Wkb.WkbByteOrder byteOrder, wkbGeometryType type)
        {
            Gis.Geometries.Point p = new Gis.Geometries.Point();
            p.Coordinate = ReadCoordinate(reader, byteOrder, type);
            return p;
        }
        #endregion

        #region Read MultiPoint
        /// <summary>
        /// Each member carries its own byte-order byte and type code. These are read and discarded,
        /// so members are decoded with the outer byte order and the outer type's dimensions.
        /// </summary>
        private Gis.Geometries.MultiPoint ReadMultiPoint(BinaryReader reader, Wkb.WkbByteOrder byteOrder, wkbGeometryType type)
        {
            // 21 is the fewest bytes one member can take: 1 for byte order, 4 for the type code
            // and two 8-byte doubles.
            int count = ReadCount(reader, byteOrder, 21);
            Gis.Geometries.MultiPoint mp = new Gis.Geometries.MultiPoint(count);
            for (int i = 0; i < count; i++)
            {
                reader.ReadByte();
                ReadUInt32(reader, byteOrder);
                mp.Geometries.Add(ReadPoint(reader, byteOrder, type));
            }
            return mp;
        }
        #endregion

        #region Read LineString
        /// <summary>
        /// A line string body is a vertex count followed by that many coordinates.
        /// </summary>
        private Gis.Geometries.LineString ReadLineString(BinaryReader reader, Wkb.WkbByteOrder byteOrder, wkbGeometryType type)
        {
            Gis.Geometries.LineString ls = new Gis.Geometries.LineString();
            ls.Vertices = ReadCoordinates(reader, byteOrder, type);
            return ls;
        }
        #endregion

        #region Read MultiLineString
        private Gis.Geometries.MultiLineString ReadMultiLineString(BinaryReader reader, Wkb.WkbByteOrder byteOrder, wkbGeometryType type)
        {
            // 9 bytes is the smallest member: a 5-byte header plus a 4-byte vertex count of zero.
            // Member headers are skipped as in ReadMultiPoint.
            int count = ReadCount(reader, byteOrder, 9);
            Gis.Geometries.MultiLineString mls = new Gis.Geometries.MultiLineString(count);
            for (int i = 0; i < count; i++)
            {
                reader.ReadByte();
                ReadUInt32(reader, byteOrder);
                mls.Geometries.Add(ReadLineString(reader, byteOrder, type));
            }
            return mls;
        }
        #endregion

        #region Read Polygon
        private Gis.Geometries.Polygon ReadPolygon(BinaryReader reader, Wkb.WkbByteOrder byteOrder, wkbGeometryType type)
        {
            // The ring count is read as a raw UInt32 and cast, not bounded by ReadCount. With
            // rings = 3 the first ring becomes the exterior and the loop reads 2 interior rings.
            // With rings = 0 nothing is read, and the exterior ring stays as the Polygon
            // constructor left it.
            int rings = (int)ReadUInt32(reader, byteOrder);

            Gis.Geometries.Polygon p = new Gis.Geometries.Polygon();
            if (rings > 0)
                p.ExteriorRing = ReadCoordinateCollection(reader, byteOrder, type);

            for (int i = 0; i < rings - 1; i++)
            {
                p.InteriorRings.Add(ReadCoordinateCollection(reader, byteOrder, type));
            }
            return p;
        }
        #endregion

        #region Read CoordinateCollection
        /// <summary>
        /// Reads a ring and appends a copy of its first coordinate when the last one differs in X
        /// or Y, so A,B,C,D with D different from A becomes A,B,C,D,A. Z and M are not compared,
        /// and an empty ring is left empty.
        /// </summary>
        private Gis.Geometries.CoordinateCollection ReadCoordinateCollection(BinaryReader reader, Wkb.WkbByteOrder byteOrder, wkbGeometryType type)
        {
            Gis.Geometries.CoordinateCollection seq = new Gis.Geometries.CoordinateCollection();
            seq.AddRange(this.ReadCoordinates(reader, byteOrder, type));
            //Make sure the ring is closed.
            if (seq.Count > 0 && (seq[0].X != seq[seq.Count - 1].X || seq[0].Y != seq[seq.Count - 1].Y))
                seq.Add(new Gis.Geometries.Coordinate(seq[0].X, seq[0].Y, seq[0].Z, seq[0].M));
            return seq;
        }
        #endregion

        #region Read Coordinates
        private Gis.Geometries.CoordinateCollection ReadCoordinates(BinaryReader reader, Wkb.WkbByteOrder byteOrder, wkbGeometryType type)
        {
            // 16 bytes is the size of a vertex with X and Y only, so a count larger than the
            // remaining bytes divided by 16 is rejected before the collection is allocated.
            int nPoints = ReadCount(reader, byteOrder, 16);
            Gis.Geometries.CoordinateCollection seq = new Gis.Geometries.CoordinateCollection(nPoints);
            for (int i = 0; i < nPoints; i++)
                seq.Add(ReadCoordinate(reader, byteOrder, type));
            return seq;
        }

        private Gis.Geometries.Coordinate ReadCoordinate(BinaryReader reader, Wkb.WkbByteOrder byteOrder, wkbGeometryType type)
        {
            Gis.Geometries.Coordinate c = new Gis.Geometries.Coordinate()
            {
                X = ReadDouble(reader, byteOrder),
                Y = ReadDouble(reader, byteOrder),
            };
            // Z is present for codes 1001 to 2000 and for 3001 and above; M for codes 2001 and
            // above. So 1002 reads X, Y, Z; 2002 reads X, Y, M; and 3002 reads X, Y, Z, M.
            if ((type >= wkbGeometryType.wkbPointZ && type < wkbGeometryType.wkbPointM) || type >= wkbGeometryType.wkbPointZM)
                c.Z = ReadDouble(reader, byteOrder);
            if (type >= wkbGeometryType.wkbPointM)
                c.M = ReadDouble(reader, byteOrder);
            return c;
        }
        #endregion

        /// <summary>
        /// Unlike the Multi readers, this one sends each member through Read. Each member's own
        /// byte order and type code are therefore used, and members may be of any supported type,
        /// nested collections included.
        /// </summary>
        private Gis.Geometries.GeometryCollection ReadGeometryCollection(BinaryReader reader, Wkb.WkbByteOrder byteOrder, wkbGeometryType type)
		{
			// 5 bytes is the smallest member: its byte-order byte and type code.
			int num=ReadCount(reader,byteOrder,5);
            Gis.Geometries.GeometryCollection geometries = new Gis.Geometries.GeometryCollection(num);
			for(int i=0;i<num;i++)
			{
				geometries.Geometries.Add(Read(reader));
			}
			return geometries;
		}

        #region Read MultiPolygon
        private Gis.Geometries.MultiPolygon ReadMultiPolygon(BinaryReader reader, Wkb.WkbByteOrder byteOrder, wkbGeometryType type)
        {
            // 9 bytes is the smallest polygon member: a 5-byte header plus a zero ring count.
            // Member headers are skipped as in ReadMultiPoint.
            int num = ReadCount(reader, byteOrder, 9);
            Gis.Geometries.MultiPolygon polygons = new Gis.Geometries.MultiPolygon(num);
            for (int i = 0; i < num; i++)
            {
                reader.ReadByte();
                ReadUInt32(reader, byteOrder);
                polygons.Geometries.Add(ReadPolygon(reader, byteOrder, type));
            }
            return polygons;
        }
        #endregion


        #endregion

		#region Write Methods
        /// <summary>
        /// Converts Geometry to binary representation.
        /// </summary>
        /// <param name="g">Geometry</param>
        /// <returns></returns>
        public byte[] Write(Gis.Geometries.Geometry g)
		{
			// Writes X and Y only, so the type codes are 1 to 7.
			return Write(g,false,false);
		}

		/// <summary>
		/// Converts Geometry to binary representation.
		/// </summary>
        /// <param name="g">Geometry</param>
        /// <param name="includeZ">Include Z values (if available).</param>
		/// <returns></returns>
        public byte[] Write(Gis.Geometries.Geometry g, bool includeZ, bool includeM)
		{
            // includeM adds the M value to each coordinate and 2000 to every type code; includeZ
            // does the same with Z and 1000.
            return WriteGeometry(g, includeZ, includeM);
		}

		/// <summary>
		/// Writes the header (byte order from wkbByteOrder, then the type code) and then the body
		/// into a new MemoryStream, and returns its bytes with ToArray.
		/// </summary>
		private byte[] WriteGeometry(Gis.Geometries.Geometry g, bool includeZ, bool includeM)
		{
			MemoryStream mem = new MemoryStream();
			BinaryWriter wkbWriter = new BinaryWriter(mem);
			wkbWriter.Write((byte)wkbByteOrder);
			WriteGeometryType(g,wkbWriter,includeZ,includeM);
			WriteGeometry(g, wkbWriter, includeZ, includeM);
			return mem.ToArray();
		}

        private void WriteGeometry(Gis.Geometries.Geometry g, BinaryWriter wkbWriter, bool includeZ, bool includeM)
        {
            // Dispatch is by runtime type and the first matching branch wins, so
            // GeometryCollection, tested after the Multi types, is reached only by geometries that
            // matched none of them.
            if (g is Gis.Geometries.Point)
                WritePoint((Gis.Geometries.Point)g, wkbWriter, includeZ, includeM);
            else if (g is Gis.Geometries.LineString)
                WriteLineString(g as Gis.Geometries.LineString, wkbWriter, includeZ, includeM);
            else if (g is Gis.Geometries.Polygon)
                WritePolygon((Gis.Geometries.Polygon)g, wkbWriter, includeZ, includeM);
            else if (g is Gis.Geometries.MultiPoint)
                WriteMultiPoint((Gis.Geometries.MultiPoint)g, wkbWriter, includeZ, includeM);
            else if (g is Gis.Geometries.MultiLineString)
                WriteMultiLineString((Gis.Geometries.MultiLineString)g, wkbWriter, includeZ, includeM);
            else if (g is Gis.Geometries.MultiPolygon)
                WriteMultiPolygon((Gis.Geometries.MultiPolygon)g, wkbWriter, includeZ, includeM);
            else if (g is Gis.Geometries.GeometryCollection)
                WriteGeometryCollection((Gis.Geometries.GeometryCollection)g, wkbWriter, includeZ, includeM);
            else
                throw new ArgumentException("Invalid Geometry Type");
        }

		private void WritePoint(Gis.Geometries.Point p, BinaryWriter wkbWriter, bool includeZ, bool includeM)
		{
			WriteCoordinate(p.Coordinate, wkbWriter, includeZ, includeM);
		}

        private void WriteLineString(Gis.Geometries.LineString ls, BinaryWriter wkbWriter, bool includeZ, bool includeM)
        {
            WriteCoordinates(ls.Vertices, wkbWriter, includeZ, includeM);
        }

        private void WritePolygon(Gis.Geometries.Polygon p, BinaryWriter wkbWriter, bool includeZ, bool includeM)
		{
			// The ring count includes the exterior ring, so a polygon with 2 holes writes 3. Rings
			// are written as stored, and nothing closes them here.
			int numRings=p.InteriorRings.Count+1;
			WriteInt32((uint)(numRings),wkbWriter);

            WriteCoordinates(p.ExteriorRing, wkbWriter, includeZ, includeM);
			foreach(Gis.Geometries.CoordinateCollection col in p.InteriorRings)
			{
				WriteCoordinates(col, wkbWriter, includeZ, includeM);
			}
		}

		private void WriteMultiPoint(Gis.Geometries.MultiPoint mp, BinaryWriter wkbWriter, bool includeZ, bool includeM)
		{
			// Each point is written as a full geometry with its own byte order and type code, the
			// layout ReadMultiPoint expects before each member.
			WriteInt32((uint)mp.Geometries.Count,wkbWriter);
			foreach(Gis.Geometries.Point p in mp.Geometries)
			{
				wkbWriter.Write((byte)this.wkbByteOrder);
				WriteGeometryType(p, wkbWriter, includeZ, includeM);
                WritePoint(p, wkbWriter, includeZ, includeM);
			}
		}

		private void WriteMultiLineString(Gis.Geometries.MultiLineString mls, BinaryWriter wkbWriter, bool includeZ, bool includeM)
		{
			// Each line string gets its own header, matching the member headers
			// ReadMultiLineString skips.
			WriteInt32((uint)mls.Geometries.Count,wkbWriter);
			foreach(Gis.Geometries.LineString ls in mls.Geometries)
			{
				wkbWriter.Write((byte)this.wkbByteOrder);
				WriteGeometryType(ls, wkbWriter, includeZ, includeM);
                WriteLineString(ls, wkbWriter, includeZ, includeM);
			}
		}

        private void WriteMultiPolygon(Gis.Geometries.MultiPolygon mp, BinaryWriter wkbWriter, bool includeZ, bool includeM)
        {
            // Each polygon gets its own header, matching the member headers ReadMultiPolygon
            // skips.
            WriteInt32((uint)mp.Geometries.Count, wkbWriter);
            foreach (Gis.Geometries.Polygon pl in mp.Geometries)
            {
                wkbWriter.Write((byte)this.wkbByteOrder);
                WriteGeometryType(pl, wkbWriter, includeZ, includeM);
                WritePolygon(pl as Gis.Geometries.Polygon, wkbWriter, includeZ, includeM);
            }
        }

        /// <summary>
        /// Z and M are written only when asked for, which keeps the doubles per vertex in step with
        /// the type code from WriteGeometryType. Both flags give four doubles, 32 bytes per vertex.
        /// </summary>
        private void WriteCoordinate(Gis.Geometries.Coordinate c, BinaryWriter wkbWriter, bool includeZ, bool includeM)
        {
            WriteDouble(c.X, wkbWriter);
            WriteDouble(c.Y, wkbWriter);
            if (includeZ)
                WriteDouble(c.Z, wkbWriter);
            if (includeM)
                WriteDouble(c.M, wkbWriter);
        }

        /// <summary>
        /// Writes the vertex count and then each coordinate, the layout ReadCoordinates reads back.
        /// </summary>
        private void WriteCoordinates(List<Gis.Geometries.Coordinate> cs, BinaryWriter wkbWriter, bool includeZ, bool includeM)
        {
            WriteInt32((uint)cs.Count, wkbWriter);
            for (int i = 0; i < cs.Count; i++)
                WriteCoordinate(cs[i], wkbWriter, includeZ, includeM);
        }

		private void WriteGeometryCollection(Gis.Geometries.GeometryCollection gc, BinaryWriter wkbWriter, bool includeZ, bool includeM)
		{
			int count=gc.Geometries.Count;
			WriteInt32((uint)count,wkbWriter);
			for(int i=0;i<count;i++)
			{
				// Members get their real type code, because the reader dispatches each member
				// through Read.
				wkbWriter.Write((byte)this.wkbByteOrder);
				WriteGeometryType(gc.Geometries[i],wkbWriter,includeZ,includeM);
				WriteGeometry(gc.Geometries[i],wkbWriter,includeZ,includeM);
			}
		}

		/// <summary>
		/// The code is the base type plus 1000 for Z and 2000 for M, so a MultiPolygon with both
		/// flags gets 6 + 1000 + 2000 = 3006. The flags are taken as given and are not checked
		/// against the coordinates.
		/// </summary>
		private void WriteGeometryType(Gis.Geometries.Geometry g, BinaryWriter wkbWriter,bool includeZ, bool includeM)
		{
			if(g is Gis.Geometries.Point)
                WriteInt32((uint)(1 + (includeZ ? 1000 : 0) + (includeM ? 2000 : 0)), wkbWriter);
            else if (g is Gis.Geometries.LineString)
                WriteInt32((uint)(2 + (includeZ ? 1000 : 0) + (includeM ? 2000 : 0)), wkbWriter);
			else if(g is Gis.Geometries.Polygon)
                WriteInt32((uint)(3 + (includeZ ? 1000 : 0) + (includeM ? 2000 : 0)), wkbWriter);
			else if(g is Gis.Geometries.MultiPoint)
                WriteInt32((uint)(4 + (includeZ ? 1000 : 0) + (includeM ? 2000 : 0)), wkbWriter);
			else if(g is Gis.Geometries.MultiLineString)
				WriteInt32((uint)(5  + (includeZ ? 1000 : 0) + (includeM ?2000:0)), wkbWriter);
            else if (g is Gis.Geometries.MultiPolygon)
                WriteInt32((uint)(6 + (includeZ ? 1000 : 0) + (includeM ? 2000 : 0)), wkbWriter);  
			else if(g is Gis.Geometries.GeometryCollection)
                WriteInt32((uint)(7 + (includeZ ? 1000 : 0) + (includeM ? 2000 : 0)), wkbWriter);  
			else
                throw new ArgumentException("Invalid Geometry Type");
		}
		#endregion

		#region Read Values
		/// <summary>
		/// BinaryReader reads little-endian. For big-endian input the eight bytes are reversed and
		/// read again as a double.
		/// </summary>
		private static double ReadDouble(BinaryReader rdr,WkbByteOrder byteOrder)
		{
			if(byteOrder==WkbByteOrder.wkbXDR)
			{
				byte[] bytes= BitConverter.GetBytes(rdr.ReadDouble());
				Array.Reverse(bytes);
				return BitConverter.ToDouble(bytes, 0);
			}
			return rdr.ReadDouble();
		}

		/// <summary>
		/// Checks a count before it sizes a collection. With 100 bytes left and minElementSize 16,
		/// the limit is 6, so a count of 7 throws. Counts above int.MaxValue always throw, and on a
		/// non-seekable stream that is the only bound.
		/// </summary>
		private static int ReadCount(BinaryReader rdr, WkbByteOrder byteOrder, int minElementSize)
		{
			uint count = ReadUInt32(rdr, byteOrder);
			Stream s = rdr.BaseStream;
			long limit = s.CanSeek ? (s.Length - s.Position) / minElementSize : int.MaxValue;
			if (count > int.MaxValue || count > limit)
				throw new ArgumentException("Element count exceeds available data");
			return (int)count;
		}

		/// <summary>
		/// Same byte reversal as ReadDouble, applied to a 4-byte value.
		/// </summary>
		private static uint ReadUInt32(BinaryReader rdr, WkbByteOrder byteOrder)
		{
			if(byteOrder==WkbByteOrder.wkbXDR)
			{
				byte[] bytes= BitConverter.GetBytes(rdr.ReadUInt32());
				Array.Reverse(bytes);
				return BitConverter.ToUInt32(bytes, 0);
			}
			return rdr.ReadUInt32();
		}
		#endregion
		
		#region Write Values
		/// <summary>
		/// For big-endian output the bytes are reversed and read again as a double, so that
		/// BinaryWriter, which writes little-endian, emits them in reverse order.
		/// </summary>
		private void WriteDouble(double d,BinaryWriter wkbWriter)
		{
			if(wkbByteOrder==WkbByteOrder.wkbXDR)
			{
				byte[] bytes= BitConverter.GetBytes(d);
				Array.Reverse(bytes);
				wkbWriter.Write(BitConverter.ToDouble(bytes, 0));
			}
			else
			{
				wkbWriter.Write(d);
			}
		}

		/// <summary>
		/// Writes 4 bytes of an unsigned value in the configured order, reversing as WriteDouble
		/// does.
		/// </summary>
		private void WriteInt32(uint i,BinaryWriter wkbWriter)
		{
			if(wkbByteOrder==WkbByteOrder.wkbXDR)
			{
				byte[] bytes= BitConverter.GetBytes(i);
				Array.Reverse(bytes);
				wkbWriter.Write(BitConverter.ToUInt32(bytes, 0));
			}
			else
			{
				wkbWriter.Write(i);
			}
		}
		#endregion

		#region Public Properties
		/// <summary>
        /// Gets or sets the Byte Order (Endianess).
		/// </summary>
		public WkbByteOrder wkbByteOrder
		{
			get
			{
				return _byteOrder;
			}
			set
			{
				_byteOrder=value;
			}
		}
		#endregion
	}
}
