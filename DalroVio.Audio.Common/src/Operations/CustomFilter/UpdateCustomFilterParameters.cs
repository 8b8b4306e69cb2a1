/*
 * Carries one channel's custom filter settings (enabled state, tap count, locking and sampling
 * rate) as an operation whose values are set once by the constructor and only read afterwards.
 */
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Operations.CustomFilter
{
    public class UpdateCustomFilterParameters : Operation
    {
        public DSPChannelIdentifier Channel { get; private set; }
        public LockingType Locking { get; private set; }
        public bool IsEnabled { get; private set; }
        public int TapsCount { get; private set; }
        public SamplingRate SampleRate { get; private set; }

        /// <summary>
        /// The sampling rate defaults to 96 kHz when the caller omits it, and the tap count is
        /// stored as given, with no range check.
        /// </summary>
        public UpdateCustomFilterParameters(DSPChannelIdentifier channel, bool isEnabled, int tapsCount, LockingType locking, SamplingRate sampleRate = SamplingRate.At96kHz)
        {
            Channel = channel;

            IsEnabled = isEnabled;
            Locking = locking;
            TapsCount = tapsCount;
            SampleRate = sampleRate;
        }
    }
}
