/*
 * Applies a versioned set of locking flags to the module and its components, and copies parameter
 * records into a DSP data image. UpdateLockingSettings first releases any existing Locker lock,
 * then reads the flat settings list slot by slot in a fixed layout, skipping slots reserved for
 * inputs and channels this module does not have. WriteParameters walks 6-byte records in a stream
 * and copies each 4-byte value to a place in the destination derived from its address.
 */
using System;
using System.Numerics;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Firmware;
using DalroVio.Security;
using static DalroVio.Extensions.MemoryStreamExtension;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;

namespace DalroVio.Audio.Models.Adau.Base
{
	public partial class AdauBasedModule : FeatureableDynamicComponentContainer, IFirmwareVersionsAwareComponentContainer
	{	
		#region Locking		
		/// <summary>
		/// Updates the locking settings based on the provided <paramref name="data"/>.
		/// </summary>
		/// <param name="data"></param>
		public void UpdateLockingSettings(LockingData data)
		{
			byte version = data.Version;

			switch (version)
			{
				case 1:
				{
					List<LockingType> settings = data.Settings;
					int index = 0;

					// Releasing the current lock with the module's own code means the first
					// setting alone decides whether the Locker ends up locked.
					if (Locker.IsLocked)
					{
						ushort code = Locker.GetCode();

						Locker.Unlock(code);
					}

					// Slot 0 is the Locker flag, and only Configurable locks it with data.Code;
					// slot 1 is the module-wide locking.
					if (settings[index++] == LockingType.Configurable)
					{
						Locker.Lock(data.Code);
					}
					
					Locking = settings[index++];

					foreach (AdauBasedInputEqualizer equalizer in InputEqualizers)
					{
						equalizer.Locking = settings[index++];
					}

					// Skips the unused input slots so that output equalizers always start at the
					// same position; if First were 2 and one equalizer existed, one slot would be
					// skipped.
					index += AdauBasedArchitecture.MaxInputsOutputs.First - InputEqualizers.Count;

					foreach (AdauBasedChannel channel in Channels)
					{
						channel.OutputEqualizer.Locking = settings[index++];
					}

					index += AdauBasedArchitecture.MaxInputsOutputs.Second - Channels.Count;

					foreach (AdauBasedChannel channel in Channels)
					{
						// Each channel takes two consecutive slots: RMS limiter first, then peak
						// limiter.
						channel.RMSLimiter.Locking = settings[index++];
						channel.PeakLimiter.Locking = settings[index++];					
					}

					break;
				}

				// Version 2 keeps the version 1 layout and appends damping controller and
				// EQ-control slots after it.
				case 2:
				{
					List<LockingType> settings = data.Settings;
					int index = 0;

					if (Locker.IsLocked)
					{
						ushort code = Locker.GetCode();

						Locker.Unlock(code);
					}

					if (settings[index++] == LockingType.Configurable)
					{
						Locker.Lock(data.Code);
					}

					Locking = settings[index++];

					foreach (AdauBasedInputEqualizer equalizer in InputEqualizers)
					{
						equalizer.Locking = settings[index++];
					}

					index += AdauBasedArchitecture.MaxInputsOutputs.First - InputEqualizers.Count;

					foreach (AdauBasedChannel channel in Channels)
					{
						channel.OutputEqualizer.Locking = settings[index++];
					}

					index += AdauBasedArchitecture.MaxInputsOutputs.Second - Channels.Count;

					foreach (AdauBasedChannel channel in Channels)
					{
						channel.RMSLimiter.Locking = settings[index++];
						channel.PeakLimiter.Locking = settings[index++];					
					}

					// The limiter block is 8 slots wide; with 3 channels, 6 are read and 2 are
					// skipped.
					index += 8 - Channels.Count * 2;

					foreach (AdauBasedChannel channel in Channels)
					{
						channel.DampingController.Locking = settings[index++];			
					}

					index += 8 - Channels.Count;

				foreach (AdauBasedInputEqualizer equalizer in InputEqualizers)
					{
						// EQ controls count as unlocked only when the slot holds Configurable.
						equalizer.EqControlsUnlocked = settings[index++] == LockingType.Configurable;
					}

					index += 2 - InputEqualizers.Count;

					foreach (AdauBasedChannel channel in Channels)
					{
						channel.OutputEqualizer.EqControlsUnlocked = settings[index++] == LockingType.Configurable;
					}					

					break;
				}

				// For any other version, everything is unlocked: locking is cleared on each child,
				// and on the children of dynamic containers, one level deep only.
				default:
				{
					if (Locker.IsLocked)
					{
						ushort code = Locker.GetCode();

						Locker.Unlock(code);
					}

					foreach (IComponentContainer child in ((IComponentContainer)this).Children)
					{
						if (child is ISimpleLockableComponentContainer lockable)
						{
							lockable.Locking = 0;
						}

						if (child is DynamicComponentContainer)
						{
							foreach (IComponentContainer contChild in child.Children)
							{
								if (contChild is ISimpleLockableComponentContainer contLockable)
								{
									contLockable.Locking = 0;
								}
							}
						}
					}
					break;
				}
			}
		}
		#endregion Locking
		
		/// <summary>
		/// An array containing all <see cref="ModuleMemorySlot"/>s.
		/// </summary>
		public ModuleMemorySlot[] MemorySlots => m_MemorySlots;

		#region Eeprom

		/// <summary>
		/// Writes parameters block on the dsp.
		/// </summary>
		/// <param name="stream">The block data. Each item consists in 16bit parameter address + 32bit setting value.</param> 
		/// <param name="destination">Data destination containing the entire dsp data.</param>
		private void WriteParameters(MemoryStream stream, byte[] destination)
		{													
			byte[] bytes = new byte[4];
			// Rewinding keeps the stream position in step with i, which both start at the first
			// record.
			stream.Position = 0;

			for (int i = 0; i < stream.Length; i += 6)
			{			
				// The address is read straight from the buffer and scaled by 4 bytes per
				// parameter; address 3 gives offset 12.
				ushort offset = (ushort)(BitConverter.ToUInt16(stream.GetBuffer(), i) * 4);
				
				//Skip the parameter address.
				stream.Position += 2;

				//Setting value.
				stream.ReadEndianess(bytes, 0, 4, true);

				// Values go to a fixed base of 5707 plus the offset, so address 3 lands at 5719.
				WriteData(destination, 5707 + offset, bytes);
			}
		}

		#endregion Eeprom
	}
}
