namespace Armonia.UI.TemplateBox
{
    /// <summary>
    /// The tab the template/recent projects box opens on.
    /// </summary>
    public enum TemplateRecentBoxTab
    {
        /// <summary>
        /// The recent projects tab
        /// </summary>
        Recent,
    }
}
