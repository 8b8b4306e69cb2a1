namespace Armonia.Workspace.Enums
{
    /// <summary>
    /// Which columns the workspace shows: the amplifiers, the speakers, or both side by side.
    /// </summary>
    public enum WorkspaceViewMode
    {
        Amplifiers,
        Speakers,
        DualView
    }
}
