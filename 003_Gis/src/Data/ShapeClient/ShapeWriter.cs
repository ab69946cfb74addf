using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using Gis.Geometries;
using Gis.Data.Dbase;

namespace Gis.Data.ShapeClient
{
    /// <summary>
    /// Writes a .shp file with its .shx index and, when a schema is given, a .dbf beside it. Call
    /// Open before writing features. Close writes the file lengths and extents into both headers,
    /// so files left unclosed keep the placeholder values.
    /// </summary>
    public class ShapeWriter : IDisposable
    {
        #region Fields (10)

        private string _filename;
        private ShapeType _shapeType;
        private BinaryWriter _shxWriter, _shpWriter;
        private DataColumn[] _schema;
        private Envelope _extents;
        private DbfWriter _dbfWriter;
        private int _recordNumber;
        private bool _isDisposed;
        private bool _isClosed = true;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// No file is touched here; Open creates them.
        /// </summary>
        public ShapeWriter(string filename, ShapeType shapeType, DataColumn[] schema)
        {
            Initialize(filename, shapeType, schema);
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Setting this directly skips Cleanup, so the headers are not rewritten and the streams
        /// stay open.
        /// </summary>
        public bool IsClosed
        {
            get { return _isClosed; }
            set { _isClosed = value; }
        }

        #endregion Properties

        #region Methods (43)

        #region Private Methods (24)

        private void _writeHeaderShapeType()
        {
            _shpWriter.Write((int)_shapeType);
        }

        private void _writePoint(Coordinate p)
        {
            _shpWriter.Write(p.X);
            _shpWriter.Write(p.Y);
        }

        /// <summary>
        /// Writes a record's points: the X and Y of each, then for the Z types the Z range and each
        /// point's Z, and for the Z and M types the M range and each point's M, in the points' order.
        /// The ranges join the file's extents, holes included.
        /// </summary>
        private void _writePoints(CoordinateCollection points)
        {
            foreach (Coordinate p in points) _writePoint(p);
            if ((int)_shapeType < 10) return;
            Envelope e = points.GetEnvelope();
            _extents = _extents.Join(e);
            if ((int)_shapeType < 20 || _shapeType == ShapeType.MultiPatch)
            {
                _shpWriter.Write(e.MinZ);
                _shpWriter.Write(e.MaxZ);
                foreach (Coordinate p in points) _shpWriter.Write(p.Z);
            }
            _shpWriter.Write(e.MinM);
            _shpWriter.Write(e.MaxM);
            foreach (Coordinate p in points) _shpWriter.Write(p.M);
        }

        private void _writeBox(Envelope env)
        {
            _shpWriter.Write(env.MinX);
            _shpWriter.Write(env.MinY);
            _shpWriter.Write(env.MaxX);
            _shpWriter.Write(env.MaxY);
        }

        /// <summary>
        /// The parts array holds the starting index of each line in the shared points array. Two
        /// lines of 3 and 4 vertices give 2 parts, 7 points, and parts 0 and 3.
        /// </summary>
        private void _writeLines(List<LineString> lines)
        {
            CoordinateCollection points = new CoordinateCollection();
            foreach (LineString ls in lines) points.AddRange(ls.Vertices);
            //write num parts
            _shpWriter.Write(lines.Count);
            //write num points
            _shpWriter.Write(points.Count);
            //write parts array
            int prt = 0;
            foreach (LineString ls in lines)
            {
                _shpWriter.Write(prt);
                prt += ls.Vertices.Count;
            }
            //write points
            _writePoints(points);
        }

        /// <summary>
        /// Each polygon adds its exterior ring and then its interior rings as parts. The part
        /// offsets must follow the same order as the points collected here. A polygon with a 5-point
        /// exterior and one 4-point hole gives parts 0 and 5 and 9 points.
        /// </summary>
        private void _writePolygons(List<Polygon> polys)
        {
            int numParts = 0;
            CoordinateCollection points = new CoordinateCollection();
            foreach (Polygon poly in polys)
            {
                numParts += 1 + poly.InteriorRings.Count;
                points.AddRange(poly.ExteriorRing);
                foreach (CoordinateCollection cc in poly.InteriorRings)
                    points.AddRange(cc);
            }
            //write num parts
            _shpWriter.Write(numParts);
            //write num points
            _shpWriter.Write(points.Count);
            //write parts array
            int part = 0;
            foreach (Polygon poly in polys)
            {
                //write exterior ring first
                _shpWriter.Write(part);
                part += poly.ExteriorRing.Count;
                //then interior rings
                foreach (CoordinateCollection cc in poly.InteriorRings)
                {
                    _shpWriter.Write(part);
                    part += cc.Count;
                }
            }
            //write points
            _writePoints(points);
        }

        private void _writeMultiPoint(MultiPoint mp)
        {
            _shpWriter.Write(mp.Geometries.Count);
            CoordinateCollection points = new CoordinateCollection(mp.Geometries.Count);
            foreach (Point p in mp.Geometries) points.Add(p.Coordinate);
            _writePoints(points);
        }

        /// <summary>
        /// The record always takes the file's shape type; geom is not consulted.
        /// </summary>
        private void _writeHeaderShapeEnd(Geometry geom)
        {
            _writeHeaderShapeType(); 
        }

        private void _writePoint(Point p)
        {
            _writePoint(p.Coordinate);
            if (_shapeType == ShapeType.PointZ) _shpWriter.Write(p.Z);
            if (_shapeType == ShapeType.PointZ || _shapeType == ShapeType.PointM) _shpWriter.Write(p.M);
        }

        /// <summary>
        /// Runs once; later calls do nothing. Closing the streams here also drops the accumulated
        /// extents.
        /// </summary>
        private void _setClosed(bool closeStreams)
        {
            if(!_isDisposed)
            {
                if(closeStreams)
                {
                    this.Close();
                    _extents = null;
                }
                _isDisposed = true;
            }
        }

        #endregion Private Methods
        #region Private Static Methods (5)

        /// <summary>
        /// Swaps the byte order so that BinaryWriter's little-endian output lands big-endian on
        /// little-endian machines. The header integers, record numbers and index entries passed
        /// through here need that order.
        /// </summary>
        private static int _shpInt32(int value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes, 0, bytes.Length);
            return BitConverter.ToInt32(bytes, 0);
        }
        /// <summary>
        /// The bounding box starts at byte 36 of the 100-byte header. Types without Z (below 10 and
        /// the M types) get the Z range zeroed, and types below 10, or files whose points have no M,
        /// get the M range zeroed too. When _extents is set, those zeros are written into it as well.
        /// </summary>
        private void _rewriteHeaderExtents(BinaryWriter writer)
        {
            writer.BaseStream.Seek(36, SeekOrigin.Begin);
            Envelope e = _extents ?? new Envelope(0,0,0,0,0,0,0,0);
            if((int)_shapeType < 10 || ((int)_shapeType > 20 && _shapeType != ShapeType.MultiPatch)) { e.MinZ = e.MaxZ = 0.0; }
            if ((int)_shapeType < 10 || double.IsNaN(e.MinM)) { e.MinM = e.MaxM = 0.0; }
            writer.Write(e.MinX);
            writer.Write(e.MinY);
            writer.Write(e.MaxX);
            writer.Write(e.MaxY);
            writer.Write(e.MinZ);
            writer.Write(e.MaxZ);
            writer.Write(e.MinM);
            writer.Write(e.MaxM);
        }

