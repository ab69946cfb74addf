using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace Gis.Data.ShapeClient
{
    /// <summary>
    /// Fills a DataSet with the features of a shapefile.
    /// </summary>
    public class ShapeDataAdapter : System.Data.Common.DbDataAdapter
    {
        private string m_fileName;
        private const string GeometryColumnName = "GeometryData";

        public ShapeDataAdapter(string fileName)
        {
            SetFilePath(fileName);
        }

        public string GetFilePath()
        {
            return m_fileName;
        }

        public void SetFilePath(string fileName)
        {
            m_fileName = fileName;
        }

        public override int Fill(DataSet dataSet)
        {
            // The table is named after the file without its extension. Adding it to the DataSet at
            // the end throws if the set already holds a table of that name.
            DataTable tbl = new DataTable(Path.GetFileNameWithoutExtension(GetFilePath()));
            int count = 0;

            // Initialize a ShapeReader()
            using (ShapeReader2 reader = new ShapeReader2(GetFilePath()))
            {
                reader.Initialize();

                // Create the table...
                foreach (DataColumn reference in reader.GetColumns())
                {
                    // Attribute columns come first, in the reader's order, and the geometry column
                    // is appended after them.
                    tbl.Columns.Add(reference);
                }

                {
                    // Add a column for the geometry
                    DataColumn geometryColumn = new DataColumn(GeometryColumnName, typeof(Gis.Geometries.Geometry));
                    // If an attribute column already uses this name, this Add throws.
                    tbl.Columns.Add(geometryColumn);
                    // Stores the geometry column's name with the table so consumers can find it
                    // without knowing the constant.
                    tbl.ExtendedProperties.Add("GeometryColumn", GeometryColumnName);

                    using (System.Collections.Generic.IEnumerator<Feature> it = reader.GetFeatureEnumerator())
                    {
                        while (it.MoveNext())
                        {
                            // Create a new row...
                            Feature f = it.Current;
                            DataRow item = tbl.NewRow();

                            // Get the geometry out of the row & put it in the last column
                            item[geometryColumn] = f.Geometry;

                            // Fill in all of the columns

                            {
                                foreach (string key in f.Attributes.Keys)
                                {
                                    // Each attribute key must match a column name, because the
                                    // DataRow indexer throws for an unknown one.
                                    item[key] = f.Attributes[key];
                                }
                            }

                            tbl.Rows.Add(item);
                            count++;
                        }
                    }

                    reader.Close();
                }
            }
            dataSet.Tables.Add(tbl);
            // The returned count equals the number of rows added to the table.
            return count;
        }
    }

    /// <summary>
    /// Enumerates the features of a shapefile.
    /// </summary>
    public class FeatureCollection : IEnumerable<Feature>
    {
        private string m_fileName;

        #region IEnumerable<Feature> Members

        /// <summary>
        /// Construct <see cref="IEnumerator"/> based on <see cref="ShapeReader2"/>
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> for iteration of <see cref="Feature"/></returns>
        public IEnumerator<Feature> GetEnumerator()
        {
            // Every enumeration opens its own reader, so separate loops over one collection do not
            // share a position.
            ShapeReader2 reader = new ShapeReader2(m_fileName);
            reader.Initialize();
            try
            {
                for (int i = 0; i < reader.GetRecordCount(); i++)
                {
                    Feature f = reader.ReadFeature(i);
                    // Records the reader returns as null are skipped, so fewer features than
                    // GetRecordCount may be yielded.
                    if (f != null)
                        yield return f;
                }
            }
            finally
            {
                // Also when the loop over the collection stops early or throws.
                reader.Close();
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Constructor from filename
        /// </summary>
        /// <param name="fileName">The default filename used for reading the shapefile</param>
        public FeatureCollection(string fileName)
        {
            m_fileName = fileName;
        }

        public void Reset()
        {
        }

        public void MoveNext()
        {
        }
    }
}
