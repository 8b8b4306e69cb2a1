using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Common.Windows.ViewModels.Sources
{
    /// <summary>
    /// Gives the entity that holds the PTP domain of a patchable that does not hold it itself.
    /// </summary>
    public interface IProvidePtpDomainProvider
    {
        IProvidePtpDomain PtpDomainProvider { get; }
    }
}
