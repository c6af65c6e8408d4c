/*
 * Runs the Elmish-style worksite editor card. view renders a MudBlazor card whose name field and
 * Save button dispatch messages, and update turns each message into a new ViewModel plus follow-up
 * commands. A save goes from DbSave to an asynchronous IndexedDB write, then to
 * DbNoExceptionRaised or DbExceptionRaised. From there it reaches either DbSaveSuccess and
 * ClosePage, which navigates to the end-point link, or DealWithDbError, which records the error
 * and may queue a full-screen error dialog. UpdateFunction carries the database, dialog and
 * navigation services into update, and InitialModelFunction reads the link from the Component.
 */
using System;
using Serilog;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Peltevel.Common.ErrorTypes;
using Peltevel.IndexedDb;
using Peltevel.IndexedDb.IndexedDbServ;
using MudBlazor;
namespace Peltevel.Ft.Worksites
{
  public static partial class WorksiteEdit
  {
    public static partial class AsCard
    {
      /// <summary>
      /// Turns the DbError carried by a DealWithDbError message into the model's Error and keeps
      /// every other field, Saving included, as it is. A read error stores its text with no
      /// exception and false as the third ErrorBasic argument, and queues nothing. The write-panic
      /// and read-panic cases store the exception with true and also queue DisplayPanicDialog so
      /// the text reaches a dialog. The message must be a DealWithDbError or the first cast throws.
      /// The Unit parameter is not read.
      /// </summary>
      internal static Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>> HandleDbError(WorksiteEdit.Message message, WorksiteEdit.ViewModel model, Unit unitVar)
      {
        DbError dbError = ((WorksiteEdit.Message.DealWithDbError)message).item;
        if (!(dbError is DbError.DbWritePanicError))
        {
          if (dbError is DbError.DbReadError)
          {
            DbError.DbReadError readError = (DbError.DbReadError)dbError;
            string text = readError.Item;
            ErrorBasic errorBasic = new ErrorBasic(text, null, false);
            return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(new WorksiteEdit.ViewModel(model.dto, model.endPointLinkValue, model.saveEnabled, model.isSaving, FSharpOption<ErrorBasic>.Some(errorBasic)), FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>.Empty);
          }
          else
          {
            // An error that is neither a write panic nor a read error is cast as a read panic
            // here. Both panic cases carry the exception as Item1 and the text as Item2.
            DbError.DbReadPanicError readPanic = (DbError.DbReadPanicError)dbError;
            string text = readPanic.Item2;
            Exception exception = readPanic.Item1;
            ErrorBasic errorBasic = new ErrorBasic(text, exception, true);
            return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(new WorksiteEdit.ViewModel(model.dto, model.endPointLinkValue, model.saveEnabled, model.isSaving, FSharpOption<ErrorBasic>.Some(errorBasic)), Elmish.Cmd.OfFunc.result<WorksiteEdit.Message>(WorksiteEdit.Message.NewDisplayPanicDialog(exception, text)));
          }
        }
        else
        {
          DbError.DbWritePanicError writePanic = (DbError.DbWritePanicError)dbError;
          string text = writePanic.Item2;
          Exception exception = writePanic.Item1;
          ErrorBasic errorBasic = new ErrorBasic(text, exception, true);
          return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(new WorksiteEdit.ViewModel(model.dto, model.endPointLinkValue, model.saveEnabled, model.isSaving, FSharpOption<ErrorBasic>.Some(errorBasic)), Elmish.Cmd.OfFunc.result<WorksiteEdit.Message>(WorksiteEdit.Message.NewDisplayPanicDialog(exception, text)));
        }
      }

