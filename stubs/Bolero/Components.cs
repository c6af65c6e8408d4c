// Stand-in for the package Bolero (the Elmish host for Blazor), which is not served here: the
// components that run an Elmish program, or show a model handed in, as Blazor components.
using Elmish;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FSharp.Core;

namespace Bolero
{
    /// <summary>
    /// Runs its Elmish Program, with itself as argument, when initialised; Elmish runs the loop.
    /// </summary>
    public abstract class ProgramComponent<TModel, TMessage> : ComponentBase
    {
        private Program<ProgramComponent<TModel, TMessage>, TModel, TMessage, Node> program;
        private TModel model;
        private FSharpFunc<TMessage, Unit> dispatch;

        public abstract Program<ProgramComponent<TModel, TMessage>, TModel, TMessage, Node> Program { get; }

        protected override void OnInitialized()
        {
            program = ProgramModule.withSetState(FuncConvert.FromAction<TModel, FSharpFunc<TMessage, Unit>>(SetState), Program);
            ProgramModule.runWith(this, program);
        }

        private void SetState(TModel model, FSharpFunc<TMessage, Unit> dispatch)
        {
            this.model = model;
            this.dispatch = dispatch;
            InvokeAsync(StateHasChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (dispatch != null)
                FSharpFunc<TModel, FSharpFunc<TMessage, Unit>>.InvokeFast(ProgramModule.view(program), model, dispatch)
                    .Render(builder, 0, this);
        }
    }

    /// <summary>
    /// Shows the Model it is handed through its View; messages go to the Dispatch it is handed.
    /// </summary>
    public abstract class ElmishComponent<TModel, TMessage> : ComponentBase
    {
        #region Parameters
        [Parameter]
        public TModel Model { get; set; }

        [Parameter]
        public FSharpFunc<TMessage, Unit> Dispatch { get; set; }
        #endregion Parameters

        public abstract Node View(TModel model, FSharpFunc<TMessage, Unit> dispatch);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            View(Model, Dispatch).Render(builder, 0, this);
        }
    }
}
