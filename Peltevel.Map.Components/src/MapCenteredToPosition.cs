/*
 * Renders the Latitude and Longitude parameters as headings above a Leaflet map. OnInitialized
 * builds a map centered on those coordinates at zoom 16, along with an OpenStreetMap tile layer.
 * The render tree then hands both objects to the LeafletMap component. The map object is created
 * only once, so later parameter changes refresh the headings but do not rebuild it.
 */
using Darnton.Blazor.Leaflet;
using Darnton.Blazor.Leaflet.LeafletMap;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Peltevel.Map.Components
{
    public class MapCenteredToPosition : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers 0 to 11 are fixed literals so that render diffing matches the
            // same frames on every render, and they must stay unique.
            builder.AddMarkupContent(0, "<h3>Map (testing)</h3>\r\n");
            builder.OpenElement(1, "h5");
            builder.AddContent(2, "Lat=");
            builder.AddContent(3, Latitude);
            builder.CloseElement();
            builder.AddMarkupContent(4, "\r\n");
            builder.OpenElement(5, "h5");
            builder.AddContent(6, "Lon=");
            builder.AddContent(7, Longitude);
            builder.CloseElement();
            builder.AddMarkupContent(8, "\r\n");
            builder.OpenComponent<LeafletMap>(9);
            builder.AddAttribute(10, "Map", PositionMap);
            builder.AddAttribute(11, "TileLayer", PositionTileLayer);
            builder.CloseComponent();
        }

        protected Darnton.Blazor.Leaflet.LeafletMap.Map PositionMap;

        [Parameter]
        public double Latitude { get; set; }

        [Parameter]
        public double Longitude { get; set; }

        protected TileLayer PositionTileLayer;

        /// <summary>
        /// This runs before the first render, so both fields are set by the time BuildRenderTree
        /// passes them on.
        /// </summary>
        protected override void OnInitialized()
        {
            PositionMap = new Darnton.Blazor.Leaflet.LeafletMap.Map("geolocationPointMap", new MapOptions()
            {
                Center = new LatLng(Latitude, Longitude),
                Zoom = 16
            });

            // Leaflet fills in {s}, {z}, {x} and {y} for each tile with the subdomain, the zoom
            // level and the tile coordinates.
            PositionTileLayer = new TileLayer("https://{s}.tile.openstreetmap.org/{z}/{x}/{y}.png", new TileLayerOptions()
            {
                Attribution = "Map data &copy; <a href=\"https://www.openstreetmap.org/\">OpenStreetMap</a> contributors, <a href=\"https://creativecommons.org/licenses/by-sa/2.0/\">CC-BY-SA</a>"
            });
        }
    }
}
