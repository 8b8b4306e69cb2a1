using DalroVio.Audio.Common.Commands;

namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    public interface IUseCrcForUpdates
    {
        ReadCrcCommand CrcCommand { get; }

        bool IsLockingCrc(string crcId);
    }
}
