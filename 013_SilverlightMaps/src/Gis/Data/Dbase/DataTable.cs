/*
 * In-memory table: a name plus column list, row list and string key/value property map, each
 * created empty so they can be filled at once.
 */
using System.Collections.Generic;

namespace Gis.Data.Dbase
{
    internal class DataTable
    {
        internal string TableName;

        internal List<DataColumn> Columns = new List<DataColumn>();

        internal List<DataRow> Rows = new List<DataRow>();

        /// <summary>
        /// Extra string metadata keyed by name; adding a duplicate key with Add throws.
        /// </summary>
        internal Dictionary<string, string> ExtendedProperties = new Dictionary<string, string>();

        internal DataTable(string name)
        {
            this.TableName = name;
        }
    }
}
