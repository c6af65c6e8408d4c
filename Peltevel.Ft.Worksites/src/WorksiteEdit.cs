/*
 * Defines the state and message types that the worksite editor's update and view pass around, with
 * structural equality and hashing. ViewModel holds the dto, end-point link, save flag, saving flag
 * and optional error behind read-only properties. Message is a tagged union: each case is either a
 * nested subclass with data or a shared singleton, and an integer Tag tells them apart. Three
 * static helpers do Message's case-by-case work: ComputeMessageHash backs GetHashCode,
 * MessageValuesEqual backs the comparer-based Equals after that method checks the tags, and
 * MessageSameTagEquals backs the typed Equals and checks tags itself.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;
using Peltevel.Common.ErrorTypes;
using Peltevel.IndexedDb;
using WorksiteDto = Peltevel.Ft.Worksites.Dto.WorksiteDto;
namespace Peltevel.Ft.Worksites
{
  public static partial class WorksiteEdit
  {
    /// <summary>
    /// Hashes a message by starting from its tag and folding in each payload value h with num =
    /// -1640531527 + (h + (num &lt;&lt; 6) + (num &gt;&gt; 2)); the int sums wrap on overflow.
    /// Example: SetEndPointLink with a null item starts at num = 1. Then (1 &lt;&lt; 6) + (1
    /// &gt;&gt; 2) is 64 and h is 0, so the hash is -1640531527 + 64 = -1640531463. Strings use
    /// their own GetHashCode. Exceptions go through comp, while results and DbErrors use their
    /// comparer-taking GetHashCode.
    /// </summary>
    internal static int ComputeMessageHash(IEqualityComparer comp, WorksiteEdit.Message _this, Unit unitVar)
    {
      int num;
      switch (_this.Tag)
      {
        case 1:
        {
          string item = ((WorksiteEdit.Message.SetEndPointLink)_this).item;
          num = 1;
          num = -1640531527 + ((item != null ? item.GetHashCode() : 0) + ((num << 6) + (num >> 2)));
          return num;
        }
        case 2:
        {
          string item = ((WorksiteEdit.Message.UpdateWorksiteName)_this).item;
          num = 2;
          num = -1640531527 + ((item != null ? item.GetHashCode() : 0) + ((num << 6) + (num >> 2)));
          return num;
        }
        case 5:
        {
          Exception item = ((WorksiteEdit.Message.DbExceptionRaised)_this).item;
          num = 5;
          num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Exception>(comp, item) + ((num << 6) + (num >> 2)));
          return num;
        }
        case 6:
        {
          FSharpResult<Unit, DbError> item = ((WorksiteEdit.Message.DbNoExceptionRaised)_this).item;
          num = 6;
          num = -1640531527 + (item.GetHashCode(comp) + ((num << 6) + (num >> 2)));
          return num;
        }
        case 7:
        {
          DbError item = ((WorksiteEdit.Message.DealWithDbError)_this).item;
          num = 7;
          num = -1640531527 + (item.GetHashCode(comp) + ((num << 6) + (num >> 2)));
          return num;
        }
        case 10:
        {
          // The text is folded in first and the exception second. Swapping the order would change
          // the hash values but not the way equal messages match.
          WorksiteEdit.Message.DisplayPanicDialog panic = (WorksiteEdit.Message.DisplayPanicDialog)_this;
          num = 10;
          string text = panic.item2;
          num = -1640531527 + ((text != null ? text.GetHashCode() : 0) + ((num << 6) + (num >> 2)));
          num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Exception>(comp, panic.item1) + ((num << 6) + (num >> 2)));
          return num;
        }
        default:
        {
          // Init, Validate, DbSave, DbSaveSuccess and ClosePage carry no data, so their tags 0, 3,
          // 4, 8 and 9 are the whole hash.
          return _this._tag;
        }
      }
    }

    /// <summary>
    /// Compares the payloads of two messages that already share a tag. Equals(object,
    /// IEqualityComparer) checks the tags first, because these casts would throw if the cases
    /// differed. Exceptions go through comp, while results and DbErrors use their Equals overload
    /// that takes comp. Strings use the static string.Equals, which is ordinal and treats two nulls
    /// as equal.
    /// </summary>
    internal static bool MessageValuesEqual(WorksiteEdit.Message _this, WorksiteEdit.Message that, IEqualityComparer comp, Unit unitVar)
    {
      switch (_this.Tag)
      {
        case 1:
        {
          WorksiteEdit.Message.SetEndPointLink thisCase = (WorksiteEdit.Message.SetEndPointLink)_this;
          WorksiteEdit.Message.SetEndPointLink thatCase = (WorksiteEdit.Message.SetEndPointLink)that;
          return string.Equals(thisCase.item, thatCase.item);
        }
        case 2:
        {
          WorksiteEdit.Message.UpdateWorksiteName thisCase = (WorksiteEdit.Message.UpdateWorksiteName)_this;
          WorksiteEdit.Message.UpdateWorksiteName thatCase = (WorksiteEdit.Message.UpdateWorksiteName)that;
          return string.Equals(thisCase.item, thatCase.item);
        }
        case 5:
        {
          WorksiteEdit.Message.DbExceptionRaised thisCase = (WorksiteEdit.Message.DbExceptionRaised)_this;
          WorksiteEdit.Message.DbExceptionRaised thatCase = (WorksiteEdit.Message.DbExceptionRaised)that;
          return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Exception>(comp, thisCase.item, thatCase.item);
        }
        case 6:
        {
          FSharpResult<Unit, DbError> thisResult = ((WorksiteEdit.Message.DbNoExceptionRaised)_this).item;
          FSharpResult<Unit, DbError> thatResult = ((WorksiteEdit.Message.DbNoExceptionRaised)that).item;
          return thisResult.Equals(thatResult, comp);
        }
        case 7:
        {
          DbError thisError = ((WorksiteEdit.Message.DealWithDbError)_this).item;
          DbError thatError = ((WorksiteEdit.Message.DealWithDbError)that).item;
          return thisError.Equals(thatError, comp);
        }
        case 10:
        {
          WorksiteEdit.Message.DisplayPanicDialog thisCase = (WorksiteEdit.Message.DisplayPanicDialog)_this;
          WorksiteEdit.Message.DisplayPanicDialog thatCase = (WorksiteEdit.Message.DisplayPanicDialog)that;
          // Both parts must match: the exception is compared first, and the text only if the
          // exceptions are equal.
          if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Exception>(comp, thisCase.item1, thatCase.item1))
          {
            return string.Equals(thisCase.item2, thatCase.item2);
          }
          return false;
        }
        default:
        {
          // Cases without data are equal once their tags match.
          return true;
        }
      }
    }

    /// <summary>
    /// Typed equality behind Equals(Message). It returns false on differing tags before any cast,
    /// then compares payloads with F#'s generic equality instead of a supplied comparer.
    /// </summary>
    internal static bool MessageSameTagEquals(WorksiteEdit.Message _this, WorksiteEdit.Message obj, Unit unitVar)
    {
      if (_this._tag != obj._tag)
      {
        return false;
      }
      switch (_this.Tag)
      {
        case 1:
        {
          WorksiteEdit.Message.SetEndPointLink thisCase = (WorksiteEdit.Message.SetEndPointLink)_this;
          WorksiteEdit.Message.SetEndPointLink thatCase = (WorksiteEdit.Message.SetEndPointLink)obj;
          return string.Equals(thisCase.item, thatCase.item);
        }
        case 2:
        {
          WorksiteEdit.Message.UpdateWorksiteName thisCase = (WorksiteEdit.Message.UpdateWorksiteName)_this;
          WorksiteEdit.Message.UpdateWorksiteName thatCase = (WorksiteEdit.Message.UpdateWorksiteName)obj;
          return string.Equals(thisCase.item, thatCase.item);
        }
        case 5:
        {
          WorksiteEdit.Message.DbExceptionRaised thisCase = (WorksiteEdit.Message.DbExceptionRaised)_this;
          WorksiteEdit.Message.DbExceptionRaised thatCase = (WorksiteEdit.Message.DbExceptionRaised)obj;
          return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Exception>(thisCase.item, thatCase.item);
        }
        case 6:
        {
          WorksiteEdit.Message.DbNoExceptionRaised thisCase = (WorksiteEdit.Message.DbNoExceptionRaised)_this;
          WorksiteEdit.Message.DbNoExceptionRaised thatCase = (WorksiteEdit.Message.DbNoExceptionRaised)obj;
          return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpResult<Unit, DbError>>(thisCase.item, thatCase.item);
        }
        case 7:
        {
          WorksiteEdit.Message.DealWithDbError thisCase = (WorksiteEdit.Message.DealWithDbError)_this;
          WorksiteEdit.Message.DealWithDbError thatCase = (WorksiteEdit.Message.DealWithDbError)obj;
          // DealWithDbError is the one case compared through the error's own Equals(object).
          return thisCase.item.Equals(thatCase.item);
        }
        case 10:
        {
          WorksiteEdit.Message.DisplayPanicDialog thisCase = (WorksiteEdit.Message.DisplayPanicDialog)_this;
          WorksiteEdit.Message.DisplayPanicDialog thatCase = (WorksiteEdit.Message.DisplayPanicDialog)obj;
          if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Exception>(thisCase.item1, thatCase.item1))
          {
            return string.Equals(thisCase.item2, thatCase.item2);
          }
          return false;
        }
        default:
        {
          return true;
        }
      }
    }

    /// <summary>
    /// Editor state handed from update to view. update returns new instances rather than changing
    /// these fields, except that the name and Id are written into the dto object itself, which
    /// models may share. Equality and hashing cover all five fields, so two models are equal only
    /// when the dto, link, both flags and error all match.
    /// </summary>
    [Serializable()]
    public sealed class ViewModel : IEquatable<WorksiteEdit.ViewModel>, IStructuralEquatable
    {
      internal WorksiteDto dto;
      /// <summary>
      /// Target of NavigateTo when ClosePage is handled; null in a model means no link was
      /// supplied.
      /// </summary>
      internal string endPointLinkValue;
      /// <summary>
      /// Drives the Save button's Disabled attribute. It starts false and is set only when Validate
      /// is handled.
      /// </summary>
      internal bool saveEnabled;
      /// <summary>
      /// True from a DbSave that starts a write until case 5 or case 6 clears it. DbSave returns
      /// early while it is set.
      /// </summary>
      internal bool isSaving;
      /// <summary>
      /// null is F# None, meaning no error. The exception case in update and HandleDbError fill it,
      /// and no shown message clears it.
      /// </summary>
      internal FSharpOption<ErrorBasic> errorValue;

      public WorksiteDto Dto
      {
        get
        {
          return this.dto;
        }
      }

      public string EndPointLink
      {
        get
        {
          return this.endPointLinkValue;
        }
      }

      public bool SaveButtonEnabled
      {
        get
        {
          return this.saveEnabled;
        }
      }

      public bool Saving
      {
        get
        {
          return this.isSaving;
        }
      }

      public FSharpOption<ErrorBasic> Error
      {
        get
        {
          return this.errorValue;
        }
      }

      public ViewModel(WorksiteDto dto, string endPointLink, bool saveButtonEnabled, bool saving, FSharpOption<ErrorBasic> error)
      {
        this.dto = dto;
        this.endPointLinkValue = endPointLink;
        this.saveEnabled = saveButtonEnabled;
        this.isSaving = saving;
        this.errorValue = error;
      }

      public override string ToString()
      {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<WorksiteEdit.ViewModel, string>>(new PrintfFormat<FSharpFunc<WorksiteEdit.ViewModel, string>, Unit, string, string, WorksiteEdit.ViewModel>("%+A")).Invoke(this);
      }

      /// <summary>
      /// Folds the fields from last to first (error, isSaving, saveEnabled, link, dto) starting
      /// from 0. A boolean counts as 1 or 0, and a null link counts as 0. Example: the first step
      /// with error hash h gives -1640531527 + h, because both shifts of 0 are 0.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        int num = 0;
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<ErrorBasic>>(comp, this.errorValue) + ((num << 6) + (num >> 2)));
        num = -1640531527 + ((this.isSaving ? 1 : 0) + ((num << 6) + (num >> 2)));
        num = -1640531527 + ((this.saveEnabled ? 1 : 0) + ((num << 6) + (num >> 2)));
        num = -1640531527 + ((this.endPointLinkValue != null ? this.endPointLinkValue.GetHashCode() : 0) + ((num << 6) + (num >> 2)));
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<WorksiteDto>(comp, this.dto) + ((num << 6) + (num >> 2)));
        return num;
      }

      /// <summary>
      /// Delegates to the comparer overload, passing F#'s generic equality comparer.
      /// </summary>
      public sealed override int GetHashCode()
      {
        return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Structural equality with a caller-supplied comparer for the dto and the error; the link
      /// and flags are compared directly. Any object that is not a ViewModel, null included, gives
      /// false.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        WorksiteEdit.ViewModel _that = obj as WorksiteEdit.ViewModel;
        return _that != null
          && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<WorksiteDto>(comp, this.dto, _that.dto)
          && string.Equals(this.endPointLinkValue, _that.endPointLinkValue)
          && this.saveEnabled == _that.saveEnabled
          && this.isSaving == _that.isSaving
          && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<ErrorBasic>>(comp, this.errorValue, _that.errorValue);
      }

      /// <summary>
      /// Same field checks, but with F#'s generic equality in place of a comparer. Equals(object)
      /// reaches this after its type test.
      /// </summary>
      public bool Equals(WorksiteEdit.ViewModel obj)
      {
        return obj != null
          && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<WorksiteDto>(this.dto, obj.dto)
          && string.Equals(this.endPointLinkValue, obj.endPointLinkValue)
          && this.saveEnabled == obj.saveEnabled
          && this.isSaving == obj.isSaving
          && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<ErrorBasic>>(this.errorValue, obj.errorValue);
      }

      public sealed override bool Equals(object obj)
      {
        WorksiteEdit.ViewModel model = obj as WorksiteEdit.ViewModel;
        if (model != null)
        {
          return this.Equals(model);
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Base of the tagged union. _tag selects the case; data cases are nested subclasses that pass
    /// their tag to the base constructor, and data-free cases are singletons. The constructors are
    /// internal, so code outside the assembly builds messages only through the New methods and the
    /// static properties.
    /// </summary>
    [Serializable()]
    public class Message : IEquatable<WorksiteEdit.Message>, IStructuralEquatable
    {
      internal readonly int _tag;

      /// <summary>
      /// One shared instance each for tags 0, 3, 4, 8 and 9, so the static properties always return
      /// the same object and equality for these reduces to the tag.
      /// </summary>
      internal static readonly WorksiteEdit.Message _unique_Init = new WorksiteEdit.Message(0);
      internal static readonly WorksiteEdit.Message _unique_Validate = new WorksiteEdit.Message(3);
      internal static readonly WorksiteEdit.Message _unique_DbSave = new WorksiteEdit.Message(4);
      internal static readonly WorksiteEdit.Message _unique_DbSaveSuccess = new WorksiteEdit.Message(8);
      internal static readonly WorksiteEdit.Message _unique_ClosePage = new WorksiteEdit.Message(9);

      internal Message(int _tag)
      {
        this._tag = _tag;
      }

      [Serializable()]
      public class SetEndPointLink : WorksiteEdit.Message
      {
        internal readonly string item;
        internal SetEndPointLink(string item) : base(1)
        {
          this.item = item;
        }

        public string Item
        {
          get
          {
            return this.item;
          }
        }
      }

      [Serializable()]
      public class UpdateWorksiteName : WorksiteEdit.Message
      {
        internal readonly string item;
        internal UpdateWorksiteName(string item) : base(2)
        {
          this.item = item;
        }

        public string Item
        {
          get
          {
            return this.item;
          }
        }
      }

      [Serializable()]
      public class DbExceptionRaised : WorksiteEdit.Message
      {
        internal readonly Exception item;
        internal DbExceptionRaised(Exception item) : base(5)
        {
          this.item = item;
        }

        public Exception Item
        {
          get
          {
            return this.item;
          }
        }
      }

      [Serializable()]
      public class DbNoExceptionRaised : WorksiteEdit.Message
      {
        internal readonly FSharpResult<Unit, DbError> item;
        internal DbNoExceptionRaised(FSharpResult<Unit, DbError> item) : base(6)
        {
          this.item = item;
        }

        public FSharpResult<Unit, DbError> Item
        {
          get
          {
            return this.item;
          }
        }
      }

      [Serializable()]
      public class DealWithDbError : WorksiteEdit.Message
      {
        internal readonly DbError item;
        internal DealWithDbError(DbError item) : base(7)
        {
          this.item = item;
        }

        public DbError Item
        {
          get
          {
            return this.item;
          }
        }
      }

      [Serializable()]
      public class DisplayPanicDialog : WorksiteEdit.Message
      {
        /// <summary>
        /// item1 is the exception and item2 the text that the dialog shows as ContentText.
        /// </summary>
        internal readonly Exception item1;
        internal readonly string item2;
        internal DisplayPanicDialog(Exception item1, string item2) : base(10)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        public Exception Item1
        {
          get
          {
            return this.item1;
          }
        }

        public string Item2
        {
          get
          {
            return this.item2;
          }
        }
      }

      public static WorksiteEdit.Message Init
      {
        get
        {
          return WorksiteEdit.Message._unique_Init;
        }
      }

      public bool IsInit
      {
        get
        {
          return this.Tag == 0;
        }
      }

      public static WorksiteEdit.Message NewSetEndPointLink(string item)
      {
        return new WorksiteEdit.Message.SetEndPointLink(item);
      }

      public bool IsSetEndPointLink
      {
        get
        {
          return this.Tag == 1;
        }
      }

      public static WorksiteEdit.Message NewUpdateWorksiteName(string item)
      {
        return new WorksiteEdit.Message.UpdateWorksiteName(item);
      }

      public bool IsUpdateWorksiteName
      {
        get
        {
          return this.Tag == 2;
        }
      }

      public static WorksiteEdit.Message Validate
      {
        get
        {
          return WorksiteEdit.Message._unique_Validate;
        }
      }

      public bool IsValidate
      {
        get
        {
          return this.Tag == 3;
        }
      }

      public static WorksiteEdit.Message DbSave
      {
        get
        {
          return WorksiteEdit.Message._unique_DbSave;
        }
      }

      public bool IsDbSave
      {
        get
        {
          return this.Tag == 4;
        }
      }

      public static WorksiteEdit.Message NewDbExceptionRaised(Exception item)
      {
        return new WorksiteEdit.Message.DbExceptionRaised(item);
      }

      public bool IsDbExceptionRaised
      {
        get
        {
          return this.Tag == 5;
        }
      }

      public static WorksiteEdit.Message NewDbNoExceptionRaised(FSharpResult<Unit, DbError> item)
      {
        return new WorksiteEdit.Message.DbNoExceptionRaised(item);
      }

      public bool IsDbNoExceptionRaised
      {
        get
        {
          return this.Tag == 6;
        }
      }

      public static WorksiteEdit.Message NewDealWithDbError(DbError item)
      {
        return new WorksiteEdit.Message.DealWithDbError(item);
      }

      public bool IsDealWithDbError
      {
        get
        {
          return this.Tag == 7;
        }
      }

      public static WorksiteEdit.Message DbSaveSuccess
      {
        get
        {
          return WorksiteEdit.Message._unique_DbSaveSuccess;
        }
      }

      public bool IsDbSaveSuccess
      {
        get
        {
          return this.Tag == 8;
        }
      }

      public static WorksiteEdit.Message ClosePage
      {
        get
        {
          return WorksiteEdit.Message._unique_ClosePage;
        }
      }

      public bool IsClosePage
      {
        get
        {
          return this.Tag == 9;
        }
      }

      public static WorksiteEdit.Message NewDisplayPanicDialog(Exception item1, string item2)
      {
        return new WorksiteEdit.Message.DisplayPanicDialog(item1, item2);
      }

      public bool IsDisplayPanicDialog
      {
        get
        {
          return this.Tag == 10;
        }
      }

      /// <summary>
      /// Case selector used by update's switch and by every Is property. The numbers are the ones
      /// passed to the constructors above.
      /// </summary>
      public int Tag
      {
        get
        {
          return this._tag;
        }
      }

      internal object __DebugDisplay()
      {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<WorksiteEdit.Message, string>>(new PrintfFormat<FSharpFunc<WorksiteEdit.Message, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
      }

      public override string ToString()
      {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<WorksiteEdit.Message, string>>(new PrintfFormat<FSharpFunc<WorksiteEdit.Message, string>, Unit, string, string, WorksiteEdit.Message>("%+A")).Invoke(this);
      }

      /// <summary>
      /// Delegates to ComputeMessageHash, which gives equal messages the same hash under the same
      /// comparer.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        return WorksiteEdit.ComputeMessageHash(comp, this, null);
      }

      public sealed override int GetHashCode()
      {
        return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      public bool Equals(object obj, IEqualityComparer comp)
      {
        WorksiteEdit.Message that = obj as WorksiteEdit.Message;
        // The tag check happens here, before MessageValuesEqual casts both messages to the case
        // type.
        if (that != null && this._tag == that._tag)
        {
          return WorksiteEdit.MessageValuesEqual(this, that, comp, null);
        }
        return false;
      }

      public bool Equals(WorksiteEdit.Message obj)
      {
        // MessageSameTagEquals checks the tags itself, so this line only guards against null.
        return obj != null && WorksiteEdit.MessageSameTagEquals(this, obj, null);
      }

      public sealed override bool Equals(object obj)
      {
        // Any other type, or null, is unequal.
        WorksiteEdit.Message message = obj as WorksiteEdit.Message;
        if (message != null)
        {
          return this.Equals(message);
        }
        else
        {
          return false;
        }
      }
    }
  }
}
