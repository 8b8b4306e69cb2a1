/*
 * Keeps an editable input-equalizer layer of a KDSP channel in step with the amplifier by sending
 * device commands when filters are added or removed, or when the layer mode's editable state
 * changes. Each command goes through the parent KDSPAmplifier's InvokeCommand with the 500 ms
 * delay and RESET_DEADLINE. A command is sent only when CanInvokeSetCommand allows it.
 * CloneChildren and RemoveChildren copy a source shelf filter into this layer or take it out, and
 * GetStatus adds the device family ID to the base status.
 */
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
	public sealed class KDSPInputEqualizerEditableLayer : InputEqualizerEditableLayer, ISupportCloneChildren
	{
		/// <summary>
		/// Passed as the last argument of every InvokeCommand call in this class.
		/// </summary>
		private const bool RESET_DEADLINE = false;

		/// <summary>
		/// Delay passed with every command this class invokes.
		/// </summary>
		private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500d);

		internal KDSPInputEqualizerEditableLayer()
		{
		}

		protected override void InitializeComponents()
		{
			// The cast throws InvalidCastException if Mode does not implement
			// INotifyPropertyChanged.
			base.InitializeComponents();
			((INotifyPropertyChanged)Mode).PropertyChanged += OnModePropertyChanged;
		}

		private void OnModePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only EditableState changes go on, and only when commands are allowed; the cast below
			// requires the DalroVio generic event args for LayerMode.
			if (e.PropertyName.Equals("EditableState") && CanInvokeSetCommand())
			{
				DalroVio.ComponentModel.PropertyChangedEventArgs<LayerMode> propertyChangedEventArgs = (DalroVio.ComponentModel.PropertyChangedEventArgs<LayerMode>)(object)e;
				OnModeEditableStatePropertyChanged(propertyChangedEventArgs.OldValue, propertyChangedEventArgs.NewValue);
			}
		}

		private void OnModeEditableStatePropertyChanged(LayerMode oldValue, LayerMode newValue)
		{
			// Old and new values are not used: the command carries the modes of all editable
			// layers of the equalizer. With no amplifier ancestor, nothing is sent.
			KDSPAmplifier kDSPAmplifier = this.ParentOrDefault((Predicate<KDSPAmplifier>)null);
			if (kDSPAmplifier != null)
			{
				kDSPAmplifier.InvokeCommand(new SetLayersModes(((KDSPInputEqualizer)Equalizer).Channel._GetDSPIdentifier(), ((DalroVio.Audio.Common.Equalizers.InputEqualizer)Equalizer).GetEditableLayersModes().ToArray()), m_InvokeDelay, RESET_DEADLINE);
			}
		}

		protected override DualRaisedCosineShelfFilter GenerateFilter(uint id)
		{
			return new KDSPDualRaisedCosineShelfFilter(id);
		}

		public void CloneChildren(IComponentContainer source)
		{
			if (source is KDSPDualRaisedCosineShelfFilter)
			{
				KDSPDualRaisedCosineShelfFilter kDSPDualRaisedCosineShelfFilter = (KDSPDualRaisedCosineShelfFilter)source;
				// Sources of other types are ignored. The copy takes the source Id, is added with
				// no predicate, then gets the source's status for operation 1.
				DualRaisedCosineShelfFilter dualRaisedCosineShelfFilter = GenerateFilter(kDSPDualRaisedCosineShelfFilter.Id);
				((KDSPSeries.Equalizers.Layer)this).Add(dualRaisedCosineShelfFilter, (Predicate<IFilter>)null);
				dualRaisedCosineShelfFilter.SetStatus(kDSPDualRaisedCosineShelfFilter.GetStatus((StatusOperation)1), (StatusOperation)1);
			}
		}

		public void RemoveChildren(IComponentContainer source)
		{
			if (source is KDSPDualRaisedCosineShelfFilter)
			{
				// Sources of other types are ignored.
				Remove((KDSPDualRaisedCosineShelfFilter)source);
			}
		}

		/// <summary>
		/// True only when equalizer, channel, module and amplifier all exist, the amplifier is not
		/// initializing and SynchronizeEditableFromRemote is false; a null value counts as false,
		/// so null gives false and false gives true.
		/// </summary>
		private bool CanInvokeSetCommand()
		{
			// An Equalizer that is not a KDSPInputEqualizer throws InvalidCastException here
			// rather than returning false.
			KDSPInputEqualizer kDSPInputEqualizer = (KDSPInputEqualizer)Equalizer;
			if (kDSPInputEqualizer != null)
			{
				KDSPChannel kDSPChannel = kDSPInputEqualizer.Channel;
				if (kDSPChannel != null && kDSPChannel.Module != null)
				{
					Amplifier amplifier = kDSPChannel.Module.Amplifier;
					if (amplifier != null)
					{
						if (!((RemoteableEntity)amplifier).IsInitializing)
						{
							bool? synchronizeEditableFromRemote = amplifier.SynchronizeEditableFromRemote;
							if (synchronizeEditableFromRemote.HasValue)
							{
								return !synchronizeEditableFromRemote.Value;
							}
							return false;
						}
						return false;
					}
				}
			}
			return false;
		}

		protected override void OnAdded(KDSPSeries.Equalizers.Filter filter)
		{
			KDSPAmplifier kDSPAmplifier = this.ParentOrDefault((Predicate<KDSPAmplifier>)null);
			if (kDSPAmplifier != null && CanInvokeSetCommand())
			{
				KDSPDualRaisedCosineShelfFilter kDSPDualRaisedCosineShelfFilter = (KDSPDualRaisedCosineShelfFilter)filter;
				// SetFilter carries the channel's DSP id, the filter Id, Type as uint, a fixed 0,
				// then frequency, gain and slope for A and B as floats and Enable, all read from
				// EditableState.
				kDSPAmplifier.InvokeCommand(new SetFilter(((KDSPInputEqualizer)Equalizer).Channel._GetDSPIdentifier(), kDSPDualRaisedCosineShelfFilter.Id, (uint)(int)kDSPDualRaisedCosineShelfFilter.Type.EditableState, 0u, (float)kDSPDualRaisedCosineShelfFilter.FrequencyA.EditableState, (float)kDSPDualRaisedCosineShelfFilter.GainA.EditableState, (float)kDSPDualRaisedCosineShelfFilter.SlopeA.EditableState, (float)kDSPDualRaisedCosineShelfFilter.FrequencyB.EditableState, (float)kDSPDualRaisedCosineShelfFilter.GainB.EditableState, (float)kDSPDualRaisedCosineShelfFilter.SlopeB.EditableState, kDSPDualRaisedCosineShelfFilter.Enable.EditableState), m_InvokeDelay, RESET_DEADLINE);
			}
		}

		protected override void OnRemoved(KDSPSeries.Equalizers.Filter filter)
		{
			// Base removal runs first, then RemoveFilter is sent with the filter's Id if commands
			// are allowed.
			base.OnRemoved(filter);
			KDSPAmplifier kDSPAmplifier = this.ParentOrDefault((Predicate<KDSPAmplifier>)null);
			if (kDSPAmplifier != null && CanInvokeSetCommand())
			{
				KDSPDualRaisedCosineShelfFilter kDSPDualRaisedCosineShelfFilter = (KDSPDualRaisedCosineShelfFilter)filter;
				kDSPAmplifier.InvokeCommand(new RemoveFilter(((KDSPInputEqualizer)Equalizer).Channel._GetDSPIdentifier(), kDSPDualRaisedCosineShelfFilter.Id), m_InvokeDelay, RESET_DEADLINE);
			}
		}

		internal void _OnLinkDown()
		{
			// Both editable and read-only shelf filters are notified; other filter types are
			// skipped.
			foreach (IFilter filter in Filters)
			{
				if (filter is KDSPDualRaisedCosineShelfFilter)
				{
					((KDSPDualRaisedCosineShelfFilter)filter)._OnLinkDown();
				}
				else if (filter is KDSPDualRaisedCosineShelfReadOnlyFilter)
				{
					((KDSPDualRaisedCosineShelfReadOnlyFilter)filter)._OnLinkDown();
				}
			}
		}

		public override BaseStatus GetStatus(StatusOperation operation)
		{
			// Add throws ArgumentException if "DeviceFamilyId" is already in the registry. Unlike
			// CanInvokeSetCommand, this chain has no null checks.
			BaseStatus status = base.GetStatus(operation);
			((Dictionary<string, object>)status.Registry).Add("DeviceFamilyId", (object)((KDSPInputEqualizer)Equalizer).Channel.Module.Amplifier.Model.DeviceFamily.ID);
			return status;
		}
	}
}
