namespace DalroVio.UI.Menu
{
    /// <inheritdoc cref="IMenuItem" />
    public interface ICheckableMenuItem : IMenuItem
    {
        /// <summary>
        /// Get if the menu is checked or not.
        /// </summary>
        bool IsChecked { get; }
    }
}
