/*
 * Converts geometries to and from Well-known Text. Writing dispatches on the geometry's runtime
 * type and appends keywords, parentheses and invariant-culture numbers to one StringBuilder,
 * recursing for collections. Z and M are written only when requested and not NaN. Reading hands
 * the whole string to the nested Parser, a single-pass cursor that peeks at a keyword and then
 * consumes tokens and numbers in order; a missing Z or M becomes NaN. An Envelope can be written,
 * as a five-corner polygon, and reads back as a Polygon.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.IO;

namespace Gis.Converters
{
	/// <summary>
	/// Serializer for converting Geometry to and from Well-known Text.
	/// </summary>
	public class Wkt
	{
		#region Writer Methods

        /// <summary>
        /// Converts a Geometry to its Well-known Text representation.
        /// </summary>
        /// <param name="g">a Gis.Geometries.Geometry</param>
		/// <returns>Well-known Text representation</returns>
        public string Write(Gis.Geometries.Geometry g)
        {
            // Writes X and Y only.
            return Write(g, false, false);
        }

		/// <summary>
		/// Converts a Geometry to its Well-known Text representation.
		/// </summary>
        /// <param name="g">a Gis.Geometries.Geometry</param>
		/// <param name="includeZ">Include Z values (if available).</param>
		/// <returns>Well-known Text representation</returns>
        public string Write(Gis.Geometries.Geometry g, bool includeZ, bool includeM)
		{
			// One builder is shared by all the recursive Append methods, which only append and
			// never rewind.
			StringBuilder sb = new StringBuilder();
			WriteFormatedText(g,sb,includeZ,includeM);
			return sb.ToString();
		}

        private void AppendCoordinate(Gis.Geometries.Coordinate c, StringBuilder sb, bool includeZ, bool includeM)
        {
            // Invariant culture keeps the decimal point a '.' whatever the thread culture, so 1.5
            // never becomes 1,5, which would clash with the comma separator.
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1}", c.X, c.Y);
            // NaN marks an absent value, so a Z or M that was asked for is still left out for
            // coordinates that lack one.
            if (includeZ && !Double.IsNaN(c.Z)) sb.AppendFormat(CultureInfo.InvariantCulture, " {0}", c.Z);
            if (includeM && !Double.IsNaN(c.M)) sb.AppendFormat(CultureInfo.InvariantCulture, " {0}", c.M);
        }

		/// <summary>
		/// Writes the box as a closed ring of corners (MinX,MinY), (MaxX,MinY), (MaxX,MaxY),
		/// (MinX,MaxY) and back to the first. Only the min and max corners carry Z and M; the other
		/// two get NaN, so they never print them.
		/// </summary>
		private void AppendEnvelope(Gis.Geometries.Envelope e, StringBuilder sb, bool includeZ, bool includeM)
		{
			sb.Append("POLYGON((");
            AppendCoordinate(new Gis.Geometries.Coordinate(e.MinX, e.MinY, e.MinZ, e.MinM), sb, includeZ, includeM);
			sb.Append(",");
            AppendCoordinate(new Gis.Geometries.Coordinate(e.MaxX, e.MinY, double.NaN, double.NaN), sb, includeZ, includeM);
			sb.Append(",");
            AppendCoordinate(new Gis.Geometries.Coordinate(e.MaxX, e.MaxY, e.MaxZ, e.MaxM), sb, includeZ, includeM);
			sb.Append(",");
            AppendCoordinate(new Gis.Geometries.Coordinate(e.MinX, e.MaxY, double.NaN, double.NaN), sb, includeZ, includeM);
			sb.Append(",");
            AppendCoordinate(new Gis.Geometries.Coordinate(e.MinX, e.MinY, e.MinZ, e.MinM), sb, includeZ, includeM);
			sb.Append("))");
		}

		/// <summary>
		/// GeometryCollection&lt;Polygon&gt; is tested before plain GeometryCollection so that
		/// polygon collections are written as MULTIPOLYGON; the first matching branch wins.
		/// </summary>
		private void WriteFormatedText(Gis.Geometries.Geometry g, StringBuilder sb, bool includeZ, bool includeM)
		{
			if(g is Gis.Geometries.Point)
                AppendPoint((Gis.Geometries.Point)g, sb, includeZ, includeM);
			else if(g is Gis.Geometries.LineString)
                AppendLineString(g as Gis.Geometries.LineString, sb, includeZ, includeM);
			else if(g is Gis.Geometries.Polygon)
                AppendPolygon((Gis.Geometries.Polygon)g, sb, includeZ, includeM);
            else if (g is Gis.Geometries.MultiPoint)
                AppendMultiPoint((Gis.Geometries.MultiPoint)g, sb, includeZ, includeM);
			else if (g is Gis.Geometries.MultiLineString)
                AppendMultiLineString((Gis.Geometries.MultiLineString)g, sb, includeZ, includeM);
            else if (g is Gis.Geometries.GeometryCollection<Gis.Geometries.Polygon>)
                AppendMultiPolygon((Gis.Geometries.GeometryCollection<Gis.Geometries.Polygon>)g, sb, includeZ, includeM);
            else if (g is Gis.Geometries.GeometryCollection)
                AppendGeometryCollection((Gis.Geometries.GeometryCollection)g, sb, includeZ, includeM);
			else if (g is Gis.Geometries.Envelope)
				AppendEnvelope((Gis.Geometries.Envelope)g,sb,includeZ,includeM);
			else
				throw new ArgumentException("Invalid Geometry Type");
		}

		private void AppendPoint(Gis.Geometries.Point p, StringBuilder sb, bool includeZ, bool includeM)
		{
			sb.Append("POINT(");
            AppendCoordinate(p.Coordinate, sb, includeZ, includeM);
			sb.Append(")");
		}

        private void AppendLineString(Gis.Geometries.LineString ls, StringBuilder sb, bool includeZ, bool includeM)
        {
            // No space follows the keyword, so the output looks like LINESTRING(0 0,1 1).
            sb.Append("LINESTRING");
            AppendCoordinates(ls.Vertices, sb, includeZ, includeM);
        }

        private void AppendPolygon(Gis.Geometries.Polygon p, StringBuilder sb, bool includeZ, bool includeM)
        {
            sb.Append("POLYGON");
            AppendPolygonText(p, sb, includeZ, includeM);
        }

        /// <summary>
        /// Shared with MULTIPOLYGON members, which get the ring lists without the POLYGON keyword.
        /// A polygon with one hole gives ((exterior),(hole)).
        /// </summary>
        private void AppendPolygonText(Gis.Geometries.Polygon p, StringBuilder sb, bool includeZ, bool includeM)
		{
			sb.Append("(");
            AppendCoordinates(p.ExteriorRing, sb, includeZ, includeM);
			foreach(Gis.Geometries.CoordinateCollection cl in p.InteriorRings)
			{
				sb.Append(",");
				AppendCoordinates(cl, sb, includeZ, includeM);
			}
			sb.Append(")");
		}

		private void AppendMultiPoint(Gis.Geometries.MultiPoint mp,StringBuilder sb, bool includeZ, bool includeM)
		{
			// Points are written bare, as MULTIPOINT(1 2,3 4) with no parentheses around each
			// point, the form ParseMultiPoint reads.
			sb.Append("MULTIPOINT(");
			
			for(int i=0; i<mp.Geometries.Count; i++)
			{
				if(i > 0)
					sb.Append(",");
                AppendCoordinate(mp.Geometries[i].Coordinate, sb, includeZ, includeM);
			}
			sb.Append(")");
		}

		private void AppendMultiLineString(Gis.Geometries.MultiLineString mls,StringBuilder sb, bool includeZ, bool includeM)
		{
			sb.Append("MULTILINESTRING(");
			
			for(int i=0; i<mls.Geometries.Count; i++)
			{
				if(i > 0)
					sb.Append(",");
                // Each member is written as its parenthesised vertex list, without the LINESTRING
                // keyword.
                AppendCoordinates(mls.Geometries[i].Vertices, sb, includeZ, includeM);
			}
			sb.Append(")");
		}

        private void AppendMultiPolygon(Gis.Geometries.GeometryCollection<Gis.Geometries.Polygon> mpoly, StringBuilder sb, bool includeZ, bool includeM)
        {
            sb.Append("MULTIPOLYGON(");

            for (int i = 0; i < mpoly.Geometries.Count; i++)
            {
                if (i > 0)
                    sb.Append(",");
                AppendPolygonText(mpoly.Geometries[i], sb, includeZ, includeM);
            }
            sb.Append(")");
        }

        /// <summary>
        /// Wraps the vertices in parentheses with commas between them, so two vertices give (0 0,1
        /// 1) and an empty list gives ().
        /// </summary>
        private void AppendCoordinates(List<Gis.Geometries.Coordinate> cs, StringBuilder sb, bool includeZ, bool includeM)
        {
            sb.Append("(");
            for (int i = 0; i < cs.Count; i++)
            {
                if (i > 0)
                    sb.Append(",");
                AppendCoordinate(cs[i], sb, includeZ, includeM);
            }
            sb.Append(")");
        }

		/// <summary>
		/// Members go back through WriteFormatedText, so nested collections and any writable type,
		/// Envelope included, are allowed.
		/// </summary>
		private void AppendGeometryCollection(Gis.Geometries.GeometryCollection gc, StringBuilder sb, bool includeZ, bool includeM)
		{
			sb.Append("GEOMETRYCOLLECTION(");
			
			for(int i=0; i<gc.Geometries.Count; i++)
			{
				if(i > 0)
					sb.Append(",");
				WriteFormatedText(gc.Geometries[i],sb,includeZ,includeM);
			}
			sb.Append(")");
		}
		#endregion

		#region Reader Methods
        /// <summary>
        /// Cursor over the source text. position indexes the current character and nextChar caches
        /// it, and Advance moves both. On the last character Advance cannot move, so it sets
        /// endOfStream and leaves nextChar on that character; that is why callers test endOfStream
        /// as well as nextChar.
        /// </summary>
        private class Parser
        {
            #region Private Fields

            /// <summary>
            /// Length of the text; valid positions run from 0 to end - 1.
            /// </summary>
            private int end;
            private int position;
            private string sourceText;

            private bool endOfStream;
            private char nextChar;

            #endregion

            #region Constructors

            /// <summary>
            /// Null or empty text is rejected here, so nextChar can be primed with the first
            /// character.
            /// </summary>
            public Parser(string sourceText)
            {
                if (String.IsNullOrEmpty(sourceText))
                    throw new ArgumentException("Empty string");

                this.end = sourceText.Length;
                this.sourceText = sourceText;
                this.nextChar = sourceText[0];
            }

            #endregion

            #region Instrumental

            /// <summary>
            /// Returns false and sets endOfStream once the cursor is on the final character.
            /// </summary>
            private bool Advance()
            {
                if (GetRemainder())
                {
                    nextChar = sourceText[++position];
                    return true;
                }
                else
                {
                    endOfStream = true; 
                    return false;
                }
            }

            /// <summary>
            /// Consumes ch only if it is the next non-space character. The list loops use it for
            /// the optional comma between items.
            /// </summary>
            private bool CheckChar(char ch)
            {
                ShrinkWhiteSpace();
                if (nextChar == ch)
                {
                    Advance();
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Looks ahead up to size characters without moving the cursor, and clamps at the end
            /// of the text.
            /// </summary>
            private string ExtractStringOfSize(int size)
            {
                if(size + position > end)
                    size = end - position;
    
                char[] chars = new char[size];

                for (int i = 0; i < size; i++)
                    chars[i] = sourceText[position + i];

                return new string(chars);
            }

            /// <summary>
            /// Reads an optional number. If the next non-space character is ',' or ')', or the text
            /// has ended, it returns false, consumes nothing and leaves num as NaN.
            /// </summary>
            private bool IsNextChar(out double num)
            {
                num = Double.NaN;

                ShrinkWhiteSpace();
                if (IsWktSplitter() || endOfStream)
                    return false;

                num = DoParseDouble();

                return true;
            }

            /// <summary>
            /// Decides on the first character only, ignoring case. If that matches, the whole token
            /// must follow or ExtractToken throws FormatException, so checking EMPTY against EMPTX
            /// throws instead of returning false.
            /// </summary>
            private bool IsNextToken(string tokenValue)
            {
                ShrinkWhiteSpace();
                if (Char.ToUpperInvariant(tokenValue[0]) == Char.ToUpperInvariant(nextChar))
                {
                    ExtractToken(tokenValue);
                    return true;
                }
                return false;
            }


            #region Helpers

            private bool GetRemainder()
            {
                return position + 1 < end;
            }

            /// <summary>
            /// Takes nextChar plus the next size - 1 characters and leaves position on the token's
            /// last character; Advance then steps past it. For "POINT(1 2)" at position 0 with size
            /// 5 it returns POINT and leaves nextChar on '('.
            /// </summary>
            private string ExtractToken(int size)
            {
                char[] chars = new char[size];
                chars[0] = nextChar;

                if (size > 1)
                {
                    for (int i = 1; i < size; i++)
                        chars[i] = sourceText[position + i];

                    position += size - 1;
                }

                Advance();

                return new string(chars);
            }

            private void ExtractToken(string expected)
            {
                ShrinkWhiteSpace();

                // The length check keeps ExtractToken(int) inside the text. The comparison after
                // it ignores case, so 'point' satisfies "POINT".
                if (!CheckNextTokenExists(expected.Length))
                    throw new FormatException(string.Format("Token '{0}' not found", expected));

                string tempToken = ExtractToken(expected.Length);
                if (String.Compare(expected, tempToken, StringComparison.OrdinalIgnoreCase) != 0)
                    throw new FormatException(string.Format("Token '{0}' not found", expected));
            }

            /// <summary>
            /// Stops on the last character even if it is whitespace, because Advance then sets
            /// endOfStream.
            /// </summary>
            private void ShrinkWhiteSpace()
            {
                while (!endOfStream && Char.IsWhiteSpace(nextChar))
                    if (!Advance())
                        break;
            }

            private bool CheckNextTokenExists(int i)
            {
                return !endOfStream && (position + i <= end);
            }

            private bool IsWktSplitter()
            {
                // Whitespace, comma and closing parenthesis end a number in DoParseDouble and mark
                // a missing value in IsNextChar.
                return (nextChar == ',' || nextChar == ')' || Char.IsWhiteSpace(nextChar));
            }

            /// <summary>
            /// Collects characters up to a splitter or the end, then parses them with
            /// NumberStyles.Float in invariant culture. "-1.5e3" gives -1500, and "1,5" stops at
            /// the comma and gives 1.
            /// </summary>
            private double DoParseDouble()
            {
                double returnValue;
                System.Text.StringBuilder tempToken = new System.Text.StringBuilder(16);
                ShrinkWhiteSpace();

                if (endOfStream)
                    throw new EndOfStreamException();

                do
                {
                    tempToken.Append(nextChar);
                } while (Advance() && !IsWktSplitter() );

                if (!Double.TryParse(tempToken.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out returnValue))
                    throw new FormatException("Not a number");

                return returnValue;
            }

            #endregion

            #endregion

            #region Parsers

            private Gis.Geometries.Coordinate ParseCoordinate()
            {
                // X and Y are required. Z and M are read only if more numbers come before the next
                // ',' or ')': "1 2 3" gives Z = 3 and M as NaN, and M cannot be given without Z.
                double tempX, tempY, tempZ = 0, tempM = 0;
                
                tempX = DoParseDouble();
                tempY = DoParseDouble();

                bool hasz = IsNextChar(out tempZ);
                bool hasm = IsNextChar(out tempM);

                return new Gis.Geometries.Coordinate(tempX, tempY,
                    hasz ? tempZ : double.NaN,
                    hasm ? tempM : double.NaN);
            }

            /// <summary>
            /// Reads a list such as (1 2, 3 4). At least one coordinate is parsed, so () throws
            /// FormatException when ')' fails to parse as a number.
            /// </summary>
            private Gis.Geometries.CoordinateCollection ParseCoordinateCollection()
            {
                Gis.Geometries.CoordinateCollection cl = new Gis.Geometries.CoordinateCollection();

                ExtractToken("(");
                do
                {
                    cl.Add(ParseCoordinate());
                } while (CheckChar(','));
                ExtractToken(")");

                return cl;
            }

            private Gis.Geometries.GeometryCollection ParseGeometryCollection()
            {
                Gis.Geometries.GeometryCollection geoms = new Gis.Geometries.GeometryCollection();
                ExtractToken("GEOMETRYCOLLECTION");
                
                // EMPTY gives a collection with no members. Otherwise each member goes through
                // DoParseGeometry, which also allows nested collections.
                if (!IsNextToken("EMPTY"))
                {
                    ExtractToken("(");
                    do
                    {
                        geoms.Geometries.Add(DoParseGeometry());
                    } while (CheckChar(','));
                    ExtractToken(")");
                }

                return geoms;
            }

            private Gis.Geometries.MultiPolygon ParseMultiPolygon()
            {
                Gis.Geometries.MultiPolygon polys = new Gis.Geometries.MultiPolygon();
                ExtractToken("MULTIPOLYGON");
                // The whole MULTIPOLYGON needs a parenthesised list. Its members go through
                // ParsePolygon without the keyword, so each member may itself be EMPTY.
                ExtractToken("(");

                do
                {
                    polys.Geometries.Add(ParsePolygon(false));
                } while (CheckChar(','));

                ExtractToken(")");

                return polys;
            }

            /// <summary>
            /// POLYGON EMPTY returns a polygon with no rings read. Otherwise the first list is the
            /// exterior ring and each further comma-separated list is a hole. Members of a
            /// MULTIPOLYGON come without the POLYGON keyword.
            /// </summary>
            private Gis.Geometries.Polygon ParsePolygon(bool tagged = true)
            {
                if (tagged) ExtractToken("POLYGON");
                Gis.Geometries.Polygon poly = new Gis.Geometries.Polygon();
                if (!IsNextToken("EMPTY"))
                {
                    // This '(' opens the ring list; ParseCoordinateCollection consumes each ring's
                    // own parentheses.
                    ExtractToken("(");
                    poly.ExteriorRing = ParseCoordinateCollection();
                    
                    while (CheckChar(','))
                    {
                        poly.InteriorRings.Add(ParseCoordinateCollection());
                    }
                    
                    ExtractToken(")");
                }

                return poly;
            }

            private Gis.Geometries.MultiLineString ParseMultiLineString()
            {
                Gis.Geometries.MultiLineString mls = new Gis.Geometries.MultiLineString();
                ExtractToken("MULTILINESTRING");
                // Members go through ParseLineString without the keyword, each a parenthesised
                // vertex list or EMPTY.
                ExtractToken("(");

                do
                {
                    mls.Geometries.Add(ParseLineString(false));
                } while (CheckChar(','));

                ExtractToken(")");

                return mls;
            }

            /// <summary>
            /// LINESTRING EMPTY leaves Vertices as the LineString constructor set them. Members of a
            /// MULTILINESTRING come without the LINESTRING keyword.
            /// </summary>
            private Gis.Geometries.LineString ParseLineString(bool tagged = true)
            {
                if (tagged) ExtractToken("LINESTRING");
                Gis.Geometries.LineString l = new Gis.Geometries.LineString();

                if (!IsNextToken("EMPTY"))
                {
                    l.Vertices = ParseCoordinateCollection();
                }

                return l;
            }

            private Gis.Geometries.MultiPoint ParseMultiPoint()
            {
                Gis.Geometries.MultiPoint mp = new Gis.Geometries.MultiPoint();
                ExtractToken("MULTIPOINT");
                // Expects the bare form MULTIPOINT(1 2,3 4) that AppendMultiPoint writes, and
                // turns each coordinate into its own Point. A per-point form such as ((1 2)) fails
                // because '(1' does not parse as a number.
                foreach (Gis.Geometries.Coordinate c in ParseCoordinateCollection())
                {
                    mp.Geometries.Add(new Gis.Geometries.Point { Coordinate = c });
                }

                return mp;
            }

            private Gis.Geometries.Geometry ParsePoint()
            {
                // POINT EMPTY returns the Point with Coordinate as the constructor left it.
                ExtractToken("POINT");
                Gis.Geometries.Point p = new Gis.Geometries.Point();

                if (!IsNextToken("EMPTY"))
                {
                    ExtractToken("(");
                    p.Coordinate = (ParseCoordinate());
                    ExtractToken(")");
                }
                return p;
            }
            #endregion

            #region Public Methods

            public Gis.Geometries.Geometry DoParseGeometry()
            {
                // The look-ahead takes 18 characters, the length of GEOMETRYCOLLECTION, the
                // longest keyword, and picks a parser by prefix without consuming anything; the
                // chosen parser then consumes the keyword itself. No keyword is a prefix of
                // another, so the order of the tests does not change which branch is taken.
                ShrinkWhiteSpace();

                // Parse out the character control string
                string test = ExtractStringOfSize(18);

                if (test.StartsWith("POINT", StringComparison.OrdinalIgnoreCase))
                    return ParsePoint();
                else if (test.StartsWith("LINESTRING", StringComparison.OrdinalIgnoreCase))
                    return ParseLineString();
                else if (test.StartsWith("POLYGON", StringComparison.OrdinalIgnoreCase))
                    return ParsePolygon();
                else if (test.StartsWith("MULTIPOINT", StringComparison.OrdinalIgnoreCase))
                    return ParseMultiPoint();
                else if (test.StartsWith("MULTILINESTRING", StringComparison.OrdinalIgnoreCase))
                    return ParseMultiLineString();
                else if (test.StartsWith("MULTIPOLYGON", StringComparison.OrdinalIgnoreCase))
                    return ParseMultiPolygon();
                else if (test.StartsWith("GEOMETRYCOLLECTION", StringComparison.OrdinalIgnoreCase))
                    return ParseGeometryCollection();
                else
                    throw new FormatException("Invalid Well-known Text");
            }


            #endregion

        }
		/// <summary>
		/// Converts Geometry from Well-known Text
		/// </summary>
		/// <param name="wkt">String containing Well-known Text</param>
		/// <returns>Gis.Geometries.Geometry</returns>
        public Gis.Geometries.Geometry Read(string wkt)
		{
            // Parses one geometry from the start of the string. Null or empty input throws
            // ArgumentException from the Parser constructor.
            Gis.Converters.Wkt.Parser parser = new Gis.Converters.Wkt.Parser(wkt);
			Gis.Geometries.Geometry geom = parser.DoParseGeometry();
			return geom;
		}
		#endregion
	}
}