        #endregion Private Static Methods

        #region Protected Methods (1)

        /// <summary>
        /// Appends one record: a header with a length placeholder, then the body. The length is
        /// filled in afterwards and the .shx entry is added.
        /// </summary>
        private void _writeFeature(Geometry geom, Dictionary<string, object> attributes)
        {
            //Start at end of files
            _shpWriter.BaseStream.Seek(0L, SeekOrigin.End);
            // The previous record left the position at its length slot, so the seek to the end is
            // required. This offset is where the new record starts.
            long streamPosition = _shpWriter.BaseStream.Length;
            //Accumulate extents
            Envelope env = geom.GetEnvelope();
            // The first envelope is kept as is; later ones are joined into it.
            if (_extents == null) _extents = env;
            else _extents = _extents.Join(env);
            //Write record header
            _shpWriter.Write(_shpInt32(_recordNumber));
            // Remember where the length goes so it can be filled in once the body size is known.
            long contentLengthPtr = _shpWriter.BaseStream.Position;
            _shpWriter.Write((int)0); //Placeholder
            _writeHeaderShapeEnd(geom);
            //Handle trivial case first
            if (geom is Point)
                _writePoint(geom as Point);
            else
            {
                // Every type except Point carries a bounding box before its parts.
                _writeBox(env);
                if (geom is MultiPoint) _writeMultiPoint(geom as MultiPoint);

                else if (geom is LineString)
                {
                    List<LineString> lineStrings = new List<LineString>();
                    lineStrings.Add(geom as LineString);
                    _writeLines(lineStrings);
                }
                else if (geom is MultiLineString) _writeLines((geom as MultiLineString).Geometries);
                
                else if (geom is Polygon)
                {
                    List<Polygon> polys = new List<Polygon>();
                    polys.Add(geom as Polygon);
                    _writePolygons(polys);
                }
                else if (geom is MultiPolygon) _writePolygons((geom as MultiPolygon).Geometries);
                
                else throw new ArgumentException("Geometry type not supported");
            }
            // An unsupported type has already thrown by now. That happens after the record header
            // and box were written, but before the index entry and attribute row.
            long nextRecordStream = _shpWriter.BaseStream.Length;
            _shxWriter.BaseStream.Seek(0L, SeekOrigin.End);
            _recordNumber++;
            // Offsets and lengths are counted in 16-bit words. The first record starts at byte
            // 100, so its index offset is 50.
            _shxWriter.Write(_shpInt32((int)streamPosition / 2));
            // The content length leaves out the 8-byte record header (number and length). A Point
            // record holds 4 + 16 = 20 bytes of content, so 10.
            int length = _shpInt32((int)(nextRecordStream - streamPosition - 8) / 2);
            _shpWriter.BaseStream.Seek(contentLengthPtr, SeekOrigin.Begin);
            _shpWriter.Write(length);
            // The same byte-swapped length goes into both files.
            _shxWriter.Write(length);
            //Write the attributes
            if (_dbfWriter != null) _dbfWriter.WriteRow(attributes);
        }
        #endregion Protected Methods

