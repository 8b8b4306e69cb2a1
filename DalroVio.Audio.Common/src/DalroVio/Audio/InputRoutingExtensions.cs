using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common;

namespace DalroVio.Audio
{
    /// <summary>
    /// Provides utility extensions for <see cref="InputRouting"/>.
    /// </summary>
    public static class InputRoutingExtensions
    {
        /// <summary>
        /// Converts an <see cref="InputRouting"/> into the equivalent <see cref="DSPInput"/> value.
        /// </summary>
        /// <param name="routing">The value to convert.</param>
        /// <returns>The <see cref="DSPInput"/> equivalent of <paramref name="routing"/>.</returns>
        public static DSPInput AsDSPInput(this InputRouting routing)
        {
            // Only AES/EBU and network routing have their own DSP input, so every other routing
            // value, including any added later, falls back to the analogue input.
            if (routing == InputRouting.AESEBUIn)
                return DSPInput.AES3;
            else if (routing == InputRouting.NetworkIn)
                return DSPInput.Network;
            else return DSPInput.Analogical;
        }
    }
}
