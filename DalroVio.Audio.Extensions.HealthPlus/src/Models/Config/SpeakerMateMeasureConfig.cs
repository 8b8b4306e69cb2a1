using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.HealthPlus.Models.Config;

/// <summary>
/// Configurazione per lo speakerMate
/// </summary>
public record SpeakerMateMeasureConfig(
    MeasureWithDelta Orientation, 
    bool SPLCheckMicOverVoltage, 
    SPLToneConfig SPLTone1, 
    SPLToneConfig SPLTone2, 
    MeasureWithDelta Temperature
)
{
    /// <summary>
    /// Configurazione di default per lo speaker mate
    /// </summary>
    public static readonly SpeakerMateMeasureConfig Default = new(
        new MeasureWithDelta(5, 10), 
        false, 
        new SPLToneConfig(130, 3, 3, 4.5), 
        new SPLToneConfig(500, 0, 3, 4.5), 
        new MeasureWithDelta(2, 4)
    );



    /// <summary>
    /// Ottieni lo stato dal seriealizzato
    /// </summary>
    /// <returns>lo stato del seriealizzato</returns>
    public static SpeakerMateMeasureConfig FromStatus(BaseStatus status)
    {
        // Reads every key that GetStatus writes. Nothing is filled in from Default.
        var orientation = MeasureWithDelta.FromStatus((BaseStatus) status.Registry["Orientation"]);
        // Stored as a plain bool rather than a nested status, so it flattens to a single key under
        // the SpeakerMate root and must unbox as bool.
        var splCheckMicOverVoltage = (bool) status.Registry["SPLCheckMicOverVoltage"];
        var splTone1 = SPLToneConfig.FromStatus((BaseStatus) status.Registry["SPLTone1"]);
        var splTone2 = SPLToneConfig.FromStatus((BaseStatus) status.Registry["SPLTone2"]);
        var temperature = MeasureWithDelta.FromStatus((BaseStatus) status.Registry["Temperature"]);
        return new SpeakerMateMeasureConfig(orientation, splCheckMicOverVoltage, splTone1, splTone2, temperature);
    }
    
    
    
    /// <summary>
    /// Ottiene lo stato da usare per il seriealizzatore
    /// </summary>
    /// <returns>lo status</returns>
    public BaseStatus GetStatus()
    {
        // These key names must match FromStatus. They become path segments in the plugin
        // configuration, so they must not contain dots.
        return new BaseStatus
        {
            Registry =
            {
                ["Orientation"] = Orientation.GetStatus(),
                ["SPLCheckMicOverVoltage"] = SPLCheckMicOverVoltage,
                ["SPLTone1"] = SPLTone1.GetStatus(),
                ["SPLTone2"] = SPLTone2.GetStatus(),
                ["Temperature"] =  Temperature.GetStatus()
            }
        };
    }
}
