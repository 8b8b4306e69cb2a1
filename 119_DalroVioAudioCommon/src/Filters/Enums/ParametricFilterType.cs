using System.ComponentModel;
using DalroVio.Serialization;

namespace DalroVio.Audio.Common.Filters.Enums
{
    /// <summary>
    /// The values are implicit and positional, from Peaking = 0 up to AllPass = 17. Inserting a
    /// member shifts every later stored value, so append new members at the end.
    /// </summary>
    [VersionAgnosticSerializable]
    [TypeMigratedFrom("DalroVio.Audio.Common", "DalroVio.Audio.Common.Filters.ParametricFilterType")]
    public enum ParametricFilterType : short
    {
        [Description("Peaking")]
        Peaking,

        [Description("Low Shelving 6")]
        LowShelving6,

        [Description("High Shelving 6")]
        HighShelving6,

        [Description("Low Shelving 12")]
        LowShelving12,

        [Description("High Shelving 12")]
        HighShelving12,

        [Description("Low Shelving 3")]
        LowShelving3,

        [Description("High Shelving 3")]
        HighShelving3,

        [Description("Low Shelving 9")]
        LowShelving9,

        [Description("High Shelving 9")]
        HighShelving9,

        [Description("Low Shelving 15")]
        LowShelving15,

        [Description("High Shelving 15")]
        HighShelving15,

        [Description("Low-shelve")]
        LowShelving,

        [Description("High-shelve")]
        HighShelving,

        [Description("Low-pass")]
        LowPass,

        [Description("High-pass")]
        HighPass,

        [Description("Band-pass")]
        BandPass,

        [Description("Band-stop")]
        BandStop,

        [Description("All-pass")]
        AllPass
    }
}
