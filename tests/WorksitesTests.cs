/*
 * Drives the worksite edit card and list through bUnit with MudBlazor and an IndexedDB store, and
 * also calls their update functions directly. Rendered tests type a name, wait for validation to
 * enable or disable Save, click it, then read the store or the navigation URI. Update tests pass a
 * message and a ViewModel and inspect the returned model and command list. A throwing store
 * registered in place of the real one checks where write and read errors surface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazor.IndexedDB.WebAssembly;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.FSharp.Core;
using MudBlazor;
using Peltevel.Common.Components;
using Peltevel.Common.Components.Alerts;
using Peltevel.Common.ErrorTypes;
using Peltevel.Data;
using Peltevel.Data.IndexedDb;
using Peltevel.Ft.Worksites;
using Xunit;
using WorksiteDto = Peltevel.Ft.Worksites.Dto.WorksiteDto;
using IWorksiteStore = Peltevel.Data.IndexedDb.IDbStoreService<Peltevel.Data.StoreWorksites<Peltevel.Ft.Worksites.Dto.WorksiteDto>, Peltevel.Ft.Worksites.Dto.WorksiteDto>;
using WorksiteDbServ = Peltevel.IndexedDb.IndexedDbServ.IndexedDbService<Peltevel.Data.StoreWorksites<Peltevel.Ft.Worksites.Dto.WorksiteDto>, Peltevel.Ft.Worksites.Dto.WorksiteDto>;

namespace Peltevel.Tests
{
    public class WorksitesTests : MudTestContext
    {
        /// <summary>
        /// A store that fails as a broken browser database would.
        /// </summary>
        private class BrokenStore : IWorksiteStore
        {
            /// <summary>
            /// Each member throws from the call itself instead of returning a faulted task; the
            /// first two messages are what the failure test looks for.
            /// </summary>
            public Task Write(WorksiteDto data) => throw new InvalidOperationException("The disk is full.");
            public Task<IEnumerable<WorksiteDto>> Read() => throw new InvalidOperationException("The database is gone.");
            public Task<WorksiteDto> Read(Guid id) => throw new NotSupportedException();
        }

        public WorksitesTests()
        {
            Services.AddSingleton<AlertMainService>();
            Services.AddSingleton<IIndexedDbFactory, IndexedDbFactory>();
            // The Store property reads through this registration, and the failing-store test adds
            // a later one for the same interface.
            Services.AddSingleton<IWorksiteStore, IndexedDbService<StoreWorksites<WorksiteDto>, WorksiteDto>>();
            // The update functions take this separate service type, so it is registered on its
            // own.
            Services.AddSingleton<WorksiteDbServ>();
        }

        private IWorksiteStore Store => Services.GetRequiredService<IWorksiteStore>();

        private IRenderedComponent<WorksiteEdit.AsCard.Component> RenderEditCard() =>
            Render<WorksiteEdit.AsCard.Component>(p => p.Add(c => c.EndPointLink, "/worksites"));

        /// <summary>
        /// Reads the first MudButton the card renders, which the tests treat as Save.
        /// </summary>
        private static bool SaveDisabled(IRenderedComponent<WorksiteEdit.AsCard.Component> cut) =>
            cut.FindComponent<MudButton>().Instance.Disabled;

        [Fact]
        public async Task Adding_a_worksite_stores_it_and_returns_to_the_end_point()
        {
            var cut = RenderEditCard();
            Assert.True(SaveDisabled(cut));

            cut.Find("input").Input("North Quarry");
            // WaitForAssertion retries until re-rendering enables Save, or it times out.
            cut.WaitForAssertion(() => Assert.False(SaveDisabled(cut)));
            cut.Find(".mud-card-actions button").Click();

            var navigation = Services.GetRequiredService<NavigationManager>();
            cut.WaitForAssertion(() => Assert.Equal("http://localhost/worksites", navigation.Uri));
            var stored = Assert.Single(await Store.Read());
            Assert.Equal("North Quarry", stored.NameValue);
            Assert.NotEqual(Guid.Empty, stored.Id);
        }

        [Fact]
        public void A_second_save_while_the_first_is_writing_starts_no_second_write()
        {
            var db = Services.GetRequiredService<WorksiteDbServ>();
            var dialog = Services.GetRequiredService<IDialogService>();
            var navigation = Services.GetRequiredService<NavigationManager>();
            var dto = new WorksiteDto { NameValue = "North Quarry" };

            // The first DbSave on this ViewModel must yield exactly one write command, along with
            // the model to feed back in.
            var (saving, firstWrite) = WorksiteEdit.AsCard.update(db, dialog, navigation, WorksiteEdit.Message.DbSave,
                new WorksiteEdit.ViewModel(dto, "/worksites", true, false, null));
            Guid id = dto.Id;
            // Feeding that model back with another DbSave must yield no command and leave the id
            // assigned on the first pass unchanged.
            var (_, secondWrite) = WorksiteEdit.AsCard.update(db, dialog, navigation, WorksiteEdit.Message.DbSave, saving);

            Assert.Single(firstWrite);
            Assert.Empty(secondWrite);
            Assert.Equal(id, dto.Id);
        }

        [Theory]
        [InlineData("", "Must not be blank.")]
        [InlineData("Sixteen letters!", "Must be at most 15 characters.")]
        public void A_blank_or_too_long_name_keeps_Save_disabled_and_shows_why(string name, string message)
        {
            // A valid name is entered first so the test sees Save go from enabled back to
            // disabled; "Sixteen letters!" has 16 characters, one over the 15 limit in its
            // message.
            var cut = RenderEditCard();
            cut.Find("input").Input("North Quarry");
            cut.WaitForAssertion(() => Assert.False(SaveDisabled(cut)));

            cut.Find("input").Input(name);
            cut.WaitForAssertion(() => Assert.True(SaveDisabled(cut)));
            cut.WaitForAssertion(() => Assert.Contains(message, cut.Markup));
        }

        private async Task StoreWorksite(Guid id, string name) => await Store.Write(new WorksiteDto { Id = id, NameValue = name });

        private IRenderedComponent<WorksiteList.AsCards.Component> RenderList(FSharpOption<int> limit) =>
            Render<WorksiteList.AsCards.Component>(p => p.Add(c => c.Request, new WorksiteList.Request(limit, WorksiteList.Order.NewestFirst)));

        [Fact]
        public async Task The_list_shows_the_newest_worksites_first_up_to_the_limit()
        {
            // SeqGuid ids increase in write order, so East Mine is the newest.
            foreach (string name in new[] { "North Quarry", "South Pit", "East Mine" })
                await StoreWorksite(SeqGuid.Create(), name);

            // A limit of 2 with NewestFirst keeps East Mine and South Pit and drops North Quarry.
            var cut = RenderList(FSharpOption<int>.Some(2));
            cut.WaitForAssertion(() => Assert.Equal(new[] { "East Mine", "South Pit" },
                cut.FindAll(".mud-card").Select(card => card.TextContent.Trim())));
        }

        [Fact]
        public async Task A_stored_record_that_fails_parsing_still_gets_a_card_with_its_failure()
        {
            // A single space is expected to fail as blank, yet the record must still produce a
            // card.
            await StoreWorksite(SeqGuid.Create(), " ");

            // A null FSharpOption is None, so no limit is passed.
            var cut = RenderList(null);
            cut.WaitForAssertion(() => Assert.Contains("Must not be blank.", cut.Find(".mud-card").TextContent));
        }

        [Fact]
        public void A_failing_store_shows_its_error_in_a_dialog_on_save_and_in_the_alert_on_listing()
        {
            // This is added before anything is rendered, and the later registration is the one
            // resolved for this interface.
            Services.AddSingleton<IWorksiteStore>(new BrokenStore());
            // The dialog provider and alert are rendered first so that a save error and a read
            // error have somewhere to appear.
            var dialogs = Render<MudDialogProvider>();
            var alert = Render<AlertMain>();

            var edit = RenderEditCard();
            edit.Find("input").Input("North Quarry");
            edit.WaitForAssertion(() => Assert.False(SaveDisabled(edit)));
            edit.Find(".mud-card-actions button").Click();
            dialogs.WaitForAssertion(() => Assert.Contains("The disk is full.", dialogs.Markup));

            RenderList(null);
            alert.WaitForAssertion(() => Assert.Contains("The database is gone.", alert.Find(".mud-alert").TextContent));
        }

        [Fact]
        public void A_read_error_sets_the_model_error_with_no_dialog_and_no_alert()
        {
            // Fed straight to both update functions, each is expected to copy the message into its
            // model's Error and return no command, so nothing opens a dialog or alert.
            var readError = new DbError.DbReadError("No such store.");
            var db = Services.GetRequiredService<WorksiteDbServ>();
            var dialog = Services.GetRequiredService<IDialogService>();

            var (editModel, editCommands) = WorksiteEdit.AsCard.update(db, dialog, Services.GetRequiredService<NavigationManager>(),
                WorksiteEdit.Message.NewDealWithDbError(readError), new WorksiteEdit.ViewModel(new WorksiteDto(), "/", false, false, null));
            Assert.Equal(new ErrorBasic("No such store.", null, false), editModel.Error.Value);
            Assert.Empty(editCommands);

            var (listModel, listCommands) = WorksiteList.AsCards.update(db, dialog,
                WorksiteList.Message.NewDealWithDbError(readError), WorksiteList.WorksiteListModel.Empty);
            Assert.Equal(new ErrorBasic("No such store.", null, false), listModel.Error.Value);
            Assert.Empty(listCommands);
        }
    }
}
