/*
 * Declares three routed pages, each built with RenderTreeBuilder. The root shows an add link above
 * the worksite cards. The add page shows the edit card with / as its EndPointLink. The map page
 * passes its two route values to a map centred on them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Peltevel.Ft.Worksites;
using Peltevel.Map.Components;

namespace Peltevel.App
{
    [Route("/")]
    public class WorksitesPage : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(2);
                // xs 12 makes the link's item span the full row of the grid.
                grid.AddAttribute(3, "xs", 12);
                grid.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudLink>(5);
                    item.AddAttribute(6, "Href", "/worksites/add");
                    item.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(8, "Add worksite")));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
                grid.OpenComponent<WorksiteList.AsCards.Component>(9);
                // NewestFirst makes applyRequest sort the cards by Id, highest first.
                grid.AddAttribute(10, "Request", new WorksiteList.Request(null, WorksiteList.Order.NewestFirst));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    [Route("/worksites/add")]
    public class WorksiteAddPage : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<WorksiteEdit.AsCard.Component>(0);
            builder.AddAttribute(1, "EndPointLink", "/");
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// The double constraints keep a non-numeric segment from matching this route, and the two
    /// segments bind to Latitude and Longitude by name.
    /// </summary>
    [Route("/map/{Latitude:double}/{Longitude:double}")]
    public class MapPage : ComponentBase
    {
        #region Parameters
        [Parameter]
        public double Latitude { get; set; }

        [Parameter]
        public double Longitude { get; set; }
        #endregion Parameters

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MapCenteredToPosition>(0);
            builder.AddAttribute(1, "Latitude", Latitude);
            builder.AddAttribute(2, "Longitude", Longitude);
            builder.CloseComponent();
        }
    }
}
