// Stand-in for the package Bolero (the Elmish host for Blazor), which is not served here: the
// Node and Attr that views are built of, and their rendering into a RenderTreeBuilder.
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FSharp.Collections;

namespace Bolero
{
    public abstract class Attr
    {
        public static Attr NewAttr(string name, object value) => new Plain(name, value);

        public static Attr NewExplicitAttr(Func<RenderTreeBuilder, int, object, int> render) => new Explicit(render);

        internal abstract int Render(RenderTreeBuilder builder, int sequence, object receiver);

        private sealed class Plain(string name, object value) : Attr
        {
            internal override int Render(RenderTreeBuilder builder, int sequence, object receiver)
            {
                builder.AddAttribute(sequence, name, value);
                return sequence + 1;
            }
        }

        /// <summary>
        /// Called with the builder, the next sequence and the rendering component; returns the
        /// sequence after the ones it used.
        /// </summary>
        private sealed class Explicit(Func<RenderTreeBuilder, int, object, int> render) : Attr
        {
            internal override int Render(RenderTreeBuilder builder, int sequence, object receiver) =>
                render(builder, sequence, receiver);
        }
    }

    public abstract class Node
    {
        public static Node NewComponent(Type type, FSharpList<Attr> attrs, FSharpList<Node> children) =>
            new Parent(type, null, attrs, children);

        public static Node NewElt(string name, FSharpList<Attr> attrs, FSharpList<Node> children) =>
            new Parent(null, name, attrs, children);

        public static Node NewText(string text) => new Text(text);

        public static Node NewConcat(FSharpList<Node> nodes) => new Parent(null, null, FSharpList<Attr>.Empty, nodes);

        /// <summary>
        /// Renders the node and returns the next sequence number.
        /// </summary>
        internal abstract int Render(RenderTreeBuilder builder, int sequence, object receiver);

        private sealed class Text(string text) : Node
        {
            internal override int Render(RenderTreeBuilder builder, int sequence, object receiver)
            {
                builder.AddContent(sequence, text);
                return sequence + 1;
            }
        }

        /// <summary>
        /// A component (its children become its ChildContent), an element, or, with neither, a
        /// plain concatenation of its children.
        /// </summary>
        private sealed class Parent(Type component, string element, FSharpList<Attr> attrs, FSharpList<Node> children) : Node
        {
            internal override int Render(RenderTreeBuilder builder, int sequence, object receiver)
            {
                if (component != null)
                    builder.OpenComponent(sequence++, component);
                else if (element != null)
                    builder.OpenElement(sequence++, element);
                foreach (Attr attr in attrs)
                    sequence = attr.Render(builder, sequence, receiver);
                if (component != null && !children.IsEmpty)
                    builder.AddAttribute(sequence++, "ChildContent", (RenderFragment)(content => RenderAll(children, content, 0, receiver)));
                else
                    sequence = RenderAll(children, builder, sequence, receiver);
                if (component != null)
                    builder.CloseComponent();
                else if (element != null)
                    builder.CloseElement();
                return sequence;
            }
        }

        internal static int RenderAll(FSharpList<Node> nodes, RenderTreeBuilder builder, int sequence, object receiver)
        {
            foreach (Node node in nodes)
                sequence = node.Render(builder, sequence, receiver);
            return sequence;
        }
    }
}
