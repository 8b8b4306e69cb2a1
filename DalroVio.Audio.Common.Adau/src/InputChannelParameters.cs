using DalroVio.Extensions;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace DalroVio.Audio.Common.Adau
{
	/// <summary>
	/// One input channel's settings, with a fixed number of parametric filters and no crossovers or
	/// limiters.
	/// </summary>
	public class InputChannelParameters : ParametersCollection
	{
		public const byte CurrentVersion = 0x01;

		/// <summary>
		/// Filters.
		/// </summary>
		public  ReadOnlyCollection<ParametricFilterParameters> Filters { get; private set; }

		/// <summary>
		/// Binary size.
		/// </summary>
		public Int32 BinarySize { get; private set; }

		/// <summary>
		/// These fields are passed as out arguments in Decode, so they have to stay fields and not
		/// auto-properties.
		/// </summary>
		private Single m_Gain;
		private Single m_Delay;
		private Boolean m_Mute;
		private Boolean m_PhaseReverse;

		/// <summary>
		/// Gain in dBs.
		/// </summary>
		public Single Gain
		{
			get { return m_Gain; }
			set {  m_Gain = value; }
		}
		
		/// <summary>
		/// Delay in microseconds.
		/// </summary>
		public Single Delay
		{
			get { return m_Delay; }
			set { m_Delay = value; }
		}

		/// <summary>
		/// Sets or gets mute mode status.
		/// </summary>
		public Boolean Mute
		{
			get { return m_Mute; }
			set { m_Mute = value; }
		}

		/// <summary>
		/// Phase reverse.
		/// </summary>
		public Boolean PhaseReverse
		{
			get { return m_PhaseReverse; }
			set { m_PhaseReverse = value; }
		}

		public InputChannelParameters(Int32 maxFilters = 5)
		{
			SetInputChannelConfig(maxFilters);
		}

		/// <summary>
		/// Set Input channel configuration
		/// </summary>
		/// <param name="maxFilters"></param>
		public void SetInputChannelConfig(Int32 maxFilters)
		{
			// Zero or fewer filters is rejected. The message text mentions channels, but the check
			// is on the filter count.
			if (maxFilters <= 0)
			{
				throw new ArgumentException("Adau must have at least one channel", "maxFilters");	
			}

			Filters = Enumerable.Range(0, maxFilters).Select(x => new ParametricFilterParameters()).ToList().AsReadOnly();
			
			// 11 = version byte + gain (4) + delay (4) + mute (1) + phase (1). With the default 5
			// filters the size is 11 + 5 × ParametricFilterParameters.BinarySize.
			BinarySize = 11;
			BinarySize += ParametricFilterParameters.BinarySize * maxFilters;
		}

		/// <summary>
		/// Populate input channel parameters from buffer
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public override Boolean Decode(Byte[] buffer, Int32 offset, Int32 count, out Int32 decodedCount)
		{
			decodedCount = 0;
			if (count > 0)
			{
				Byte version = buffer[offset];
				offset += 1;
				count -= 1;

				switch (version)
				{
					case CurrentVersion:
						{
							// The remaining count, taken after the version byte, must cover
							// BinarySize less that byte before anything is read. Any other version
							// returns false and leaves the values unchanged.
							if (count >= BinarySize - 1)
							{
								Int32 storedOffset = offset;

								offset += Utilities.ReadBinary(buffer, offset, out m_Gain);
								offset += Utilities.ReadBinary(buffer, offset, out m_Delay);
								offset += Utilities.ReadBinary(buffer, offset, out m_Mute);
								offset += Utilities.ReadBinary(buffer, offset, out m_PhaseReverse);
								// Takes the bytes used by the four scalar fields off the remaining
								// count before the filters are decoded.
								count -= offset - storedOffset;

								for (var index = 0; index < Filters.Count(); index++)
								{
									Int32 dcount;
									if (Filters[index].Decode(buffer, offset, count, out dcount))
									{
										offset += dcount;
										count -= dcount;
									}
									else
									{
										decodedCount = offset - storedOffset;
										return false;
									}
								}

								// The +1 counts the channel's own version byte.
								decodedCount = offset - storedOffset + 1;
								return true;
							}
							break;
						}
				}
			}
			return false;
		}

		/// <summary>
		/// Encode Input channel parameters to stream.
		/// </summary>
		/// <param name="stream"></param>
		public override void Encode(Stream stream)
		{
			stream.Write(CurrentVersion);
			stream.Write(Gain);
			stream.Write(Delay);
			stream.Write(Mute);
			stream.Write(PhaseReverse);
			foreach (var x in Filters)
			{
				x.Encode(stream);
			}
		}
	}
}
