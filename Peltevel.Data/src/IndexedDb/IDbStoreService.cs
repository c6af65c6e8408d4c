/*
 * Contract for storing records of type T and reading them back, either all at once or by Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Peltevel.Interfaces;

namespace Peltevel.Data.IndexedDb
{
    public interface IDbStoreService<STORE, T> where T : IRecord<T>, new()
    {
        Task Write(T data);
        Task<IEnumerable<T>> Read();
        Task<T> Read(Guid id);
    }
}
