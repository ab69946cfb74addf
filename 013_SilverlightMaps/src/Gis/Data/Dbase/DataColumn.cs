/*
 * Names a table column and its .NET type, set once by the constructor.
 */
using System;

namespace Gis.Data.Dbase
{
    internal class DataColumn
    {
        internal string ColumnName;

        internal Type DataType;

        internal DataColumn(string name, Type type)
        {
            this.ColumnName = name;
            this.DataType = type;
        }
    }
}
