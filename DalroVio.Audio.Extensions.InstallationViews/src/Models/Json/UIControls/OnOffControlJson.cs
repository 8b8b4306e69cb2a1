/*
 * Placed switch control whose current on or off value is excluded from hashing.
 */
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls
{
    public class OnOffControlJson : BaseUIControlJson
    {
        [IgnoreInHash]
        public bool Value { get; set; }
    }
}
