/*
 * Holds one output channel's settings: gain, delay, mute and phase reverse, a list of parametric
 * filters, two crossover filters, and optional FD limiter, peak limiter and damping control
 * blocks. SetOutputChannelConfig builds these sub-blocks and sums their sizes into BinarySize, so
 * it runs before Decode, whose length check and loop counts depend on it. Decode reads a version
 * byte and then each field and sub-block in turn, filling the private fields through ReadBinary
 * out parameters. Encode writes the same sequence in the same order, always under version 0x02.
 */
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Extensions;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace DalroVio.Audio.Common.Adau
{
	public class OutputChannelParameters : ParametersCollection
	{
		/// <summary>
		/// Encode always writes this version; Decode also accepts the older 0x01 layout, which has
		/// no damping control block.
		/// </summary>
		public const byte CurrentVersion = 0x02;

		private Single m_Gain;
		private Single m_Delay;
		private Boolean m_Mute;
		private Boolean m_PhaseReverse;
		/// <summary>
		/// Fixed number of crossover filters; these slots are taken out of maxFilters.
		/// </summary>
		private const Int32 CROSSOVER_FILTERS = 2;

		/// <summary>
		/// Fd limiter parameters. Could be Rms or Fd.
		/// </summary>
		public FdLimiterParameters FdLimiter { get; private set; }

		/// <summary>
		/// Peak limiter parameters
		/// </summary>
		public PeakLimiterParameters PeakLimiter { get; private set; }

		/// <summary>
		/// Damping control parameters
		/// </summary>
		public DampingControlParameters DampingControl { get; private set; }

		/// <summary>
		/// Crossover filters.
		/// </summary>
		public ReadOnlyCollection<CrossoverFilterParameters> Crossovers { get; private set; }

		/// <summary>
		/// Filters.
		/// </summary>
		public ReadOnlyCollection<ParametricFilterParameters> Filters { get; private set; }
		
		/// <summary>
		/// Binary size.
		/// </summary>
		public Int32 BinarySize { get; private set; }

		/// <summary>
		/// Gain in dBs.
		/// </summary>
		public Single Gain
		{
			get { return m_Gain; }
			set { m_Gain = value; }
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

		/// <summary>
		/// With the defaults, a channel has 12 parametric filters, 2 crossovers, an FD-type
		/// limiter, a peak limiter and no damping control.
		/// </summary>
		public OutputChannelParameters(Int32 maxFilters = 14, Boolean fdLimiterExist = true, Boolean isFdLimiter = true, Boolean peakLimiterExist = true, Boolean dampigControlExist = false )
		{
			SetOutputChannelConfig(maxFilters, fdLimiterExist, isFdLimiter, peakLimiterExist, dampigControlExist);
		}

		/// <summary>
		/// Set Ouput channel configuration
		/// </summary>
		/// <param name="maxFilters"></param>
		public void SetOutputChannelConfig(Int32 maxFilters, Boolean fdLimiterExist, Boolean isFdLimiter, Boolean peakLimiterExist, Boolean dampingControlExists)
		{
			if (maxFilters <= 0)
			{
				throw new ArgumentException("Adau must have at least one channel", "maxFilters");	
			}

			// Two of the maxFilters slots go to crossovers, so the default of 14 gives 12
			// parametric filters.
			Filters = Enumerable.Range(0, maxFilters - 2).Select(x => new ParametricFilterParameters()).ToList().AsReadOnly();
			// Crossover index 0 is the high-pass filter and index 1 is the low-pass filter; Decode
			// and Encode use this order.
			Crossovers = Enumerable.Range(0, CROSSOVER_FILTERS).Select(x => new CrossoverFilterParameters(x == 0 ? CrossoverFilterKind.HighPass : CrossoverFilterKind.LowPass)).ToList().AsReadOnly();
			// 11 bytes cover the version byte, 4-byte gain, 4-byte delay, mute byte and
			// phase-reverse byte. These match the offsets 1, 5, 9, 10 and 11 in
			// UiParameters.UiAreaOffsetTable.
			BinarySize = 11;
			BinarySize += ParametricFilterParameters.BinarySize * (maxFilters - 2);
			BinarySize += CrossoverFilterParameters.BinarySize * CROSSOVER_FILTERS;

			// Optional blocks are reset to null first, so calling this again drops any block that
			// is no longer requested. Decode and Encode skip null blocks.
			FdLimiter = null;
			if (fdLimiterExist)
			{
				FdLimiter = new FdLimiterParameters(isFdLimiter);
				BinarySize += FdLimiter.BinarySize;
			}

			PeakLimiter = null;
			if (peakLimiterExist)
			{
				PeakLimiter = new PeakLimiterParameters();
				// 14 equals PeakLimiterParameters.BinarySize (1 version byte, 1 enable byte and
				// three 4-byte values).
				BinarySize += 14;
			}

			DampingControl = null;
			if (dampingControlExists)
			{
				DampingControl = new DampingControlParameters();
				BinarySize += DampingControlParameters.BinarySize;
			}
		}

		/// <summary>
		/// Populate output channel parameters from buffer
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public override Boolean Decode(Byte[] buffer, Int32 offset, Int32 count, out Int32 decodedCount)
		{
			decodedCount = 0;
			// With an empty buffer, nothing is read and the method returns false with decodedCount
			// 0.
			if (count > 0)
			{
				Byte version = buffer[offset];
				offset += 1;
				count -= 1;
				switch (version)
				{
					// Reads the old layout. DampingControl, if configured, is left with its
					// previous values.
					case 0x01: // OutputChannelParameters without damping control parameters
						{
							// The version byte has already been consumed, so the remainder must
							// cover BinarySize minus one. BinarySize counts damping control when
							// it is configured, so that applies to this version too.
							if (count >= BinarySize - 1)
							{
								Int32 storedOffset = offset;

								offset += Utilities.ReadBinary(buffer, offset, out m_Gain);
								offset += Utilities.ReadBinary(buffer, offset, out m_Delay);
								offset += Utilities.ReadBinary(buffer, offset, out m_Mute);
								offset += Utilities.ReadBinary(buffer, offset, out m_PhaseReverse);
								// count is reduced by the 10 header bytes just read. This keeps
								// the remaining length passed to each sub-block accurate.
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
										// On a failed sub-block, decodedCount is the number of
										// bytes consumed after the version byte, and fields
										// decoded so far keep their new values.
										decodedCount = offset - storedOffset;
										return false;
									}
								}
								
								for (var index = 0; index < Crossovers.Count(); index++)
								{
									Int32 dcount;
									if (Crossovers[index].Decode(buffer, offset, count, out dcount))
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

								if (FdLimiter != null)
								{
									Int32 dcount;
									if (FdLimiter.Decode(buffer, offset, count, out dcount))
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

								if (PeakLimiter != null)
								{
									Int32 dcount;
									if (PeakLimiter.Decode(buffer, offset, count, out dcount))
									{
										offset += dcount;
									}
									else
									{
										decodedCount = offset - storedOffset;
										return false;
									}
								}
								// The +1 adds back the version byte. A channel with no sub-blocks
								// would report 11, matching the header part of BinarySize.
								decodedCount = offset - storedOffset + 1;
								return true;
							}
							break;
						}

					// Same sequence as version 0x01, followed by the damping control block when
					// one is configured.
					case CurrentVersion: // OutputChannelParameters
						{
							if (count >= BinarySize - 1)
							{
								Int32 storedOffset = offset;

								offset += Utilities.ReadBinary(buffer, offset, out m_Gain);
								offset += Utilities.ReadBinary(buffer, offset, out m_Delay);
								offset += Utilities.ReadBinary(buffer, offset, out m_Mute);
								offset += Utilities.ReadBinary(buffer, offset, out m_PhaseReverse);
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
								
								for (var index = 0; index < Crossovers.Count(); index++)
								{
									Int32 dcount;
									if (Crossovers[index].Decode(buffer, offset, count, out dcount))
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

								if (FdLimiter != null)
								{
									Int32 dcount;
									if (FdLimiter.Decode(buffer, offset, count, out dcount))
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

								if (PeakLimiter != null) 
								{
									Int32 dcount;
									if (PeakLimiter.Decode(buffer, offset, count, out dcount))
									{
										offset += dcount;
									}
									else
									{
										decodedCount = offset - storedOffset;
										return false;
									}
								}

								if (DampingControl != null) 
								{
									Int32 dcount;
									if (DampingControl.Decode(buffer, offset, count, out dcount))
									{
										offset += dcount;
									}
									else
									{
										decodedCount = offset - storedOffset;
										return false;
									}
								}

								// Reports the bytes consumed including the version byte, so a
								// caller can advance its offset by decodedCount.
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
		/// Encode Output channel parameters to stream.
		/// </summary>
		/// <param name="stream"></param>
		public override void Encode(Stream stream)
		{
			// The field order here must stay identical to Decode's read order. Offsets in
			// UiParameters.GetUiAreaOffset also assume this order.
			stream.Write(CurrentVersion);
			stream.Write(Gain);
			stream.Write(Delay);
			stream.Write(Mute);
			stream.Write(PhaseReverse);
			foreach (var x in Filters)
			{
				x.Encode(stream);
			}
			foreach (var x in Crossovers)
			{
				x.Encode(stream);
			}

			if (FdLimiter != null)
			{
				FdLimiter.Encode(stream);
			}

			if (PeakLimiter != null)
			{
				PeakLimiter.Encode(stream);
			}

			if (DampingControl != null)
			{
				DampingControl.Encode(stream);
			}
		}
	}
}
