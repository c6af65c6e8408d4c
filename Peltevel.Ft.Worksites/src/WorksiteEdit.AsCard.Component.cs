/*
 * Supplies the edit card's Elmish program. mkProgram gets an initial-model function made from this
 * component, an update function holding its db, dialog and navigation services, and the shared
 * view instance.
 */
namespace Peltevel.Ft.Worksites
{
  public static partial class WorksiteEdit
  {
    public static partial class AsCard
    {
      public partial class Component
      {
        public override Elmish.Program<Bolero.ProgramComponent<WorksiteEdit.ViewModel, WorksiteEdit.Message>, WorksiteEdit.ViewModel, WorksiteEdit.Message, Bolero.Node> Program
        {
          get
          {
            // A new program is built on each read, and the host reads Program once, in
            // OnInitialized.
            return Elmish.ProgramModule.mkProgram(WorksiteEdit.AsCard.CreateInitialModelFunction<Bolero.ProgramComponent<WorksiteEdit.ViewModel, WorksiteEdit.Message>>(this), new WorksiteEdit.AsCard.UpdateFunction(this.dbService, this.dialog, this.navigation), WorksiteEdit.AsCard.ViewFunction.Instance);
          }
        }
      }

      internal sealed partial class InitialModelFunction<TArg>
      {
        internal InitialModelFunction(WorksiteEdit.AsCard.Component component)
        {
          this.component = component;
        }
      }
    }
  }
}
