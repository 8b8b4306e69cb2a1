
namespace DalroVio.SmaartProtocol.Interfaces
{
    /// <summary>
    /// Callers should check the returned flag before using refreshed values.
    /// </summary>
    public interface ISmaartUpdatable
    {
        /// <summary>
        /// Queries the target for new information.
        /// </summary>
        bool UpdateFromSmaart();
    }
}
