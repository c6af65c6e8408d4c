/*
 * Renders one worksite as a MudBlazor card built from Bolero nodes. The card holds an h6 title
 * with the name and, when the failure type is not NoFailure, that failure's text in the error
 * colour. Component renders the same view for a WorksiteViewModel passed in as its Model.
 */
using System;
using Bolero;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using MudBlazor;
using Peltevel.Common.ErrorTypes;

namespace Peltevel.Ft.Worksites {
    public static partial class WorksiteView {

        /// <summary>
        /// One worksite as a card shows it; a corrupted record comes with its failure.
        /// </summary>
        public sealed record WorksiteViewModel(Guid Id, string Name, ValidationFailure Failure);

        /// <summary>
        /// The card raises no event of its own; the list takes any card message as a re-render.
        /// </summary>
        public record Message {

            /// <summary>
            /// Internal, so outside this assembly the only instance is Rendered, tag 0.
            /// </summary>
            internal Message(int tag) {
                Tag = tag;
            }

            public int Tag { get; }

            public static Message Rendered { get; } = new Message(0);
        }

        public static partial class AsCard {

            public static Node view(WorksiteViewModel model, FSharpFunc<Message, Unit> dispatch) {
                var content = ListModule.OfArray(new[] {
                    Node.NewComponent(typeof(MudText), ListModule.OfArray(new[] { Attr.NewAttr("Typo", Typo.h6) }),
                        ListModule.OfArray(new[] { Node.NewText(model.Name) }))
                });
                // Failure is read for every model, so a valid record must still carry one with
                // Type NoFailure.
                if (model.Failure.Type != ValidationFailureType.NoFailure)
                    content = ListModule.Append(content, ListModule.OfArray(new[] {
                        Node.NewComponent(typeof(MudText), ListModule.OfArray(new[] { Attr.NewAttr("Color", Color.Error) }),
                            ListModule.OfArray(new[] { Node.NewText(model.Failure.Text) }))
                    }));

                // The single MudCardContent becomes the card's ChildContent when the node renders,
                // and the content list becomes that child's own ChildContent.
                return Node.NewComponent(typeof(MudCard), ListModule.OfArray(new[] { Attr.NewAttr("Elevation", 2) }),
                    ListModule.OfArray(new[] { Node.NewComponent(typeof(MudCardContent), FSharpList<Attr>.Empty, content) }));
            }

            public class Component : ElmishComponent<WorksiteViewModel, Message> {
                public override Node View(WorksiteViewModel model, FSharpFunc<Message, Unit> dispatch) => view(model, dispatch);
            }
        }
    }
}
