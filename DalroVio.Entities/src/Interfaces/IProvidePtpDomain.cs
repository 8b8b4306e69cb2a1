using DalroVio.Entities.Components.Base;

namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Entity with a PTP clock domain.
    /// </summary>
    public interface IProvidePtpDomain
    {
        /// <summary>
        /// True when the PTP domain can be changed.
        /// </summary>
        bool CanChangePtpDomain { get; }

        /// <summary>
        /// PTP domain number.
        /// </summary>
        RemoteComponent<int> PtpDomain { get; }
    }
}
