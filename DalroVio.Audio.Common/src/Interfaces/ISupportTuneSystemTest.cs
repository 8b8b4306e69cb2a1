/*
 * Groups the test mute wrappers and their count with signal generator control: enabling,
 * disabling, setting the gain, and a flag saying whether a generator is supported.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface ISupportTuneSystemTest
    {
        IReadOnlyList<MuteComponentWrapper> TuneSystemTestMutes { get; }
        int TuneSystemTestMutesCount { get; }
        void EnableSignalGenerator();
        void DisableSignalGenerator();
        void SetSignalGain(double value);
        bool SupportSignalGenerator { get; }
    }
}
