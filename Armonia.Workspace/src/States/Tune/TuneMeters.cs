namespace Armonia.Workspace.States.Tune
{
  #region Using Directives

  using Armonia.Workspace.Localization;
  using DalroVio.Globalization;
  using Armonia.Workspace.ViewModels;
  using Armonia.Workspace.ViewModels.RubberBand.Tune;
  using Armonia.Workspace.ViewModels.RubberBand;

  #endregion

  /// <summary>
  /// View model class for the Headroom Tune mode.
  /// </summary>
  public sealed class TuneMeters : BaseWorkspaceState
  {
    #region Properties
    /// <summary>Gets the name of the workspace state.</summary>
    public override string Name
    {
        get
        {
        return LocalizationManager.GetResource<string>(TextKeysWorkspace.Tune_HeadRoom);
        }
    }

    #endregion Properties

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TuneMeters"/> class.
    /// </summary>
    /// <param name="currentWorkspace">The current workspace.</param>
    public TuneMeters(Workspace currentWorkspace)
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
