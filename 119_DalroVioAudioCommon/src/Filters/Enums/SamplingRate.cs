using DalroVio.Serialization;

namespace DalroVio.Audio.Common.Filters.Enums
{
    /// <summary>
    /// Implicit values give At96kHz = 0, so a default SamplingRate means 96 kHz.
    /// </summary>
    [VersionAgnosticSerializable]
    [TypeMigratedFrom("DalroVio.Audio.Common", "DalroVio.Audio.Common.Equalizers.Filters.SamplingRate")]
    public enum SamplingRate : uint
    {
        At96kHz,
        At48kHz
    }
}
