using DalroVio.Entities.Communication;

namespace DalroVio.Entities
{
    public interface IProvideCommunicationAddress
    {
        CommunicationAddress CommunicationAddress { get; }
    }
}