      /// <summary>
      /// Handles one message and returns the next model with a list of commands for the Elmish loop
      /// to run. Commands built with OfFunc.result dispatch the named message right after this
      /// step, which is how one click walks through several cases in turn. The switch is on
      /// Message.Tag, so the case numbers are the tags the Message constructors pass: Init is 0 and
      /// falls to the default, and DisplayPanicDialog is 10. Navigation and the dialog run directly
      /// inside this method rather than as commands.
      /// </summary>
      public static Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>> update(IndexedDbService<Data.StoreWorksites<Dto.WorksiteDto>, Dto.WorksiteDto> db, IDialogService dialog, NavigationManager nav, WorksiteEdit.Message message, WorksiteEdit.ViewModel model)
      {
        // Every message is logged at debug level before it is handled, including the
        // UpdateWorksiteName and Validate pair that each keystroke produces.
        Log.Debug<string, WorksiteEdit.Message>("[{module}] Message received {message}", "Components.Worksite", message);
        switch (message.Tag)
        {
          case 1:
          {
            // SetEndPointLink only replaces the link that ClosePage later navigates to; nothing
            // else changes and nothing is queued.
            string endPointLink = ((WorksiteEdit.Message.SetEndPointLink)message).item;
            return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(new WorksiteEdit.ViewModel(model.dto, endPointLink, model.saveEnabled, model.isSaving, model.errorValue), FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>.Empty);
          }
          case 2:
          {
            string name = ((WorksiteEdit.Message.UpdateWorksiteName)message).item;
            // The name is written into the existing dto object, so any ViewModel that shares this
            // dto sees it, and the same model instance is returned. Validate is queued so that
            // saveEnabled is recomputed from the new name.
            model.dto.NameValue = name;
            return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(model, Elmish.Cmd.OfFunc.result<WorksiteEdit.Message>(WorksiteEdit.Message.Validate));
          }
          case 3:
          {
            // The whole dto is validated. The converted Worksite is discarded, because only
            // whether the result failed matters, so saveEnabled is true exactly when the result is
            // Ok.
            FSharpResult<Worksite, ValidationFailure> validation = Dto.Validate.AndConvertToWorksite(model.dto);
            bool saveEnabled = !validation.IsError;
            return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(new WorksiteEdit.ViewModel(model.dto, model.endPointLinkValue, saveEnabled, model.isSaving, model.errorValue), FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>.Empty);
          }
          case 4:
          {
            // A save already under way is not started again, so one record is written per save.
            if (model.isSaving)
            {
              return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(model, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>.Empty);
            }
            // Validation is repeated here, independent of saveEnabled, so DbSave never writes a
            // dto that fails it. A failure is only logged, and the model comes back unchanged with
            // isSaving still false.
            FSharpResult<Worksite, ValidationFailure> validation = Dto.Validate.AndConvertToWorksite(model.dto);
            if (validation.IsError)
            {
              ValidationFailure failure = validation.ErrorValue;
              Log.Debug<string, Guid, ValidationFailure>("[{module}] Cannot save worksite because validation failed: {ValidationResult}", "Components.Worksite", model.dto.Id, failure);
              return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(model, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>.Empty);
            }
            // A Guid from SeqGuid.Create replaces the dto's Id on every save that passes both
            // checks, before the write is built, so the record is written under this new Id.
            model.dto.Id = Peltevel.Data.SeqGuid.Create();
            Log.Debug<string, Guid>("[{module}] Saving worksite ID [{WorksiteId}]", "Components.Worksite", model.dto.Id);
            // DbWriteFunction only wraps the service call. The async it returns does not run until
            // the command starts it.
            FSharpFunc<Dto.WorksiteDto, FSharpAsync<FSharpResult<Unit, DbError>>> write = new WorksiteEdit.AsCard.DbWriteFunction(db);
            // isSaving becomes true in the returned model, so further DbSave messages are ignored
            // until a result message clears the flag. OfAsyncWith.either runs the write on the dto
            // through StartAsyncFunction. It maps a completed FSharpResult to DbNoExceptionRaised
            // and a thrown exception to DbExceptionRaised, so each started write ends in case 5 or
            // case 6.
            return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(new WorksiteEdit.ViewModel(model.dto, model.endPointLinkValue, model.saveEnabled, true, model.errorValue), Elmish.Cmd.OfAsyncWith.either<Dto.WorksiteDto, FSharpResult<Unit, DbError>, WorksiteEdit.Message>(WorksiteEdit.AsCard.StartAsyncFunction.Instance, write, model.dto, WorksiteEdit.AsCard.WrapDbResultFunction.Instance, WorksiteEdit.AsCard.WrapExceptionFunction.Instance));
          }
          case 5:
          {
            Exception exception = ((WorksiteEdit.Message.DbExceptionRaised)message).item;
            // The exception itself is stored with its message, and Saving is cleared as on every
            // other outcome of the write.
            ErrorBasic errorBasic = new ErrorBasic(exception.Message, exception, true);
            // The exception's own message serves both as the stored error text and as the dialog
            // text, so both show the same words.
            return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(new WorksiteEdit.ViewModel(model.dto, model.endPointLinkValue, model.saveEnabled, false, FSharpOption<ErrorBasic>.Some(errorBasic)), Elmish.Cmd.OfFunc.result<WorksiteEdit.Message>(WorksiteEdit.Message.NewDisplayPanicDialog(exception, exception.Message)));
          }
          case 6:
          {
            FSharpResult<Unit, DbError> resultValue = ((WorksiteEdit.Message.DbNoExceptionRaised)message).item;
            // A finished write clears isSaving whether it succeeded or not. Ok queues
            // DbSaveSuccess. An Error result leaves Error untouched here and passes the DbError on
            // as DealWithDbError, so that HandleDbError sets it in the next step.
            if (resultValue.IsOk)
            {
              return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(new WorksiteEdit.ViewModel(model.dto, model.endPointLinkValue, model.saveEnabled, false, model.errorValue), Elmish.Cmd.OfFunc.result<WorksiteEdit.Message>(WorksiteEdit.Message.DbSaveSuccess));
            }
            DbError dbError = resultValue.ErrorValue;
            return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(new WorksiteEdit.ViewModel(model.dto, model.endPointLinkValue, model.saveEnabled, false, model.errorValue), Elmish.Cmd.OfFunc.result<WorksiteEdit.Message>(WorksiteEdit.Message.NewDealWithDbError(dbError)));
          }
          case 7:
          {
            // null is passed as the Unit argument, which is how F# unit appears at runtime.
            return WorksiteEdit.AsCard.HandleDbError(message, model, null);
          }
          case 8:
          {
            // isSaving is already false after case 6. ClosePage is queued so that navigation
            // happens in its own update step.
            return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(new WorksiteEdit.ViewModel(model.dto, model.endPointLinkValue, model.saveEnabled, false, model.errorValue), Elmish.Cmd.OfFunc.result<WorksiteEdit.Message>(WorksiteEdit.Message.ClosePage));
          }
          case 9:
          {
            // Navigates to whatever link the model holds. The second argument is forceLoad, left
            // false so that the app is not reloaded.
            nav.NavigateTo(model.endPointLinkValue, false);
            return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(model, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>.Empty);
          }
          case 10:
          {
            // Only the text of DisplayPanicDialog reaches the dialog, as its ContentText
            // parameter; the exception in item1 is not read.
            string contentText = ((WorksiteEdit.Message.DisplayPanicDialog)message).item2;
            DialogParameters parameters = new DialogParameters();
            parameters.Add("ContentText", contentText);
            DialogOptions options = new DialogOptions();
            // Only FullScreen is set, so every other dialog option keeps its default.
            options.FullScreen = true;
            dialog.Show<Peltevel.Common.Components.Dialogs.DialogError>("Fatal Error", parameters, options);
            return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(model, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>.Empty);
          }
          default:
          {
            // Init reaches this branch, so the Init command issued with the initial model leaves
            // the model unchanged and queues nothing.
            return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(model, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>.Empty);
          }
        }
      }

