namespace DalroVio.UI.Shell
{
    /// <summary>
    /// Shows the information line of the shell (the description of what is highlighted).
    /// </summary>
    public interface IMenageInfo
    {
        /// <summary>
        /// Replaces the information shown
        /// </summary>
        /// <param name="info">The text to show</param>
        void UpdateInfo(string info);
    }
}
