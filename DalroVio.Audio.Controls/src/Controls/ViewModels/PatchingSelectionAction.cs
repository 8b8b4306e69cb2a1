namespace DalroVio.Audio.Controls.ViewModels
{
    /// <summary>
    /// What happened to a zone or sub-zone selection: one item added, one item removed, or the whole selection cleared.
    /// </summary>
    public enum PatchingSelectionAction
    {
        Added,
        Removed,
        Cleared,

        // The names DalroVio.Audio.Extensions.InstallationViews's property editors give to the same events.
        Select = Added,
        Add = Added,
        Toggle = Added,
        Deselect = Removed,
        Unselect = Removed,
        DeselectAll = Cleared,
        Clear = Cleared,

        // The names Armonia.Workspace's touch-panel band gives to the same events.
        AddItem = Added,
        RemoveItem = Removed,
        ClearSelection = Cleared
    }
}