      /// <summary>
      /// Builds the card from the model on each render: a heading, a form holding the name field,
      /// and a Save button in the card actions, all inside a div. The event handlers are new on
      /// each render and capture dispatch, so every user event becomes a message for update instead
      /// of changing the model directly.
      /// </summary>
      public static Bolero.Node view(WorksiteEdit.ViewModel model, FSharpFunc<WorksiteEdit.Message, Unit> dispatch)
      {
        Bolero.Node title = Bolero.Node.NewComponent(typeof(MudBlazor.MudText), ListModule.OfArray(new[]
        {
          Bolero.Attr.NewAttr("Typo", MudBlazor.Typo.h6)
        }), ListModule.OfArray(new[]
        {
          Bolero.Node.NewText("Add Worksite")
        }));

        // With Immediate set, the field raises TextChanged as the user types, so each keystroke
        // dispatches UpdateWorksiteName and then Validate. The Validation attribute lets MudBlazor
        // show field errors; this is separate from the dto validation that update uses to enable
        // Save.
        Bolero.Node nameField = Bolero.Node.NewComponent(typeof(MudBlazor.MudTextField<string>), ListModule.OfArray(new[]
        {
          Bolero.Attr.NewAttr("Label", "Name"),
          Bolero.Attr.NewAttr("Immediate", true),
          Bolero.Attr.NewAttr("Text", model.dto.NameValue),
          Bolero.Attr.NewExplicitAttr(new Func<RenderTreeBuilder, int, object, int>(new WorksiteEdit.AsCard.WorksiteNameBinder(dispatch).Invoke)),
          Bolero.Attr.NewAttr("Validation", Dto.Validate.WorksiteNameImmediateValidation)
        }), FSharpList<Bolero.Node>.Empty);

        Bolero.Node form = Bolero.Node.NewComponent(typeof(MudBlazor.MudForm), FSharpList<Bolero.Attr>.Empty, ListModule.OfArray(new[] { nameField }));
        Bolero.Node content = Bolero.Node.NewComponent(typeof(MudBlazor.MudCardContent), FSharpList<Bolero.Attr>.Empty, ListModule.OfArray(new[] { title, form }));

        // Disabled follows saveEnabled only, so the button stays clickable during a save. Extra
        // clicks still reach update, where isSaving makes DbSave ignore them.
        Bolero.Node saveButton = Bolero.Node.NewComponent(typeof(MudBlazor.MudButton), ListModule.OfArray(new[]
        {
          Bolero.Attr.NewAttr("Variant", MudBlazor.Variant.Filled),
          Bolero.Attr.NewAttr("Color", MudBlazor.Color.Primary),
          Bolero.Attr.NewAttr("Disabled", !model.saveEnabled),
          Bolero.Attr.NewExplicitAttr(new Func<RenderTreeBuilder, int, object, int>(new WorksiteEdit.AsCard.SaveButtonBinder(dispatch).Invoke))
        }), ListModule.OfArray(new[]
        {
          Bolero.Node.NewText("Save")
        }));

        Bolero.Node actions = Bolero.Node.NewComponent(typeof(MudBlazor.MudCardActions), FSharpList<Bolero.Attr>.Empty, ListModule.OfArray(new[] { saveButton }));

        Bolero.Node card = Bolero.Node.NewComponent(typeof(MudBlazor.MudCard), ListModule.OfArray(new[]
        {
          Bolero.Attr.NewAttr("Elevation", 2),
          Bolero.Attr.NewAttr("Class", "pa-4"),
          Bolero.Attr.NewAttr("Style", "height: 200px;")
        }), ListModule.OfArray(new[] { content, actions }));

        return Bolero.Node.NewElt("div", FSharpList<Bolero.Attr>.Empty, ListModule.OfArray(new[] { card }));
      }

