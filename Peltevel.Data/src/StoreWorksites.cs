/*
 * Concrete IndexedDB store type that IndexedDbService can use as STORE. It adds nothing beyond the
 * base constructor.
 */
using Microsoft.JSInterop;
using Peltevel.Interfaces;
using Peltevel.Data.IndexedDb;

namespace Peltevel.Data
{
    public class StoreWorksites<T> : IndexedDbSource<T> where T : IRecord<T>, new()
    {
        public StoreWorksites(IJSRuntime jSRuntime, string name, int version)
            : base(jSRuntime, name, version) { }
    }
}
