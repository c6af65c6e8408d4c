/*
 * Stores and reads records in a browser IndexedDB database. Each call asks the factory for a fresh
 * STORE context and works on its Data set. On writes, it saves the changes before the context is
 * disposed. Write either adds a record or merges it into the existing record with the same Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazor.IndexedDB.WebAssembly;
using Peltevel.Interfaces;

namespace Peltevel.Data.IndexedDb
{
    public class IndexedDbService<STORE, T> : IDbStoreService<STORE, T>
        where STORE : IndexedDbSource<T>
        where T : IRecord<T>, new()
    {
        private readonly IIndexedDbFactory dbFactory;

        public IndexedDbService(IIndexedDbFactory indexedDbFactory)
        {
            dbFactory = indexedDbFactory;
        }

        public async Task Write(T data)
        {
            await SaveData(dbFactory, data);
        }

        public async Task<IEnumerable<T>> Read()
        {
            return await ReadData(dbFactory);
        }

        public async Task<T> Read(Guid id)
        {
            // SingleOrDefault returns null when no record has this id, and throws if more than one
            // record does.
            return (await ReadData(dbFactory)).SingleOrDefault(x => x.Id == id);
        }

        private static async Task SaveData(IIndexedDbFactory dbFactory, T data)
        {
            using STORE source = await dbFactory.Create<STORE>();
            if (source.Data == null || source.Data.Count == 0)
            {
                source.Data.Add(data);
            }
            else
            {
                T oldData = source.Data.SingleOrDefault(x => x.Id == data.Id);
                // A record that matches by Id is merged through CopyProperties instead of being
                // added a second time.
                if (oldData == null)
                    source.Data.Add(data);
                else
                    data.CopyProperties(ref oldData);                   
            }
            // Changes are persisted only here, before the using declaration disposes the store.
            await source.SaveChanges();
        }

        private static async Task<IEnumerable<T>> ReadData(IIndexedDbFactory dbFactory)
        {
            using STORE source = await dbFactory.Create<STORE>();
            return source.Data;
        }
    }
}
