namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Capability marker on an entity model: the device serves a web app.
    /// </summary>
    public interface ISupportWebApp
    {
    }
}
