/*
 * Loads worksite records from an IndexedDB store and shows them as a grid of cards, as an Elmish
 * program hosted by a Bolero component. The initializer seeds the model and sends LoadWorksites.
 * `update` then starts an async read, clears Loading when the result arrives, and routes failures
 * to HandleDbError. It converts the records into card view models, trims them with applyRequest
 * using the model's Request, and stores the resulting page. The model is immutable, so each step
 * builds a new WorksiteListModel that copies every field it does not change, and `view` renders
 * whatever Worksites currently holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bolero;
using Peltevel.Common;
using Peltevel.Common.ErrorTypes;
using Peltevel.Common.Components;
using Peltevel.IndexedDb;
using Microsoft.AspNetCore.Components;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Elmish;
using Serilog;
using MudBlazor;

namespace Peltevel.Ft.Worksites {
    public static partial class WorksiteList {

        /// <summary>
        /// Sort order carried in a Request; WorksiteListModel.Empty defaults to NewestFirst.
        /// </summary>
        public enum Order {
            NewestFirst,
            LastUsedFirst
        }

        /// <summary>
        /// Request to paginate.
        /// </summary>
        /// <param name="Limit">Total items per page.</param>
        public sealed record Request(FSharpOption<int> Limit, Order Order);


        /// <summary>
        /// Immutable state of the list; `update` never mutates it and instead returns a rebuilt
        /// instance with the changed fields.
        /// </summary>
        public sealed class WorksiteListModel {

            /// <summary>
            /// Stores every argument as given with no checks, so null for error (F# None) or for
            /// appAlertService is accepted.
            /// </summary>
            public WorksiteListModel(
                FSharpList<WorksiteView.WorksiteViewModel> worksites, bool loading, FSharpOption<ErrorBasic> error,
                FSharpFunc<FSharpList<Node>, Node> viewContainer, Request request, AlertMainService appAlertService) {
                Worksites = worksites;
                Loading = loading;
                Error = error;
                ViewContainer = viewContainer;
                Request = request;
                AppAlertService = appAlertService;
            }

            public FSharpList<WorksiteView.WorksiteViewModel> Worksites { get; }

            public bool Loading { get; }

            public FSharpOption<ErrorBasic> Error { get; }

            /// <summary>
            /// Wraps the rendered card children of one worksite in a layout node; `view` calls it
            /// once per card with a one-element list.
            /// </summary>
            public FSharpFunc<FSharpList<Node>, Node> ViewContainer { get; }

            /// <summary>
            /// Paging request passed to applyRequest when ApplyRequest is handled; the initializer
            /// takes it from the component's Request parameter.
            /// </summary>
            public Request Request { get; }

            /// <summary>
            /// May be null (Empty sets it so); the DisplayPanicDialog branch checks for that and
            /// logs instead of showing an alert.
            /// </summary>
            public AlertMainService AppAlertService { get; }

            /// <summary>
            /// Expression-bodied, so each access builds a fresh model: no worksites, not loading,
            /// no error and no alert service. The null Limit is F# None. The container puts each
            /// card in a MudItem that spans 12, 6 or 4 of 12 grid columns, so one, two or three
            /// cards fit per row on extra-small, small and medium screens.
            /// </summary>
            public static WorksiteListModel Empty =>
                new WorksiteListModel(
                    FSharpList<WorksiteView.WorksiteViewModel>.Empty,
                    false, null,
                    FSharpFunc<FSharpList<Node>, Node>.FromConverter(children =>
                        Node.NewComponent(typeof(MudItem), ListModule.OfArray(new[] {
                            Attr.NewAttr("xs", 12),
                            Attr.NewAttr("sm", 6),
                            Attr.NewAttr("md", 4)
                        }), children)),
                    new Request(null, Order.NewestFirst),
                    null);
            
        }

        /// <summary>
        /// Union-style message type: `update` switches on Tag, so each case's number passed to the
        /// base constructor must match its switch label (0 to 7).
        /// </summary>
        public record Message {

            /// <summary>
            /// Internal, so new tags can only be created inside this assembly.
            /// </summary>
            internal Message(int tag) {
                Tag = tag;
            }

            public int Tag { get; }

            /// <summary>
            /// Payload-free cases are shared singletons; tags 0 and 1 carry no data.
            /// </summary>
            public static Message RenderingComponent { get; } = new Message(0);

            public static Message LoadWorksites { get; } = new Message(1);

            public static Message NewDbExceptionRaised(Exception item) => new DbExceptionRaised(item);

            public static Message NewDbNoExceptionRaised(FSharpResult<FSharpList<Dto.WorksiteDto>, DbError> item) =>
                new DbNoExceptionRaised(item);

            public static Message NewDealWithDbError(DbError item) => new DealWithDbError(item);

            public static Message NewConvertToWorksite(FSharpList<Dto.WorksiteDto> item) => new ConvertToWorksite(item);

            public static Message NewApplyRequest(FSharpList<WorksiteView.WorksiteViewModel> item) => new ApplyRequest(item);

            public static Message NewDisplayPanicDialog(Exception item1, string item2) => new DisplayPanicDialog(item1, item2);

            /// <summary>
            /// Raised when the async read itself throws; the exception becomes a panic error.
            /// </summary>
            public sealed record DbExceptionRaised(Exception Item) : Message(2);

            /// <summary>
            /// Raised when the read completes, with either the DTO list or a DbError.
            /// </summary>
            public sealed record DbNoExceptionRaised(FSharpResult<FSharpList<Dto.WorksiteDto>, DbError> Item) : Message(3);

            public sealed record DealWithDbError(DbError Item) : Message(4);

            public sealed record ConvertToWorksite(FSharpList<Dto.WorksiteDto> Item) : Message(5);

            public sealed record ApplyRequest(FSharpList<WorksiteView.WorksiteViewModel> Item) : Message(6);

            /// <summary>
            /// Item1 is the exception and Item2 the text shown in the alert.
            /// </summary>
            public sealed record DisplayPanicDialog(Exception Item1, string Item2) : Message(7);

        }


        public static partial class AsCards {

            /// <summary>
            /// Deal Db error when loading worksites.
            /// Return ErrorBasic to popup window and a Message to despatch if error is an panic exception.
            /// </summary>
            /// <param name="msg">A Deal with Db error message.</param>
            /// <param name="model">Current WorksiteListModel.</param>
            internal static Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>> HandleDbError(Message msg, WorksiteListModel model) {
                // Cast throws InvalidCastException unless the message is DealWithDbError; `update`
                // only calls this for tag 4.
                DbError dbError = ((Message.DealWithDbError) msg).Item;

                // Loading is copied unchanged here; it is already false because the
                // DbNoExceptionRaised branch cleared it before sending DealWithDbError.
                switch (dbError) {
                    // A write panic stores its text (Item2) and exception (Item1) with the flag
                    // set to true, then sends DisplayPanicDialog so the text is also shown as an
                    // alert.
                    case DbError.DbWritePanicError writePanic: {
                            var error = new ErrorBasic(writePanic.Item2, writePanic.Item1, true);
                            return new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(new WorksiteListModel(
                                    model.Worksites, model.Loading, FSharpOption<ErrorBasic>.Some(error), model.ViewContainer, model.Request,
                                    model.AppAlertService
                                ), Cmd.OfFunc.result(Message.NewDisplayPanicDialog(writePanic.Item1, writePanic.Item2))
                            );
                        }

                    // A plain read error stores only its text, with no exception and the flag
                    // false, and sends no command, so no alert is raised.
                    case DbError.DbReadError readError:
                        return new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(new WorksiteListModel(
                            model.Worksites, model.Loading,
                            FSharpOption<ErrorBasic>.Some(new ErrorBasic(readError.Item, null, false)),
                            model.ViewContainer, model.Request, model.AppAlertService), FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>.Empty);

                    // Any DbError that is neither a write panic nor a read error falls through
                    // here.
                    default: {
                            // Cast assumes the remaining case is DbReadPanicError; any other
                            // DbError case throws InvalidCastException.
                            var readPanic = (DbError.DbReadPanicError) dbError;
                            var error = new ErrorBasic(readPanic.Item2, readPanic.Item1, true);
                            return new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(new WorksiteListModel(
                                    model.Worksites, model.Loading, FSharpOption<ErrorBasic>.Some(error), model.ViewContainer, model.Request,
                                    model.AppAlertService
                                ), Cmd.OfFunc.result(Message.NewDisplayPanicDialog(readPanic.Item1, readPanic.Item2))
                            );
                        }
                }
            }

            /// <summary>
            /// Function called when a Message has bean sent (by Elmish).
            /// This is the part (here: @Func.update) that changes Model and can Dispatch new messages that will be addressed in this function.
            /// </summary>
            public static Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>> update(
                Peltevel.IndexedDb.IndexedDbServ.IndexedDbService<Data.StoreWorksites<Dto.WorksiteDto>, Dto.WorksiteDto> db, IDialogService dialog,
                Message msg, WorksiteListModel model) {
                // Logs every incoming message before it is handled.
                Log.Debug("[{module}] Message received {message}", "WorksiteList.AsCards", msg);

                // Message chain for a successful load is 1 → 3 → 5 → 6, and for a failed one 1 → 3
                // → 4, plus 7 for panics. A thrown read goes 1 → 2 → 7.
                switch (msg.Tag) {
                    //Message.RenderingComponent
                    case 0:
                        // RenderingComponent changes nothing and sends no command.
                        return new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(model, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>.Empty);

                    //Message.LoadWorksites
                    case 1: {
                            //Load all records for worksites db store.
                            //The result of the function is processed in Elmish Cmd.OfAsyncWith.either and returned as a Message.
                            return new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(
                                new WorksiteListModel(
                                    model.Worksites,
                                    true, //Loading
                                    model.Error, model.ViewContainer, model.Request, model.AppAlertService
                                ),
                                Cmd.OfAsyncWith.either(
                                    FSharpFunc<FSharpAsync<Unit>, Unit>.FromConverter(computation => {
                                        // Starts the read with no cancellation token and returns
                                        // null as F# unit. Its outcome comes back as
                                        // DbNoExceptionRaised through the success mapper, or as
                                        // DbExceptionRaised if the read throws.
                                        FSharpAsync.Start(computation, null);
                                        return null;
                                    }),
                                    FSharpFunc<Peltevel.IndexedDb.IndexedDbServ.IndexedDbService<Data.StoreWorksites<Dto.WorksiteDto>, Dto.WorksiteDto>,
                                        FSharpAsync<FSharpResult<FSharpList<Dto.WorksiteDto>, DbError>>>.FromConverter(database => database.Read()),
                                    db,
                                    FSharpFunc<FSharpResult<FSharpList<Dto.WorksiteDto>, DbError>, Message>.FromConverter(Message.NewDbNoExceptionRaised),
                                    FSharpFunc<Exception, Message>.FromConverter(Message.NewDbExceptionRaised)));
                        }
                    //Message.DbExceptionRaised
                    case 2: {
                            var exception = ((Message.DbExceptionRaised)msg).Item;

                            // An exception thrown by the read is treated as a panic. Its Message
                            // becomes the error text, the exception itself is kept, Loading is
                            // cleared, and the dialog is raised with the same text.
                            ErrorBasic error = new ErrorBasic(exception.Message, exception, true);

                            // Loading is cleared here because no DbNoExceptionRaised will follow a
                            // thrown read.
                            return new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(
                                new WorksiteListModel(model.Worksites, false,
                                    FSharpOption<ErrorBasic>.Some(error),
                                    model.ViewContainer, model.Request, model.AppAlertService
                                ), Cmd.OfFunc.result(Message.NewDisplayPanicDialog(exception, exception.Message)));
                        }

                    //Message.DbNoExceptionRaised
                    case 3: {
                            // Both outcomes clear Loading before the next step runs; the current
                            // Error is kept as is.
                            FSharpResult<FSharpList<Dto.WorksiteDto>, DbError> result = ((Message.DbNoExceptionRaised)msg).Item;

                            // On Ok the DTOs go on to conversion; the displayed list is not
                            // touched yet.
                            if (result.IsOk)
                                return
                                    new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(
                                        new WorksiteListModel(model.Worksites, false,
                                            model.Error, model.ViewContainer, model.Request, model.AppAlertService
                                        ), Cmd.OfFunc.result(Message.NewConvertToWorksite(result.ResultValue))
                                    );

                            // On Error the DbError is forwarded as DealWithDbError instead of
                            // being handled inline.
                            return
                                new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(
                                    new WorksiteListModel(model.Worksites, false,
                                        model.Error, model.ViewContainer, model.Request, model.AppAlertService
                                    ), Cmd.OfFunc.result(Message.NewDealWithDbError(result.ErrorValue)));
                        }

                    // delegates message to HandleDbError
                    //Message.DealWithDbError of DbError
                    case 4: {
                            // HandleDbError returns the new model and command pair directly.
                            return HandleDbError(msg, model);
                        }
                    //Message.ConvertToWorksite of Dto.WorksiteDto list
                    case 5: {
                            //For each dto returns a maybe Worksite (if dto has no validation failure)
                            FSharpList<FSharpResult<Worksite, ValidationFailure>> conversionResults =
                                ListModule.Map(
                                    FSharpFunc<Dto.WorksiteDto, FSharpResult<Worksite, ValidationFailure>>.FromConverter(dto => Dto.Parse.AndConvertToWorksite(dto)),
                                    ((Message.ConvertToWorksite)msg).Item);
                            // Lazy projection of each conversion result to a view model; it runs,
                            // and logs, only when ToList enumerates it.
                            IEnumerable<WorksiteView.WorksiteViewModel> viewModels =
                                conversionResults.Select(result => {
                                    // A DTO that fails validation is not dropped; it becomes a
                                    // placeholder card carrying the failure.
                                    if (result.IsError) {
                                        ValidationFailure failure = result.ErrorValue;
                                        Log.Error("Corrupted record. Error: {error}", failure);
                                        // Placeholder uses Guid.Empty and an empty name, so
                                        // several corrupted records produce view models with the
                                        // same id.
                                        return new WorksiteView.WorksiteViewModel(Guid.Empty, "", failure);
                                    }

                                    Worksite worksite = result.ResultValue;
                                    // Valid records get their id and String15 name, with a
                                    // NoFailure marker in place of a real failure.
                                    return new WorksiteView.WorksiteViewModel(worksite.Id.Item, String15Module.value(worksite.Name),
                                        new ValidationFailure("", ValidationFailureType.NoFailure));
                                });
                            // Materializes the sequence once, so each conversion and error log
                            // happens exactly once.
                            FSharpList<WorksiteView.WorksiteViewModel> applyRequestPayload = SeqModule.ToList(viewModels);

                            // Model is returned unchanged; the converted list travels only in the
                            // ApplyRequest message.
                            return new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(model,
                                Cmd.OfFunc.result(Message.NewApplyRequest(applyRequestPayload))
                            );
                        }

                    //Message.ApplyRequest of WorksiteView.WorksiteViewModel list
                    //This is called after Message.ConvertToWorksite.
                    case 6: {
                            // Full converted list, including placeholder entries for corrupted
                            // records.
                            FSharpList<WorksiteView.WorksiteViewModel> items = ((Message.ApplyRequest)msg).Item;

                            // Produces the page to display from the model's Request; the result
                            // replaces Worksites entirely.
                            FSharpList<WorksiteView.WorksiteViewModel> page = applyRequest(items, model.Request);

                            // Loading and Error are copied as they are, and no further command is
                            // sent, which ends the load chain.
                            return new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(
                                    new WorksiteListModel(page, model.Loading, model.Error, model.ViewContainer,
                                    model.Request, model.AppAlertService
                                ),
                                FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>.Empty
                            );
                        }

                    //Message.DisplayPanicDialog of Exception * string
                    case 7: {
                            //Display a panic dialog with error details.
                            string message = ((Message.DisplayPanicDialog)msg).Item2;

                            // With no alert service, for example when the model came from Empty,
                            // the text is only logged and nothing is shown.
                            if(model.AppAlertService != null)
                                model.AppAlertService.Show(message, Severity.Error);
                            else
                                Log.Error("AlertMainService has not be initialized.");

                            return new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(
                                model, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>.Empty
                            );
                        }

                    // Any tag outside 0 to 7 leaves the model unchanged and sends no command.
                    default:
                        return new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(model, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>.Empty);
                }
            }
  

            /// <summary>
            /// Function called when Elmish triggers a Model update and Bolero renders the component again. 
            /// This function (the viewer) bounds the HTML (the MarkupString) to a Model representation.
            /// </summary>
            public static Node view(WorksiteListModel model, FSharpFunc<Message, Unit> dispatch) {

                // Builds one card per worksite and passes it through ViewContainer, so each card
                // ends up in its own grid item.
                Func<WorksiteView.WorksiteViewModel, Node> renderCard = worksite =>
                    {
                        // The card receives its view model as Model and a Dispatch built by
                        // WrapDispatch from this list's dispatch.
                        var attrs = ListModule.OfArray(new[] {
                            Attr.NewAttr("Model", worksite),
                            Attr.NewAttr("Dispatch", WrapDispatch<WorksiteView.Message>(dispatch))
                        });

                        // Card has no child content of its own.
                        var card = Node.NewComponent(typeof(WorksiteView.AsCard.Component), attrs, FSharpList<Node>.Empty);
                        return
                            model.ViewContainer.Invoke(FSharpList<Node>.Cons(card, FSharpList<Node>.Empty));
                    }
                    ;

                //gets a list of WorksiteView.AsCard(s) node and inserts a MudItem node wrapped around.
                List<Node> nodes = model.Worksites.Select(renderCard).ToList();

                // Returns the items as one concatenated node with no extra wrapper, so an empty
                // Worksites renders nothing.
                return Node.NewConcat(ListModule.OfSeq(nodes));
            }

            /// <summary>
            /// Initial function called after loads the component.
            /// (Model * Cmd from Elmish) which is Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>.
            /// </summary>
            internal static FSharpFunc<T, Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>>
                CreateInitializer<T>(Component component) =>
                FSharpFunc<T, Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>>.FromConverter(_ => {
                    // Starts from Empty and replaces only Request and the alert service with the
                    // component's parameter and injected service.
                    WorksiteListModel empty = WorksiteListModel.Empty;
                    // LoadWorksites is the first message, so loading begins as soon as the program
                    // starts.
                    return new Tuple<WorksiteListModel, FSharpList<FSharpFunc<FSharpFunc<Message, Unit>, Unit>>>(
                        new WorksiteListModel(empty.Worksites, empty.Loading, empty.Error, empty.ViewContainer,
                            component.Request, component.appAlertService),
                        Cmd.OfFunc.result(Message.LoadWorksites) // use this as first message
                    );
                });

            /// <summary>
            /// Component passes a WorksiteList.Request to create a new list data.
            /// </summary>
            public partial class Component : ProgramComponent<WorksiteListModel, Message> {
                /// <summary>
                /// Passed into the model by CreateInitializer; it is read when the program starts.
                /// </summary>
                [Parameter] public Request Request { get; set; }

                /// <summary>
                /// Injected store whose Read call supplies the DTO list for LoadWorksites.
                /// </summary>
                [Inject] public Peltevel.IndexedDb.IndexedDbServ.IndexedDbService<Data.StoreWorksites<Dto.WorksiteDto>, Dto.WorksiteDto> worksiteDbService { get; set; }

                [Inject] public IDialogService dialogService { get; set; }

                /// <summary>
                /// Copied into the model so the DisplayPanicDialog branch can show alerts.
                /// </summary>
                [Inject] public AlertMainService appAlertService { get; set; }

            }

        }

    }

}
