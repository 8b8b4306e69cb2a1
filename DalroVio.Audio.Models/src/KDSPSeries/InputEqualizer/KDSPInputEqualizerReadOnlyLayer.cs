/*
 * Read-only input-equalizer layer of a KDSP channel, built from a reference layer and an id table.
 * It turns editable shelf filters into read-only copies and sends filter changes to the parent
 * amplifier. Commands are invoked with no delay arguments and a looser gate than in the editable
 * layer: adding needs an amplifier that is not initializing, and removing needs only an amplifier.
 * Adding or removing the whole layer also saves the reference equalizer's group on board through
 * the channel.
 */
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
	public sealed class KDSPInputEqualizerReadOnlyLayer : InputEqualizerReadOnlyLayer
	{
		internal KDSPInputEqualizerReadOnlyLayer(ILayer referenceLayer, IDictionary<uint, uint> table)
			: base(referenceLayer, table)
		{
		}

		protected override InputEqualizerReadOnlyFilter CreateAsReadOnly(uint id, IEditableFilter filter)
		{
			// Only DualRaisedCosineShelfFilter can be converted; any other type throws
			// NotSupportedException naming that type.
			if (!(filter is DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfFilter))
			{
				throw new NotSupportedException("Conversion to read-only for '" + filter.GetType()?.ToString() + "' not implemented");
			}
			return new KDSPDualRaisedCosineShelfReadOnlyFilter(id, (DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfFilter)filter);
		}

		protected override void OnAdded(KDSPSeries.Equalizers.Filter filter)
		{
			base.OnAdded(filter);
			KDSPAmplifier kDSPAmplifier = this.ParentOrDefault((Predicate<KDSPAmplifier>)null);
			// No SynchronizeEditableFromRemote check here, unlike the editable layer.
			if (kDSPAmplifier != null && !((RemoteableEntity)kDSPAmplifier).IsInitializing)
			{
				// The cast assumes only read-only shelf filters reach this layer.
				KDSPDualRaisedCosineShelfReadOnlyFilter kDSPDualRaisedCosineShelfReadOnlyFilter = (KDSPDualRaisedCosineShelfReadOnlyFilter)filter;
				((RemoteableEntity)kDSPAmplifier).InvokeCommand((Command)new SetFilter(((KDSPInputEqualizer)Equalizer).Channel._GetDSPIdentifier(), kDSPDualRaisedCosineShelfReadOnlyFilter.Id, (uint)(int)kDSPDualRaisedCosineShelfReadOnlyFilter.Type.EditableState, 0u, (float)kDSPDualRaisedCosineShelfReadOnlyFilter.FrequencyA.EditableState, (float)kDSPDualRaisedCosineShelfReadOnlyFilter.GainA.EditableState, (float)kDSPDualRaisedCosineShelfReadOnlyFilter.SlopeA.EditableState, (float)kDSPDualRaisedCosineShelfReadOnlyFilter.FrequencyB.EditableState, (float)kDSPDualRaisedCosineShelfReadOnlyFilter.GainB.EditableState, (float)kDSPDualRaisedCosineShelfReadOnlyFilter.SlopeB.EditableState, kDSPDualRaisedCosineShelfReadOnlyFilter.Enable.EditableState));
			}
		}

		protected override void OnRemoved(KDSPSeries.Equalizers.Filter filter)
		{
			base.OnRemoved(filter);
			KDSPAmplifier kDSPAmplifier = this.ParentOrDefault((Predicate<KDSPAmplifier>)null);
			// The removal is sent whenever an amplifier ancestor exists, even during
			// initialization.
			if (kDSPAmplifier != null)
			{
				KDSPDualRaisedCosineShelfReadOnlyFilter kDSPDualRaisedCosineShelfReadOnlyFilter = (KDSPDualRaisedCosineShelfReadOnlyFilter)filter;
				((RemoteableEntity)kDSPAmplifier).InvokeCommand((Command)new RemoveFilter(((KDSPInputEqualizer)Equalizer).Channel._GetDSPIdentifier(), kDSPDualRaisedCosineShelfReadOnlyFilter.Id));
			}
		}

		protected override void OnAdded()
		{
			base.OnAdded();
			// The group is looked up from the reference layer's equalizer, not this one; with no
			// group, nothing is saved.
			IGroup group = ReferenceLayer.Equalizer.ParentOrDefault((Predicate<IGroup>)null);
			if (group != null)
			{
				((KDSPInputEqualizer)Equalizer).Channel.SaveGroupOnBoard(group);
			}
		}

		protected override void OnRemoved()
		{
			// Each filter is removed from the device before base.OnRemoved runs. The foreach cast
			// throws InvalidCastException if Filters holds another type.
			KDSPAmplifier kDSPAmplifier = this.ParentOrDefault((Predicate<KDSPAmplifier>)null);
			if (kDSPAmplifier != null)
			{
				foreach (KDSPDualRaisedCosineShelfReadOnlyFilter item in Filters)
				{
					kDSPAmplifier.InvokeCommand(new RemoveFilter(((KDSPInputEqualizer)Equalizer).Channel._GetDSPIdentifier(), item.Id));
				}
				// Here the channel is found as an ancestor, while OnAdded goes through
				// Equalizer.Channel; both steps run only if an amplifier was found.
				KDSPChannel kDSPChannel = this.ParentOrDefault((Predicate<KDSPChannel>)null);
				if (kDSPChannel != null)
				{
					IGroup group = ReferenceLayer.Equalizer.ParentOrDefault((Predicate<IGroup>)null);
					if (group != null)
					{
						kDSPChannel.SaveGroupOnBoard(group);
					}
				}
			}
			base.OnRemoved();
		}

		internal void _OnLinkDown()
		{
			// Forwards link loss to each shelf filter, editable or read-only, and skips other
			// types.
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
	}
}
