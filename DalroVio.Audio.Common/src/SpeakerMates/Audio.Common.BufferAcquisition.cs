namespace DalroVio.Audio.Common.SpeakerMates;

/// <summary>
/// Settings for a buffer acquisition request sent to the SpeakerMate device.
/// </summary>
public static class BufferAcquisition {
    /// <summary>
    /// Gain and Frequency are passed through as given; their units are not fixed here.
    /// </summary>
    public record Parameters(SignalType SignalType, ADCChannel ADCChannel, double Gain, double Frequency);

    /// <summary>
    /// This should be known to the SpeakerMate device. Every number is supposed to identity a certain signal.
    /// </summary>
    public enum SignalType {
        /// <summary>
        /// The numeric value is the signal code, so it must not be renumbered.
        /// </summary>
        Sine = 0x00,
    }

    /// <summary>
    /// Possibile values for the parameter ADC Channel of the buffer acquisition
    /// </summary>
    public enum ADCChannel {
        /// <summary>
        /// Values match the device channel codes and must stay stable.
        /// </summary>
        SPL = 0,
        Voltage = 1,
    }
}
