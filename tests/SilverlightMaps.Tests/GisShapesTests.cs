/*
 * Each test asks the portal's GISMapService for shapes and compares them, decoded, with fixed
 * point strings. Generated-client calls report through a Completed event, which completes a
 * TaskCompletionSource that Wait blocks on. GisShapeDecoder.DecodeFigures turns each path string
 * into figures, and Points writes them in the same "x,y | x,y" form as the constants. One test
 * posts a raw SOAP envelope instead of using the client, and one reads the static map files the
 * site serves beside its xaps. The collection fixture supplies the site's base URL, and each test
 * builds its own client from it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml.Linq;
using SilverlightMaps.GISMapService;
using Xunit;

namespace SilverlightMaps.Tests
{
    /// <summary>
    /// The map's shapes from the portal's GISMapService (GisClient, as Map.SetGisData and
    /// SetGisDataByKey ask for them) and their decoding into the points Map draws, on the sample
    /// map of 002_BIPortal/sql/gis.sql: one level down from Northland (1), North (11, with a lake)
    /// and South (12, with an island); the river, the capital and Fens have no rings.
    /// </summary>
    [Collection("BIPortal site")]
    public class GisShapesTests
    {
        /// <summary>
        /// Rings are separated by " | ". North's first ring is its outline, closed by repeating
        /// 10,52, and the second ring is its lake, closing back at 11,53.
        /// </summary>
        const string NorthRings = "10,52 14,52 14,54 13.5,54.01 13,54 12.5,54.01 12,54 11.5,54.01 11,54 10.5,54.01 10,54 10,52 | 11,53 11,53.5 11.5,53.5 11.5,53 11,53";
        /// <summary>
        /// South's second ring lies east of 14, outside the first ring, so it is the island.
        /// </summary>
        const string SouthRings = "10,50 14,50 14,52 10,52 10,50 | 14.5,50.5 15,50.5 15,51 14.5,51 14.5,50.5";

        readonly string _endpoint;

        public GisShapesTests(SiteFixture site) { _endpoint = site.BaseUrl + "Services/GISMapService.asmx"; }

        /// <summary>The figures of the shape's entries as "x,y x,y | x,y ...".</summary>
        static string Points(IEnumerable<string> xaml) =>
            string.Join(" | ", xaml.SelectMany(GisShapeDecoder.DecodeFigures)
                .Select(f => string.Join(" ", f.Select(p => p.X.ToString("0.#####", CultureInfo.InvariantCulture) + "," + p.Y.ToString("0.#####", CultureInfo.InvariantCulture)))));

        /// <summary>
        /// Blocks for up to a minute, so a service that never answers fails the test instead of
        /// hanging it. Result is read only after the wait has succeeded.
        /// </summary>
        static T Wait<T>(TaskCompletionSource<T> done)
        {
            Assert.True(done.Task.Wait(60000), "no answer from GISMapService");
            return done.Task.Result;
        }

        [Fact]
        public void GetMapById_gives_the_regions_and_their_rings_decode_to_the_sample_points()
        {
            var client = GisClient.Create(_endpoint);
            var done = new TaskCompletionSource<GetMapByIdCompletedEventArgs>();
            // The handler may run on any thread; the task hands its arguments back to the test
            // thread.
            client.GetMapByIdCompleted += (s, e) => done.SetResult(e);
            client.GetMapByIdAsync(2, 1, "");
            List<GISPath> map = Wait(done).Result;

            Assert.Equal(new[] { "11", "12" }, map.Select(p => p.ID));
            Assert.Equal(new[] { "North ", "South" }, map.Select(p => p.LongName));   // the service cuts "(old)"
            Assert.Equal(NorthRings, Points(map[0].Xaml));
            Assert.Equal(SouthRings, Points(map[1].Xaml));
        }

        [Fact]
        public void GetMapByKey_gives_the_keyed_regions_in_the_keys_order()
        {
            var client = GisClient.Create(_endpoint);
            var done = new TaskCompletionSource<GetMapByKeyCompletedEventArgs>();
            client.GetMapByKeyCompleted += (s, e) => done.SetResult(e);
            client.GetMapByKeyAsync("12,11");
            List<GISPath> map = Wait(done).Result;

            // South comes first here, so the service follows the order of the key list rather than
            // ID order.
            Assert.Equal(new[] { "12", "11" }, map.Select(p => p.ID));
            Assert.Equal(SouthRings, Points(map[0].Xaml));
            Assert.Equal(NorthRings, Points(map[1].Xaml));
        }

        [Fact]
        public void Xaml_path_data_of_GetMapByKey2_decodes_to_the_same_points()
        {
            // GetMapByKey2 writes the shapes as XAML path data ("M x,y ... M ... Z") instead.
            var web = new WebClient();
            // Without the generated client, the SOAP 1.1 call needs both the XML content type and
            // the quoted SOAPAction header.
            web.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
            web.Headers["SOAPAction"] = "\"http://teltatia.com/GetMapByKey2\"";
            string answer = web.UploadString(_endpoint, "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                "<GetMapByKey2 xmlns=\"http://teltatia.com/\"><key>11,12</key></GetMapByKey2></soap:Body></soap:Envelope>");
            XNamespace t = "http://teltatia.com/";
            // Descendants finds the paths at any depth in the envelope. The key "11,12" puts North
            // at index 0.
            var paths = XDocument.Parse(answer).Descendants(t + "GISPath").ToList();

            // Each child of the Xaml element holds one path-data string.
            Assert.Equal(NorthRings, Points(paths[0].Element(t + "Xaml").Elements().Select(x => x.Value)));
            Assert.Equal(SouthRings, Points(paths[1].Element(t + "Xaml").Elements().Select(x => x.Value)));
        }

        [Fact]
        public void The_XML_map_beside_the_xaps_holds_the_areas_its_list_names()
        {
            // Map.LoadXmlMapsList reads ClientBin/maps.xml; Map.SetMapData the map's <name>.xml as a List<GISPath>.
            string clientBin = _endpoint.Replace("Services/GISMapService.asmx", "ClientBin/");
            // Single throws unless maps.xml lists exactly one map named World.
            var map = XElement.Parse(new WebClient().DownloadString(clientBin + "maps.xml")).Elements("Map").Single(m => (string)m.Attribute("Name") == "World");
            List<GISPath> paths;
            using (var stream = new WebClient().OpenRead(clientBin + "world.xml"))
                paths = (List<GISPath>)new DataContractSerializer(typeof(List<GISPath>)).ReadObject(stream);

            // The areas' IDs must match the serialized paths one for one and in order, so Area n
            // describes paths[n].
            Assert.Equal(map.Elements("Area").Select(a => (string)a.Attribute("ID")), paths.Select(p => p.ID));
            Assert.Equal(new[] { "north", "south" }, map.Elements("Area").Select(a => (string)a.Attribute("Key")));
            Assert.Equal("0,200 400,200 400,0 350,-1 300,0 250,-1 200,0 150,-1 100,0 50,-1 0,0 0,200 | 100,100 100,50 150,50 150,100 100,100", Points(paths[0].Xaml));
            // South's single Xaml entry decodes to two figures.
            Assert.Equal(2, GisShapeDecoder.DecodeFigures(paths[1].Xaml.Single()).Count);   // South and its island
        }

        [Fact]
        public void GetGISList_offers_the_map_one_level_down_at_a_point_of_a_region()
        {
            // What App's drill-down menu lists for a click at 12 E, 51 N (in Northland).
            var client = GisClient.Create(_endpoint);
            var done = new TaskCompletionSource<GetGISListCompletedEventArgs>();
            client.GetGISListCompleted += (s, e) => done.SetResult(e);
            client.GetGISListAsync(12, 51, "");
            GISMap map = Wait(done).Result.Single();

            // The tuple compares ID, level and type in one assertion.
            Assert.Equal((1, 2, "Northland"), (map.ID, map.Level, map.Type));
        }
    }
}
