// Stand-in for the package Blazor.IndexedDB.WebAssembly, which keeps records in the browser's
// IndexedDB through JS and is not served here. This one keeps each database in memory, for the
// lifetime of the IndexedDbFactory that made it, as JSON, the way the browser stores copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Blazor.IndexedDB.WebAssembly
{
    public interface IIndexedDbFactory
    {
        Task<T> Create<T>() where T : IndexedDb;
    }

    public class IndexedDbFactory : IIndexedDbFactory
    {
        private readonly IJSRuntime jsRuntime;
        private readonly Dictionary<string, Dictionary<string, string>> databases = new();

        public IndexedDbFactory(IJSRuntime jsRuntime)
        {
            this.jsRuntime = jsRuntime;
        }

        /// <summary>
        /// Makes T through its (IJSRuntime, name, version) constructor and fills each IndexedSet
        /// property with copies of what was last saved under that database and set.
        /// </summary>
        public Task<T> Create<T>() where T : IndexedDb
        {
            string name = typeof(T).FullName;
            T db = (T)Activator.CreateInstance(typeof(T), jsRuntime, name, 1);
            lock (databases)
            {
                if (!databases.TryGetValue(name, out db.stored))
                    databases[name] = db.stored = new Dictionary<string, string>();
            }
            lock (db.stored)
            {
                foreach (PropertyInfo set in db.Sets())
                {
                    var indexedSet = (IStoredSet)Activator.CreateInstance(set.PropertyType, true);
                    if (db.stored.TryGetValue(set.Name, out string json))
                        indexedSet.Load(json);
                    set.SetValue(db, indexedSet);
                }
            }
            return Task.FromResult(db);
        }
    }

    public abstract class IndexedDb : IDisposable
    {
        internal Dictionary<string, string> stored;

        protected IndexedDb(IJSRuntime jSRuntime, string name, int version)
        {
        }

        internal IEnumerable<PropertyInfo> Sets()
        {
            foreach (PropertyInfo property in GetType().GetProperties())
                if (property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(IndexedSet<>))
                    yield return property;
        }

        /// <summary>
        /// Stores each set's current records, changes to records already loaded included.
        /// </summary>
        public Task SaveChanges()
        {
            lock (stored)
            {
                foreach (PropertyInfo set in Sets())
                    stored[set.Name] = ((IStoredSet)set.GetValue(this)).Save();
            }
            return Task.CompletedTask;
        }

        public void Dispose()
        {
        }
    }

    internal interface IStoredSet
    {
        void Load(string json);
        string Save();
    }

    public class IndexedSet<T> : IEnumerable<T>, IStoredSet
    {
        private List<T> records = new();

        internal IndexedSet()
        {
        }

        public int Count => records.Count;

        public void Add(T record) => records.Add(record);

        void IStoredSet.Load(string json) => records = JsonSerializer.Deserialize<List<T>>(json);

        string IStoredSet.Save() => JsonSerializer.Serialize(records);

        public IEnumerator<T> GetEnumerator() => records.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
