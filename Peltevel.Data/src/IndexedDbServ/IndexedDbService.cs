/*
 * Adapts an IDbStoreService to Elmish. Read and Write start the store call as a Task and wrap it
 * in FSharpAsync, and the private methods turn any exception from the store into an Error result.
 * The async part of ReadAsync or WriteAsync starts as soon as Read or Write is called, and the
 * returned Async only awaits that task.
 */
using System;
using System.Threading.Tasks;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Peltevel.Common.ErrorTypes;
using Peltevel.Data.IndexedDb;
using Peltevel.Interfaces;

namespace Peltevel.IndexedDb.IndexedDbServ
{
    /// <summary>
    /// The store service in the Elmish shape: async results, with what the store throws turned
    /// into a panic DbError.
    /// </summary>
    public class IndexedDbService<STORE, T> where T : IRecord<T>, new()
    {
        private readonly IDbStoreService<STORE, T> store;

        public IndexedDbService(IDbStoreService<STORE, T> store)
        {
            this.store = store;
        }

        public FSharpAsync<FSharpResult<FSharpList<T>, DbError>> Read() => FSharpAsync.AwaitTask(ReadAsync());

        public FSharpAsync<FSharpResult<Unit, DbError>> Write(T data) => FSharpAsync.AwaitTask(WriteAsync(data));

        private async Task<FSharpResult<FSharpList<T>, DbError>> ReadAsync()
        {
            try
            {
                // OfSeq enumerates the store's sequence inside the try, so a failure while reading
                // it also becomes a panic error.
                return FSharpResult<FSharpList<T>, DbError>.NewOk(ListModule.OfSeq(await store.Read()));
            }
            catch (Exception exception)
            {
                // The exception's Message is kept beside the exception as the case's second item.
                return FSharpResult<FSharpList<T>, DbError>.NewError(new DbError.DbReadPanicError(exception, exception.Message));
            }
        }

        private async Task<FSharpResult<Unit, DbError>> WriteAsync(T data)
        {
            try
            {
                await store.Write(data);
                // F# Unit is null from C#, so NewOk(null) is the success value.
                return FSharpResult<Unit, DbError>.NewOk(null);
            }
            catch (Exception exception)
            {
                return FSharpResult<Unit, DbError>.NewError(new DbError.DbWritePanicError(exception, exception.Message));
            }
        }
    }
}