      /// <summary>
      /// Returns the init function for the program. It captures the component rather than its link,
      /// so the link is read when the function runs.
      /// </summary>
      internal static FSharpFunc<TArg, Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>> CreateInitialModelFunction<TArg>(WorksiteEdit.AsCard.Component component)
      {
        return new WorksiteEdit.AsCard.InitialModelFunction<TArg>(component);
      }

      /// <summary>
      /// Adapts IndexedDbService.Write into an F# function value so it can be passed to
      /// Cmd.OfAsyncWith.either. It holds the service instance given to update.
      /// </summary>
      [Serializable()]
      internal sealed class DbWriteFunction : FSharpFunc<Dto.WorksiteDto, FSharpAsync<FSharpResult<Unit, DbError>>>
      {
        public IndexedDbService<Data.StoreWorksites<Dto.WorksiteDto>, Dto.WorksiteDto> db;

        internal DbWriteFunction(IndexedDbService<Data.StoreWorksites<Dto.WorksiteDto>, Dto.WorksiteDto> db)
        {
          this.db = db;
        }

        public override FSharpAsync<FSharpResult<Unit, DbError>> Invoke(Dto.WorksiteDto dto)
        {
          return this.db.Write(dto);
        }
      }

      /// <summary>
      /// Starts the write's async without awaiting it. The null cancellation-token option means no
      /// token is supplied, and null is returned as unit.
      /// </summary>
      [Serializable()]
      internal sealed class StartAsyncFunction : FSharpFunc<FSharpAsync<Unit>, Unit>
      {
        internal static readonly WorksiteEdit.AsCard.StartAsyncFunction Instance = new WorksiteEdit.AsCard.StartAsyncFunction();

        internal StartAsyncFunction()
        {
        }

        public override Unit Invoke(FSharpAsync<Unit> computation)
        {
          FSharpAsync.Start(computation, null);
          return null;
        }
      }

