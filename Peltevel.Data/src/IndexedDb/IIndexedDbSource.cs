/*
 * Exposes the IndexedDB set of T records that a store holds.
 */
using Blazor.IndexedDB.WebAssembly;
using Peltevel.Interfaces;

namespace Peltevel.Data.IndexedDb
{
    public interface IIndexedDbSource<T>  where T : IRecord<T>, new()
    {
        IndexedSet<T> Data { get; set; }
    }
}
