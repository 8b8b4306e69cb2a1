namespace Armonia.Presentation.Shared.ViewModels.Models
{
    /// <summary>
    /// Information about the screen a plugin shows, as the host presents it.
    /// </summary>
    public class ApplicationInfo
    {
        public string Title { get; set; }
    }
}