      /// <summary>
      /// Success mapper for the write command. It wraps any completed FSharpResult, whether Ok or
      /// Error, in DbNoExceptionRaised and leaves the Ok/Error split to update.
      /// </summary>
      [Serializable()]
      internal sealed class WrapDbResultFunction : FSharpFunc<FSharpResult<Unit, DbError>, WorksiteEdit.Message>
      {
        internal static readonly WorksiteEdit.AsCard.WrapDbResultFunction Instance = new WorksiteEdit.AsCard.WrapDbResultFunction();

        internal WrapDbResultFunction()
        {
        }

        public override WorksiteEdit.Message Invoke(FSharpResult<Unit, DbError> result)
        {
          return WorksiteEdit.Message.NewDbNoExceptionRaised(result);
        }
      }

      /// <summary>
      /// Error mapper for the write command. It wraps an exception thrown while the write runs in
      /// DbExceptionRaised.
      /// </summary>
      [Serializable()]
      internal sealed class WrapExceptionFunction : FSharpFunc<Exception, WorksiteEdit.Message>
      {
        internal static readonly WorksiteEdit.AsCard.WrapExceptionFunction Instance = new WorksiteEdit.AsCard.WrapExceptionFunction();

        internal WrapExceptionFunction()
        {
        }

        public override WorksiteEdit.Message Invoke(Exception exception)
        {
          return WorksiteEdit.Message.NewDbExceptionRaised(exception);
        }
      }

      /// <summary>
      /// Receives the field's new text and dispatches it as UpdateWorksiteName.
      /// </summary>
      [Serializable()]
      internal sealed class WorksiteNameHandler
      {
        public FSharpFunc<WorksiteEdit.Message, Unit> dispatch;

        public WorksiteNameHandler(FSharpFunc<WorksiteEdit.Message, Unit> dispatch)
        {
          this.dispatch = dispatch;
        }

        internal void Invoke(string name)
        {
          this.dispatch.Invoke(WorksiteEdit.Message.NewUpdateWorksiteName(name));
        }
      }

      [Serializable()]
      internal sealed class WorksiteNameBinder
      {
        public FSharpFunc<WorksiteEdit.Message, Unit> dispatch;

        public WorksiteNameBinder(FSharpFunc<WorksiteEdit.Message, Unit> dispatch)
        {
          this.dispatch = dispatch;
        }

        internal int Invoke(RenderTreeBuilder builder, int sequence, object receiver)
        {
          // Adds TextChanged as one explicit attribute at the given sequence number and returns
          // the next number for whatever follows. The callback is created with the receiver
          // supplied by the renderer, so Blazor treats that component as the event's target.
          builder.AddAttribute<string>(sequence, "TextChanged", EventCallback.Factory.Create<string>(receiver, new Action<string>(new WorksiteEdit.AsCard.WorksiteNameHandler(this.dispatch).Invoke)));
          return sequence + 1;
        }
      }

      /// <summary>
      /// Ignores the mouse details and dispatches the shared DbSave instance on each click.
      /// </summary>
      [Serializable()]
      internal sealed class SaveClickHandler
      {
        public FSharpFunc<WorksiteEdit.Message, Unit> dispatch;

        public SaveClickHandler(FSharpFunc<WorksiteEdit.Message, Unit> dispatch)
        {
          this.dispatch = dispatch;
        }

        internal void Invoke(MouseEventArgs args)
        {
          this.dispatch.Invoke(WorksiteEdit.Message.DbSave);
        }
      }

      [Serializable()]
      internal sealed class SaveButtonBinder
      {
        public FSharpFunc<WorksiteEdit.Message, Unit> dispatch;

        public SaveButtonBinder(FSharpFunc<WorksiteEdit.Message, Unit> dispatch)
        {
          this.dispatch = dispatch;
        }

        internal int Invoke(RenderTreeBuilder builder, int sequence, object receiver)
        {
          // Works like WorksiteNameBinder, but for OnClick: one attribute at the given sequence
          // number, and the next number returned.
          builder.AddAttribute<MouseEventArgs>(sequence, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(receiver, new Action<MouseEventArgs>(new WorksiteEdit.AsCard.SaveClickHandler(this.dispatch).Invoke)));
          return sequence + 1;
        }
      }

