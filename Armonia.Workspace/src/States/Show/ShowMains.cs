namespace Armonia.Workspace.States.Show
{
  #region Using Directives

using Armonia.Workspace.Enums;
using Armonia.Workspace.Localization;
using DalroVio.Globalization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;

#endregion

   /// <summary>
  /// View model class for the Mains Show mode.
  /// </summary>
   public sealed class ShowMains : BaseWorkspaceState
   {
      #region Properties
      /// <summary>Gets the name of the workspace state.</summary>
      public override string Name
      {
          get
          {
          return LocalizationManager.GetResource<string>(TextKeysWorkspace.Show_Mains);
          }
      }

      /// <summary>
      /// Gets the suppoorted view mode.
      /// </summary>
      public override WorkspaceViewMode SupportedViewMode
      { 
        get
          {
            // Restricts this state to the amplifiers view.
            return WorkspaceViewMode.Amplifiers;
          }
      }      

      #endregion Properties

      #region Constructors and Destructors

      /// <summary>
      /// Initializes a new instance of the <see cref="ShowMains"/> class.
      /// </summary>
      /// <param name="currentWorkspace">The current workspace.</param>
      public ShowMains(Workspace currentWorkspace)
      : base(currentWorkspace)
      {
      }
      #endregion Constructors and Destructors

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
