/*
 * Placed sub-zone control that holds a gain, with read-only and increase or decrease flags, plus
 * the sub-zone id.
 */
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls
{
    public class SubZoneControlJson : BaseUIControlJson
    {
        public ReadOnlyOverflowVisibleValueJson<double> Gain { get; set; }
        public uint SubZoneId { get; set; }
    }
}
