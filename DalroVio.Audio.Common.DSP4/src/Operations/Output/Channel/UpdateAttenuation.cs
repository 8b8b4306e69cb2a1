/*
 * Reports an attenuation value for one channel within one preset, holding the same three fields as
 * SetAttenuation. All three are readonly and set once at construction.
 */
using DalroVio.Entities;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Operations.Output.Channel
{
    public class UpdateAttenuation : Operation
    {
        /// <summary>
        /// Attenuation Value
        /// </summary>
        public readonly double Value;

        /// <summary>
        /// DSP Channel Id
        /// </summary>
        public readonly DSPChannelIdentifier dSPChannelIdentifier;

        /// <summary>
        /// Preset Number
        /// </summary>
        public readonly PresetNumberEnum presetNumber;

        /// <summary>
        /// Takes its arguments in the same order as SetAttenuation: preset, then channel, then
        /// value.
        /// </summary>
        public UpdateAttenuation(PresetNumberEnum presetNumber, DSPChannelIdentifier dSPChannelIdentifier, double value)
        {
            this.presetNumber = presetNumber;
            this.dSPChannelIdentifier = dSPChannelIdentifier;
            this.Value = value;
        }
    }
}
