using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>
    /// Services/GISMapService.asmx over SOAP, on the sample map of 002_BIPortal/sql/gis.sql: Northland (1)
    /// and one level down North (11, a hole), South (12, two polygons), the river Long (13), the
    /// Capital (14) and Fens (15, no shape). The site runs the service with ReturnSqlBytes and
    /// SqlDataReduction off; /GisBytes runs it with ReturnSqlBytes 1 and SqlDataReduction 0.05.
    /// </summary>
    [Collection("BIPortal site")]
    public class GISMapServiceTests
    {
        readonly SiteFixture _site;

        static GISMapServiceTests() { PortalClient.Namespaces["GISMapService"] = "http://teltatia.com/"; }

        public GISMapServiceTests(SiteFixture site) { _site = site; }

        XElement[] Call(string app, string method, params (string, object)[] args)
        {
            var r = new PortalClient(_site.BaseUrl + app).Call("GISMapService", method, args);
            return r.Get(method + "Result").Elements().ToArray();
        }

        static string F(XElement e, string name) => e.Element(e.Name.Namespace + name)?.Value;
        static string[] Xaml(XElement e) => e.Element(e.Name.Namespace + "Xaml").Elements().Select(x => x.Value).ToArray();
        static string Ids(XElement[] list) => string.Join(",", list.Select(p => F(p, "ID")));

        [Fact]
        public void GetMapById_encodes_each_ring_of_the_regions_polygons_as_a_polyline()
        {
            var map = Call("", "GetMapById", ("level", 2), ("id", 1), ("data", ""));

            // the river and the capital have no rings, Fens no shape: left out
            Assert.Equal("11,12", Ids(map));
            Assert.Equal("North ", F(map[0], "LongName"));        // cut at '('
            Assert.Equal(2, Xaml(map[0]).Length);                  // exterior ring and the lake
            Assert.Equal(2, Xaml(map[1]).Length);                  // mainland and island
            Assert.Null(F(map[0], "Data"));
        }

        [Fact]
        public void Polyline_holds_scaled_deltas_x_first_in_5_bit_chunks()
        {
            var map = Call("", "GetMapById", ("level", 1), ("id", 1), ("data", ""));

            // (10,50) (14,50) (14,54) (10,54) (10,50) x 100000, as deltas from (0,0):
            // (1000000,5000000) (400000,0) (0,400000) (-400000,0) (0,-400000)
            Assert.Equal(new[] { "_c`|@_sdpH_glW??_glW~flW??~flW" }, Xaml(map.Single()));
        }

        [Fact]
        public void With_ReturnSqlBytes_the_reduced_shapes_come_as_bytes()
        {
            var map = Call("GisBytes/", "GetMapById", ("level", 2), ("id", 1), ("data", ""));

            Assert.Equal("11,12,13,14", Ids(map));
            Assert.All(map, p => Assert.Empty(Xaml(p)));
            byte[] north = Convert.FromBase64String(F(map[0], "Data"));
            Assert.Equal(4326, BitConverter.ToInt32(north, 0));   // SQL Server's binary form: SRID, version, properties, points
            Assert.Equal(1, north[4]);
            // the wavy coast (12 points) reduced to the 5 of a rectangle; the lake keeps its 5
            Assert.Equal(10, BitConverter.ToInt32(north, 6));
        }

        [Fact]
        public void GetMapById2_draws_polygons_lines_and_points_as_xaml_paths()
        {
            var map = Call("", "GetMapById2", ("level", 2), ("id", 1), ("data", ""));

            Assert.Equal("11,12,13,14", Ids(map));
            Assert.Equal("North (old)", F(map[0], "LongName"));
            string north = Xaml(map[0]).Single();
            Assert.StartsWith("M 10,52 14,52 ", north);
            Assert.Contains(" M 11,53 11,53.5 11.5,53.5 11.5,53 11,53 Z", north);   // the hole opens its own figure
            Assert.Equal(new[] { "M 10,50 14,50 14,52 10,52 10,50 Z", "M 14.5,50.5 15,50.5 15,51 14.5,51 14.5,50.5 Z" }, Xaml(map[1]));
            Assert.Equal(new[] { "M 11,52.5 L 13,52.5 M 12,51.5 L 12 53.5" }, Xaml(map[3]));   // a cross for the capital
            Assert.All(map, p => Assert.Equal("true", F(p, "LabelPositionSet")));
            Assert.Equal("12", F(map[3], "LabelX"));
        }

        [Fact]
        public void GetMapById2_densifies_lines_along_great_circles()
        {
            var river = Call("", "GetMapById2", ("level", 2), ("id", 13), ("data", "River")).Single();

            // 10.5,50.2 -> 12,51.5 -> 13.8,53.9: steps of at most 1 degree give 1 + 2 new points,
            // drawn out and back
            string[] pairs = Xaml(river).Single().Substring(2).Trim().Split(' ');
            Assert.Equal(12, pairs.Length);
            Assert.Equal(new[] { "10.5,50.2", "12,51.5", "13.8,53.9" }, new[] { pairs[0], pairs[2], pairs[5] });
            Assert.Equal(pairs.Take(6), pairs.Skip(6).Reverse());
        }

        [Fact]
        public void GetMapByKey_returns_the_keyed_regions_in_key_order()
        {
            var map = Call("", "GetMapByKey", ("key", "12,11"));
            Assert.Equal("12,11", Ids(map));
            Assert.Equal("_c`|@_sdpH_glW??_seK~flW??~reK", Xaml(map[0])[0]);

            var bytes = Call("GisBytes/", "GetMapByKey", ("key", "11"));
            Assert.Equal(10, BitConverter.ToInt32(Convert.FromBase64String(F(bytes.Single(), "Data")), 6));
        }

        [Fact]
        public void GetMapByKey2_returns_xaml_paths_of_the_keyed_shapes()
        {
            var map = Call("GisBytes/", "GetMapByKey2", ("key", "14,13"));
            Assert.Equal("14,13", Ids(map));
            Assert.Equal("M 11,52.5 L 13,52.5 M 12,51.5 L 12 53.5", Xaml(map[0]).Single());
            Assert.Null(F(map[1], "Data"));
        }

        [Fact]
        public void GetGISList_lists_the_maps_that_open_at_a_point()
        {
            var maps = Call("", "GetGISList", ("longitude", 12.0), ("latitude", 51.0), ("data", ""));
            var m = maps.Single();
            Assert.Equal(new[] { "1", "2", "Northland", "NL" }, new[] { F(m, "ID"), F(m, "Level"), F(m, "Type"), F(m, "Data") });

            Assert.Empty(Call("", "GetGISList", ("longitude", 0.0), ("latitude", 0.0), ("data", "")));
        }

        [Fact]
        public void A_region_without_a_shape_gives_an_empty_map()
        {
            Assert.Empty(Call("", "GetMapById", ("level", 2), ("id", 15), ("data", "")));
            Assert.Empty(Call("", "GetMapById2", ("level", 2), ("id", 15), ("data", "")));
            Assert.Empty(Call("GisBytes/", "GetMapById", ("level", 2), ("id", 15), ("data", "")));
        }
    }
}
