/*
 * Starts the WebAssembly host with App mounted on the #app element and registers services as
 * singletons: MudBlazor's, the alert service, the database factory and two worksite store layers.
 */
using System.Threading.Tasks;
using Blazor.IndexedDB.WebAssembly;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Peltevel.Common.Components;
using Peltevel.Data;
using Peltevel.Data.IndexedDb;
using WorksiteDto = Peltevel.Ft.Worksites.Dto.WorksiteDto;

namespace Peltevel.App
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");

            builder.Services.AddMudServices();
            builder.Services.AddSingleton<AlertMainService>();
            // A singleton: the stand-in factory holds the data while the page is open.
            builder.Services.AddSingleton<IIndexedDbFactory, IndexedDbFactory>();
            // The worksite store service; the Elmish wrapper registered next takes it as its
            // IDbStoreService constructor argument, so that wrapper cannot be resolved without
            // this line.
            builder.Services.AddSingleton<IDbStoreService<StoreWorksites<WorksiteDto>, WorksiteDto>, IndexedDbService<StoreWorksites<WorksiteDto>, WorksiteDto>>();
            builder.Services.AddSingleton<Peltevel.IndexedDb.IndexedDbServ.IndexedDbService<StoreWorksites<WorksiteDto>, WorksiteDto>>();

            await builder.Build().RunAsync();
        }
    }
}
