using System;
using System.Linq;
using Bolero;
using Elmish;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Peltevel.Ft.Worksites {
    public static partial class WorksiteList {
        public static partial class AsCards {

            /// <summary>
            /// A card's messages reach the list as RenderingComponent.
            /// </summary>
            internal static FSharpFunc<T, Unit> WrapDispatch<T>(FSharpFunc<Message, Unit> dispatch) =>
                FSharpFunc<T, Unit>.FromConverter(_ => dispatch.Invoke(Message.RenderingComponent));

            /// <summary>
            /// NewestFirst orders by Id, newest first, since SeqGuid ids are time-ordered;
            /// LastUsedFirst keeps the store's order, as no record holds a time of use. A Limit keeps
            /// the first items only.
            /// </summary>
            internal static FSharpList<WorksiteView.WorksiteViewModel> applyRequest(
                FSharpList<WorksiteView.WorksiteViewModel> items, Request request) {
                var ordered = request.Order == Order.NewestFirst ? items.OrderByDescending(item => item.Id) : items.AsEnumerable();
                return ListModule.OfSeq(request.Limit != null ? ordered.Take(request.Limit.Value) : ordered);
            }

            public partial class Component {
                public override Program<ProgramComponent<WorksiteListModel, Message>, WorksiteListModel, Message, Node> Program =>
                    ProgramModule.mkProgram(
                        CreateInitializer<ProgramComponent<WorksiteListModel, Message>>(this),
                        FuncConvert.FromFunc<Message, WorksiteListModel, Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>>(
                            (msg, model) => update(worksiteDbService, dialogService, msg, model)),
                        FuncConvert.FromFunc<WorksiteListModel, FSharpFunc<Message, Unit>, Node>(view));
            }
        }
    }
}