        #region Initialization (3)

        private void Initialize(string filename, ShapeType shapeType, DataColumn[] schema)
        {
            this._filename = filename;
            this._shapeType = shapeType;
            this._schema = schema;
            IsClosed = true;
        }

        #endregion Initialization
        #region Cleanup (3)

        private void _rewriteHeaders()
        {
            _rewriteHeaderFileLength(_shxWriter);
            _rewriteHeaderExtents(_shxWriter);
            _rewriteHeaderFileLength(_shpWriter);
            _rewriteHeaderExtents(_shpWriter);
        }

        /// <summary>
        /// The file length is stored at byte 24 in 16-bit words. A file holding only the header is
        /// 100 bytes, so 50.
        /// </summary>
        private static void _rewriteHeaderFileLength(BinaryWriter writer)
        {
            writer.BaseStream.Seek(24, SeekOrigin.Begin);
            writer.Write(_shpInt32((int)writer.BaseStream.Length / 2));
        }

        /// <summary>
        /// The headers must be rewritten while the streams are still open. This runs only once per
        /// Open because IsClosed is set here.
        /// </summary>
        private void Cleanup()
        {
            if (!IsClosed)
            {
                _rewriteHeaders();
                IsClosed = true;
                _shxWriter.Close();
                _shpWriter.Close();
                if (_dbfWriter != null) _dbfWriter.Close();
                _shxWriter = null;
                _shpWriter = null;
            }
        }

        #endregion Cleanup
        #region Headers (1)

        /// <summary>
        /// Nine 4-byte integers and eight doubles make the 100-byte header. The 50 is the length of
        /// a header-only file in words and is corrected on close. 1000 and the shape type are
        /// written little-endian.
        /// </summary>
        private void _writeHeader(BinaryWriter writer)
        {
            writer.Write(_shpInt32(9994));
            writer.Write(_shpInt32(0)); //Empty
            writer.Write(_shpInt32(0)); //Empty
            writer.Write(_shpInt32(0)); //Empty
            writer.Write(_shpInt32(0)); //Empty
            writer.Write(_shpInt32(0)); //Empty
            writer.Write(_shpInt32(50));
            writer.Write((int)1000);
            writer.Write((int)_shapeType);
            writer.Write((Double)0);
            writer.Write((Double)0);
            writer.Write((Double)0);
            writer.Write((Double)0);
            writer.Write((Double)0);
            writer.Write((Double)0);
            writer.Write((Double)0);
            writer.Write((Double)0);
        }
        #endregion Headers

        #region Public Methods (9)

        public void Close()
        {

            Cleanup();
        }

        /// <summary>
        /// Closes the files if they are still open, rewriting the headers.
        /// </summary>
        public void Dispose()
        {
            _setClosed(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// FileMode.Create truncates any existing .shp, .shx and .dbf of the same name. The Unicode
        /// encoding only affects char and string writes, which this class does not make.
        /// </summary>
        public void Open()
        {
            IsClosed = false;
            FileStream shxStream = new FileStream(Path.ChangeExtension(_filename, "shx"), FileMode.Create);
            _shxWriter = new BinaryWriter(shxStream, System.Text.Encoding.Unicode);
            FileStream shpStream = new FileStream(_filename, FileMode.Create);
            _shpWriter = new BinaryWriter(shpStream, System.Text.Encoding.Unicode);
            _writeHeader(_shxWriter);
            _writeHeader(_shpWriter);
            // Record numbers restart at 1 and the extents start anew for each Open.
            this._recordNumber = 1;
            this._extents = null;

            if (_schema != null) _dbfWriter = new DbfWriter(Path.ChangeExtension(_filename, "dbf"), _schema);
        }
        protected void OnDbaseClosed()
        {
            Dispose();
        }

        public void WriteFeature(Feature feature)
        {
            WriteFeature(feature.Geometry, feature.Attributes);
        }

        public void WriteFeature(Geometry geometry, Dictionary<string, object> attributes)
        {
            _writeFeature(geometry, attributes);
        }

        #endregion Public Methods

        #endregion Methods
    }
}
