/*
 * Holds one set of column schema attributes (name, ordinal, size, numeric precision and scale,
 * type, provider type and flags such as key, unique and nullability) as plain fields with no
 * logic.
 */
using System;

namespace Gis.Data.Dbase
{
    internal class DataRow
    {
        internal string ColumnName;

        internal int ColumnOrdinal;

        internal int ColumnSize;

        internal int NumericPrecision;

        /// <summary>
        /// Nullable, so a missing scale stays distinct from a scale of zero; ProviderType and
        /// ColumnMapping follow the same pattern.
        /// </summary>
        internal int? NumericScale;

        internal Type DataType;

        internal int? ProviderType;

        internal bool IsLong;

        internal bool AllowDBNull;

        internal bool IsReadOnly;

        internal bool IsRowVersion;

        internal bool IsUnique;

        internal bool IsKey;

        internal bool IsAutoIncrement;

        internal string BaseCatalogName;

        internal string BaseSchemaName;

        internal string BaseTableName;

        internal string BaseColumnName;

        internal bool AutoIncrementSeed;

        internal bool AutoIncrementStep;

        internal object DefaultValue;

        internal string Expression;

        internal MappingType? ColumnMapping;

        internal string BaseTableNamespace;

        internal string BaseColumnNamespace;
    }
}
