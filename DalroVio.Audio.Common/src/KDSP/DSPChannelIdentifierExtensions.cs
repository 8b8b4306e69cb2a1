/*
 * Maps DSP channel identifiers to the small integers used where a channel must be named as a
 * number: a CRC identifier and an array index.
 */
using System;

namespace DalroVio.Audio.Common.KDSP
{
    public static class DSPChannelIdentifierExtensions
    {
        /// <summary>
        /// Only Channel1 and Channel2 have a CRC identifier, 0x01 and 0x02; any other value throws
        /// NotSupportedException.
        /// </summary>
        public static byte AsCRCIdentifer(this DSPChannelIdentifier channel)
        {
            switch (channel)
            {
                case DSPChannelIdentifier.Channel1:
                    return 0x01;
                case DSPChannelIdentifier.Channel2:
                    return 0x02;
                default:
                    throw new NotSupportedException("DSP channel identifier is currently not supported in this context");
            }
        }

        /// <summary>
        /// Returns the enum's numeric value after narrowing it to a byte, so the index equals the
        /// underlying value only while that value is 0 to 255.
        /// </summary>
        public static int AsIndex(this DSPChannelIdentifier channel)
        {
            return (byte)channel;
        }
    }
}