      public partial class Component : Bolero.ProgramComponent<WorksiteEdit.ViewModel, WorksiteEdit.Message>
      {
        /// <summary>
        /// Backing field for EndPointLink. InitialModelFunction reads it when the initial model is
        /// built.
        /// </summary>
        internal string endPointLinkValue;
        /// <summary>
        /// Set through the injected properties below and passed on to UpdateFunction's services.
        /// </summary>
        internal IndexedDbService<Data.StoreWorksites<Dto.WorksiteDto>, Dto.WorksiteDto> dbService;
        internal IDialogService dialog;
        internal NavigationManager navigation;

        /// <summary>
        /// Lets the parent supply the page that ClosePage navigates to.
        /// </summary>
        [Parameter]
        public string EndPointLink
        {
          get
          {
            return this.endPointLinkValue;
          }
          set
          {
            this.endPointLinkValue = value;
          }
        }

        /// <summary>
        /// Blazor sets this injected property from the service container, and the value is kept in
        /// dbService.
        /// </summary>
        [Inject]
        public IndexedDbService<Data.StoreWorksites<Dto.WorksiteDto>, Dto.WorksiteDto> worksiteDbService
        {
          get
          {
            return this.dbService;
          }
          set
          {
            this.dbService = value;
          }
        }

        [Inject]
        public IDialogService dialogService
        {
          get
          {
            return this.dialog;
          }
          set
          {
            this.dialog = value;
          }
        }

        [Inject]
        public NavigationManager navigationManager
        {
          get
          {
            return this.navigation;
          }
          set
          {
            this.navigation = value;
          }
        }
      }

      /// <summary>
      /// Closure used as the program's update function. It holds the three services and forwards
      /// each message and model to update, ordering the arguments to match update's signature.
      /// </summary>
      [Serializable()]
      internal sealed class UpdateFunction : OptimizedClosures.FSharpFunc<WorksiteEdit.Message, WorksiteEdit.ViewModel, Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>>
      {
        public IndexedDbService<Data.StoreWorksites<Dto.WorksiteDto>, Dto.WorksiteDto> db;
        public IDialogService dialog;
        public NavigationManager nav;

        internal UpdateFunction(IndexedDbService<Data.StoreWorksites<Dto.WorksiteDto>, Dto.WorksiteDto> db, IDialogService dialog, NavigationManager nav)
        {
          this.db = db;
          this.dialog = dialog;
          this.nav = nav;
        }

        public override Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>> Invoke(WorksiteEdit.Message message, WorksiteEdit.ViewModel model)
        {
          return WorksiteEdit.AsCard.update(this.db, this.dialog, this.nav, message, model);
        }
      }

      /// <summary>
      /// A single shared instance that forwards to view. It captures nothing, so one instance
      /// serves every component.
      /// </summary>
      [Serializable()]
      internal sealed class ViewFunction : OptimizedClosures.FSharpFunc<WorksiteEdit.ViewModel, FSharpFunc<WorksiteEdit.Message, Unit>, Bolero.Node>
      {
        internal static readonly WorksiteEdit.AsCard.ViewFunction Instance = new WorksiteEdit.AsCard.ViewFunction();

        internal ViewFunction()
        {
        }

        public override Bolero.Node Invoke(WorksiteEdit.ViewModel model, FSharpFunc<WorksiteEdit.Message, Unit> dispatch)
        {
          return WorksiteEdit.AsCard.view(model, dispatch);
        }
      }

      [Serializable()]
      internal sealed partial class InitialModelFunction<TArg> : FSharpFunc<TArg, Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>>
      {
        public WorksiteEdit.AsCard.Component component;

        /// <summary>
        /// Ignores its argument and builds the starting model: a new empty dto, the component's
        /// current link, Save disabled, not saving, and no error. A null option is F# None. It also
        /// queues an Init command.
        /// </summary>
        public override Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>> Invoke(TArg arg)
        {
          return new Tuple<WorksiteEdit.ViewModel, FSharpList<FSharpFunc<FSharpFunc<WorksiteEdit.Message, Unit>, Unit>>>(new WorksiteEdit.ViewModel(new Dto.WorksiteDto(), this.component.endPointLinkValue, false, false, null), Elmish.Cmd.OfFunc.result<WorksiteEdit.Message>(WorksiteEdit.Message.Init));
        }
      }
    }
  }
}
