using DalroVio.Extensions;
using System;
using System.IO;

namespace DalroVio.Audio.Common.Adau
{
	/// <summary>
	/// Peak limiter parameters class.
	/// </summary>
	public class PeakLimiterParameters : ParametersCollection
	{
		/// <summary>
		/// 14 = version byte (1) + enabled flag (1) + three 4-byte floats.
		/// </summary>
		public const Int32 BinarySize = 14;
		public const Byte CurrentVersion = 0x01;

		private Boolean m_IsEnabled;
		
		/// <summary>
		/// Sets or gets if peak limiter is enabled.
		/// </summary>
		public Boolean IsEnabled
		{
			get { return m_IsEnabled; }
			set { m_IsEnabled = value; }
		}

		/// <summary>
		/// Default values that stay in place until Decode succeeds.
		/// </summary>
		private Single m_HoldTime = 0.1f;
		private Single m_ReleaseTime = 1.0f;
		private Single m_Threshold = 40.0f;

		/// <summary>
		/// Gets or sets threshold in dB.
		/// </summary>
		public Single Threshold
		{
			get
			{
				return m_Threshold;
			}

			set
			{
				m_Threshold = value;
			}
		}

		/// <summary>
		/// Gets or sets release time.
		/// </summary>
		public Single ReleaseTime
		{
			get
			{
				return m_ReleaseTime;
			}

			set
			{
				m_ReleaseTime = value;
			}
		}

		/// <summary>
		/// Gets or sets hold time.
		/// </summary>
		public Single HoldTime
		{
			get
			{
				return m_HoldTime;
			}

			set
			{
				m_HoldTime = value;
			}
		}

		/// <summary>
		/// Populate peak limiter parameters from buffer
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public override Boolean Decode(Byte[] buffer, Int32 offset, Int32 count, out Int32 decodedCount)
		{
			if (count > 0)
			{
				Byte version = buffer[offset];
				offset += 1;
				count -= 1;
				switch (version)
				{
					// Only version 0x01 is known. Any other version returns false with a decoded
					// count of 0.
					case 0x01:
						{
							if (count >= BinarySize - 1)
							{
								Int32 storedOffset = offset;

								// The read order has to match Encode. Threshold comes before
								// release time, and release time comes before hold time.
								offset += Utilities.ReadBinary(buffer, offset, out m_IsEnabled);
								offset += Utilities.ReadBinary(buffer, offset, out m_Threshold);
								offset += Utilities.ReadBinary(buffer, offset, out m_ReleaseTime);
								offset += Utilities.ReadBinary(buffer, offset, out m_HoldTime);

								// The +1 counts the version byte read before storedOffset was
								// taken.
								decodedCount = offset - storedOffset + 1;
								return true;
							}
							break;
						}
				}
			}

			decodedCount = 0;
			return false;
		}

		/// <summary>
		/// Encode Peak limiter parameters to stream.
		/// </summary>
		/// <param name="stream"></param>
		public override void Encode(Stream stream)
		{
			// Writes the fields in the same order that Decode reads them.
			stream.Write(CurrentVersion);
			stream.Write(IsEnabled);
			stream.Write(Threshold);
			stream.Write(ReleaseTime);
			stream.Write(HoldTime);
		}
	}
}
