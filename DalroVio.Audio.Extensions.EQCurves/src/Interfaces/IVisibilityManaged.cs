namespace DalroVio.Audio.Extensions.EQCurves.Interfaces
{
    /// <summary>
    /// An item whose curve visibility can be saved and later restored.
    /// </summary>
    public interface IVisibilityManaged
    {
        /// <summary>
        /// Saves the current visibility and applies <paramref name="visibilityToSet"/>.
        /// </summary>
        void StoreVisibility(bool visibilityToSet);

        /// <summary>
        /// Restores the visibility saved by <see cref="StoreVisibility"/>.
        /// </summary>
        void RestoreVisibility();
    }
}
