using DalroVio.Entities.Enums;

namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Entity that tells whether it can take a source of a given format, channel type and channel count.
    /// </summary>
    public interface ICheckSupportForSources
    {
        bool SupportSource(SourceFormat? format, SourceChannelsTypeEnum? type, int channels);
    }
}
