/*
 * Builds the root render tree by hand: the theme, dialog and alert components come first as
 * siblings, then a Router. For each route that matches, the Router renders the page through
 * RouteView.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using MudBlazor;
using Peltevel.Common.Components.Alerts;

namespace Peltevel.App
{
    /// <summary>
    /// The root: MudBlazor's theme and dialog providers, the main alert, and the router over the
    /// app's pages.
    /// </summary>
    public class App : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudThemeProvider>(0);
            builder.CloseComponent();
            builder.OpenComponent<MudDialogProvider>(1);
            builder.CloseComponent();
            builder.OpenComponent<AlertMain>(2);
            builder.CloseComponent();
            builder.OpenComponent<Router>(3);
            // The Router finds pages by the Route attributes on components in this assembly, such
            // as those in Pages.
            builder.AddAttribute(4, "AppAssembly", typeof(App).Assembly);
            // For each match, Found returns a fragment that renders RouteView with that match's
            // route data.
            builder.AddAttribute(5, "Found", (RenderFragment<RouteData>)(routeData => page =>
            {
                page.OpenComponent<RouteView>(6);
                page.AddAttribute(7, "RouteData", routeData);
                page.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
