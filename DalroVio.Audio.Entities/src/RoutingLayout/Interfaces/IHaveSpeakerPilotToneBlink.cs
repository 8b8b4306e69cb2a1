namespace DalroVio.Audio.Entities.RoutingLayout.Interfaces;

/// <summary>
/// The pilot-tone blink of a speaker (the tone a device plays to make the speaker's indicator
/// blink): whether the speaker supports it, its frequency (Hz) and its gain (V).
/// </summary>
public interface IHaveSpeakerPilotToneBlink
{
    double Frequency { get; }

    double Gain { get; }

    bool IsSupported { get; }
}
