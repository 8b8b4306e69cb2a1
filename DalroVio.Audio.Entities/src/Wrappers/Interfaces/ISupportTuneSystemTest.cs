/*
 * Exposes test mute wrappers and their count for system tuning tests. It can switch a signal
 * generator on and off and set its gain, and SupportSignalGenerator reports whether a generator is
 * available.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities.Components.Generic;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface ISupportTuneSystemTest
{
    IReadOnlyList<MuteComponentWrapper> TuneSystemTestMutes { get; }

    int TuneSystemTestMutesCount { get; }

    void EnableSignalGenerator();

    void DisableSignalGenerator();

    void SetSignalGain(double value);

    bool SupportSignalGenerator { get; }
}
