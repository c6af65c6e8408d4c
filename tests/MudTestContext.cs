using Bunit;
using MudBlazor.Services;

namespace Peltevel.Tests
{
    /// <summary>
    /// A bUnit context with MudBlazor's services; MudBlazor's services dispose only asynchronously.
    /// </summary>
    public abstract class MudTestContext : BunitContext
    {
        protected MudTestContext()
        {
            Services.AddMudServices();
            JSInterop.Mode = JSRuntimeMode.Loose;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                DisposeAsyncCore().AsTask().GetAwaiter().GetResult();
            base.Dispose(false);
        }
    }
}
