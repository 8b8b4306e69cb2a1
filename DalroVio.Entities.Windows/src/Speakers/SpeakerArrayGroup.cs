/*
 * Lists array grouping choices: none, vertical, horizontal, or MasterBridgeA.
 */
using DalroVio.CustomAttributes;

namespace DalroVio.Entities.Windows.Speakers
{
    public enum SpeakerArrayGroup
    {
        None,
        Vertical,
        Horizontal,
        MasterBridgeA
    }
}
