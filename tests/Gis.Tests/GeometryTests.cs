/*
 * Checks that SphericDensify splits a line crossing the 180th meridian into two parts, cutting
 * once at ±180. One case has a vertex on the meridian, another has a step ending there. With
 * maxAngle 10, each 10-degree span gets a midpoint (175, -175); with 10.5 it gets none.
 */
using Gis.Converters;
using Gis.Geometries;
using Xunit;

namespace Gis.Tests
{
    public class GeometryTests
    {
        [Theory]
        [InlineData("LINESTRING(170 0,180 0,-170 0)", 10, "MULTILINESTRING((170 0,175 0,180 0),(-180 0,-175 0,-170 0))")]
        [InlineData("LINESTRING(170 0,-180 0,-170 0)", 10, "MULTILINESTRING((170 0,175 0,180 0),(-180 0,-175 0,-170 0))")]
        [InlineData("LINESTRING(170 0,-170 0)", 10.5, "MULTILINESTRING((170 0,180 0),(-180 0,-170 0))")]
        public void SphericDensify_CutsOnceWhereAStepEndsOnThe180thMeridian(string line, double maxAngle, string parts)
        {
            Wkt wkt = new Wkt();
            Assert.Equal(parts, wkt.Write(((LineString)wkt.Read(line)).SphericDensify(maxAngle)));
        }
    }
}
