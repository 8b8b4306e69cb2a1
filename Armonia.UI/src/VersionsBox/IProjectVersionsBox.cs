namespace Armonia.UI.VersionsBox
{
    /// <summary>
    /// The project versions box, shown by IArmoniaWindowManager.ShowProjectVersionsBox.
    /// </summary>
    public interface IProjectVersionsBox
    {
        /// <summary>
        /// Gets the result of the box
        /// </summary>
        ProjectVersionsBoxReturn Result { get; }

        /// <summary>
        /// Prepares the box before it is shown
        /// </summary>
        /// <param name="newVersion">Whether the box opens to save a new version</param>
        void SetStart(bool newVersion = false);
    }
}
