namespace Armonia.UI.Shell
{
    /// <summary>
    /// A shell pane whose content can stand as the project's preview picture; while it is selected the project
    /// files take a screenshot of the application as the preview.
    /// </summary>
    public interface ISupportPreview
    {
        /// <summary>
        /// Whether the pane shows something a screenshot would picture now
        /// </summary>
        bool CanTakeAValidScreenshot();
    }
}
