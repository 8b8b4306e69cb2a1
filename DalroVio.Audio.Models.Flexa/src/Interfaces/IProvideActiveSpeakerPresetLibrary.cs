using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    /// <summary>
    /// The library of powered (active) speaker presets (.pspk): the routing configurations that
    /// can be loaded on a Flexa.
    /// </summary>
    public interface IProvideActiveSpeakerPresetLibrary : IProvideStatusLibrary<RoutingConfiguration>
    {
    }
}
