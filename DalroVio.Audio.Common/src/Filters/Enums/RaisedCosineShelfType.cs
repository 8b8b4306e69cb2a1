using System.ComponentModel;
using DalroVio.Serialization;

namespace DalroVio.Audio.Common.Filters.Enums
{
    /// <summary>
    /// Low is 1 and High is 0 explicitly, so the default value of this enum is High, not Low.
    /// </summary>
    [VersionAgnosticSerializable]
    [TypeMigratedFrom("DalroVio.Audio.Common", "DalroVio.Audio.Common.Equalizers.Filters.RaisedCosineShelfType")]
    public enum RaisedCosineShelfType : byte
    {
        [Description("Low-shelf")]
        Low = 1,
        [Description("High-shelf")]
        High = 0,

        // Members the newer equalizer version (061 DalroVio.Audio.Common.Equalizers) names; an alias where it names an existing value.
        [Description("Cut")]
        Cut = 2

    }
}
