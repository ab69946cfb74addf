/*
 * Maps a geometry object to the shapefile shape type that would hold it: line strings and multi
 * line strings share PolyLine, polygons and multipolygons share Polygon, and anything unrecognised
 * gives Null.
 */
using Gis.Geometries;

namespace Gis.Data.ShapeClient
{
    public static class ShapeTypeGeometryExtension
    {
        public static ShapeType ToShapeType(Geometry g)
        {
            if (g is Point)
                return ShapeType.Point;

            if (g is MultiPoint)
                return ShapeType.MultiPoint;

            if (g is LineString || g is MultiLineString)
                return ShapeType.PolyLine;

            if (g is Polygon || g is MultiPolygon)
                return ShapeType.Polygon;

            return ShapeType.Null;
        }
    }
}
