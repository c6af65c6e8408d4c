/*
 * Renders a MudAlert only while an alert is active, driven by the shared alert service rather than
 * by its parent. The component subscribes to the service's show and hide events when initialized
 * and unsubscribes on disposal. Each handler updates the text, severity and visibility flag, then
 * requests a re-render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Threading.Tasks;


namespace Peltevel.Common.Components.Alerts
{
    public class AlertMain : ComponentBase, IDisposable
    {
        #region Parameters
        [Parameter]
        public string ContentText { get; set; }

        [Parameter]
        public Severity Severity { get; set; }

        #endregion Parameters

        #region Injected Services
        [Inject]
        private AlertMainService _alertService { get; set; }
        #endregion Services

        #region PrivateProperties
        private bool displayAlert = false;
        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // While hidden, nothing is emitted and the render tree stays empty.
            if (displayAlert)
            {
                builder.OpenComponent<MudAlert>(0);
                builder.AddAttribute(1, "Severity", Severity);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(3, ContentText);
                }));
                builder.CloseComponent();
            }
        }

        protected override void OnInitialized()
        {
            _alertService.OnShowAsyncRequested += ShowAsync;
            _alertService.OnHideAsyncRequested += HideAsync;
        }

        private async Task ShowAsync(string contentText, Severity severity = Severity.Normal)
        {
            ContentText = contentText;
            Severity = severity;
            displayAlert = true;
            // Service events can be raised outside the renderer's dispatcher, so the re-render is
            // marshalled through InvokeAsync; calling StateHasChanged directly from another thread
            // can throw.
            await InvokeAsync(() =>
            {
                StateHasChanged();
            });
        }

        public async Task HideAsync()
        {
            displayAlert = false;
            ContentText = string.Empty;
            Severity = Severity.Normal;

            await InvokeAsync(() =>
            {
                StateHasChanged();
            });
        }

        /// <summary>
        /// Detaching both handlers stops the service, which can outlive this component, from
        /// calling into a disposed instance.
        /// </summary>
        public void Dispose()
        {
            _alertService.OnShowAsyncRequested -= ShowAsync;
            _alertService.OnHideAsyncRequested -= HideAsync;
        }


    }
}
