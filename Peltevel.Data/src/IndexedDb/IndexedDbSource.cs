/*
 * Base IndexedDB context that holds one record set named Data. Subclasses pass the JS runtime,
 * database name and version through to the library.
 */
using Blazor.IndexedDB.WebAssembly;
using Microsoft.JSInterop;
using Peltevel.Interfaces;

namespace Peltevel.Data.IndexedDb
{
    public abstract class IndexedDbSource<T> : Blazor.IndexedDB.WebAssembly.IndexedDb, IIndexedDbSource<T> 
        where T : IRecord<T>, new()  
    {   
        public IndexedSet<T> Data { get; set; }
              
        public IndexedDbSource(IJSRuntime jSRuntime, string name, int version) : base(jSRuntime, name, version)
        {
        }
    }
}
