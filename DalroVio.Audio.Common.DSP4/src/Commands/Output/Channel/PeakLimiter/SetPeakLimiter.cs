namespace DalroVio.Audio.Common.DSP4.Commands.Output.Channel.PeakLimiter
{
    using DalroVio.Network;
    using DalroVio.Audio.Common.DSP4.Enum;
    using DalroVio.Audio.Common.KDSP;
    using DalroVio.Entities;

    /// <summary>
    /// Bundles every peak limiter setting into one aggregated command, so a whole limiter is sent
    /// with a single object. The mode travels with the enable flag (the device keeps both in one
    /// word).
    /// </summary>
    public class SetPeakLimiter : AggregatedCommand
    {
        public SetPeakLimiter(
            PresetNumberEnum preset,
            DSPChannelIdentifier channel,
            bool isEnabled,
            double attackTime,
            double decayTime,
            double threshold,
            Dsp4PeakLimiterMode mode
        ) : base(new Command[]
        {
            new SetEnable(preset, channel, isEnabled, mode),
            new SetAttackTime(preset, channel, attackTime),
            new SetDecayTime(preset, channel, decayTime),
            new SetThreshold(preset, channel, threshold)
        })
        {
        }
    }
}
