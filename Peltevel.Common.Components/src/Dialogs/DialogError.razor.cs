/*
 * Renders the body of an error dialog opened through MudBlazor's dialog service, with the
 * ContentText parameter as the message and Cancel and Ok buttons. The dialog instance arrives as a
 * cascading parameter. Each button closes the dialog through that instance, so the code that
 * opened it receives a result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Reflection.Metadata;

namespace Peltevel.Common.Components.Dialogs
{
    public class DialogError : ComponentBase
    {
        #region Injected Services
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }
        #endregion Services

        #region Parameters
        [Parameter]
        public string ContentText { get; set; }

        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed constants so the diffing algorithm can match frames
            // between renders.
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.AddContent(2, ContentText);
            }));
            builder.AddAttribute(3, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(4);
                actions.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(6, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(7, "Cancel");
                }));
                actions.CloseComponent();
                // Literal whitespace between the two buttons, as markup spacing would produce.
                actions.AddMarkupContent(8, "\r\n        ");
                actions.OpenComponent<MudButton>(9);
                actions.AddAttribute(10, "Color", Color.Primary);
                actions.AddAttribute(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                actions.AddAttribute(12, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(13, "Ok");
                }));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void Submit()
        {
            // Closing with Ok(true) lets the caller tell confirmation from cancellation by
            // checking the result's Canceled flag.
            MudDialog.Close(DialogResult.Ok(true));
        }

        private void Cancel()
        {
            // Cancelling yields a canceled result that carries no data.
            MudDialog.Cancel();
        }


    }
}
