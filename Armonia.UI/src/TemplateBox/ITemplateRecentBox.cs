namespace Armonia.UI.TemplateBox
{
    /// <summary>
    /// The template/recent projects box, shown by IArmoniaWindowManager.ShowTemplateRecentBox.
    /// </summary>
    public interface ITemplateRecentBox
    {
        /// <summary>
        /// Gets the result of the box
        /// </summary>
        TemplateRecentBoxReturn Result { get; }
    }
}
