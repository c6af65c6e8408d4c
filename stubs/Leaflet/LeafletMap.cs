// Stand-in for the package Darnton.Blazor.Leaflet, the Leaflet map renderer, which is not served
// here. It draws no tiles and runs no JS: it renders one div whose id is the map's element id and
// which carries the centre and zoom as attributes.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Darnton.Blazor.Leaflet.LeafletMap
{
    public record LatLng(double Lat, double Lng);

    public class MapOptions
    {
        public LatLng Center { get; set; }
        public int Zoom { get; set; }
    }

    public record Map(string ElementId, MapOptions Options);

    public class TileLayerOptions
    {
        public string Attribution { get; set; }
    }

    public record TileLayer(string UrlTemplate, TileLayerOptions Options);

    public class LeafletMap : ComponentBase
    {
        #region Parameters
        [Parameter]
        public Map Map { get; set; }

        [Parameter]
        public TileLayer TileLayer { get; set; }
        #endregion Parameters

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", Map.ElementId);
            builder.AddAttribute(2, "data-center", string.Format(CultureInfo.InvariantCulture, "{0},{1}", Map.Options.Center.Lat, Map.Options.Center.Lng));
            builder.AddAttribute(3, "data-zoom", Map.Options.Zoom);
            builder.CloseElement();
        }
    }
}
