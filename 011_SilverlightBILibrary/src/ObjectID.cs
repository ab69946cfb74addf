using System;
using System.Globalization;

namespace SilverlightBI.Library
{
    /// <summary>
    /// Identifier of a reports-tree item: the report server's item ID (a GUID string) or the SQL Server storage's
    /// integer id. Two IDs are equal when their texts are (ignoring case, as GUIDs); an int converts both ways,
    /// a string converts both ways.
    /// </summary>
    public sealed class ObjectID : IEquatable<ObjectID>
    {
        readonly string m_value;

        public ObjectID(string value)
        {
            m_value = value ?? string.Empty;
        }

        public ObjectID(int value)
        {
            m_value = value.ToString(CultureInfo.InvariantCulture);
        }

        public static implicit operator ObjectID(int value)
        {
            return new ObjectID(value);
        }

        public static implicit operator ObjectID(string value)
        {
            return value == null ? null : new ObjectID(value);
        }

        /// <summary>The integer id; 0 for an ID that is not a number (a report server item).</summary>
        public static explicit operator int(ObjectID id)
        {
            int value;
            return id != null && int.TryParse(id.m_value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static explicit operator string(ObjectID id)
        {
            return id == null ? null : id.m_value;
        }

        public static bool operator ==(ObjectID a, ObjectID b)
        {
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        }

        public static bool operator !=(ObjectID a, ObjectID b)
        {
            return !(a == b);
        }

        public bool Equals(ObjectID other)
        {
            return !ReferenceEquals(other, null) && string.Equals(m_value, other.m_value, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ObjectID);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(m_value);
        }

        public override string ToString()
        {
            return m_value;
        }
    }
}
