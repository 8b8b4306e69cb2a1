namespace Armonia.UI.Workspace
{
    /// <summary>
    /// Where a workspace pane stands in the audio workspace.
    /// </summary>
    public enum WorkspacePanePosition
    {
        Left,
        Right,
        Bottom
    }
}
