/*
 * Placed speaker control with a gain that has increase and decrease flags, a visible mute value,
 * and the ids of its speakers.
 */
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls
{
    public class SpeakerControlJson : BaseUIControlJson
    {
        public ReadOnlyOverflowVisibleValueJson<double> Gain { get; set; }
        public VisibleValueJson<bool> Mute { get; set; }
        public uint[] SpeakerIds { get; set; }
    }
}
