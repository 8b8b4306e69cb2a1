using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// The library of speaker presets: one row a preset file, read, saved and removed as speaker
    /// configurations.
    /// </summary>
    public interface IProvideSpeakerPresetLibrary : IProvideStatusLibrary<SpeakerConfiguration>
    {
    }
}
