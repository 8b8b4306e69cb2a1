/*
 * Holds one pre-output equalizer layer: a custom FIR filter followed by 16 parametric filters. It
 * fans layer-level calls out to every filter and saves and restores their state. GetStatus nests
 * each filter's status under pre_id{i} keys in Filters order. SetStatus maps those keys back, and
 * through ExtractChildStatus it also reads an unversioned layout without the FIR and flat key
 * layouts. GetPreOutputParametricFilters turns a saved status, held either as per-filter
 * registries or as serialized buffers, into one packed byte block. Several members cast
 * Filters.First() to the FIR type, which relies on InitializeChildren adding it first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Entities.Status;
using DalroVio.ComponentModel;

using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Collections.ObjectModel;
using DalroVio.FastSerialization;
using System.Collections;
using DalroVio.Extensions;


namespace DalroVio.Audio.Models.DSP4.PreOutputEqualizer
{
	public sealed class DSP4PreOutputEqualizerLayer : Layer
	{
		/// <summary>
		/// Returns the status stored whole under pre_id{id} when present. Otherwise it builds one
		/// from flat keys, so with id 3 the entry pre_id3_Gain becomes Gain. The trailing
		/// underscore keeps pre_id1_ from matching pre_id10_ keys. If nothing matches, the filter
		/// receives an empty BaseStatus.
		/// </summary>
		private static BaseStatus ExtractChildStatus(BaseStatus layerStatus, int id)
		{
			BaseStatus bs;

			//Find old version status for this child
			if (layerStatus.Registry.TryGetValue($"pre_id{id}", out bs))
			{
				return bs;
			}
			else
			{
				//Find and Extract new version status for this child
				string prefix;

				bs = new BaseStatus();

				foreach (KeyValuePair<string, object> kv in layerStatus.Registry)
				{
					prefix = $"pre_id{id.ToString()}_";

					if (kv.Key.StartsWith(prefix))
					{
						string key = kv.Key.Remove(0, prefix.Length);
						bs.Registry[key] = kv.Value;
					}
				}

				return bs;
			}
		}


		/// <summary>
		/// Relies on the FIR being the first child, as InitializeChildren adds it before the
		/// parametric filters.
		/// </summary>
		public PreOutputCustomFIRFilter CustomFIR { get { return (PreOutputCustomFIRFilter)this.Filters.First(); } }

		public IEnumerable<PreOutputParametricFilter> ParametricFilters
		{
			get { return this.Filters.OfType<PreOutputParametricFilter>(); }
		}

		/// <summary>
		/// 17 equals the one FIR filter plus the 16 parametric filters added in InitializeChildren.
		/// </summary>
		internal DSP4PreOutputEqualizerLayer() : base(17)
		{ }

		protected override bool GetIsChildrenStatusHost()
		{
			return true;
		}

		protected override void InitializeChildren()
		{
			base.InitializeChildren();

			// Added first so that index 0 of Filters and the pre_id0 status key belong to the FIR.
			PreOutputCustomFIRFilter customFIRFilter = new PreOutputCustomFIRFilter();
			this.Add(customFIRFilter);
			customFIRFilter.Enable.PropertyChanged += OnCustomFIREnablePropertyChanged;

			for (int i = 0; i < 16; ++i)
			{
				// Each parametric filter receives its index 0 to 15 and sits at that index plus
				// one in Filters.
				this.Add(new PreOutputParametricFilter(i));
			}
		}

		private void OnCrossoverFilterAlignmentPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("EditableState"))
			{
				PropertyChangedEventArgs<CrossoverFilterAlignment> ee = (PropertyChangedEventArgs<CrossoverFilterAlignment>)e;

				// Switching to either Linkwitz-Riley alignment makes the FIR unavailable;
				// availability is set again only when switching away from one of them.
				if (ee.NewValue == CrossoverFilterAlignment.Linkwitz_Riley_24 ||
					ee.NewValue == CrossoverFilterAlignment.Linkwitz_Riley_12)
				{
					//CustomFIR must be disabled
					((PreOutputCustomFIRFilter)this.Filters.First())._SetIsAvailable(false);
				}
				else
				{
					if (ee.OldValue == CrossoverFilterAlignment.Linkwitz_Riley_24 ||
						ee.OldValue == CrossoverFilterAlignment.Linkwitz_Riley_12)
					{
						bool anyCrossOverActive = this.Filters.FirstOrDefault(filter => { return false; }) == null;

						//CustomFIR can be returned to be available
						((PreOutputCustomFIRFilter)this.Filters.First())._SetIsAvailable(anyCrossOverActive);
					}
				}
			}
		}

		private void OnCustomFIREnablePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("EditableState"))
			{
			}
		}

		internal bool _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
		{
			bool ret = false;

			foreach (DSP4PreOutputEqualizerFilter flt in this.Filters)
			{
				// The |= operator does not short-circuit, so every filter sees the operation; the
				// result is true if any filter reports true.
				ret |= flt._UpdateChannelStatusOperationHandler(operation);
			}

			return ret;
		}

		internal bool _UpdateCustomFilterParametersOperationHandler(UpdateCustomFilterParameters operation)
		{
			// Custom filter parameter and tap updates concern only the FIR, so they go straight to
			// the first filter.
			return ((PreOutputCustomFIRFilter)this.Filters.First())._UpdateCustomFilterParameters(operation);
		}

		internal bool _UpdateCustomFilterTapsOperationHandler(UpdateCustomFilterTapsPortion operation)
		{
			return ((PreOutputCustomFIRFilter)this.Filters.First())._UpdateCustomFilterTapsPortion(operation);
		}

		internal void _OnLinkDown()
		{
			foreach (DSP4PreOutputEqualizerFilter flt in this.Filters)
			{
				flt._OnLinkdDown();
			}
		}

		internal void _RealignRemoteStateFromEditableState()
		{
			foreach (DSP4PreOutputEqualizerFilter flt in this.Filters)
			{
				flt._RealignRemoteStateFromEditableState();
			}
		}


		internal void _PopulatePresetParameters(ChannelParametersCollection collection)
		{
			foreach (DSP4PreOutputEqualizerFilter flt in this.Filters)
			{
				flt._PopulatePresetParameters(collection);
			}
		}

		internal void _PopulateLockingParameters(ChannelLockingParametersCollection collection)
		{
			foreach (DSP4PreOutputEqualizerFilter flt in this.Filters)
			{
				flt._PopulateLockingParameters(collection);
			}
		}

		public void ImportParameters(ChannelParametersCollection collection)
		{
			foreach (DSP4PreOutputEqualizerFilter flt in this.Filters)
			{
				flt.ImportParameters(collection);
			}
		}


		public override BaseStatus GetStatus(StatusOperation operation)
		{
			// Each child status is nested whole under pre_id{i}, so pre_id0 is the FIR and pre_id1
			// to pre_id16 are the parametric filters.
			BaseStatus bs = new BaseStatus() { Id = StatusHelper.GetContainerFullName(this) };

			//global version
			bs.Registry["Version"] = 1;
			int i = 0;

			foreach (IFilter flt in this.Filters)
			{
				BaseStatus bsChild = flt.GetStatus(operation);
				bs.Registry.Add($"pre_id{i}", bsChild);
				++i;
			}

			return bs;
		}

		public override void SetStatus(BaseStatus status, StatusOperation operation)
		{
			// A DeviceFamilyId entry that differs from this board's device family throws before
			// any filter is changed.
			if (status.Registry.ContainsKey("DeviceFamilyId"))
			{
				if (Convert.ToInt32(status.Registry["DeviceFamilyId"]) != ((DSP4PreOutputEqualizer)this.Equalizer).DSP4Board.Model.DeviceFamily.ID)
				{

					throw new InvalidOperationException("CopyAndPaste_SourceAndDestinationDiffer");

				}
			}

			int version = 0;
			object val;

			// Without a Version entry the status is treated as the unversioned layout.
			if (status.Registry.TryGetValue("Version", out val))
			{
				version = (int)val;
			}

			// Versions other than 0 and 1 leave every filter unchanged.
			if (version == 0)
			{
				int i = 0;

				// The unversioned layout has no FIR entry, so i counts only parametric filters:
				// the first reads pre_id0 and the last reads pre_id15.
				foreach (IFilter flt in this.Filters)
				{
					if (!(flt is PreOutputCustomFIRFilter))
					{
						BaseStatus bsFileter = ExtractChildStatus(status, i);

                        flt.SetStatus(bsFileter, operation);

						++i;
					}
				}
			}
			else if (version == 1)
			{
				int i = 0;

				// Matches GetStatus: the FIR reads pre_id0, and the parametric filter with index k
				// reads pre_id{k+1}.
				foreach (IFilter flt in this.Filters)
				{
					BaseStatus bsFileter = ExtractChildStatus(status, i);

                    flt.SetStatus(bsFileter, operation);

					++i;
				}
			}
		}

		/// <summary>
		/// p must be 0 to 15, one per parametric filter.
		/// </summary>
		internal PreOutputParametricFilter GetParametricFilter(byte p)
		{
			// The index skips the leading FIR in Filters; p = 0 reads Filters[1].
			return (PreOutputParametricFilter)this.Filters[p + 1];
		}

		/// <summary>
		/// Packs the 16 parametric filters of a saved status into 32 bytes each, in order. Each
		/// block holds enable and type as Int16, then gain, normalized frequency, Q and slope as
		/// float, then 12 zero bytes. A full result is 512 bytes, and a null status yields an empty
		/// array.
		/// </summary>
		public byte[] GetPreOutputParametricFilters(AudioSystemStatusEntity status)
		{
			try
			{

				List<byte> PreOutputParametricFilterList = new List<byte>();
				if (status != null)
				{
					var basestStatDsp4P = status.ChildrenStatus[43];

					Dictionary<string, object> PreOutputParadic = basestStatDsp4P.Registry;

					byte[] empty_filter = new byte[12];

					// Starts at 1 because pre_id0 holds the FIR in the version 1 layout.
					for (int i = 1; i <= 16; ++i)
					{
						string prefix = $"pre_id{i}";

						BaseStatus bs;
						if (PreOutputParadic.TryGetValue(prefix, out bs))
						{
							// Each value is unboxed to its exact stored type, so a registry value
							// of another numeric type throws.
							bool enabled = (bool)bs.Registry["Enable"];
							double frequency = (double)bs.Registry["Frequency"];
							double gain = (double)bs.Registry["Gain"];
							double q = (double)bs.Registry["Q"];
							double slope = (double)bs.Registry["Slope"];
							var type = (ParametricFilterType)(short)bs.Registry["Type"];

							List<byte> preOutParametricFilterbyte = new List<byte>();
							preOutParametricFilterbyte.AddRange(BitConverter.GetBytes((short)(enabled == false ? 0 : 1)));
							preOutParametricFilterbyte.AddRange(BitConverter.GetBytes((short)type));
							preOutParametricFilterbyte.AddRange(BitConverter.GetBytes((float)gain));
							// Frequency is divided by 48000, so 1000 Hz is written as about
							// 0.020833.
							preOutParametricFilterbyte.AddRange(BitConverter.GetBytes((float)frequency / 48000f));
							preOutParametricFilterbyte.AddRange(BitConverter.GetBytes((float)q));
							preOutParametricFilterbyte.AddRange(BitConverter.GetBytes((float)slope));
							// The zero padding brings each filter block to 32 bytes.
							preOutParametricFilterbyte.AddRange(empty_filter);
							PreOutputParametricFilterList.AddRange(preOutParametricFilterbyte);
						}
						else
						{
							object buff;
							// Falls back to a serialized buffer under pre_id{i}_prebuf; if neither
							// key exists the method throws.
							if (PreOutputParadic.TryGetValue(prefix + "_prebuf", out buff))
							{

								byte[] PreOutBufferBytes = buff as byte[];

								if (PreOutBufferBytes != null)
								{
									using (SerializationReader s = new SerializationReader(PreOutBufferBytes))
									{
										// The leading byte selects the field order. Version 1 puts
										// enable first and type last as Int16, version 2 puts type
										// first and enable last, and any other version stores type
										// as its enum name.
										byte version = s.ReadByte();
										bool enable;
										double freq;
										double gain;
										double q;
										double slope;
										ParametricFilterType type;

										if (version == 1)
										{
											enable = s.ReadBoolean();
											freq = s.ReadDouble();
											gain = s.ReadDouble();
											q = s.ReadDouble();
											slope = s.ReadDouble();
											type = (ParametricFilterType)s.ReadInt16();
										}
										else if (version == 2)
										{
											type = (ParametricFilterType)s.ReadInt16();
											freq = s.ReadDouble();
											gain = s.ReadDouble();
											q = s.ReadDouble();
											slope = s.ReadDouble();
											enable = s.ReadBoolean();
										}
										else
										{
											enable = s.ReadBoolean();
											freq = s.ReadDouble();
											gain = s.ReadDouble();
											q = s.ReadDouble();
											slope = s.ReadDouble();
											type = (ParametricFilterType)Enum.Parse(typeof(ParametricFilterType), s.ReadString());
										}

										// Uses the same layout as the registry branch, so both
										// sources produce identical 32-byte blocks.
										List<byte> preOutParametricFilterbyte = new List<byte>();
										preOutParametricFilterbyte.AddRange(BitConverter.GetBytes((short)(enable == false ? 0 : 1)));
										preOutParametricFilterbyte.AddRange(BitConverter.GetBytes((short)type));
										preOutParametricFilterbyte.AddRange(BitConverter.GetBytes((float)gain));
										preOutParametricFilterbyte.AddRange(BitConverter.GetBytes((float)freq / 48000f));
										preOutParametricFilterbyte.AddRange(BitConverter.GetBytes((float)q));
										preOutParametricFilterbyte.AddRange(BitConverter.GetBytes((float)slope));
										preOutParametricFilterbyte.AddRange(empty_filter);
										PreOutputParametricFilterList.AddRange(preOutParametricFilterbyte);
									}
								}
							}
							else
								throw new Exception($"TryGetValue {prefix} failed");
						}
					}
				}

				return PreOutputParametricFilterList.ToArray();
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}

}
