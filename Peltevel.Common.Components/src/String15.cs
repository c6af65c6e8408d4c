/*
 * Wraps a string in String15 only after it passes two checks, and returns an F# Result holding
 * either the wrapped text or a ValidationFailure; value unwraps it again.
 */
using Microsoft.FSharp.Core;
using Peltevel.Common.ErrorTypes;

namespace Peltevel.Common
{
    /// <summary>
    /// A non-blank text of at most 15 characters; made only through String15Module.create.
    /// </summary>
    public sealed record String15
    {
        internal String15(string value)
        {
            Value = value;
        }

        internal string Value { get; }
    }

    public static class String15Module
    {
        public static string value(String15 text) => text.Value;

        public static FSharpResult<String15, ValidationFailure> create(string text)
        {
            // Checked first, so null, empty or whitespace-only text, even twenty spaces, fails as
            // BlankString rather than StringTooLong.
            if (string.IsNullOrWhiteSpace(text))
                return FSharpResult<String15, ValidationFailure>.NewError(
                    new ValidationFailure("Must not be blank.", ValidationFailureType.BlankString));
            // Length counts UTF-16 chars, so 15 passes and 16 fails.
            if (text.Length > 15)
                return FSharpResult<String15, ValidationFailure>.NewError(
                    new ValidationFailure("Must be at most 15 characters.", ValidationFailureType.StringTooLong));
            return FSharpResult<String15, ValidationFailure>.NewOk(new String15(text));
        }
    }
}
