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
        At48kHz,

        // Members the newer equalizer version (061 DalroVio.Audio.Common.Equalizers) names; an alias where it names an existing value.
        KHz96 = At96kHz,
        KHz48 = At48kHz,
        Hz_44100,
        Hz_8000,

        // The names the K-DSP custom FIR settings give to existing values.
        _44_1k = Hz_44100,
        _48k = At48kHz,

        // DalroVio.Audio.Models.Flexa's grey-box manager's name for 48 kHz.
        FS_48000 = At48kHz,

        // The names the DSP4 custom FIR settings (049) give to existing values.
        FS44_1 = Hz_44100,
        Hz96K = At96kHz,

        // DalroVio.Audio.Extensions.GreyBoxes's grey-box helper's name for 48 kHz.
        RATE_48kHz = At48kHz,

        // DalroVio.Audio.Controls's custom FIR settings' name for 48 kHz.
        Sampling_48000 = At48kHz,

        // Armonia.Workspace's source-channel entity's name for 48 kHz.
        Sr48kHz = At48kHz

    }

}
