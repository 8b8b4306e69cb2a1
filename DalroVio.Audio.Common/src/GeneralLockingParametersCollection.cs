/*
 * Reads and writes a locking block made of one byte holding four two-bit locking levels, followed
 * by a general, a common and two per-channel 16-bit lock codes. Decode and Encode walk the fields
 * in the same order. Encode relies on LockingHelper putting its first argument in the lowest bits,
 * which matches the bit positions Decode reads.
 */
using System;
using System.IO;
using DalroVio.Entities.Components;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common
{
	public class GeneralLockingParametersCollection : ParametersCollection
	{
		private readonly UInt16[] m_ChannelLockCodes;

		private UInt16 m_CommonLockCode;
        private UInt16 m_GeneralLockCode;

		public GeneralLockingParametersCollection()
		{
			m_ChannelLockCodes = new UInt16[2];
		}

		public new LockingType InputRouting { get; set; }

		public LockingType InputGain { get; set; }

		public LockingType OutputSettings { get; set; }

		public LockingType MiscellaneousSettings { get; set; }

		public UInt16 GeneralLockCode
        {
            get { return m_GeneralLockCode; }
            set { m_GeneralLockCode = value; }
        }

        public UInt16 CommonLockCode
        {
            get { return m_CommonLockCode; }
            set { m_CommonLockCode = value; }
        }

        public UInt16[] ChannelLockCodes => m_ChannelLockCodes;

        public const int PASSWORD_LENGTH = 8;

		public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
		{
			decodedCount = 0;
			// Nine bytes is the minimum: one locking byte plus four two-byte codes (1 + 4 × 2).
			// With fewer, nothing is changed, decodedCount stays 0 and false is returned.
			if (count >= 9)
			{
				int startOffset = offset;

                InputRouting = (LockingType)Utilities.GetBitFlag(buffer[offset], 0, 2);
				InputGain = (LockingType)Utilities.GetBitFlag(buffer[offset], 2, 2);
				OutputSettings = (LockingType)Utilities.GetBitFlag(buffer[offset], 4, 2);
				MiscellaneousSettings = (LockingType)Utilities.GetBitFlag(buffer[offset], 6, 2);
				offset++;

				// Each read advances offset by the count ReadBinary returns, so decodedCount is
				// the total consumed.
				offset += Utilities.ReadBinary(buffer, offset, out m_GeneralLockCode);
				offset += Utilities.ReadBinary(buffer, offset, out m_CommonLockCode);
				offset += Utilities    .ReadBinary(buffer, offset, out m_ChannelLockCodes[0]);
				offset += Utilities    .ReadBinary(buffer, offset, out m_ChannelLockCodes[1]);

				decodedCount = offset - startOffset;
				return true;
			}
			return false;
		}

		public override void Encode(Stream stream)
		{
			// Four values fill exactly one byte, from InputRouting in bits 0–1 up to
			// MiscellaneousSettings in bits 6–7, the layout Decode reads back.
			byte[] bytes = LockingHelper.GetLockingBytes(InputRouting, InputGain, OutputSettings, MiscellaneousSettings);

			stream.Write(bytes, 0, bytes.Length);

			stream.Write(m_GeneralLockCode);
			stream.Write(m_CommonLockCode);
			stream.Write(m_ChannelLockCodes[0]);
			stream.Write(m_ChannelLockCodes[1]);
		}
	}
}
