using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces
{
    /// <summary>
    /// Provides the contracts needed for a view model to interface with an amplifier that is able to send signal tones across the speakers.
    /// </summary>
    public interface ISupportTuneSystemTest
    {
        /// <summary>
        /// The mute components available for the speaker tone test.
        /// </summary>
        IReadOnlyList<MuteComponentWrapper> TuneSystemTestMutes { get; }
        int TuneSystemTestMutesCount { get; }
        void EnableSignalGenerator();
        void DisableSignalGenerator();
        void SetSignalGain(double value);
        /// <summary>
        /// States whether the amplifier offers the signal generator that the methods above control.
        /// </summary>
        bool SupportSignalGenerator { get; }
    }
}
