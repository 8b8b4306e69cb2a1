using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.Output.Channel
{
    /// <summary>
    /// Request to read the attenuation of one channel within one preset. Both fields are readonly,
    /// so a new command is needed for each preset and channel pair; the reply is expected as
    /// UpdateAttenuation.
    /// </summary>
    public class GetAttenuation : BaseCommand
    {
        /// <summary>
        /// Gets the DSP channel identifier.
        /// </summary>
        /// <value>
        /// The d SP channel identifier.
        /// </value>
        public readonly DSPChannelIdentifier dSPChannelIdentifier;

        /// <summary>
        /// Gets the preset number.
        /// </summary>
        /// <value>
        /// The preset number.
        /// </value>
        public readonly PresetNumberEnum presetNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetAttenuation"/> class.
        /// </summary>
        /// <param name="presetNumber">The preset number.</param>
        /// <param name="dSPChannelIdentifier">The d SP channel identifier.</param>
        public GetAttenuation(PresetNumberEnum presetNumber, DSPChannelIdentifier dSPChannelIdentifier)
        {
            this.presetNumber = presetNumber;
            this.dSPChannelIdentifier = dSPChannelIdentifier;
        }
    }
}
