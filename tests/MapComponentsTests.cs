/*
 * Renders the position map component and checks both its visible coordinate headings and the
 * Leaflet map it builds: centre, zoom, and OpenStreetMap tiles with attribution.
 */
using Bunit;
using Darnton.Blazor.Leaflet.LeafletMap;
using Peltevel.Map.Components;
using Xunit;

namespace Peltevel.Tests
{
    public class MapComponentsTests : BunitContext
    {
        [Fact]
        public void MapCenteredToPosition_heads_and_centres_the_map_on_the_position()
        {
            var cut = Render<MapCenteredToPosition>(p => p.Add(m => m.Latitude, 60.17).Add(m => m.Longitude, 24.94));
            var headings = cut.FindAll("h5");
            Assert.Equal("Lat=60.17", headings[0].TextContent);
            Assert.Equal("Lon=24.94", headings[1].TextContent);

            var map = cut.FindComponent<LeafletMap>().Instance;
            // The centre must equal the two parameters exactly, and the zoom is expected to be
            // fixed at 16 whatever the position.
            Assert.Equal(new LatLng(60.17, 24.94), map.Map.Options.Center);
            Assert.Equal(16, map.Map.Options.Zoom);
            Assert.Equal("https://{s}.tile.openstreetmap.org/{z}/{x}/{y}.png", map.TileLayer.UrlTemplate);
            Assert.Contains("OpenStreetMap", map.TileLayer.Options.Attribution);
        }
    }
}
