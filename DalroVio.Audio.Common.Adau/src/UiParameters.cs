/*
 * Describes a whole UI parameter area: a version byte, every input channel, every output channel
 * and a mono-mix byte. When GPIO channels exist, the GPIO channels, an input-routing byte and
 * tone-generator parameters follow. Encode writes this sequence and Decode reads it back in the
 * same order into the shared channel objects and private fields. CheckUiParametersSize sets
 * BinarySize, which Decode's length check uses and which stays 0 until that call. GetUiAreaOffset
 * computes where a given processing block starts inside this same byte layout.
 */
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace DalroVio.Audio.Common.Adau
{
	public class UiParameters : ParametersCollection
	{
		public const byte CurrentVersion = 0x01;
		/// <summary>
		/// 1536 bytes; CheckUiParametersSize throws when the computed size exceeds it.
		/// </summary>
		public const Int32 MaxAvailableSize = 1024 + 512;

		private bool m_MonoMix;
		private byte m_InputRouting;
		
		/// <summary>
		/// Gets Ui area offset for specific block.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="channelId"></param>
		/// <returns></returns>
		public Int32 GetUiAreaOffset(ProcessingBlocks block, Int32 channelId, Int32 filterId = -1, Boolean isXover = false)
		{
			// Block values above 0x4000 are handled as GPIO-area blocks, which come after all
			// audio channels.
			if ((Int32) block > 0x4000)
			{
				// Skips the UI version byte, all input and output channels, and the mono-mix byte
				// (the two 1s).
				Int32 offset = 1 + InputChannels.Sum(inCh => inCh.BinarySize) + OutputChannels.Sum(outCh => outCh.BinarySize) + 1;

				switch (block)
				{
					case ProcessingBlocks.PtToneGeneratorThreshold:
						break;
					case ProcessingBlocks.InputRouting:
						break;
					default:
						// Moves to the start of GPIO channel channelId. Sub-blocks then add fixed
						// offsets within that channel, and any other block returns the channel
						// start.
						offset += channelId * GpioChannelParameters.BinarySize;

						switch (block)
						{
							case ProcessingBlocks.MuteLed:
								offset += 1;
								break;
							case ProcessingBlocks.PtInputVoltageThreshold:
								offset += 2;
								break;
							case ProcessingBlocks.PtOutputVoltageThreshold:
								offset += 2 + GpioThresholdFrequencyParameters.BinarySize;
								break;
							case ProcessingBlocks.PtOutputCurrentThreshold:
								offset += 2 + GpioThresholdFrequencyParameters.BinarySize + GpioThresholdParameters.BinarySize;
								break;
						}
						return offset;
				}

				// Input routing sits right after the last GPIO channel, and the tone generator
				// follows its one byte, matching Encode's order.
				offset += GpioChannels.Count * GpioChannelParameters.BinarySize;
				
				if (block == ProcessingBlocks.PtToneGeneratorThreshold)
					offset += 1;

				return offset;
			}
			else
			{
				// Input and limiter blocks are recognized by their enum member names, so renaming
				// a ProcessingBlocks member changes which branch it takes.
				Boolean input = block.ToString().Contains("Input");
				Boolean limiter = block.ToString().Contains("Limiter");
				if (input && channelId > InputChannels.Count())
				{
					return -1;
				}

				if (input && filterId >= 0 && filterId > InputChannels[channelId].Filters.Count())
				{
					return -1;
				}

				if (!input && channelId > OutputChannels.Count())
				{
					return -1;
				}

				if (block.ToString().Contains("Output") && filterId >= 0 &&
				    filterId > OutputChannels[channelId].Filters.Count())
				{
					return -1;
				}

				if (isXover && filterId >= 0 && filterId > OutputChannels[channelId].Crossovers.Count())
				{
					return -1;
				}

				// A crossover request needs a filter index; without one the result is -1.
				if (isXover && filterId < 0)
				{
					return -1;
				}

				if (limiter && filterId >= 0 && filterId > 2)
				{
					return -1;
				}

				// Starts past the UI version byte.
				Int32 offset = 0x01;

				if (block == ProcessingBlocks.MonoMix)
				{
					offset += InputChannels.Sum(inCh => inCh.BinarySize) + OutputChannels.Sum(outCh => outCh.BinarySize);
				}
				else
				{
					if (input)
					{
						for (Int32 index = 0; index < channelId; index++)
							offset += InputChannels[index].BinarySize;
					}
					else
					{
						// Output channels come after every input channel.
						offset += InputChannels.Sum(inCh => inCh.BinarySize);

						for (Int32 index = 0; index < channelId; index++)
							offset += OutputChannels[index].BinarySize;

						if (limiter)
						{
							// Limiter blocks follow the channel's parametric and crossover
							// filters.
							offset += (OutputChannels[channelId].Filters.Count() * ParametricFilterParameters.BinarySize) + (OutputChannels[channelId].Crossovers.Count() * CrossoverFilterParameters.BinarySize);
						}

						if (block == ProcessingBlocks.PeakLimiter)
						{
							if (OutputChannels[channelId].FdLimiter != null)
							{
								offset += OutputChannels[channelId].FdLimiter.BinarySize;
							}
						}

						if (block == ProcessingBlocks.DampingControl)
						{
							offset += (OutputChannels[channelId].Filters.Count() * ParametricFilterParameters.BinarySize) + (OutputChannels[channelId].Crossovers.Count() * CrossoverFilterParameters.BinarySize);
							// 14 skips the peak limiter block, which sits before damping control
							// along with any FD limiter.
							offset += 14;
							if (OutputChannels[channelId].FdLimiter != null)
							{
								offset += OutputChannels[channelId].FdLimiter.BinarySize;
							}
						}
					}

					if (filterId >= 0)
					{
						if (isXover)
						{
							// Crossovers come after all parametric filters in a channel, so those
							// are skipped before counting crossover slots.
							offset += (filterId * CrossoverFilterParameters.BinarySize) + (OutputChannels[channelId].Filters.Count() * ParametricFilterParameters.BinarySize);
						}
						else
						{
							offset += filterId * ParametricFilterParameters.BinarySize;
						}
					}

					// Adds the position within the channel header from UiAreaOffsetTable. For
					// example, OutputDelay on output channel 1 with two inputs gives 1 + input0
					// size + input1 size + output0 size + 5.
					offset += UiAreaOffsetTable[block];
				}

				return offset;
			}
		}

		/// <summary>
		/// Size needed to store UiParameters.
		/// </summary>
		public Int32 BinarySize { get; private set; }

		/// <summary>
		/// Output channel parameters.
		/// </summary>
		public ReadOnlyCollection<OutputChannelParameters> OutputChannels { get; private set; }
		
		/// <summary>
		/// Input channel parameters.
		/// </summary>
		public ReadOnlyCollection<InputChannelParameters> InputChannels { get; private set; }

		/// <summary>
		/// Gpio channels parameters
		/// </summary>
		public ReadOnlyCollection<GpioChannelParameters> GpioChannels { get; private set; }

		/// <summary>
		/// Mono mix.
		/// </summary>
		public Boolean MonoMix
		{
			get { return m_MonoMix; }	
			set { m_MonoMix = value; }
		}

		/// <summary>
		/// Stored as a single byte, which is the form Decode reads and Encode writes.
		/// </summary>
		public ModuleInputSource InputRouting
		{
			get { return (ModuleInputSource)m_InputRouting; }
			set { m_InputRouting = (Byte)value; }
		}

		public GpioToneGeneratorParameters PtToneGenerator { get; private set; }

		/// <summary>
		/// Version is taken from any decoded version byte, so this is false before decoding and
		/// after a bypass (0x00) buffer.
		/// </summary>
		public Boolean IsValid
		{
			get
			{
				return Version > 0;
			}
		}

		public Byte Version { get; private set; }

		public UiParameters(Int32 maxInputChannels = 2, Int32 maxOutputChannels = 4, Int32 gpioChannels = 0)
		{
			SetUiParametersConfig(maxInputChannels, maxOutputChannels, gpioChannels);
			MonoMix = false;
			InputRouting = ModuleInputSource.Stereo;
		}

		private void SetUiParametersConfig(Int32 maxInputChannels, Int32 maxOutputChannels, Int32 gpioChannels)
		{
			if (maxInputChannels == 0)
			{
				throw new ArgumentException("Adau must have at least one channel", "maxInputChannels");	
			}

			if (maxOutputChannels == 0)
			{
				throw new ArgumentException("Adau must have at least one channel", "maxOutputChannels");	
			}

			// Each output gets 12 parametric filters, 2 crossovers, an FD-type limiter and a peak
			// limiter, but no damping control.
			OutputChannels = Enumerable.Range(0, maxOutputChannels).Select(x => new OutputChannelParameters(maxFilters: 14, fdLimiterExist: true, isFdLimiter: true, peakLimiterExist: true)).AsList().AsReadOnly();
			InputChannels = Enumerable.Range(0, maxInputChannels).Select(x => new InputChannelParameters(maxFilters: 5)).AsList().AsReadOnly();
			GpioChannels = Enumerable.Range(0, gpioChannels).Select(x => new GpioChannelParameters()).AsList().AsReadOnly();

			// The tone generator exists only with GPIO channels; Decode and Encode touch it only
			// in that case.
			if (GpioChannels.Count > 0)
				PtToneGenerator = new GpioToneGeneratorParameters();
		}

		public void CheckUiParametersSize()
		{
			// 2 counts the UI version byte and the mono-mix byte.
			BinarySize = 2;
			foreach (var x in InputChannels)
			{
				BinarySize += x.BinarySize;
			}
			foreach (var x in OutputChannels)
			{
				BinarySize += x.BinarySize;
			}

			BinarySize += GpioChannelParameters.BinarySize * GpioChannels.Count;
			if (GpioChannels.Count > 0)
			{
				// 1 is the input-routing byte written before the tone generator.
				BinarySize += 1 + GpioToneGeneratorParameters.BinarySize;
			}

			if (BinarySize > MaxAvailableSize)
			{
				throw new ArgumentException("Adau structure too big for UI parameter area.", "BinarySize");
			}
		}

		/// <summary>
		/// Populate ui parameters from buffer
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
				Version = version;
				offset += 1;
				count -= 1;
				switch (version)
				{
					// Bypass data: no fields are read, and decodedCount is the byte count
					// remaining after the version byte.
					case 0x00: // No processing done, bypass mode
						{
							decodedCount = count;
							return true;
						}

					case CurrentVersion:
						{
							if (count >= BinarySize - 1)
							{
								Int32 storedOffset = offset;

								#region InputChannels
								for (Int32 index = 0; index < InputChannels.Count(); index++)
								{
									Int32 dcount;
									if (InputChannels[index].Decode(buffer, offset, count, out dcount))
									{
										offset += dcount;
										count -= dcount;
									}
									else
									{
										decodedCount = storedOffset - offset;
										return false;
									}
								}
								#endregion

								#region OutputChannels
								for (Int32 index = 0; index < OutputChannels.Count(); index++)
								{
									Int32 dcount;
									if (OutputChannels[index].Decode(buffer, offset, count, out dcount))
									{
										offset += dcount;
										count -= dcount;
									}
									else
									{
										decodedCount = storedOffset - offset;
										return false;
									}
								}
								#endregion

								// The mono-mix flag is one byte, so count drops by 1.
								offset += Utilities.ReadBinary(buffer, offset, out m_MonoMix);
								count -= 1;

								#region GpioChannels
								for (Int32 index = 0; index < GpioChannels.Count(); index++)
								{
									Int32 dcount;
									if (GpioChannels[index].Decode(buffer, offset, count, out dcount))
									{
										offset += dcount;
										count -= dcount;
									}
									else
									{
										decodedCount = storedOffset - offset;
										return false;
									}
								}
								#endregion

								#region PtToneGenerator
								if (GpioChannels.Count() > 0)
								{
									// Input routing is read only when GPIO channels exist, just
									// before the tone generator.
									offset += Utilities.ReadBinary(buffer, offset, out m_InputRouting);
									count -= 1;

									Int32 dcount;
									if (PtToneGenerator.Decode(buffer, offset, count, out dcount))
									{
										offset += dcount;
									}
									else
									{
										decodedCount = offset - storedOffset;
										return false;
									}
								}
								#endregion

								// The +1 adds back the UI version byte.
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
		/// Encode Adau parameters to stream.
		/// </summary>
		/// <param name="stream"></param>
		public override void Encode(Stream stream)
		{
			// The order written here must match Decode and the offsets computed by
			// GetUiAreaOffset.
			stream.Write(CurrentVersion);
			foreach (var inputChannel in InputChannels)
			{
				inputChannel.Encode(stream);
			}
			foreach (var outputChannel in OutputChannels)
			{
				outputChannel.Encode(stream);
			}
			stream.Write(MonoMix);

			if (GpioChannels.Count > 0)
			{
				foreach (var gpioChannel in GpioChannels)
				{
					gpioChannel.Encode(stream);
				}

				// Without GPIO channels, InputRouting is not written at all.
				stream.Write((Byte)InputRouting);
				PtToneGenerator.Encode(stream);
			}
		}

		/// <summary>
		/// Return uiArea offset for specific block.
		/// </summary>
		private static readonly Dictionary<ProcessingBlocks, Int32> UiAreaOffsetTable = new Dictionary<ProcessingBlocks, Int32> 
		{
			{ ProcessingBlocks.InputGain, 		1},
			{ ProcessingBlocks.InputDelay, 		5},
			{ ProcessingBlocks.InputMute, 		9},
			{ ProcessingBlocks.InputPhaseReverse, 	10},
			{ ProcessingBlocks.InputEqualizer, 	11},
			
			{ ProcessingBlocks.OutputGain, 		1},
			{ ProcessingBlocks.OutputDelay, 		5},
			{ ProcessingBlocks.OutputMute, 		9},
			{ ProcessingBlocks.OutputPhaseReverse, 	10},
			{ ProcessingBlocks.OutputEqualizer, 	11},

			{ ProcessingBlocks.RmsLimiter, 		11},
			{ ProcessingBlocks.FdLimiter, 		11},
			{ ProcessingBlocks.FdLimiterEqualizer, 	11+18},
			{ ProcessingBlocks.PeakLimiter, 		11},
			{ ProcessingBlocks.DampingControl, 11},
		};
	}
}
