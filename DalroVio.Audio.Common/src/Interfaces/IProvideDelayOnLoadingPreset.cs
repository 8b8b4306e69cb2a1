/*
 * Read-write flag telling whether a preset is being loaded.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideDelayOnLoadingPreset
    {
        bool IsLoadingPreset { get; set; }
    }
}
