using DalroVio.Audio.Common.Equalizers.Interfaces;

namespace Armonia.UI.Workspace
{
    /// <summary>
    /// Implemented by view models able to give the view model that shows one of their equalizers.
    /// </summary>
    public interface IProvideEqualizerViewModel
    {
        object GetEqualizerViewModel(IEqualizer equalizer);
    }
}
