/*
 * Serves map shapes and region lists from a SQL Server database through ASP.NET web service calls.
 * Each public method compresses its response when the client allows it, marks the response
 * publicly cacheable for a day, calls a stored procedure and turns the returned rows into GISPath
 * or GISMap records. GetMapById and GetMapByKey stream rows through ParseData, which either passes
 * stored bytes through or packs every ring into a compact delta-encoded text string. The "2"
 * variants load a DataTable instead and convert shapes into XAML path strings with the Gis
 * library. The connection string and tuning settings are read from configuration on first use and
 * kept in static fields that every request shares. Exceptions are caught and come back as a
 * one-item list whose record carries the exception text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Web.Services;
using System.Data.SqlClient;

using Gis.Geometries;
using Gis.Converters;
using System.IO.Compression;
using Microsoft.SqlServer.Types;

namespace BIPortal.Services {
    /// <summary>
    /// Web service class whose state is entirely static, so configuration read by one request is
    /// reused by all later requests in the same application domain.
    /// </summary>
    [WebService(Namespace = "http://teltatia.com/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class GISMapService : System.Web.Services.WebService {
        private static int ReturnSqlBytes = -1;
        private static float SqlDataReduction = -1.0f;
        /// <summary>
        /// Number of bits written per output character in encodeNumber: values are emitted 5 bits
        /// at a time, lowest bits first.
        /// </summary>
        const int binaryChunkSize = 5;
        /// <summary>
        /// Offset added to every 6-bit character value so the output lands in printable characters:
        /// chunk 0 maps to code 63, and the largest flagged chunk, 0x3F, maps to 126.
        /// </summary>
        const int minASCII = 63;
        /// <summary>
        /// Squared distance threshold in coordinates scaled by 100000, and -1 means not yet set. It
        /// is filled on first use by EncodeGeometry or EncodeGeography, and the first one to run
        /// decides the fallback when the setting is absent: 0 from EncodeGeometry, 1 from
        /// EncodeGeography.
        /// </summary>
        private static double MinSpaceBetweenPoints = -1d;

        /// <summary>
        /// Filled on first call from the GISMapsConnectionString entry and then reused by every
        /// method and request.
        /// </summary>
        private static string sqlConnectionString;
        private static string sqlStatement;

        /// <summary>
        /// Runs dbo.sp_GetMap for the given level, id and filter text and returns one GISPath per
        /// usable row via ParseData. A null or empty data argument is sent as an empty string, and
        /// surrounding whitespace is trimmed before it reaches the procedure.
        /// </summary>
        [WebMethod]
        public List<GISPath> GetMapById(int level, int id, string data) {
            List<GISPath> list = new List<GISPath>();

            try {

                if(string.IsNullOrEmpty(data))
                    data = string.Empty;

                if(data != null)
                    data = data.Trim();

                // Compression is set up before anything is written, because it replaces the
                // response's output filter.
                EnableCompression();

                // Lets browsers and proxies cache the result publicly for one day from now;
                // Last-Modified is stamped with the current time on every call.
                HttpContext.Current.Response.Cache.SetExpires(DateTime.Now.AddDays(1));
                HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.Public);
                HttpContext.Current.Response.Cache.SetLastModified(DateTime.Now);

                // Only a call that finds the field empty reads configuration; later calls reuse
                // the stored string.
                if(string.IsNullOrEmpty(sqlConnectionString))
                    sqlConnectionString = ConfigurationManager.ConnectionStrings["GISMapsConnectionString"].ConnectionString;

                // Example: ReturnSqlBytes "2" stores 2, so @ReturnBytes is sent as 1; "abc" or no
                // entry stores 0, so @ReturnBytes is sent as DBNull.
                if(ReturnSqlBytes == -1) {
                    string bytes = ConfigurationManager.AppSettings["ReturnSqlBytes"];
                    int i;
                    if(!string.IsNullOrEmpty(bytes) && int.TryParse(bytes, out i))
                        ReturnSqlBytes = i;
                    else
                        ReturnSqlBytes = 0;
                }

                // Example: a setting of "0.5" stores 0.5f, which is sent unchanged as @Reduction
                // on this and every later call.
                if(SqlDataReduction == -1.0f) {
                    string reduction = ConfigurationManager.AppSettings["SqlDataReduction"];
                    float i;
                    if(!string.IsNullOrEmpty(reduction) && float.TryParse(reduction, out i))
                        SqlDataReduction = i;
                    else
                        SqlDataReduction = 0.0f;
                    }

                // The connection and command are disposed once ParseData returns, so ParseData has
                // to read every row before control leaves these blocks.
                using(SqlConnection connection = new SqlConnection(sqlConnectionString)) {
                    connection.Open();
                    using(SqlCommand command = new SqlCommand("dbo.sp_GetMap", connection)) {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("@Level", level);
                        command.Parameters.AddWithValue("@ID", id);
                        command.Parameters.AddWithValue("@Data", data);
                        if(ReturnSqlBytes > 0)
                            command.Parameters.AddWithValue("@ReturnBytes", 1);
                        else
                            command.Parameters.AddWithValue("@ReturnBytes", DBNull.Value);
                        command.Parameters.AddWithValue("@Reduction", SqlDataReduction);

                        // ParseData consumes the reader completely, and its list is returned
                        // straight from inside the using blocks.
                        SqlDataReader reader = command.ExecuteReader();
                        if(reader != null)
                            return ParseData(reader, level);
                        }
                    }

                }
            catch(Exception ex) {
                // Any failure, including configuration or database errors, yields a single record
                // with ID "-1", Type "Error" and the message plus stack trace in LongName, instead
                // of a fault.
                GISPath path = new GISPath();
                path.ID = "-1";
                path.ParentID = "0";
                path.ShortName = "";
                path.LongName = ex.Message + "\n" + (ex.StackTrace != null ? ex.StackTrace : "");
                path.Type = "Error";
                list.Add(path);
                return list;
                }

            // Reached only when the reader is null, in which case the list is empty.
            return list;
            }

        /// <summary>
        /// Turns a reader column value into text and uses a fixed placeholder for both null and
        /// DBNull, so the name fields filled from it are never null.
        /// </summary>
        private string GetValue(object obj) {
            if(obj == null || obj == DBNull.Value)
                return "Unknonwn";

            return obj.ToString();
            }

        /// <summary>
        /// Maps each row of the open reader to a GISPath, looking columns up by name. The procedure
        /// may leave out ParentID, ShortName, LongName, Type, GeomCenter or GeomBytes, and defaults
        /// fill in for them. A row is added only when the result set has an ID column and the row
        /// yields either non-empty bytes or at least one encoded ring.
        /// </summary>
        private List<GISPath> ParseData(SqlDataReader reader, int level) {
            List<GISPath> list = new List<GISPath>();

            // Level 0 is treated as 1 before it is handed to the encoders.
            if(level == 0)
                level = 1;

            // Field names are collected once, so each row can test for optional columns without
            // probing the reader.
            List<string> fieldlist = new List<string>();
            for(int i=0;i<reader.FieldCount;++i)
                fieldlist.Add(reader.GetName(i));

            while(reader.Read()) {
                GISPath path = new GISPath();
                // Without an ID column no row is added, so an ID-less result set produces an empty
                // list.
                if(fieldlist.Contains("ID")) {
                    path.ID = GetValue(reader["ID"]);
                    
                    if(fieldlist.Contains("ParentID"))
                        path.ParentID = GetValue(reader["ParentID"]);
                    else
                        path.ParentID = "0";
                    
                    // Only the text before the first '(' is kept; for example "North Ridge (old)"
                    // becomes "North Ridge " with its trailing space.
                    if(fieldlist.Contains("ShortName"))
                        path.ShortName = GetValue(reader["ShortName"]).Split('(')[0];
                    else
                        path.ShortName = "";

                    if(fieldlist.Contains("LongName"))
                        path.LongName = GetValue(reader["LongName"]).Split('(')[0];
                    else
                        path.LongName = "";

                    if(fieldlist.Contains("Type"))
                        path.Type = GetValue(reader["Type"]);
                    else
                        path.Type = "Unknown";

                    //label stuff
                    path.LabelPositionSet = false;
                    // For planar data the label sits at the centroid of the shape's exterior ring.
                    // For geographic data it sits at the envelope center of the first ring, with
                    // longitude as X and latitude as Y.
                    if(fieldlist.Contains("GeomCenter")) {
                        if(reader["GeomCenter"] != null && reader["GeomCenter"] != DBNull.Value) {
                            if(reader["GeomCenter"] is SqlGeometry) {
                                SqlGeometry geom = ((SqlGeometry)reader["GeomCenter"]).STExteriorRing().STCentroid();
                                if(!geom.IsNull) {
                                    path.LabelX = geom.STX.Value;
                                    path.LabelY = geom.STY.Value;
                                    path.LabelPositionSet = true;
                                    }
                                }
                            else if(reader["GeomCenter"] is SqlGeography) {
                                SqlGeography geom = ((SqlGeography)reader["GeomCenter"]).RingN(1).EnvelopeCenter();
                                if(!geom.IsNull) {
                                    path.LabelX = geom.Long.Value;
                                    path.LabelY = geom.Lat.Value;
                                    path.LabelPositionSet = true;
                                    }
                                }
                            }
                        }

                    // Stored bytes, when the procedure supplies them, take precedence over the
                    // Geom column, and an empty byte array drops the row.
                    if(fieldlist.Contains("GeomBytes") && reader["GeomBytes"] != DBNull.Value) {
                        path.Data = (byte[])reader["GeomBytes"];
                        if(path.Data != null && path.Data.Length > 0)
                            list.Add(path);
                        }
                    else {
                        // Geom is read without a column check, so the result set must contain it
                        // whenever GeomBytes is absent or null.
                        object obj = reader["Geom"];
                        if(obj != DBNull.Value) {
                            if(obj is SqlGeometry)
                                path.Xaml = EncodeGeometry((SqlGeometry)obj, level);
                            else if(obj is SqlGeography)
                                path.Xaml = EncodeGeography((SqlGeography)obj, level);

                            // A shape whose rings were all skipped yields no strings, and the row
                            // is dropped.
                            if(path.Xaml.Count > 0)
                                list.Add(path);
                            }
                        }
                    }
                }

            return list;
            }

        /// <summary>
        /// Encodes each polygon part of a planar shape into strings, one per ring: the exterior
        /// ring first, then its interior rings in order. A part that throws while being read is
        /// skipped, and the remaining parts are still encoded.
        /// </summary>
        private static List<string> EncodeGeometry(SqlGeometry geo, int level) {
            // Example: MinSpaceBetweenPoints "0.001" gives 0.001 × 0.001 × 100000 × 100000 =
            // 10000, the square of 100 scaled units. A later point must therefore lie more than
            // 0.001 original units from the last kept point.
            if(MinSpaceBetweenPoints == -1.0d) {
                string min = ConfigurationManager.AppSettings["MinSpaceBetweenPoints"];
                double i;
                if(!string.IsNullOrEmpty(min) && double.TryParse(min, out i))
                    MinSpaceBetweenPoints = i * i * 100000 * 100000;
                else
                    MinSpaceBetweenPoints = 0.0d;
                }
            List<string> sets = new List<string>();
            // Parts are counted and indexed from 1, and a single polygon counts as one part.
            SqlInt32 totalRings = geo.STNumGeometries();
            for(int i = 1;i <= totalRings;++i) {
                try {
                    // The interior-ring count is null for parts that are not polygons, such as
                    // points or lines, and those parts are skipped.
                    if(geo.STGeometryN(i).STNumInteriorRing().IsNull)
                        continue;

                    ExtractPoint(ref sets, geo.STGeometryN(i).STExteriorRing(), MinSpaceBetweenPoints, totalRings.Value);

                    SqlInt32 iRings = geo.STGeometryN(i).STNumInteriorRing();
                    for(int o = 1;o <= iRings;++o)
                        ExtractPoint(ref sets, geo.STGeometryN(i).STInteriorRingN(o), MinSpaceBetweenPoints, totalRings.Value);
                    }
                catch {
                    continue;
                    }
                }

            return sets;
            }


        /// <summary>
        /// Appends one encoded string for a closed ring with at least two points. Each point is
        /// scaled by 100000 and truncated to an int, then written as X and Y differences from the
        /// previously written point, starting from 0,0, so the first pair is absolute. Example: (3,
        /// 4) then (3.5, 4) write 300000,400000 and then 50000,0.
        /// </summary>
        private static void ExtractPoint(ref List<string> sets, SqlGeometry ring, double minSpaceBetweenPoints, int totalFigers) {
            // Open rings are ignored rather than encoded.
            if(sets == null || ring == null || !ring.STIsClosed())
                return;

            SqlInt32 points = ring.STNumPoints();
            if(!points.IsNull && points.Value > 1) {
                int lastPointX;
                int lastPointY;
                lastPointX = lastPointY = 0;

                // Records whether a point has been kept yet. The first point is always written and
                // becomes the reference for the spacing check.
                bool before = false;
                StringBuilder b = new StringBuilder();
                int setLastPointX;
                int setLastPointY;
                int performanceSavings;
                setLastPointX = setLastPointY = 0;
                performanceSavings = 0;
                double dist;
                // Points run from 1 to STNumPoints inclusive, so the repeated closing point of the
                // ring is written too unless thinning drops it.
                for(int p = 1;p <= points;++p) {
                    SqlGeometry point = ring.STPointN(p);

                    // Truncation goes toward zero, so both -0.000004 and 0.000004 become 0.
                    int nextPointX = (int)(point.STX.Value * 100000);
                    int nextPointY = (int)(point.STY.Value * 100000);

                    // With a zero threshold every point is kept. Otherwise the squared distance to
                    // the last kept point, not to the previous input point, decides. Example with
                    // threshold 10000: after kept (0,0), the point (60,80) gives 3600 + 6400 =
                    // 10000, which is not greater, so it is skipped.
                    if(minSpaceBetweenPoints > 0.0) {
                        if(before) {
                            dist = Math.Pow(nextPointX - setLastPointX, 2) + Math.Pow(nextPointY - setLastPointY, 2);
                            if(dist > minSpaceBetweenPoints) {
                                setLastPointX = nextPointX;
                                setLastPointY = nextPointY;
                                }
                            else
                                continue;
                            }
                        else {
                            setLastPointX = nextPointX;
                            setLastPointY = nextPointY;
                            before = true;
                            }
                        }

                    // Deltas are measured from the last written point, so skipped points never
                    // enter the encoding.
                    b.Append(encodeSignedNumber(nextPointX - lastPointX));
                    b.Append(encodeSignedNumber(nextPointY - lastPointY));

                    lastPointX = nextPointX;
                    lastPointY = nextPointY;

                    ++performanceSavings;
                    }

                // The builder is never empty here, because the first point is always written.
                sets.Add(b.ToString());
                }
            }


        /// <summary>
        /// Geographic counterpart of EncodeGeometry: every ring of every part is encoded, starting
        /// from RingN(1), and a part that throws is skipped.
        /// </summary>
        private static List<string> EncodeGeography(SqlGeography geo, int level) {
            // Uses the same threshold as EncodeGeometry. With no setting this path falls back to
            // 1, which drops only repeats and points exactly one scaled unit away along one axis
            // from the last kept point.
            if(MinSpaceBetweenPoints == -1.0d) {
                string min = ConfigurationManager.AppSettings["MinSpaceBetweenPoints"];
                double i;
                if(!string.IsNullOrEmpty(min) && double.TryParse(min, out i))
                    MinSpaceBetweenPoints = i * i * 100000 * 100000;
                else
                    MinSpaceBetweenPoints = 1.0d;
                }

            List<string> sets = new List<string>();
            SqlInt32 totalRings = geo.STNumGeometries();
            for(int i = 1; i <= totalRings; ++i) {
                try {
                    // NumRings is null for parts without rings, and those parts are skipped.
                    if(geo.STGeometryN(i).NumRings().IsNull)
                        continue;

                    int iRings = geo.STGeometryN(i).NumRings().Value;
                    for(int o = 1; o <= iRings; ++o)
                        ExtractPoint(ref sets, geo.STGeometryN(i).RingN(o), MinSpaceBetweenPoints);
                    }
                catch {
                    continue;
                    }
                }

            return sets;
            }

        /// <summary>
        /// Works like the planar ExtractPoint, but latitude is written first as the X delta and
        /// longitude second. The spacing check always runs, so even a threshold of 0 still drops
        /// exact repeats.
        /// </summary>
        private static void ExtractPoint(ref List<string> sets, SqlGeography ring, double minSpaceBetweenPoints) {
            if(sets == null || ring == null || !ring.STIsClosed())
                return;

            SqlInt32 points = ring.STNumPoints();
            if (!points.IsNull && points.Value > 1) {
                int lastPointX;
                int lastPointY;
                lastPointX = lastPointY = 0;

                int setLastPointX;
                int setLastPointY;
                setLastPointX = setLastPointY = 0;

                bool before = false;
                StringBuilder b = new StringBuilder();
                for(int p = 1; p <= points; ++p) {
                    SqlGeography point = ring.STPointN(p);

                    int nextPointX = (int)(point.Lat.Value * 100000);
                    int nextPointY = (int)(point.Long.Value * 100000);

                    if(before) {
                        double dist = Math.Pow(nextPointX - setLastPointX, 2) + Math.Pow(nextPointY - setLastPointY, 2);
                        if(dist > minSpaceBetweenPoints) {
                            setLastPointX = nextPointX;
                            setLastPointY = nextPointY;
                            }
                        else
                            continue;
                        }
                    else {
                        setLastPointX = nextPointX;
                        setLastPointY = nextPointY;
                        before = true;
                        }

                    // As in the planar version, the first written pair is absolute because both
                    // last-point fields start at 0.
                    b.Append(encodeSignedNumber(nextPointX - lastPointX));
                    b.Append(encodeSignedNumber(nextPointY - lastPointY));

                    lastPointX = nextPointX;
                    lastPointY = nextPointY;
                    }

                sets.Add(b.ToString());
                }
            }

        /// <summary>
        /// Folds the sign into the low bit so that small negative numbers stay short: n becomes 2n
        /// for n ≥ 0 and the bitwise NOT of 2n for n &lt; 0. Examples: 1 → 2, -1 → ~(-2) = 1, -3 →
        /// ~(-6) = 5.
        /// </summary>
        private static string encodeSignedNumber(int num) {
            int sgn_num = num << 1;
            if(num < 0)
                sgn_num = ~(sgn_num);
            return (encodeNumber(sgn_num));
            }

        /// <summary>
        /// Writes a value 5 bits at a time, lowest first. Every chunk except the last carries the
        /// 0x20 flag, which marks that more chunks follow. Example: 100 gives chunk 4 with the
        /// flag, 36 + 63 = 99 'c', then 3 + 63 = 66 'B', so "cB".
        /// </summary>
        private static string encodeNumber(int num) {
            StringBuilder b = new StringBuilder();
            while(num >= 0x20) {
                b.Append((char)((0x20 | (num & 0x1f)) + minASCII));
                num >>= binaryChunkSize;
                }
            // The last chunk has no flag, so a value below 32 is a single character; for example 1
            // gives code 64.
            b.Append((char)(num + minASCII));
            return (b.ToString());
            }

        /// <summary>
        /// Follows the same flow as GetMapById but selects shapes by a text key through
        /// dbo.sp_GetMapByKey, and rows are always parsed as level 1. Its error record uses an
        /// empty ID rather than "-1".
        /// </summary>
        [WebMethod]
        public List<GISPath> GetMapByKey(string key) {
            List<GISPath> nodes = new List<GISPath>();

            try {
                EnableCompression();

                HttpContext.Current.Response.Cache.SetExpires(DateTime.Now.AddDays(1));
                HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.Public);
                HttpContext.Current.Response.Cache.SetLastModified(DateTime.Now);

                if(string.IsNullOrEmpty(sqlConnectionString))
                    sqlConnectionString = ConfigurationManager.ConnectionStrings["GISMapsConnectionString"].ConnectionString;

                // Shares the lazily read settings with GetMapById, so whichever method runs first
                // loads them for both.
                if(ReturnSqlBytes == -1) {
                    string bytes = ConfigurationManager.AppSettings["ReturnSqlBytes"];
                    int i;
                    if(!string.IsNullOrEmpty(bytes) && int.TryParse(bytes, out i))
                        ReturnSqlBytes = i;
                    else
                        ReturnSqlBytes = 0;
                    }

                if(SqlDataReduction == -1.0f) {
                    string reduction = ConfigurationManager.AppSettings["SqlDataReduction"];
                    float i;
                    if(!string.IsNullOrEmpty(reduction) && float.TryParse(reduction, out i))
                        SqlDataReduction = i;
                    else
                        SqlDataReduction = 0.0f;
                    }

                using(SqlConnection connection = new SqlConnection(sqlConnectionString)) {
                    connection.Open();
                    using(SqlCommand command = new SqlCommand("dbo.sp_GetMapByKey", connection)) {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("@Key", key);
                        if(ReturnSqlBytes > 0)
                            command.Parameters.AddWithValue("@ReturnBytes", 1);
                        else
                            command.Parameters.AddWithValue("@ReturnBytes", DBNull.Value);
                        command.Parameters.AddWithValue("@Reduction", SqlDataReduction);

                        SqlDataReader reader = command.ExecuteReader();
                        if(reader != null)
                            return ParseData(reader, 1);
                        }
                    }

                }
            catch(Exception ex) {
                GISPath node = new GISPath();
                node.ID = "";
                node.ParentID = "0";
                node.ShortName = "";
                node.LongName = ex.Message + "\n" + (ex.StackTrace != null ? ex.StackTrace : "");
                node.Type = "Error";
                nodes.Add(node);
                return nodes;
                }

            return nodes;
            }

        /// <summary>
        /// Loads the whole dbo.sp_GetMap result into a DataTable with a 180-second timeout, then
        /// converts each shape through the Gis library into XAML path strings. Unlike GetMapById,
        /// it sends only level, id and data, does not trim data, and keeps names whole instead of
        /// cutting them at '('.
        /// </summary>
        [WebMethod]
        public List<GISPath> GetMapById2(int level, int id, string data) {
            List<GISPath> nodes = new List<GISPath>();

            try {
                if(string.IsNullOrEmpty(data))
                    data = string.Empty;

                EnableCompression();

                HttpContext.Current.Response.Cache.SetExpires(DateTime.Now.AddDays(1));
                HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.Public);
                HttpContext.Current.Response.Cache.SetLastModified(DateTime.Now);

                DataTable tblGeometry = new DataTable();
                if(string.IsNullOrEmpty(sqlConnectionString))
                    sqlConnectionString = ConfigurationManager.ConnectionStrings["GISMapsConnectionString"].ConnectionString;
                using(SqlConnection connection = new SqlConnection(sqlConnectionString)) {
                    try {
                        connection.Open();

                        // Parameters are set by index after being added, so the Value assignments
                        // below must follow the Add order @Level, @ID, @Data; @Data is declared as
                        // NVarChar(256).
                        SqlDataAdapter adp = new SqlDataAdapter(new SqlCommand("exec dbo.sp_GetMap @Level, @ID, @Data", connection) { CommandTimeout = 180 });

                        adp.SelectCommand.Parameters.Add("@Level", SqlDbType.Int);
                        adp.SelectCommand.Parameters.Add("@ID", SqlDbType.Int);
                        adp.SelectCommand.Parameters.Add("@Data", SqlDbType.NVarChar, 256);
                        adp.SelectCommand.Parameters[0].Value = level;
                        adp.SelectCommand.Parameters[1].Value = id;
                        adp.SelectCommand.Parameters[2].Value = data;
                        // Fill reads every row into memory before the connection closes, so the
                        // later loop works without the database.
                        adp.Fill(tblGeometry);
                        adp.Dispose();

                        connection.Close();
                        }
                    catch(Exception exc) {
                        // A failure in the database stage returns an error record with ParentID
                        // "-1". Failures during conversion below reach the outer handler instead,
                        // whose record has ParentID "0".
                        GISPath node = new GISPath();
                        node.ID = "-1";
                        node.ParentID = "-1";
                        node.ShortName = "";
                        node.LongName = exc.Message + "\n" + (exc.StackTrace != null ? exc.StackTrace : "");
                        node.Type = "Error";
                        nodes.Add(node);
                        return nodes;
                        }
                    }

                // Always true, so single lines are always densified below.
                bool labeled = true;
                foreach(DataRow dr in tblGeometry.Rows) {
                    GISPath node = new GISPath();
                    // Half-width of the cross drawn for point shapes, in the shape's own units.
                    double i = 1;
                    if(tblGeometry.Columns.Contains("ID")) {


                        //Parse ID stuff

                        node.ID = dr["ID"].ToString();
                        // ToString on a DBNull cell yields an empty string, so missing values
                        // become "" rather than the placeholder used by ParseData.
                        if(tblGeometry.Columns.Contains("ParentID"))
                            node.ParentID = dr["ParentID"].ToString();
                        else
                            node.ParentID = "0";
                        if(tblGeometry.Columns.Contains("ShortName"))
                            node.ShortName = dr["ShortName"].ToString();
                        else
                            node.ShortName = "";

                        if(tblGeometry.Columns.Contains("LongName"))
                            node.LongName = dr["LongName"].ToString();
                        else
                            node.LongName = "";

                        if(tblGeometry.Columns.Contains("Type"))
                            node.Type = dr["Type"].ToString();
                        else
                            node.Type = "Unknown";

                        //label stuff
                        node.LabelPositionSet = false;
                        // First label pass: only a planar GeomCenter with both X and Y set gives a
                        // label. Geographic centers are picked up only in the second pass below,
                        // after conversion.
                        if(tblGeometry.Columns.Contains("GeomCenter")) {
                            object valGeomCenter = dr["GeomCenter"];
                            var sqlGeomCenter = valGeomCenter as SqlGeometry;
                            if(sqlGeomCenter != null && !sqlGeomCenter.IsNull) {
                                if(!sqlGeomCenter.STX.IsNull) {
                                    if(!sqlGeomCenter.STY.IsNull) {
                                        node.LabelX = sqlGeomCenter.STX.Value;
                                        node.LabelY = sqlGeomCenter.STY.Value;
                                        node.LabelPositionSet = true;
                                        }
                                    else {
                                        node.LabelPositionSet = false;
                                        }
                                    }
                                else {
                                    node.LabelPositionSet = false;
                                    }
                                }
                            else {
                                node.LabelPositionSet = false;
                                }
                            }

                        // As in ParseData, stored bytes win over Geom, and the label from the
                        // first pass is the only one these rows get.
                        if(tblGeometry.Columns.Contains("GeomBytes") && dr["GeomBytes"] != DBNull.Value) {
                            node.Data = (byte[])dr["GeomBytes"];
                            if(node.Data != null && node.Data.Length > 0)
                                nodes.Add(node);
                            }
                        else {

                            Geometry geometry = null;

                            object value = dr["Geom"];
                            // A planar shape the converter cannot handle skips the row, and a
                            // converted one takes its SRID from the source value.
                            if(value is Microsoft.SqlServer.Types.SqlGeometry) {
                                var bytes = value as Microsoft.SqlServer.Types.SqlGeometry;
                                geometry = Gis.Converters.SqlServer.ToGeometry(bytes);
                                if(geometry == null) {
                                    //It did't work, ignore this record
                                    continue;
                                    }
                                geometry.SRID = bytes.STSrid.Value;
                                }
                            else if(value is Microsoft.SqlServer.Types.SqlGeography) {
                                // No SRID is copied for geographic shapes, and a failed conversion
                                // leaves geometry null, so the row is dropped below.
                                geometry = Gis.Converters.SqlServer.ToGeometry(value as Microsoft.SqlServer.Types.SqlGeography);
                                }
                            if(geometry != null) {
                                // The label is recomputed from scratch here: only a GeomCenter
                                // that converts to a Point sets it, and it overrides the first
                                // pass.
                                node.LabelPositionSet = false;
                                if(tblGeometry.Columns.Contains("GeomCenter")) {
                                    //This overrides anything else
                                    value = dr["GeomCenter"];
                                    Geometry geomCenter = null;
                                    if(value is Microsoft.SqlServer.Types.SqlGeometry) {
                                        geomCenter = Gis.Converters.SqlServer.ToGeometry(value as Microsoft.SqlServer.Types.SqlGeometry);
                                        }
                                    else if(value is Microsoft.SqlServer.Types.SqlGeography) {
                                        geomCenter = Gis.Converters.SqlServer.ToGeometry(value as Microsoft.SqlServer.Types.SqlGeography);
                                        }
                                    if(geomCenter != null) {
                                        if(geomCenter is Point) {
                                            node.LabelX = ((Point)geomCenter).X;
                                            node.LabelY = ((Point)geomCenter).Y;
                                            node.LabelPositionSet = true;
                                            }
                                        }
                                    }

                                if(geometry is Point) {
                                    var pt = geometry as Point;
                                    // Point shapes become a small cross. With i = 1 and a point at
                                    // (10,20) the string is "M 9,20 L 11,20 M 10,19 L 10 21".
                                    node.Xaml.Add(string.Format("M {2},{1} L {3},{1} M {0},{4} L {0} {5}", pt.X, pt.Y, pt.X - i, pt.X + i, pt.Y - i, pt.Y + i));
                                    }
                                if(geometry is LineString) {
                                    var line = geometry as LineString;
                                    if(labeled) {
                                        // The densified result is iterated through its Geometries,
                                        // and each part becomes its own path string.
                                        var densified = line.SphericDensify(1);
                                        foreach(var subline in densified.Geometries) {
                                            node.Xaml.Add(subline.ToXamlPathString());
                                            }
                                        geometry = densified;
                                        }
                                    else {
                                        node.Xaml.Add(line.ToXamlPathString());
                                        }
                                    }
                                else if(geometry is MultiLineString) {
                                    var multiLine = geometry as MultiLineString;
                                    // Multi-lines are always densified, independent of the labeled
                                    // flag.
                                    var densified = multiLine.SphericDensify(1);
                                    foreach(var subline in densified.Geometries) {
                                        node.Xaml.Add(subline.ToXamlPathString());
                                        }
                                    geometry = densified;
                                    }
                                else if(geometry is Polygon) {
                                    var poly = geometry as Polygon;
                                    node.Xaml.Add(poly.ToXamlPathString());
                                    }
                                else if(geometry is MultiPolygon) {
                                    var polyList = geometry as MultiPolygon;
                                    foreach(var poly in polyList.Geometries) {
                                        node.Xaml.Add(poly.ToXamlPathString());
                                        }
                                    }
                                else if(geometry is GeometryCollection) {
                                    // Reached only when none of the earlier type checks matched.
                                    // Members of any type other than the four handled here add
                                    // nothing.
                                    var col = geometry as GeometryCollection;
                                    foreach(Geometry geom in col.Geometries) {
                                        if(geom is Polygon) {
                                            node.Xaml.Add(((Polygon)geom).ToXamlPathString());
                                            }
                                        else if(geom is LineString) {
                                            node.Xaml.Add(((LineString)geom).ToXamlPathString());
                                            }
                                        else if(geom is MultiPolygon) {
                                            foreach(var poly in ((MultiPolygon)geom).Geometries) {
                                                node.Xaml.Add(poly.ToXamlPathString());
                                                }
                                            }
                                        else if(geom is MultiLineString) {
                                            foreach(var ml in ((MultiLineString)geom).Geometries) {
                                                node.Xaml.Add(ml.ToXamlPathString());
                                                }
                                            }
                                        }
                                    }

                                // A node is returned only with at least one path string; point
                                // shapes also arrive here, carrying the cross added above.
                                if(node.Xaml.Count > 0)
                                    nodes.Add(node);
                                }
                            }
                        }
                    }
                }
            catch(Exception exc) {
                // Errors after the database stage, such as a failed conversion, return one record
                // with ID "-1" and ParentID "0".
                GISPath node = new GISPath();
                node.ID = "-1";
                node.ParentID = "0";
                node.ShortName = "";
                node.LongName = exc.Message + "\n" + (exc.StackTrace != null ? exc.StackTrace : "");
                node.Type = "Error";
                nodes.Add(node);
                return nodes;
                }

            return nodes;
            }



        [WebMethod]
        public List<GISPath> GetMapByKey2(string key) {
            List<GISPath> nodes = new List<GISPath>();

            try {
                EnableCompression();

                HttpContext.Current.Response.Cache.SetExpires(DateTime.Now.AddDays(1));
                HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.Public);
                HttpContext.Current.Response.Cache.SetLastModified(DateTime.Now);
                DataTable tblGeometry = new DataTable();
                if(string.IsNullOrEmpty(sqlConnectionString))
                    sqlConnectionString = ConfigurationManager.ConnectionStrings["GISMapsConnectionString"].ConnectionString;
                using(SqlConnection connection = new SqlConnection(sqlConnectionString)) {
                    try {
                        connection.Open();

                        // The only parameter is bound by index 0, which matches the single Add
                        // call that follows.
                        SqlDataAdapter adp = new SqlDataAdapter(new SqlCommand("exec dbo.sp_GetMapByKey @Key", connection) { CommandTimeout = 180 });
                        adp.SelectCommand.Parameters.Add("@Key", SqlDbType.NVarChar, 256);
                        adp.SelectCommand.Parameters[0].Value = key;
                        adp.Fill(tblGeometry);
                        adp.Dispose();

                        connection.Close();
                        }
                    catch(Exception exc) {
                        // Database-stage failures here also use ParentID "-1", as in GetMapById2.
                        GISPath node = new GISPath();
                        node.ID = "-1";
                        node.ParentID = "-1";
                        node.ShortName = "";
                        node.LongName = exc.Message + "\n" + (exc.StackTrace != null ? exc.StackTrace : "");
                        node.Type = "Error";
                        nodes.Add(node);
                        return nodes;
                        }
                    }

                bool labeled = true;
                foreach(DataRow dr in tblGeometry.Rows) {
                    GISPath node = new GISPath();
                    double i = 1;
                    if(tblGeometry.Columns.Contains("ID")) {


                        //Parse ID stuff

                        node.ID = dr["ID"].ToString();
                        if(tblGeometry.Columns.Contains("ParentID"))
                            node.ParentID = dr["ParentID"].ToString();
                        else
                            node.ParentID = "0";
                        if(tblGeometry.Columns.Contains("ShortName"))
                            node.ShortName = dr["ShortName"].ToString();
                        else
                            node.ShortName = "";

                        if(tblGeometry.Columns.Contains("LongName"))
                            node.LongName = dr["LongName"].ToString();
                        else
                            node.LongName = "";

                        if(tblGeometry.Columns.Contains("Type"))
                            node.Type = dr["Type"].ToString();
                        else
                            node.Type = "Unknown";

                        //label stuff
                        node.LabelPositionSet = false;
                        if(tblGeometry.Columns.Contains("GeomCenter")) {
                            object valGeomCenter = dr["GeomCenter"];
                            var sqlGeomCenter = valGeomCenter as SqlGeometry;
                            if(sqlGeomCenter != null && !sqlGeomCenter.IsNull) {
                                if(!sqlGeomCenter.STX.IsNull) {
                                    if(!sqlGeomCenter.STY.IsNull) {
                                        node.LabelX = sqlGeomCenter.STX.Value;
                                        node.LabelY = sqlGeomCenter.STY.Value;
                                        node.LabelPositionSet = true;
                                        }
                                    else {
                                        node.LabelPositionSet = false;
                                        }
                                    }
                                else {
                                    node.LabelPositionSet = false;
                                    }
                                }
                            else {
                                node.LabelPositionSet = false;
                                }
                            }

                        // Rows carrying stored bytes skip the Gis conversion entirely and keep
                        // only the first-pass label.
                        if(tblGeometry.Columns.Contains("GeomBytes") && dr["GeomBytes"] != DBNull.Value) {
                            node.Data = (byte[])dr["GeomBytes"];
                            if(node.Data != null && node.Data.Length > 0)
                                nodes.Add(node);
                            }
                        else {

                            Geometry geometry = null;

                            object value = dr["Geom"];
                            if(value is Microsoft.SqlServer.Types.SqlGeometry) {
                                var bytes = value as Microsoft.SqlServer.Types.SqlGeometry;
                                geometry = Gis.Converters.SqlServer.ToGeometry(bytes);
                                if(geometry == null) {
                                    //It did't work, ignore this record
                                    continue;
                                    }
                                geometry.SRID = bytes.STSrid.Value;
                                }
                            else if(value is Microsoft.SqlServer.Types.SqlGeography) {
                                geometry = Gis.Converters.SqlServer.ToGeometry(value as Microsoft.SqlServer.Types.SqlGeography);
                                }
                            if(geometry != null) {
                                node.LabelPositionSet = false;
                                if(tblGeometry.Columns.Contains("GeomCenter")) {
                                    //This overrides anything else
                                    value = dr["GeomCenter"];
                                    Geometry geomCenter = null;
                                    if(value is Microsoft.SqlServer.Types.SqlGeometry) {
                                        geomCenter = Gis.Converters.SqlServer.ToGeometry(value as Microsoft.SqlServer.Types.SqlGeometry);
                                        }
                                    else if(value is Microsoft.SqlServer.Types.SqlGeography) {
                                        geomCenter = Gis.Converters.SqlServer.ToGeometry(value as Microsoft.SqlServer.Types.SqlGeography);
                                        }
                                    if(geomCenter != null) {
                                        if(geomCenter is Point) {
                                            node.LabelX = ((Point)geomCenter).X;
                                            node.LabelY = ((Point)geomCenter).Y;
                                            node.LabelPositionSet = true;
                                            }
                                        }
                                    }

                                // Same cross as in GetMapById2: X ± i at the point's Y and Y ± i
                                // at its X.
                                if(geometry is Point) {
                                    var pt = geometry as Point;
                                    node.Xaml.Add(string.Format("M {2},{1} L {3},{1} M {0},{4} L {0} {5}", pt.X, pt.Y, pt.X - i, pt.X + i, pt.Y - i, pt.Y + i));
                                    }
                                if(geometry is LineString) {
                                    var line = geometry as LineString;
                                    if(labeled) {
                                        var densified = line.SphericDensify(1);
                                        foreach(var subline in densified.Geometries) {
                                            node.Xaml.Add(subline.ToXamlPathString());
                                            }
                                        geometry = densified;
                                        }
                                    else {
                                        node.Xaml.Add(line.ToXamlPathString());
                                        }
                                    }
                                else if(geometry is MultiLineString) {
                                    var multiLine = geometry as MultiLineString;
                                    var densified = multiLine.SphericDensify(1);
                                    foreach(var subline in densified.Geometries) {
                                        node.Xaml.Add(subline.ToXamlPathString());
                                        }
                                    geometry = densified;
                                    }
                                else if(geometry is Polygon) {
                                    var poly = geometry as Polygon;
                                    node.Xaml.Add(poly.ToXamlPathString());
                                    }
                                else if(geometry is MultiPolygon) {
                                    var polyList = geometry as MultiPolygon;
                                    foreach(var poly in polyList.Geometries) {
                                        node.Xaml.Add(poly.ToXamlPathString());
                                        }
                                    }
                                else if(geometry is GeometryCollection) {
                                    var col = geometry as GeometryCollection;
                                    foreach(Geometry geom in col.Geometries) {
                                        if(geom is Polygon) {
                                            node.Xaml.Add(((Polygon)geom).ToXamlPathString());
                                            }
                                        else if(geom is LineString) {
                                            node.Xaml.Add(((LineString)geom).ToXamlPathString());
                                            }
                                        else if(geom is MultiPolygon) {
                                            foreach(var poly in ((MultiPolygon)geom).Geometries) {
                                                node.Xaml.Add(poly.ToXamlPathString());
                                                }
                                            }
                                        else if(geom is MultiLineString) {
                                            foreach(var ml in ((MultiLineString)geom).Geometries) {
                                                node.Xaml.Add(ml.ToXamlPathString());
                                                }
                                            }
                                        }
                                    }

                                if(node.Xaml.Count > 0)
                                    nodes.Add(node);
                                }
                            }
                        }
                    }
                }
            catch(Exception exc) {
                // Unlike the database-stage record above, this one has an empty ID and ParentID
                // "0".
                GISPath node = new GISPath();
                node.ID = "";
                node.ParentID = "0";
                node.ShortName = "";
                node.LongName = exc.Message + "\n" + (exc.StackTrace != null ? exc.StackTrace : "");
                node.Type = "Error";
                nodes.Add(node);
                return nodes;
                }

            return nodes;
            }


        /// <summary>
        /// Looks up regions for a coordinate through sp_GetRegions, passing longitude, latitude and
        /// a filter string. It returns one GISMap per row when the result has an ID column. On
        /// failure the error text travels in Type.
        /// </summary>
        [WebMethod]
        public List<GISMap> GetGISList(double longitude, double latitude, string data) {
            List<GISMap> regions = new List<GISMap>();

            try {
                EnableCompression();

                HttpContext.Current.Response.Cache.SetExpires(DateTime.Now.AddDays(1));
                HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.Public);
                HttpContext.Current.Response.Cache.SetLastModified(DateTime.Now);
                DataTable tblGeometry = new DataTable();
                if(string.IsNullOrEmpty(sqlConnectionString))
                    sqlConnectionString = ConfigurationManager.ConnectionStrings["GISMapsConnectionString"].ConnectionString;
                using(SqlConnection connection = new SqlConnection(sqlConnectionString)) {
                    try {
                        connection.Open();

                        SqlDataAdapter adp = new SqlDataAdapter(new SqlCommand("exec sp_GetRegions @longitude, @latitude, @data", connection) { CommandTimeout = 180 });

                        // Parameters are set by index in Add order: longitude and latitude as
                        // Float, data as NVarChar(256).
                        adp.SelectCommand.Parameters.Add("@longitude", SqlDbType.Float);
                        adp.SelectCommand.Parameters.Add("@latitude", SqlDbType.Float);
                        adp.SelectCommand.Parameters.Add("@data", SqlDbType.NVarChar, 256);

                        adp.SelectCommand.Parameters[0].Value = longitude;
                        adp.SelectCommand.Parameters[1].Value = latitude;
                        adp.SelectCommand.Parameters[2].Value = data;
                        adp.Fill(tblGeometry);
                        adp.Dispose();

                        connection.Close();
                        }
                    catch(Exception exc) {
                        // Database-stage failures return ID -1, Level 0 and the error text in
                        // Type.
                        GISMap map = new GISMap();
                        map.ID = -1;
                        map.Level = 0;
                        map.Type = exc.Message + "\n" + (exc.StackTrace != null ? exc.StackTrace : "");
                        map.Data = "";
                        regions.Add(map);
                        return regions;
                        }
                    }


                foreach(DataRow dr in tblGeometry.Rows) {
                    GISMap map = new GISMap();
                    if(tblGeometry.Columns.Contains("ID")) {
                        // ID and Level are unboxed straight to int, so those columns must be SQL
                        // int. Any other type throws and ends in the outer handler.
                        map.ID = (int)dr["ID"];
                        if(tblGeometry.Columns.Contains("Type"))
                            map.Type = dr["Type"].ToString();
                        else
                            map.Type = "Unknown";
                        // A missing Level column yields -1, and a missing Data column yields an
                        // empty string.
                        if(tblGeometry.Columns.Contains("Level"))
                            map.Level = (int)dr["Level"];
                        else
                            map.Level = -1;
                        if(tblGeometry.Columns.Contains("Data"))
                            map.Data = dr["Data"].ToString();
                        else
                            map.Data = "";

                        regions.Add(map);
                        }
                    }
                }
            catch(Exception exc) {
                // ID 0 distinguishes failures after the database stage from database-stage
                // failures, which use -1.
                GISMap map = new GISMap();
                map.ID = 0;
                map.Level = 0;
                map.Type = exc.Message + "\n" + (exc.StackTrace != null ? exc.StackTrace : "");
                map.Data = "";
                regions.Add(map);
                return regions;
                }

            return regions;
            }

        /// <summary>
        /// Wraps the response output in a gzip or deflate compressor, chosen from the request's
        /// Accept-Encoding header, and announces it in Content-Encoding. gzip is chosen when both
        /// are offered, and with neither the output stays uncompressed.
        /// </summary>
        private static void EnableCompression() {
            HttpRequest request = HttpContext.Current.Request;
            HttpResponse response = HttpContext.Current.Response;

            // Matching is a plain substring test on the header value.
            if(request.Headers["Accept-encoding"] != null) {
                if(request.Headers["Accept-encoding"].Contains("gzip")) {
                    // The compressor wraps whatever filter is already in place, and each web
                    // method calls this once per request before writing output.
                    response.Filter = new GZipStream(response.Filter, CompressionMode.Compress, true);
                    response.AppendHeader("Content-encoding", "gzip");
                    }
                else if(request.Headers["Accept-encoding"].Contains("deflate")) {
                    response.Filter = new DeflateStream(response.Filter, CompressionMode.Compress, true);
                    response.AppendHeader("Content-encoding", "deflate");
                    }
                }
            }
        }
    }
