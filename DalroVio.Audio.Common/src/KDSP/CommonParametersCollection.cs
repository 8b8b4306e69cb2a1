/*
 * Converts the device-wide DSP settings to and from a binary block: group type, version, bypass,
 * DSP input, sound speed, AES3 gain, channel source and AES3 no-link behaviour. Version decides
 * the optional parts: the main delay exists below 5, one reserved byte exists in versions 3 and 4,
 * and version 5 and above add a flag byte and the one-byte lock block from
 * CommonLockingParametersCollection. Encode follows the same branches as Decode, so both must
 * change together. Scaled fields turn doubles into shorts on the wire.
 */
using System;
using System.IO;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Common.KDSP
{
    public class CommonParametersCollection : ParametersCollection
    {
        /// <summary>
        /// The main delay travels in milliseconds: a raw 250 decodes to 0.25 s.
        /// </summary>
        private const double FROM_SECONDS_MAIN_DELAY_CONVERSION_FACTOR = 1000.0;
        private const double TO_SECONDS_MAIN_DELAY_CONVERSION_FACTOR = 0.001;
        /// <summary>
        /// AES3 gain travels in tenths of a dB: a raw -60 decodes to -6.0 dB.
        /// </summary>
        private const double FROM_DB_AES3_GAIN_CONVERSION_FACTOR = 10.0;
        private const double TO_DB_AES3_GAIN_CONVERSION_FACTOR = 0.1;
        /// <summary>
        /// Versions 1 and 2 carry the main delay, versions 3 and 4 add one reserved byte, and
        /// version 5 drops the main delay and adds the flag and lock bytes.
        /// </summary>
        private const ushort BASE_VERSION = 1;
        private const ushort PRE_LOCKING_VERSION = 3;
        private const ushort LOCKING_VERSION = 5;

        public ParametersGroupType GroupType { get; private set; }

        public ushort Version { get; private set; }

        public bool IsDSPBypassed { get; set; }

        public DSPInput DSPInput { get; set; }

        public double MainDelay { get; set; }

        public double SoundSpeed { get; set; }

        public double AES3Gain { get; set; }

        public ChannelSource Source { get; set; }

        public AES3NoLinkBehaviour AES3NoLinkBehaviour { get; set; }

        public bool IsInputProcessingEnabled { get; set; }

        public CommonLockingParametersCollection Locking { get; private set; }

        public bool AreLimitersLinked { get; set; }

        public CommonParametersCollection() : this(BASE_VERSION)
        {
        }

        public CommonParametersCollection(ushort version)
        {
            Version = version;
            GroupType = ParametersGroupType.Common;

            // Input processing starts enabled; only a version 5 decode overwrites it, so older
            // blocks leave the current value unchanged.
            IsInputProcessingEnabled = true;
            Locking = new CommonLockingParametersCollection();
        }

        /// <summary>
        /// Reads fields in wire order from offset and returns the number of bytes used through
        /// decodedCount; count is the number of bytes remaining from offset.
        /// </summary>
        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            decodedCount = 0;
            // 17 bytes matches the length of a version 1, 2 or 5 block; version 3 and 4 blocks are
            // one byte longer because of the reserved byte.
            if (count >= 4 + 2 + 2 + 2 + 2 + 2 + 2 + 1)
            {
                int startIndex = offset;

                offset += Utilities.ReadBinary(buffer, offset, out ushort groupType);
                GroupType = (ParametersGroupType)groupType;
                // For another group, false is returned with decodedCount 2, so only the group type
                // has been used.
                if (GroupType != ParametersGroupType.Common)
                {
                    decodedCount = offset - startIndex;
                    return false;
                }

                offset += Utilities.ReadBinary(buffer, offset, out ushort version);
                Version = version;
                // For a version of 0, only the header is read and true is returned with
                // decodedCount 4.
                if (Version >= BASE_VERSION)
                {
                    // Any nonzero byte counts as bypassed.
                    IsDSPBypassed = (buffer[offset] != 0x00);
                    offset++;

                    offset += Utilities.ReadBinary(buffer, offset, out short dspInput);
                    DSPInput = (DSPInput)dspInput;

                    // The main delay appears only before version 5; from version 5 onward the
                    // sound speed follows the DSP input directly.
                    if (Version < LOCKING_VERSION)
                    {
                        offset += Utilities.ReadBinary(buffer, offset, out short mainDelay);
                        MainDelay = mainDelay * TO_SECONDS_MAIN_DELAY_CONVERSION_FACTOR;
                    }

                    // Sound speed is carried unscaled, so only whole numbers travel on the wire.
                    offset += Utilities.ReadBinary(buffer, offset, out short soundSpeed);
                    SoundSpeed = soundSpeed;

                    offset += Utilities.ReadBinary(buffer, offset, out short aes3Gain);
                    AES3Gain = aes3Gain * TO_DB_AES3_GAIN_CONVERSION_FACTOR;

                    offset += Utilities.ReadBinary(buffer, offset, out short source);
                    Source = (ChannelSource)source;

                    offset += Utilities.ReadBinary(buffer, offset, out short aes3NoLing);
                    AES3NoLinkBehaviour = (AES3NoLinkBehaviour)aes3NoLing;

                    // Version 5 reads a flag byte with input processing at bit 0 and linked
                    // limiters at bit 1; for example, 0x03 sets both. The lock byte follows.
                    if (Version >= LOCKING_VERSION)
                    {
                        IsInputProcessingEnabled = Utilities.GetBitFlag(buffer[offset], 0);
                        AreLimitersLinked = Utilities.GetBitFlag(buffer[offset], 1);
                        offset++;

                        // The remaining length is count minus the bytes already used; the lock
                        // block reports its own width, always 1 when it succeeds.
                        Locking.Decode(buffer, offset, count - (offset - startIndex), out int locallocalOffset);
                        offset += locallocalOffset;
                    }
                    else if (Version >= PRE_LOCKING_VERSION)
                    {
                        // Versions 3 and 4 have one reserved byte here, which is skipped without
                        // being read.
                        offset++;
                    }
                }

                // When more bytes were used than count allowed, an exception is thrown rather than
                // returning a length past the caller's data.
                decodedCount = offset - startIndex;
                if ((decodedCount >= count) && (decodedCount > count))
                {
                    throw new ArgumentOutOfRangeException(nameof(decodedCount), "Too many bytes have been parsed [check "
                        + GetType()?.ToString() + ".Decode(...)]");
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the layout Decode reads for the current Version.
        /// </summary>
        public override void Encode(Stream stream)
        {
            stream.Write((ushort)GroupType);
            stream.Write(Version);
            stream.WriteByte(IsDSPBypassed.ToByte());
            stream.Write((short)DSPInput);
            // The main delay is scaled to milliseconds and truncated: 0.2507 s is written as 250.
            if (Version < LOCKING_VERSION)
            {
                stream.Write((short)(MainDelay * FROM_SECONDS_MAIN_DELAY_CONVERSION_FACTOR));
            }

            stream.Write((short)SoundSpeed);
            stream.Write((short)(AES3Gain * FROM_DB_AES3_GAIN_CONVERSION_FACTOR));
            stream.Write((short)Source);
            stream.Write((short)AES3NoLinkBehaviour);

            // Version 5 packs both flags into one byte at bits 0 and 1 and then appends the lock
            // block bytes.
            if (Version >= LOCKING_VERSION)
            {
                byte inputBehaviourBitFlag = Utilities.SetBitFlag((byte)0, 0, IsInputProcessingEnabled);
                inputBehaviourBitFlag = Utilities.SetBitFlag(inputBehaviourBitFlag, 1, AreLimitersLinked);
                stream.Write(inputBehaviourBitFlag);

                byte[] lockingBuffer = Locking.Encode();
                stream.Write(lockingBuffer, 0, lockingBuffer.Length);
            }
            else if (Version >= PRE_LOCKING_VERSION)
            {
                // Versions 3 and 4 get a zero byte in the reserved slot that Decode skips.
                stream.Write((byte)0);
            }
        }

        /// <summary>
        /// The CRC is taken over the encoded bytes, so it depends on both the version-selected
        /// layout and every field value.
        /// </summary>
        public ushort GetCRC() => CRC16.Compute(0x00, Encode());
    }
}
