/*
 * Read-write flag telling whether network settings are being applied.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideNetworkApplying
    {        
        bool IsApplyingNetwork { get; set; }
    }
}
