/*
 * Defines the editable and read-only layers of the KDSP input equalizer and forwards their changes
 * to the parent KDSPAmplifier as device commands. The editable layer sends SetLayersModes,
 * SetFilter and RemoveFilter with a 500 ms delay, and only when CanInvokeSetCommand allows it. The
 * read-only layer sends SetFilter and RemoveFilter with no delay. When the read-only layer itself
 * is added or removed, it saves the group holding the reference layer's equalizer on board through
 * the channel. Both layers pass a link-down event on to their KDSP filters.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

#nullable enable

using Filter = DalroVio.Audio.Models.Equalizers.Filter;
namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
	#region Editable Level

	public sealed class KDSPInputEqualizerEditableLayer : InputEqualizerEditableLayer, ISupportCloneChildren
	{
		/// <summary>
		/// Passed as the third argument to every delayed InvokeCommand call in the editable layer,
		/// so none of them resets the deadline.
		/// </summary>
		private const bool RESET_DEADLINE = false;

		/// <summary>
		/// Delay handed to InvokeCommand for every command the editable layer sends.
		/// </summary>
		private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500);

		internal KDSPInputEqualizerEditableLayer()
			: base()
		{
		}

		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			// Runs after base initialization; only EditableState changes of Mode lead to a
			// command.
			Mode.PropertyChanged += OnModePropertyChanged;
		}

		private void OnModePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(nameof(Mode.EditableState)))
			{
				if (CanInvokeSetCommand())
				{
					// Assumes EditableState changes are raised as
					// PropertyChangedEventArgs<LayerMode>; any other argument type throws
					// InvalidCastException here.
					var typed = (PropertyChangedEventArgs<LayerMode>)e;

					OnModeEditableStatePropertyChanged(typed.OldValue, typed.NewValue);
				}
			}
		}

		/// <summary>
		/// Sends the modes of all editable layers of the equalizer in one SetLayersModes command,
		/// not only this layer's mode. The command is addressed by the channel's DSP identifier.
		/// </summary>
		private void OnModeEditableStatePropertyChanged(LayerMode oldValue, LayerMode newValue)
		{
			KDSPAmplifier? _Amplifier = this.ParentOrDefault<KDSPAmplifier>(predicate: null);

			if((_Amplifier != null))
			{
				_Amplifier.InvokeCommand(new SetLayersModes(((KDSPInputEqualizer)(this.Equalizer)).Channel._GetDSPIdentifier(), ((Models.InputEqualizer.InputEqualizer)this.Equalizer).GetEditableLayersModes().ToArray()), m_InvokeDelay, RESET_DEADLINE);
			}
		}

		/// <summary>
		/// Makes the base layer create KDSP-specific shelf filters.
		/// </summary>
		protected override DualRaisedCosineShelfFilter GenerateFilter(uint id)
		{
			return new KDSPDualRaisedCosineShelfFilter(id);
		}

		/// <summary>
		/// Only KDSPDualRaisedCosineShelfFilter sources are copied and any other source is ignored.
		/// The copy keeps the source Id. It is added before the cloned status is applied, so
		/// anything triggered by the add sees the freshly generated filter.
		/// </summary>
		public void CloneChildren(IComponentContainer source)
		{
			if (source is KDSPDualRaisedCosineShelfFilter)
			{
				var typed = (KDSPDualRaisedCosineShelfFilter)source;
				var copied = GenerateFilter(typed.Id);

				base.Add(copied);

				copied.SetStatus(typed.GetStatus(StatusOperation.Clone), StatusOperation.Clone);
			}
		}

		/// <summary>
		/// Sources that are not KDSPDualRaisedCosineShelfFilter are ignored.
		/// </summary>
		public void RemoveChildren(IComponentContainer source)
		{
			if(source is KDSPDualRaisedCosineShelfFilter)
			{
				this.Remove((KDSPDualRaisedCosineShelfFilter)source);			
			}
		}

		/// <summary>
		/// Returns true only when equalizer, channel, module and amplifier all exist, the amplifier
		/// is not initializing, and SynchronizeEditableFromRemote is set to false. For example,
		/// IsInitializing false with SynchronizeEditableFromRemote null gives false, and with false
		/// gives true.
		/// </summary>
		private bool CanInvokeSetCommand()
		{
			KDSPInputEqualizer? _Equalizer = (KDSPInputEqualizer?)base.Equalizer;

			if (_Equalizer != null)
			{
				KDSPChannel? _Channel = _Equalizer.Channel;

				if (_Channel != null && _Channel.Module != null)
				{
					Amplifier amplifier = _Channel.Module.Amplifier;

					if (amplifier != null)
					{
						if (amplifier.IsInitializing == false)
						{
							if (amplifier.SynchronizeEditableFromRemote.HasValue)
							{
								return !amplifier.SynchronizeEditableFromRemote.Value;
							}

							return false;
						}

						return false;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Sends the filter's complete editable state: type, frequency, gain and slope for both A
		/// and B, and enable. The filter must be a KDSPDualRaisedCosineShelfFilter or the cast
		/// throws.
		/// </summary>
		protected override void OnAdded(Filter filter)
		{
			KDSPAmplifier? _Amplifier = this.ParentOrDefault<KDSPAmplifier>(predicate: null);

			if (_Amplifier != null && CanInvokeSetCommand())
			{
				KDSPDualRaisedCosineShelfFilter _Filter = (KDSPDualRaisedCosineShelfFilter)filter;
				_Amplifier.InvokeCommand(new SetFilter(((KDSPInputEqualizer)(this.Equalizer)).Channel._GetDSPIdentifier(), _Filter.Id, (uint)_Filter.Type.EditableState, 0, (float)_Filter.FrequencyA.EditableState, (float)_Filter.GainA.EditableState, (float)_Filter.SlopeA.EditableState, (float)_Filter.FrequencyB.EditableState, (float)_Filter.GainB.EditableState, (float)_Filter.SlopeB.EditableState, _Filter.Enable.EditableState), m_InvokeDelay, RESET_DEADLINE);
			}
		}

		/// <summary>
		/// The base removal runs first; the device is then told to drop the filter by channel DSP
		/// identifier and filter Id.
		/// </summary>
		protected override void OnRemoved(Filter filter)
		{
			base.OnRemoved(filter);

			KDSPAmplifier? amplifier = this.ParentOrDefault<KDSPAmplifier>(predicate: null);

			if(amplifier != null && CanInvokeSetCommand())
			{
				KDSPDualRaisedCosineShelfFilter _Filter = (KDSPDualRaisedCosineShelfFilter)filter;

				amplifier.InvokeCommand(new RemoveFilter(((KDSPInputEqualizer)(this.Equalizer)).Channel._GetDSPIdentifier(), _Filter.Id), m_InvokeDelay, RESET_DEADLINE);			
			}
		}

		/// <summary>
		/// Filters of any other type are skipped.
		/// </summary>
		internal void _OnLinkDown()
		{
			foreach (IFilter _Filter in this.Filters)
			{
				if (_Filter is KDSPDualRaisedCosineShelfFilter)
				{
					((KDSPDualRaisedCosineShelfFilter)_Filter)._OnLinkDown();
				}
				else if (_Filter is KDSPDualRaisedCosineShelfReadOnlyFilter)
				{
					((KDSPDualRaisedCosineShelfReadOnlyFilter)_Filter)._OnLinkDown();
				}
			}
		}

		/// <summary>
		/// Requires Channel.Module.Amplifier.Model to be reachable, since the DeviceFamilyId entry
		/// is read through that chain.
		/// </summary>
		public override BaseStatus GetStatus(StatusOperation operation)
		{
			BaseStatus _Status = base.GetStatus(operation);

			_Status.Registry.Add("DeviceFamilyId", ((KDSPInputEqualizer)Equalizer).Channel.Module.Amplifier.Model.DeviceFamily.ID);

			return _Status;
		}
	}

	#endregion

	#region Read-Only Level

	public sealed class KDSPInputEqualizerReadOnlyLayer : InputEqualizerReadOnlyLayer
	{
		internal KDSPInputEqualizerReadOnlyLayer(ILayer referenceLayer, IDictionary<uint, uint> table)
			: base(referenceLayer, table)
		{
		}

		/// <summary>
		/// Only the common DualRaisedCosineShelfFilter can be converted; any other filter type
		/// throws NotSupportedException.
		/// </summary>
		protected override InputEqualizerReadOnlyFilter CreateAsReadOnly(uint id, IEditableFilter filter)
		{
			if (filter is Common.Equalizers.Filters.DualRaisedCosineShelfFilter)
			{
				return new KDSPDualRaisedCosineShelfReadOnlyFilter(id, (Common.Equalizers.Filters.DualRaisedCosineShelfFilter)filter);
			}

			throw new NotSupportedException("Conversion to read-only for '" + filter.GetType() + "' not implemented");
		}

		/// <summary>
		/// Unlike the editable layer, this is sent immediately and is gated only on the amplifier
		/// not initializing, not on the synchronize flag.
		/// </summary>
		protected override void OnAdded(Filter filter)
		{
			base.OnAdded(filter);

			KDSPAmplifier? _Amplifier = this.ParentOrDefault<KDSPAmplifier>(predicate: null);

			if (_Amplifier != null && _Amplifier.IsInitializing == false)
			{
				KDSPDualRaisedCosineShelfReadOnlyFilter _Filter = (KDSPDualRaisedCosineShelfReadOnlyFilter)filter;
				_Amplifier.InvokeCommand(new SetFilter(((KDSPInputEqualizer)(this.Equalizer)).Channel._GetDSPIdentifier(), _Filter.Id, (uint)_Filter.Type.EditableState, 0, (float)_Filter.FrequencyA.EditableState, (float)_Filter.GainA.EditableState, (float)_Filter.SlopeA.EditableState, (float)_Filter.FrequencyB.EditableState, (float)_Filter.GainB.EditableState, (float)_Filter.SlopeB.EditableState, _Filter.Enable.EditableState));
			}
		}

		/// <summary>
		/// The removal is sent whenever an amplifier is found, even during initialization.
		/// </summary>
		protected override void OnRemoved(Filter filter)
		{
			base.OnRemoved(filter);

			KDSPAmplifier? amplifier = this.ParentOrDefault<KDSPAmplifier>(predicate: null);

			if(amplifier != null)
			{
				KDSPDualRaisedCosineShelfReadOnlyFilter _Filter = (KDSPDualRaisedCosineShelfReadOnlyFilter)filter;

				amplifier.InvokeCommand(new RemoveFilter(((KDSPInputEqualizer)(this.Equalizer)).Channel._GetDSPIdentifier(), _Filter.Id));
			}
		}

		/// <summary>
		/// Once this layer is attached, the group containing the reference layer's equalizer is
		/// saved on board; if there is no group, nothing is saved.
		/// </summary>
		protected override void OnAdded()
		{
			base.OnAdded();

			IGroup? _Group = base.ReferenceLayer.Equalizer.ParentOrDefault<IComponentContainer>(container => container is IGroup) as IGroup;

			if(_Group != null)
			{
				((KDSPInputEqualizer)Equalizer).Channel.SaveGroupOnBoard(_Group);
			}
		}

		/// <summary>
		/// Sends a RemoveFilter for every filter still in the layer, then saves the group. Every
		/// filter must be a KDSPDualRaisedCosineShelfReadOnlyFilter or the cast throws. Nothing is
		/// sent or saved if no amplifier is found.
		/// </summary>
		protected override void OnRemoved()
		{
			KDSPAmplifier? amplifier = this.ParentOrDefault<KDSPAmplifier>(predicate: null);

			if (amplifier != null)
			{
				foreach(IFilter _Filter in this.Filters)
				{
					KDSPDualRaisedCosineShelfReadOnlyFilter _RoFilter = (KDSPDualRaisedCosineShelfReadOnlyFilter)_Filter;

					amplifier.InvokeCommand(new RemoveFilter(((KDSPInputEqualizer)(this.Equalizer)).Channel._GetDSPIdentifier(), _RoFilter.Id));
				}

				// Here the channel is found among this layer's parents, while OnAdded reaches it
				// through the Equalizer.
				KDSPChannel? _Channel = this.ParentOrDefault<KDSPChannel>(predicate: null);

				if(_Channel != null)
				{
					IGroup? _Group = base.ReferenceLayer.Equalizer.ParentOrDefault<IComponentContainer>(container => container is IGroup) as IGroup;

					if(_Group != null)
					{
						_Channel.SaveGroupOnBoard(_Group);
					}
				}
			}

			// base.OnRemoved runs last, after the commands above have read this layer's filters
			// and parents.
			base.OnRemoved();
		}

		/// <summary>
		/// Filters of any other type are skipped.
		/// </summary>
		internal void _OnLinkDown()
		{
			foreach (IFilter _Filter in this.Filters)
			{
				if (_Filter is KDSPDualRaisedCosineShelfFilter)
				{
					((KDSPDualRaisedCosineShelfFilter)_Filter)._OnLinkDown();
				}
				else if (_Filter is KDSPDualRaisedCosineShelfReadOnlyFilter)
				{
					((KDSPDualRaisedCosineShelfReadOnlyFilter)_Filter)._OnLinkDown();
				}
			}
		}
	}

	#endregion
}
