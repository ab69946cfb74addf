using System;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.SqlServer.Types;
using Gis.Data.ShapeClient;
using Gis.Geometries;
using Gis.Converters;

namespace Gis.Data.SqlServer
{
    /// <summary>
    /// Loads a shapefile into a SQL Server table on a BackgroundWorker. Progress, row errors and
    /// completion are raised through the worker's events. Handlers therefore run on the
    /// synchronization context captured by StartImport, if there is one.
    /// </summary>
    public class SqlServerImporter
    {
        private BackgroundWorker _worker = new BackgroundWorker();
        public delegate void RowErrorHandler(object sender, RowError e);
        private RowErrorHandler _rowError;
        /// <summary>
        /// Passed to row-error handlers for one failing row. A handler calls SetSkipped(true) to
        /// end the import; leaving it false drops the row and carries on.
        /// </summary>
        public class RowError
        {
            private Exception _exception;
            private Feature _feature;
            private int _row;
            private bool _skipped = false;
            private bool _handled = false;

            /// <summary>
            /// The worker waits on this flag. It is set only after the handlers have returned.
            /// </summary>
            internal bool IsHandled() { return _handled; }
            public void SetFeature(Feature feature) { this._feature = feature; }
            internal void MarkHandled(bool handled) { this._handled = handled; }
            public void SetException(Exception exception) { this._exception = exception; }
            public void SetRowIndex(int row) { this._row = row; }
            public bool IsSkipped() { return _skipped; }
            public void SetSkipped(bool skipped) { this._skipped = skipped; }
            public Exception GetException() { return _exception; }
            public int GetRowIndex() { return _row; }
            public Feature GetFeature() { return _feature; }
        }

        private const double Epsilon = 0.000001;
        object[] _argument;
        ProgressChangedEventHandler _progressChanged;
        RunWorkerCompletedEventHandler _runWorkerCompleted;

        /// <summary>
        /// Nothing runs until StartImport. The order of this array must match the indexes unpacked
        /// in ImportShapefile.
        /// </summary>
        public SqlServerImporter(string sqlConnectionString, string table, String shapeFileName,
            bool create, int srid, bool isGeography, string identityColumn,
            string geometryColumn, bool createSpatialIndex, bool recreate, IEnumerable<string> readFields)
        {
            //Create an object to store all the parameters which will be passed to the
            //upload worker method.  This is necessary because the BackgroundWorker
            //object only accepts one parameter as input.
            _argument = new object[] { sqlConnectionString, table, shapeFileName, 
                create, srid, isGeography, identityColumn, geometryColumn, 
                createSpatialIndex, recreate, readFields }; 

            //Setup the background worker object.
            _worker.WorkerReportsProgress = true;
            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += new DoWorkEventHandler(doWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerCompleted);
            _worker.ProgressChanged += new ProgressChangedEventHandler(progressChanged);
        }

