/*
 * Checks the IndexedDB-backed record store through bUnit's JS interop, and checks the ordering of
 * sequential ids. Records are written, rewritten by id and read back. Ids from SeqGuid.Create must
 * increase both as Guid values and as text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Blazor.IndexedDB.WebAssembly;
using Bunit;
using Peltevel.Data;
using Peltevel.Data.IndexedDb;
using Peltevel.Interfaces;
using Xunit;

namespace Peltevel.Tests
{
    public class DataTests
    {
        /// <summary>
        /// CopyProperties copies only Text, the one field this record adds.
        /// </summary>
        public class Note : IRecord<Note>
        {
            public string Text { get; set; }

            public override void CopyProperties<T>(ref T recordToUpdate) => recordToUpdate.Text = Text;
        }

        [Fact]
        public async Task IndexedDbService_writes_updates_and_reads_records()
        {
            var store = new IndexedDbService<StoreWorksites<Note>, Note>(new IndexedDbFactory(new BunitJSInterop().JSRuntime));
            Guid first = SeqGuid.Create(), second = SeqGuid.Create();
            await store.Write(new Note { Id = first, Text = "one" });
            await store.Write(new Note { Id = second, Text = "two" });
            // This write reuses the first Id, so the reads below expect the text replaced in place
            // rather than a third record.
            await store.Write(new Note { Id = first, Text = "one, changed" });

            Assert.Equal(new[] { "one, changed", "two" }, (await store.Read()).Select(n => n.Text));
            Assert.Equal("two", (await store.Read(second)).Text);
            Assert.Null(await store.Read(Guid.NewGuid()));
        }

        [Fact]
        public void SeqGuid_gives_ids_that_compare_greater_than_the_one_before()
        {
            Guid previous = SeqGuid.Create();
            for (int i = 0; i < 1000; i++)
            {
                Guid next = SeqGuid.Create();
                Assert.True(next.CompareTo(previous) > 0);
                // Ordinal string order must agree with Guid order, so ids sort alike in either
                // form.
                Assert.True(string.CompareOrdinal(next.ToString(), previous.ToString()) > 0);
                previous = next;
            }
        }
    }
}
