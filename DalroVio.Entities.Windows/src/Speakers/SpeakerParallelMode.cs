/*
 * Lists parallel modes: none, adjacent vertical, adjacent horizontal, or bridge.
 */
using DalroVio.CustomAttributes;

namespace DalroVio.Entities.Windows.Speakers
{
    public enum SpeakerParallelMode
    {
        None,
        AdjacentVertical,
        AdjacentHorizontal,
        Bridge
    }
}
