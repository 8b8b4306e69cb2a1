namespace DalroVio.Entities
{
    public interface IRemoteableEntityProbeCapableModel : IRemoteableEntityModel
    {
        /// <summary>
        /// Probe interval time in milliseconds
        /// </summary>
        int ProbeIntervall { get; }
    }
}
