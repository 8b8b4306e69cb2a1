/*
 * Carries an attenuation change for one output channel within one preset as a command. The preset,
 * channel and value are fixed at construction and exposed as public readonly fields.
 */
using DalroVio.Entities;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.Output.Channel
{
    public class SetAttenuation : BaseCommand
    {
        /// <summary>
        /// DSP Channel Id
        /// </summary>
        public readonly DSPChannelIdentifier DSPChannelIdentifier;

        /// <summary>
        /// Preset Number
        /// </summary>
        public readonly PresetNumberEnum PresetNumber;

        /// <summary>
        /// Attenuation Value
        /// </summary>
        public readonly double Value;

        /// <summary>
        /// Stores the value as given, with no range check.
        /// </summary>
        public SetAttenuation(PresetNumberEnum presetNumber, DSPChannelIdentifier dSPChannelIdentifier, double value)
        {
            this.PresetNumber = presetNumber;
            this.DSPChannelIdentifier = dSPChannelIdentifier;
            this.Value = value;
        }
    }
}
