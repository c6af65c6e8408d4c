/*
 * Abstract base records keyed by a Guid, plus a generic variant that copies its properties onto
 * another record.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Peltevel.Interfaces
{
    public abstract class IRecord
    {
        [Key]
        public Guid Id { get; set; }
    }

    public abstract class IRecord<R> : IRecord
    {
        /// <summary>
        /// Because the target is passed by ref, an implementation may also replace the caller's
        /// reference.
        /// </summary>
        public abstract void CopyProperties<T>(ref T recordToUpdate) where T : R;
    }
}
