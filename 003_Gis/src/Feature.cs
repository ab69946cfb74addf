/*
 * Pairs a geometry with attribute values keyed by name; the shorter constructors fall back to a
 * null geometry and a new empty dictionary.
 */
using System.Collections.Generic;
using Gis.Geometries;

namespace Gis
{
    public class Feature
    {
        public Feature() : this(null) { }

        public Feature(Geometry geometry) : this(geometry, new Dictionary<string, object>()) { }

        public Feature(Geometry geometry, Dictionary<string, object> attributes)
        {
            Geometry = geometry;
            Attributes = attributes;
        }

        /// <summary>
        /// Only the constructor sets this dictionary, but callers can still add, change or remove
        /// its entries.
        /// </summary>
        public Dictionary<string, object> Attributes { get; private set; }
        public Geometry Geometry { get; set; }
    }
}
