/*
 * Builds one aggregated command that carries all seven power limiter settings for a single preset
 * and output channel, each as its own sub-command handed to the AggregatedCommand base.
 */
namespace DalroVio.Audio.Common.DSP4.Commands.Output.Channel.PowerLimiter
{
    using DalroVio.Network;
    using DalroVio.Audio.Common.DSP4.Enum;
    using DalroVio.Audio.Common.KDSP;
    using DalroVio.Entities;

    /// <summary>
    /// Bundles every power limiter setting into one aggregated command, so a whole limiter is sent
    /// with a single object.
    /// </summary>
    public class SetPowerLimiter : AggregatedCommand
    {
        /// <summary>
        /// Every sub-command gets the same preset and channel, so one instance sets up exactly one
        /// limiter; the array gives the settings to the base in the order listed, from the enable
        /// flag to the mode.
        /// </summary>
        public SetPowerLimiter(
            PresetNumberEnum preset,
            DSPChannelIdentifier channel,
            bool isEnabled,
            double attackTime,
            double decayTime,
            double threshold,
            bool softEnable,
            bool crossLimEnable,
            Dsp4PowerLimiterMode mode
        ) : base(new Command[]
        {
            new SetEnable(preset, channel, isEnabled),
            new PowerLimiter.SetAttackTime(preset, channel, attackTime),
            new PowerLimiter.SetDecayTime(preset, channel, decayTime),
            new PowerLimiter.SetThreshold(preset, channel, threshold),
            new PowerLimiter.SetSoftEnable(preset, channel, softEnable),
            new PowerLimiter.SetCrossLimEnable(preset, channel, crossLimEnable),
            new PowerLimiter.SetMode(preset, channel, mode)
        })
        {
        }
    }
}
