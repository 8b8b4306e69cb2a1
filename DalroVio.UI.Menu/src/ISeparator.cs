namespace DalroVio.UI.Menu
{
    /// <inheritdoc cref="IMenuItem" />
    /// <summary>
    /// A menu item drawn as a divider line between the items beside it; it has no sub-items of its own.
    /// </summary>
    public interface ISeparator : IMenuItem
    {
    }
}