        #region Event Control
        /// <summary>
        /// Synchronized locks this instance, so concurrent add and remove calls do not lose
        /// handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddRowErrorHandler(RowErrorHandler handler)
        {
            _rowError += handler;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveRowErrorHandler(RowErrorHandler handler)
        {
            _rowError -= handler;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddProgressHandler(ProgressChangedEventHandler handler)
        {
            _progressChanged += handler;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveProgressHandler(ProgressChangedEventHandler handler)
        {
            _progressChanged -= handler;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddCompletedHandler(RunWorkerCompletedEventHandler handler)
        {
            _runWorkerCompleted += handler;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveCompletedHandler(RunWorkerCompletedEventHandler handler)
        {
            _runWorkerCompleted -= handler;
        }
        #endregion

        /// <summary>
        /// BackgroundWorker throws InvalidOperationException if an import is already running on
        /// this instance.
        /// </summary>
        public void StartImport()
        {
            _worker.RunWorkerAsync(_argument);
        }

        /// <summary>
        /// The lookup is by full type name. Any other type, including Int16 and Int64, throws
        /// NotSupportedException.
        /// </summary>
        private SqlDbType _getSqlDbType(Type type)
        {
            Dictionary<String, int> typeMap = new Dictionary<string, int>(7);
            typeMap.Add(typeof(bool).ToString(), 0);
            typeMap.Add(typeof(Single).ToString(), 1);   
            typeMap.Add(typeof(Double).ToString(), 2);
            typeMap.Add(typeof(int).ToString(), 3);
            typeMap.Add(typeof(DateTime).ToString(), 4);
            typeMap.Add(typeof(byte[]).ToString(), 5);
            typeMap.Add(typeof(string).ToString(), 6);

            int dataType;
            bool ok = typeMap.TryGetValue(type.ToString(), out dataType);
            if(ok)
                switch(dataType)
                {
                    case 0: return SqlDbType.Bit;
                    case 1: return SqlDbType.Real;
                    case 2: return SqlDbType.Float;
                    case 3: return SqlDbType.Int;
                    case 4: return SqlDbType.DateTime;
                    case 5: return SqlDbType.Binary;
                    case 6: return SqlDbType.VarChar;
                }
            throw new NotSupportedException("Unsupported datatype '" + type.Name + "' found in Shapefile");
        }

        //Convert a geometry to a geography, repairing it first if it is not valid.
        private SqlGeography _toValidSqlGeography(Geometry geometry)
        {
            // If the WKB conversion fails, the failure is swallowed and null is
            // returned.
            SqlGeography geography = null;
            SqlGeometry sqlGeometry = geometry.ToSqlGeometry(geometry.SRID);
            if (sqlGeometry.STIsValid().IsFalse)
                sqlGeometry = sqlGeometry.MakeValid();
            try
            {
                geography = SqlGeography.STGeomFromWKB(sqlGeometry.STAsBinary(), geometry.SRID);
            }
            catch { }
            return geography;
        }

        //Called when we want to start the insertion process on its own thread.
        private void doWork(object sender, DoWorkEventArgs e)
        {
            //Cast the input parameter to the correct type.
            object[] argument = (object[])e.Argument;
            //Call the work method, passing the casted arguments.
            ImportShapefile(argument);
            e.Cancel = _worker.CancellationPending;
        }

        #region Upload

        //Called when we want to start the insertion process.
        public void ImportShapefile(Object[] argument)
        {
            //Split out the parameters.
            string sqlConnectionString = (string)argument[0];
            // These indexes follow the array built in the constructor.
            string table = (string)argument[1];
            string filePath = (string)argument[2];
            bool create = (bool)argument[3];
            int srid = (int)argument[4];
            bool isGeography = (bool)argument[5];
            string identityColumnName = (string)argument[6];
            string geometryColumnName = (string)argument[7];
            bool spatialIndex = (bool)argument[8];
            bool recreate = (bool)argument[9];
            IEnumerable<string> readFields = (IEnumerable<string>)argument[10];

            Envelope boundingBox = null;
            int shapesParsed = 0;

            using (ShapeReader reader = new ShapeReader(filePath, boundingBox))
            {
                //Use SRID 0 unless a spatial reference was requested.
                srid = create ? srid : 0;

                //Determine the storage type
                string geometryType = isGeography ? "GEOGRAPHY" : "GEOMETRY";
                
                //Connect to the database.
                using (SqlConnection conn = new SqlConnection(sqlConnectionString))
                {
                    //Try and connect to the database.
                    try
                    {
                        conn.Open();
                    }
                    catch (Exception ex)
                    {
                        reader.Close();
                        // A failed connection is sent as a progress report whose state is the
                        // Exception when a row-error handler is registered, and thrown otherwise.
                        // progressChanged passes it to the progress handlers, not the row-error
                        // ones.
                        if (_rowError != null)
                            _worker.ReportProgress(100, 
                                new Exception(ex.Message));
                        else
                            throw;
                        return;
                    }

                    SqlCommand command = new SqlCommand();
                    command.Connection = conn;
                    SqlTransaction transaction = conn.BeginTransaction();
                    command.Transaction = transaction;
                    DataTable schemaTable = reader.GetSchemaTable();

                    #region Check that the table does not exist.
                    //Periodically update the status with what we are doing.
                    _worker.ReportProgress(0, "Checking for existing table...");

                    //Check if the table already exists.
                    command.CommandText = "SELECT Count(*) FROM INFORMATION_SCHEMA.tables WHERE table_name = @tableName";
                    // This matches on the table name alone, so a table of that name in any schema
                    // counts. A null name is sent as an empty string.
                    command.Parameters.AddWithValue("@tableName", table ?? string.Empty);
                    int exists = (int)command.ExecuteScalar();
                    command.Parameters.Clear();
                    #endregion

                    #region Create the table.
                    //If we did not ask to append the records, then make sure the table
                    //does not exist yet, and create it.
                    if (exists == 0 || recreate)
                    {
                        //Drop the table if it is to be recreated.
                        if (exists > 0)
                        {
                            // A failed drop is ignored. The CREATE TABLE below then fails if the
                            // table is still there.
                            try
                            {
                                _worker.ReportProgress(0, "Removing existing table...");
                                command.CommandText = string.Format("DROP TABLE [{0}];", _quoteName(table));
                                command.ExecuteNonQuery();
                            }
                            catch { }
                        }

                        _worker.ReportProgress(0, "Creating table...");

                        //Send an SQL call to create a new table, using some predefined columns.
                        command.CommandText = string.Format("CREATE TABLE [{0}] (", _quoteName(table));
                         
                        //Keep track of the number of columns so we know when to add the comma
                        //in the SQL build up.
                        int numberOfColumns = 0;

                        //Add the ID column
                        if (!string.IsNullOrEmpty(identityColumnName))
                        {
                            // Column order is identity, then the selected fields in schema order,
                            // then the geometry. With an identity column and fields a (int) and b
                            // (string): CREATE TABLE [t] ([id] int IDENTITY(1,1) PRIMARY KEY
                            // CLUSTERED, [a] int, [b] nvarchar(255), [geom] GEOMETRY);
                            command.CommandText += string.Format("[{0}] int IDENTITY(1,1) PRIMARY KEY CLUSTERED", 
                                _quoteName(identityColumnName));
                            numberOfColumns++;
                        }

                        //Loop through the data schema file, and append each column.
                        if (schemaTable != null)
                            foreach (DataRow row in schemaTable.Rows)
                            {
                                //Get the name of the field
                                string name = (string)row["ColumnName"];
                                // A null readFields keeps every field; an empty one keeps none.
                                // Names match case-sensitively. This filter is repeated for the
                                // column list, the parameter list and the values, and all copies
                                // must agree.
                                bool hasColumn = false;
                                if (readFields != null)
                                    foreach (string s in readFields)
                                        if (s == name) { hasColumn = true; break; }
                                //Exclude fields
                                if (readFields != null && !hasColumn) continue;
                                
                                //Get the data type of the field
                                Type dataType = (Type)row["DataType"];
                                //Cast it into and SQL data type
                                string sqlDataType = _getSQLDataType(dataType);

                                //If we have already appended a column, append a with a comma delimiter.
                                if (numberOfColumns > 0)
                                    command.CommandText += ", ";

                                //Add the name and datatype to the SQL command.
                                command.CommandText += string.Format("[{0}] {1}",
                                    _quoteName(name), sqlDataType);
                                
                                numberOfColumns++;
                            }

                        //If we have already entered some data in this table, above add a comma
                        //so we can add the geometry column with a ", " delimiter.
                        if (numberOfColumns > 0) command.CommandText += ", ";

                        //Add the geometry column.
                        command.CommandText += "[" + _quoteName(geometryColumnName) + "] " + geometryType;
                        //Terminate the SQL command string.
                        command.CommandText += ");";

                        //Call the SQL command object.
                        command.ExecuteNonQuery();

                        //Apply a constraint to the table, so all entries made match a particular
                        //spatial reference number.
                        _worker.ReportProgress(0, "Applying SRID constraint...");
                        // srid was forced to 0 when create is false, so in that case this check
                        // only accepts SRID 0. Rows with another SRID fail at insert and go
                        // through the row-error path.
                        command.CommandText = string.Format(
                            "ALTER TABLE [{0}] ADD CONSTRAINT [enforce_srid_geometry_{0}] " +
                            "CHECK ([{2}].STSrid = {1});", _quoteName(table), srid, _quoteName(geometryColumnName));
                        command.ExecuteNonQuery();
                    }
                    #endregion

                    #region Prepare Insertion Statements
                    //Create the SQL command statement so we can loop through the rows and 
                    //add the data to the new table.

                    //Create the SQL insertion statement.
                    StringBuilder commandString = new StringBuilder();
                    // Columns and parameters are built by separate loops with the same filter, so
                    // @pN lines up with the Nth selected column: INSERT INTO [t] ([geom],[a],[b])
                    // VALUES (@GeometryColumn,@p0,@p1);
                    commandString.AppendFormat("INSERT INTO [{0}]", _quoteName(table));
                    commandString.AppendFormat(" ([{0}]", _quoteName(geometryColumnName));
                    //Loop through the fields we are going to insert and call them.
                    if (schemaTable != null)
                        foreach (DataRow row in schemaTable.Rows)
                        {
                            //Get the name of the field
                            bool hasColumn = false;
                            if (readFields != null)
                                foreach (string s in readFields)
                                    if (s == (string)row["ColumnName"]) { hasColumn = true; break; }
                            //Exclude fields
                            if (readFields != null && !hasColumn) continue;

                            commandString.AppendFormat(",[{0}]", _quoteName((string)row["ColumnName"]));
                        }
                    commandString.Append(") VALUES (@GeometryColumn");
                    int parameterCount = 0;
                    if (schemaTable != null)
                        foreach (DataRow row in schemaTable.Rows)
                        {
                            //Get the name of the field
                            bool hasColumn = false;
                            if (readFields != null)
                                foreach (string s in readFields)
                                    if (s == (string)row["ColumnName"]) { hasColumn = true; break; }
                            //Exclude fields
                            if (readFields != null && !hasColumn) continue;

                            commandString.AppendFormat(",@p{0}", parameterCount++);
                        }
                    commandString.Append(");");
                    command.CommandText = commandString.ToString();
                    #endregion

                    #region Parse the GIS entries from the Shapefile.
                    int rowNumber = 0;
                    int total = reader.GetRecordCount();

                    // Cancellation is checked once per row, before that row is read.
                    while (reader.Read())
                    {
                        //If the user has cancelled the upload, tidy up and return.
                        if (_worker.CancellationPending)
                        {
                            _worker.ReportProgress(100, "Rolling back changes...");
                            conn.Close();
                            reader.Close();
                            return;
                        }
                        //Otherwise provide some feedback as to what we are doing.
                        rowNumber++;
                        // Row 1 of 3 reports 33 percent.
                        _worker.ReportProgress((int)Math.Round(rowNumber * 100.0 / total), 
                            string.Format("Loading row {0} of {1}", rowNumber, total));

                        //Read a single feature from the file.
                        Feature f = reader.GetCurrentFeature();

                        //Clear the current parameter list.
                        command.Parameters.Clear();

                        //Build a geometry out of the geography file.
                        //Insert the geometry into the SQL command object.
                        if (isGeography)
                        {
                            SqlGeography shp;
                            // A shape that fails to convert directly is given the target SRID and
                            // repaired before a second attempt.
                            try { shp = f.Geometry.ToSqlGeography(srid); }
                            catch (Exception wtex) 
                            {
                                f.Geometry.SRID = srid;
                                shp = _toValidSqlGeography(f.Geometry);
                                if (shp == null)
                                {
                                    RowError args = new RowError();
                                    args.SetFeature(f);
                                    args.SetException(wtex);
                                    args.SetRowIndex(rowNumber);
                                    // The row error goes out through ReportProgress. This thread
                                    // then polls every 100 ms until progressChanged marks it
                                    // handled.
                                    if (_rowError != null)
                                        _worker.ReportProgress(100, args);
                                    else
                                        args.MarkHandled(true);
                                    //Block until we have an answer from the user 
                                    //whether to stop or continue
                                    while (!args.IsHandled()) { System.Threading.Thread.Sleep(100); lock (args) { if (args.IsHandled()) break; } }
                                    // Reached after the handlers have run, or at once when none
                                    // are registered. With no handler, the row is always dropped
                                    // and the import goes on.
                                    if (!args.IsSkipped()) continue;
                                    _worker.ReportProgress(100, "Rolling back changes...");
                                    return;
                                }
                            }
                            command.Parameters.AddWithValue("@GeometryColumn", shp);
                            // SqlClient needs the UDT type name to send a SqlGeography or
                            // SqlGeometry parameter.
                            command.Parameters["@GeometryColumn"].UdtTypeName = "Geography";
                        }
                        else
                        {
                            SqlGeometry shp;
                            try { shp = f.Geometry.ToSqlGeometry(srid); }
                            catch (Exception wtex)
                            {
                                RowError args = new RowError();
                                args.SetFeature(f);
                                args.SetException(wtex);
                                args.SetRowIndex(rowNumber);
                                // Same handshake as in the geography branch.
                                if (_rowError != null)
                                    _worker.ReportProgress(100, args);
                                else
                                    args.MarkHandled(true);
                                //Block until we have an answer from the user whether to stop or continue
                                while (!args.IsHandled()) { System.Threading.Thread.Sleep(100); lock (args) { if (args.IsHandled()) break; } }
                                if (!args.IsSkipped()) continue;
                                _worker.ReportProgress(100, "Rolling back changes...");
                                return; 
                            }
                            command.Parameters.AddWithValue("@GeometryColumn", shp); 
                            command.Parameters["@GeometryColumn"].UdtTypeName = "Geometry";
                        }
                        //Add parameters for each of the columns.
                        int parameterIndex = 0;
                        if (schemaTable != null)
                            foreach (DataRow schemaRow in schemaTable.Rows)
                            {
                                //Get the name of the field
                                String name = (string)schemaRow["ColumnName"];
                                // A feature without an attribute of this name throws
                                // KeyNotFoundException. That exception is not caught here, so the
                                // import ends and the error arrives in RunWorkerCompleted.
                                bool hasColumn = false;
                                if (readFields != null)
                                    foreach (string s in readFields)
                                        if (s == name) { hasColumn = true; break; }
                                //Exclude fields
                                if (readFields != null && !hasColumn) continue;
  
                                //Add the matching item from the shapefile into the command.
                                command.Parameters.AddWithValue("@p" + parameterIndex++,
                                    f.Attributes[name]);
                            }
                        //Try and execute the command and add the record to the database.
                        try
                        {
                            // Only SqlException becomes a row error. shapesParsed counts only rows
                            // actually inserted.
                            command.ExecuteNonQuery();
                            shapesParsed++;
                        }
                        catch (SqlException sqlex)
                        {
                            RowError args = new RowError();
                            args.SetRowIndex(rowNumber);
                            args.SetException(sqlex);
                            args.SetFeature(f);
                            if (_rowError != null)
                                _worker.ReportProgress(100, args);
                            else
                                args.MarkHandled(true);
                            //Block until we have an answer from the user whether to stop or continue
                            while (!args.IsHandled()) { System.Threading.Thread.Sleep(100); lock (args) { if (args.IsHandled()) break; } }
                            if (!args.IsSkipped()) continue;
                            _worker.ReportProgress(100, "Rolling back changes...");
                            return; 
                        }
                    }
                    #endregion

                    #region Create the spatial index
                    // The spatial index needs the clustered primary key that only the identity
                    // column provides. It is built only on a table created in this run.
                    if (spatialIndex && !string.IsNullOrEmpty(identityColumnName))
                    {
                        if(exists <= 0 || recreate)
                        {
                            _worker.ReportProgress(100, "Creating spatial index...");

                            //Create a spatial index on the shape column.
                            command.Parameters.Clear();
                            // This allows one second per inserted row, so 500 rows allow 500
                            // seconds. With no rows inserted the value is 0, which means no time
                            // limit.
                            command.CommandTimeout = shapesParsed;  //Adjust command time for creation of spatial index
                            // Geography uses the default tessellation. The geometry grid's
                            // BOUNDING_BOX is (xmin, ymin, xmax, ymax), so it spans x from -90 to
                            // 90 and y from -180 to 180.
                            if (isGeography)
                                command.CommandText = "CREATE SPATIAL INDEX geom_sidx " +
                                    "ON [" + _quoteName(table) + "]([" + _quoteName(geometryColumnName) + "]);";
                            else
                                command.CommandText = "CREATE SPATIAL INDEX geom_sidx " +
                                    "ON [" + _quoteName(table) + "]([" + _quoteName(geometryColumnName) + "]) " +
                                    "USING GEOMETRY_GRID WITH (BOUNDING_BOX = (" +
                                    "-90, -180, 90, 180), " +
                                    "GRIDS = (" +
                                    "LEVEL_1 = HIGH,  LEVEL_2 = HIGH, " +
                                    "LEVEL_3 = HIGH, LEVEL_4 = HIGH), " + 
                                    "CELLS_PER_OBJECT = 16);";

                            command.ExecuteNonQuery();
                        }
                    }
                    #endregion

                    //Finish updating the table.
                    if (_worker.CancellationPending)
                        _worker.ReportProgress(100, "Rolling back changes...");
                    else
                    {
                        _worker.ReportProgress(100, "Committing changes...");
                        transaction.Commit();
                    }
                    
                    //Close the connection.
                    conn.Close();
                }

                //Close the reader.
                reader.Close();

            }
        }

#endregion

        #region Events
        private void progressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Row errors go only to the row-error handlers, never to the progress handlers.
            if(e.UserState is RowError)
            {
                RowError args = e.UserState as RowError;
                // This lock pairs with the one in the worker's wait loop, so the handled flag set
                // here is seen there.
                lock (args)
                {
                    if (_rowError != null)
                        _rowError(this, args);
                    args.MarkHandled(true);
                }
                return;
            }
            //Make sure the class is consumed and that we have an event ready to handle it.
            if (_progressChanged != null)
            {
                //Just call the ProgressChanged event here
                _progressChanged(this, e);
            }
        }

        private void workerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Make sure the class is consumed and that we have an event ready to handle it.
            if (_runWorkerCompleted != null)
                //Call the RunWorkerCompleted here.
                _runWorkerCompleted(this, e);
        }
        #endregion

        #region Helpers

        //Cancel the insert command if it is running, this will trigger a rollback.
        public void CancelImport()
        {
            // Sets CancellationPending; the import notices it before its next row.
            _worker.CancelAsync();
        }

        //Escape a name for use inside square brackets.
        private static string _quoteName(string name)
        {
            // Doubling ] keeps a name from closing the bracketed identifier early, so a]b becomes
            // [a]]b]. A null name comes back null and formats as empty brackets.
            return name == null ? null : name.Replace("]", "]]");
        }

        //Map types to db types
        private string _getSQLDataType(System.Type type)
        {
            // Strings become nvarchar(255), so longer values fail at insert and go through the
            // row-error path. DateTime maps to date, which keeps no time of day.
            Dictionary<String, int> typeMap = 
                new Dictionary<String, int>(9);
            typeMap.Add(typeof(bool).ToString(), 0);
            typeMap.Add(typeof(Single).ToString(), 1);
            typeMap.Add(typeof(Double).ToString(), 2);
            typeMap.Add(typeof(Int16).ToString(), 3);
            typeMap.Add(typeof(int).ToString(), 4);
            typeMap.Add(typeof(Int64).ToString(), 5);
            typeMap.Add(typeof(DateTime).ToString(), 6);
            typeMap.Add(typeof(byte[]).ToString(), 7);
            typeMap.Add(typeof(string).ToString(), 8);

            int dataType;
            bool ok = typeMap.TryGetValue(type.ToString(), out dataType);
            if(ok)
                switch(dataType)
                {
                    case 0: return "bit";
                    case 1: return "real";
                    case 2: return "float";
                    case 3: return "smallint";
                    case 4: return "int";
                    case 5: return "bigint";
                    case 6: return "date";
                    case 7: return "binary";
                    case 8: return "nvarchar(255)";
                }
            throw new NotSupportedException("Unsupported datatype '" + type.Name + "' found in Shapefile");
        }
        #endregion
    }
}
