namespace Armonia.Workspace.States.Tune
{
  #region Using Directives

using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Tune;

#endregion

   /// <summary>
  /// View model class for the Gain Tune mode.
  /// </summary>
   public sealed class TuneGain : BaseWorkspaceState
   {
      #region Properties
      /// <summary>Gets the name of the workspace state.</summary>
      public override string Name
      {
          get
          {
          return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Gain);
          }
      }

      #endregion Properties

      #region Constructors and Destructors

      /// <summary>
      /// Initializes a new instance of the <see cref="TuneGain"/> class.
      /// </summary>
      /// <param name="currentWorkspace">The current workspace.</param>
      public TuneGain(Workspace currentWorkspace)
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
      return new Gain(this);
      }
      #endregion ProtectedOverride

      #region Methods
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
