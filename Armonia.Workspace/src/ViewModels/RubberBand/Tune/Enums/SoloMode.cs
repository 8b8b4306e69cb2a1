namespace Armonia.Workspace.ViewModels.RubberBand.Tune.Enums
{
    /// <summary>
    /// The solo of the line-mutes band: off, or on for the selected lines.
    /// </summary>
    public enum SoloMode
    {
        Off,
        On
    }
}
