namespace DalroVio.Audio.Extensions.HealthPlus.Models.Interfaces
{
    /// <summary>
    /// An item of the diagnosis list that the page's search and result filters show or hide.
    /// </summary>
    public interface IDiagnosable
    {
        /// <summary>Whether the item passes the page's filters (and is shown).</summary>
        bool IsFiltered { get; set; }
    }
}
