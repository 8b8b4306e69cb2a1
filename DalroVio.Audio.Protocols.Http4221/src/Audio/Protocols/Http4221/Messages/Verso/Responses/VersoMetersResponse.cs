/*
 * Mutable holder for three string-keyed VersoValue maps; the null! initializers leave each
 * property null until it is assigned.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.Http4221.Messages.Verso.Responses
{
    public class VersoMetersResponse
    {
        public Dictionary<string, VersoValue> FastMeter { get; set; } = null!;
        public Dictionary<string, VersoValue> Notification { get; set; } = null!;
        public Dictionary<string, VersoValue> SlowMeter { get; set; } = null!;
    }
}
