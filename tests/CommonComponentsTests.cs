/*
 * Tests the alert and error dialog with bUnit on a MudTestContext. The alert is driven through the
 * AlertMainService registered in the constructor. Each dialog test renders a MudDialogProvider,
 * opens DialogError through IDialogService and clicks one of its buttons.
 */
using System.Linq;
using System.Threading.Tasks;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Peltevel.Common.Components;
using Peltevel.Common.Components.Alerts;
using Peltevel.Common.Components.Dialogs;
using Xunit;

namespace Peltevel.Tests
{
    public class CommonComponentsTests : MudTestContext
    {
        public CommonComponentsTests()
        {
            Services.AddSingleton<AlertMainService>();
        }

        [Fact]
        public void AlertMain_shows_what_the_service_asks_for_and_hides_it()
        {
            var service = Services.GetRequiredService<AlertMainService>();
            // ContentText alone shows no alert; one appears only after the service asks.
            var cut = Render<AlertMain>(p => p.Add(a => a.ContentText, "From the parent"));
            Assert.Empty(cut.FindComponents<MudAlert>());

            // Runs on the renderer's dispatcher, and the lookups that follow expect the re-render
            // to have happened already.
            cut.InvokeAsync(() => service.Show("Disk full", Severity.Warning));
            var alert = cut.FindComponent<MudAlert>();
            Assert.Equal(Severity.Warning, alert.Instance.Severity);
            Assert.Contains("Disk full", alert.Markup);

            cut.InvokeAsync(service.Hide);
            Assert.Empty(cut.FindComponents<MudAlert>());
        }

        private async Task<(IRenderedComponent<MudDialogProvider>, IDialogReference)> OpenDialogError(string text)
        {
            var provider = Render<MudDialogProvider>();
            var parameters = new DialogParameters { { "ContentText", text } };
            // Show runs on the dispatcher because it changes the provider's rendered state; the
            // reference's Result completes when the dialog closes.
            var reference = await provider.InvokeAsync(() =>
                Services.GetRequiredService<IDialogService>().Show<DialogError>("Fatal Error", parameters));
            return (provider, reference);
        }

        [Fact]
        public async Task DialogError_shows_its_text_and_Ok_closes_it_with_true()
        {
            var (provider, reference) = await OpenDialogError("Store is gone");
            Assert.Contains("Store is gone", provider.Markup);

            // Single throws unless exactly one button's text contains Ok, so the test also pins
            // the dialog's buttons.
            provider.FindAll("button").Single(b => b.TextContent.Contains("Ok")).Click();
            var result = await reference.Result;
            Assert.False(result.Canceled);
            // Data is an object, so the boxed true is what gets compared.
            Assert.Equal(true, result.Data);
            // Once closed, the dialog's text is gone from the provider's markup.
            Assert.DoesNotContain("Store is gone", provider.Markup);
        }

        [Fact]
        public async Task DialogError_Cancel_cancels_it()
        {
            var (provider, reference) = await OpenDialogError("Store is gone");
            provider.FindAll("button").Single(b => b.TextContent.Contains("Cancel")).Click();
            Assert.True((await reference.Result).Canceled);
        }
    }
}
