/*
 * Contract for any component that can display a given IEqualizer when asked.
 */
using DalroVio.Audio.Common.Interfaces;

namespace Armonia.UI.Workspace
{
    public interface ICanShowEqualizer
    {
        void ShowEqualizer(IEqualizer equalizerToShow);
    }
}
