using System;
using System.Collections;

namespace Peltevel.Common.ErrorTypes
{
    /// <summary>
    /// An error shown to the user; a panic also carries the exception behind it.
    /// </summary>
    public sealed record ErrorBasic(string Message, Exception Exception, bool IsPanic);

    public enum ValidationFailureType
    {
        NoFailure,
        EmptyId,
        BlankString,
        StringTooLong
    }

    public sealed record ValidationFailure(string Text, ValidationFailureType Type);

    /// <summary>
    /// What a store read or write can fail with. The cases compare by value, the exceptions in them
    /// by reference.
    /// </summary>
    public abstract record DbError : IStructuralEquatable
    {
        public sealed record DbReadError(string Item) : DbError;

        public sealed record DbReadPanicError(Exception Item1, string Item2) : DbError;

        public sealed record DbWritePanicError(Exception Item1, string Item2) : DbError;

        public bool Equals(object other, IEqualityComparer comparer) => Equals(other);

        public int GetHashCode(IEqualityComparer comparer) => GetHashCode();
    }
}
