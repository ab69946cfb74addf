namespace Gis.Geometries
{
    /// <summary>
    /// Base of every shape. SRID 0 means no spatial reference was given.
    /// </summary>
    public abstract class Geometry
    {
        public int SRID { get; set; }

        /// <summary>
        /// The smallest axis-aligned box holding every coordinate of the shape.
        /// </summary>
        public abstract Envelope GetEnvelope();
    }
}
