namespace DalroVio.UI.StatusBar
{
    /// <summary>
    /// Marks a status bar item that draws only a divider between the items of its group.
    /// </summary>
    public interface ISeparator : IStatusBarItem
    {
    }
}
