using System.ComponentModel;

namespace DalroVio.Audio.Common.Filters.Enums
{
    /// <summary>
    /// Selects whether filter samples hold magnitude or phase values.
    /// </summary>
    public enum FilterSamplesType : byte
    {
        [Description("Magnitude")]
        Magnitude,
        [Description("Phase")]
        Phase,
        // The name DalroVio.Audio.Common.Windows's Y-closure converter gives to the phase samples.
        MinimumPhase = Phase
    }
}
