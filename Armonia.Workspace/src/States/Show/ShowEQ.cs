namespace Armonia.Workspace.States.Show
{
  #region Using Directives

using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Entities.Grouping;
using DalroVio.Globalization;
using Armonia.Workspace.Localization;
using Armonia.Workspace.States.Tune;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Tune;

#endregion

   /// <summary>
  /// View model class for the EQ Show mode.
  /// </summary>
   public sealed class ShowEQ : BaseWorkspaceState
   {
      #region Properties
      /// <summary>Gets the name of the workspace state.</summary>
      public override string Name
      {
          get
          {
          return LocalizationManager.GetResource<string>(TextKeysWorkspace.Show_EQ);
          }
      }

      #endregion Properties

      #region Constructors and Destructors

      /// <summary>
      /// Initializes a new instance of the <see cref="ShowEQ"/> class.
      /// </summary>
      /// <param name="currentWorkspace">The current workspace.</param>
      public ShowEQ(Workspace currentWorkspace)
      : base(currentWorkspace)
      {
      }
      #endregion Constructors and Destructors

      #region ProtectedOverride
      /// <summary>
      /// Invoked while initialing the rubberband.
      /// </summary>
      protected override BaseRubberBand InitializeRubberBand()
      {
      return new EQ(this);
      }
      /// <summary>
      /// Called when activating.
      /// </summary>
      protected override void OnActivate()
      {
        base.OnActivate();
        // Uses the same "tuneEq" key as TuneEQ, so the two states register and unregister the same
        // monitor.
        TuneEQ.MonitorCurves(CurrentWorkspace); 
      }
      /// <summary>
      /// Called when deactivating.
      /// </summary>
      /// <param name="close">
      /// Inidicates whether or not the instance is being closed.
      /// </param>
      protected override void OnDeactivate(bool close)
      {
        TuneEQ.StopMonitorCurves(CurrentWorkspace);
        base.OnDeactivate(close);
      }
      #endregion ProtectedOverride

      #region Methods
      /// <summary>
      /// Determines whether Details can be shown for the Entity.
      /// </summary>
      public override bool CanShowDetails(DalroVio.Entities.IEntity entity)
      {
      // Same details rule as TuneEQ: equaliser groups or zones only.
      return (entity is IProvideMainInputEqualizers && entity is IGroup) ||
            entity is DalroVio.Audio.Common.Windows.Zones.IZone;     
      }
      /// <summary>
      /// Determines whether Right Mouse Down is enabled.
      /// </summary>
      public override bool IsRightMouseDownEnabled()
      {
      return false;
      }        

      #endregion Methods
   }
}
