/*
 * Imports a three-feature polygon shapefile into the gis database with SqlServerImporter and
 * checks the progress messages, row errors, cancellation and stored rows. Each test first writes
 * the shapefile to its own temporary folder and runs the repository's start script. Import
 * installs a context whose Post only queues work, and pumps that queue on the test thread until
 * the completed event arrives. Progress, row-error and completion handlers therefore run on the
 * test thread, in posted order. Results are read back with PostgreSQL and PostGIS functions such
 * as ST_AsText and pg_get_constraintdef.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Gis.Converters;
using Gis.Data.ShapeClient;
using Gis.Data.SqlServer;
using Xunit;

namespace Gis.Tests
{
    /// <summary>
    /// The shapefile import into SQL Server, run against the SQL Server stand-in (stubs/SqlServerStandIn,
    /// PostgreSQL with PostGIS) as a window would run it: events come back through the caller's
    /// synchronization context, which the test pumps like a message loop.
    /// </summary>
    public class SqlServerImportTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance, deleted with everything in it by Dispose.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "gis-" + Guid.NewGuid().ToString("N"));
        private readonly string _shapefile;
        private readonly string _connection;

        public SqlServerImportTests()
        {
            Directory.CreateDirectory(_dir);
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder until a directory holds
            // stubs/SqlServerStandIn/start.sh, which becomes the script's working directory.
            // TrimEnd('/') makes GetDirectoryName drop the last folder rather than just the
            // trailing slash.
            while (!File.Exists(Path.Combine(root, "stubs", "SqlServerStandIn", "start.sh")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            // The script runs to completion and must exit with 0 before any import touches the gis
            // database.
            using (Process p = Process.Start(new ProcessStartInfo("bash", "stubs/SqlServerStandIn/start.sh gis") { UseShellExecute = false, WorkingDirectory = root }))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
            // Pooling=false gives each SqlConnection its own session instead of reusing a pooled
            // one.
            _connection = "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "1433") +
                ";Initial Catalog=gis;User ID=sa;Password=any;Pooling=false";

            // Three regions in longitude and latitude: a square, two squares (one with a hole), a triangle.
            _shapefile = Path.Combine(_dir, "regions.shp");
            // The five attribute columns cover string, double, int, bool and DateTime, so the
            // stored table checks the mapping of each type.
            ShapeWriter writer = new ShapeWriter(_shapefile, ShapeType.Polygon, new[]
            {
                new DataColumn("NAME", typeof(string)), new DataColumn("AREA", typeof(double)), new DataColumn("POP", typeof(int)),
                new DataColumn("CAPITAL", typeof(bool)), new DataColumn("FOUNDED", typeof(DateTime))
            });
            writer.Open();
            string[] shapes =
            {
                "POLYGON((0 0,0 10,10 10,10 0,0 0))",
                "MULTIPOLYGON(((20 0,30 0,30 10,20 10,20 0),(22 2,22 8,28 8,28 2,22 2)),((40 0,40 1,41 1,41 0,40 0)))",
                "POLYGON((100 50,110 50,105 58,100 50))"
            };
            // Feature i gets NAME "region i", AREA i * 1.25, POP 1000 * i, and CAPITAL true only
            // for i == 1. For example, feature 1 is "region 1", 1.25, 1000, true.
            for (int i = 0; i < shapes.Length; i++)
                writer.WriteFeature(new Wkt().Read(shapes[i]), new Dictionary<string, object>
                {
                    { "NAME", "region " + i }, { "AREA", i * 1.25 }, { "POP", 1000 * i },
                    { "CAPITAL", i == 1 }, { "FOUNDED", new DateTime(1900 + i, 2, 3) }
                });
            // The writer is closed here, before any import opens the file.
            writer.Close();
        }

        public void Dispose() { Directory.Delete(_dir, true); }

        /// <summary>A caller's message loop: posted events run on the test thread, in order.</summary>
        private sealed class Loop : SynchronizationContext
        {
            private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
            /// <summary>
            /// Send is not overridden, so only posted callbacks are queued; they run inside
            /// RunUntil on the thread that calls it.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) { _queue.Add(() => d(state)); }
            public void RunUntil(Func<bool> done)
            {
                // The two-minute cap stops a stuck import from hanging the run. TryTake waits at
                // most 100 ms, so done() is rechecked even when nothing is posted.
                DateTime end = DateTime.UtcNow.AddMinutes(2);
                Action next;
                while (!done() && DateTime.UtcNow < end)
                    if (_queue.TryTake(out next, 100)) next();
                // done() is checked once more, so a timeout fails with a message rather than
                // returning while completed is still null.
                Assert.True(done(), "the import did not complete");
            }
        }

        /// <summary>Runs one import with table creation, SRID 4326, an identity column "id", geometry
        /// column "geom" and a spatial index; returns the progress messages. Cancelled at the message
        /// cancelAt, if given; on another connection, if given, it must fail.</summary>
        private List<string> Import(string table, bool create, bool geography, SqlServerImporter.RowErrorHandler rowError = null,
            string cancelAt = null, string connection = null)
        {
            SqlServerImporter importer = new SqlServerImporter(connection ?? _connection, table, _shapefile, create, 4326, geography, "id", "geom", true, create, null);
            List<string> messages = new List<string>();
            RunWorkerCompletedEventArgs completed = null;
            importer.AddProgressHandler((s, e) =>
            {
                // An Exception in UserState is recorded as "error: " plus its message; any other
                // UserState is cast to string.
                messages.Add(e.UserState is Exception ? "error: " + ((Exception)e.UserState).Message : (string)e.UserState);
                // Cancelling inside the progress handler, at the matching message, stops the
                // import at a known step.
                if (cancelAt != null && cancelAt.Equals(e.UserState)) importer.CancelImport();
            });
            importer.AddCompletedHandler((s, e) => completed = e);
            if (rowError != null)
                importer.AddRowErrorHandler(rowError);
            // The caller's context is saved here and restored in finally, so the Loop stays
            // current on the test thread only during this import.
            SynchronizationContext caller = SynchronizationContext.Current;
            Loop loop = new Loop();
            // The Loop is made current before StartImport, so it is the current context when the
            // import starts.
            SynchronizationContext.SetSynchronizationContext(loop);
            try
            {
                importer.StartImport();
                loop.RunUntil(() => completed != null);
            }
            finally { SynchronizationContext.SetSynchronizationContext(caller); }
            // A run on the default connection must complete without an error, and a run given
            // another connection must complete with one.
            Assert.Equal(connection == null, completed.Error == null);
            if (cancelAt != null) Assert.True(completed.Cancelled);
            return messages;
        }

        /// <summary>
        /// Opens its own connection and returns every row as an object[] in column order.
        /// </summary>
        private List<object[]> Query(string sql)
        {
            List<object[]> rows = new List<object[]>();
            using (SqlConnection conn = new SqlConnection(_connection))
            using (SqlCommand command = new SqlCommand(sql, conn))
            {
                conn.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
            }
            return rows;
        }

        [Fact]
        public void Import_CreatesTableWithSridCheckAndSpatialIndex_AndLoadsEveryShape()
        {
            List<string> messages = Import("regions", true, false);
            // The removal message appears only when the table is left from an earlier run, so it
            // is dropped before the exact sequence check.
            messages.Remove("Removing existing table...");      // from a run before
            Assert.Equal(new[] { "Checking for existing table...", "Creating table...", "Applying SRID constraint...",
                "Loading row 1 of 3", "Loading row 2 of 3", "Loading row 3 of 3", "Creating spatial index...", "Committing changes..." }, messages);

            // ST_Area checks the geometry. The 10 by 10 square gives 100. Region 1 gives 10*10
            // minus its 6*6 hole plus its 1*1 square: 100 - 36 + 1 = 65.
            List<object[]> rows = Query("SELECT id, name, area, pop, capital, founded, ST_AsText(geom), ST_SRID(geom), ST_Area(geom) FROM regions ORDER BY id");
            Assert.Equal(3, rows.Count);
            // ids start at 1 from the identity column, and POP is read back as a long.
            Assert.Equal(new object[] { 1, "region 0", 0d, 0L, false, new DateTime(1900, 2, 3), "POLYGON((0 0,0 10,10 10,10 0,0 0))", 4326, 100d }, rows[0]);
            Assert.Equal(new object[] { 2, "region 1", 1.25, 1000L, true, 4326, 65d }, new[] { rows[1][0], rows[1][1], rows[1][2], rows[1][3], rows[1][4], rows[1][7], rows[1][8] });
            Assert.StartsWith("MULTIPOLYGON", (string)rows[1][6]);
            // The constraint and index names follow enforce_srid_geometry_<table> and
            // <table>_geom_sidx.
            Assert.Equal("CHECK ((st_srid(geom) = 4326))", Query("SELECT pg_get_constraintdef(oid) FROM pg_constraint WHERE conname = 'enforce_srid_geometry_regions'")[0][0]);
            Assert.Contains("USING gist (geom)", (string)Query("SELECT indexdef FROM pg_indexes WHERE indexname = 'regions_geom_sidx'")[0][0]);

            // As geography, into a second table with its own spatial index of the same name.
            messages = Import("regions_geography", true, true);
            Assert.Equal("Committing changes...", messages[messages.Count - 1]);
            rows = Query("SELECT ST_AsText(geom), ST_SRID(geom), GeometryType(geom) FROM regions_geography ORDER BY id");
            Assert.Equal(3, rows.Count);
            // rows[2] is the triangle, stored unchanged with SRID 4326 and type POLYGON.
            Assert.Equal(new object[] { "POLYGON((100 50,110 50,105 58,100 50))", 4326, "POLYGON" }, rows[2]);
            Assert.Contains("USING gist (geom)", (string)Query("SELECT indexdef FROM pg_indexes WHERE indexname = 'regions_geography_geom_sidx'")[0][0]);
        }

        [Fact]
        public void RowErrors_DropTheRowOrEndTheImport_AndCancelStopsBeforeTheNextRow()
        {
            Import("regions_append", true, false);
            // Appending to an existing table sends SRID 0, which the table's SRID 4326 check refuses: a row error each.
            List<int> errors = new List<int>();
            // Row indices are 1-based, so row r carries the feature named "region " + (r - 1).
            // Each refused row arrives as a SqlException with Number 547.
            List<string> messages = Import("regions_append", false, false, (s, e) =>
            {
                errors.Add(e.GetRowIndex());
                Assert.Equal(547, ((SqlException)e.GetException()).Number);
                Assert.Equal("region " + (e.GetRowIndex() - 1), e.GetFeature().Attributes["NAME"]);
            });
            // A handler that does not call SetSkipped drops each failing row, and the import still
            // goes on to commit.
            Assert.Equal(new[] { 1, 2, 3 }, errors);
            Assert.Equal("Committing changes...", messages[messages.Count - 1]);

            // SetSkipped(true) ends the import at the first failing row.
            errors.Clear();
            // SetSkipped(true) on row 1 ends the import there and rolls back, so no further row
            // errors are raised.
            messages = Import("regions_append", false, false, (s, e) => { errors.Add(e.GetRowIndex()); e.SetSkipped(true); });
            Assert.Equal(new[] { 1 }, errors);
            Assert.Equal("Rolling back changes...", messages[messages.Count - 1]);

            // Cancelled while the first row error is shown: the import stops before the next row.
            errors.Clear();
            // CancelImport from inside the row-error handler lets row 1 load and then rolls back.
            // The table keeps the three rows from the first import.
            messages = Import("regions_append", false, false, (s, e) => { errors.Add(e.GetRowIndex()); ((SqlServerImporter)s).CancelImport(); });
            Assert.Equal(new[] { 1 }, errors);
            Assert.Equal(new[] { "Checking for existing table...", "Loading row 1 of 3", "Rolling back changes..." }, messages);
            Assert.Equal(3, Query("SELECT COUNT(*) FROM regions_append")[0][0]);
        }

        [Fact]
        public void CancelledReimport_LeavesTheTableAsItWas()
        {
            Import("regions_cancel", true, false);
            // The re-import with create true is cancelled at its first message and rolls back, so
            // the earlier table and its three rows are still there.
            List<string> messages = Import("regions_cancel", true, false, cancelAt: "Checking for existing table...");
            Assert.Equal("Rolling back changes...", messages[messages.Count - 1]);
            Assert.Equal(3, Query("SELECT COUNT(*) FROM regions_cancel")[0][0]);
        }

        [Fact]
        public void Import_WithoutRowErrorHandler_CompletesWithTheConnectionError()
        {
            // Port 1 with Connect Timeout=2 makes the connection fail quickly. No progress message
            // is posted, and Import asserts that the completion carries an error.
            Assert.Empty(Import("regions", true, false, connection: "Data Source=127.0.0.1,1;User ID=sa;Password=any;Connect Timeout=2"));
        }
    }
}
