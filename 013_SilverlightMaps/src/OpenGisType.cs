namespace SilverlightMaps
{
    /// <summary>
    /// The kind of a shape in SQL Server's binary form of geometry (its OpenGisType code); GeoPoint is
    /// the point, so that the name does not hide System.Windows.Point.
    /// </summary>
    public enum OpenGisType : byte
    {
        Unknown = 0,
        GeoPoint = 1,
        LineString = 2,
        Polygon = 3,
        MultiPoint = 4,
        MultiLineString = 5,
        MultiPolygon = 6,
        GeometryCollection = 7
    }

    /// <summary>
    /// What a figure of SQL Server's binary form is (version 1): a hole of a polygon, the stroke of
    /// a point or line, or the outer ring of a polygon.
    /// </summary>
    public enum FigureAttributes : byte
    {
        Interior = 0,
        Stroke = 1,
        Exterior = 2
    }
}
