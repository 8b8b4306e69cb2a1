namespace DalroVio.Entities
{
    /// <summary>
    /// Marker on an entity that can be reached through the remote API.
    /// </summary>
    public interface ISupportArmoniaRemoteAPI
    {
    }
}
