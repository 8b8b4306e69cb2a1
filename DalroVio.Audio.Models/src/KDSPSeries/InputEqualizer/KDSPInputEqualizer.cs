/*
 * Keeps a channel's input equalizer in step with a DSP device in both directions. Local gain and
 * delay edits are sent as set commands. Update operations reported by the device are either
 * applied locally or, when local state leads, compared with local state and recorded as
 * desynchronizations. Filter ids below 96 belong to the editable layers, and higher ids belong to
 * read-only layers merged from other equalizers, whose device copies are corrected to match the
 * local values. Recorded mismatches wait in the m_Pending fields until
 * _ForceSynchronizeFromCachedRemote replays them with the force flag set, and _OnLinkDown or the
 * end of a replay clears them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.InputEqualizer;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Components;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors.Base;
using DalroVio.Audio.Models.Components.States;
using DalroVio.Audio.Models.KDSPSeries.Entities;
using DalroVio.Collections;
using DalroVio.Collections.Generic;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Multi;
using DalroVio.Extensions;
using KDSPAmplifier = DalroVio.Audio.Models.KDSPSeries.Entities.KDSPAmplifier;

namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
	/// <summary>
	/// Needs a KDSPChannel parent, which Initialize checks. Channel, Module and Amplifier are
	/// reached through that parent on almost every call, so most members only work once the
	/// equalizer is attached.
	/// </summary>
	public sealed class KDSPInputEqualizer : DalroVio.Audio.Models.InputEqualizer
	{
		#region Constants

		/// <summary>
		/// Passed as the delay argument whenever a local gain or delay edit is sent or a rejected
		/// or failed command is re-sent; filter commands and gain or delay pushes from the
		/// operation handlers go without it.
		/// </summary>
		private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(100);

		private const bool RESET_DEADLINE = false;

		#endregion

		#region Variables

		/// <summary>
		/// Keyed by the Id string of the entity that owns a merged layer's source equalizer; each
		/// table maps a reference filter's AbsoluteFilterIndex to the local filter Id. Filled from
		/// status or MergeToAssociationRegister, handed to the new read-only layer by Merge, and
		/// dropped once that table is left empty.
		/// </summary>
		private readonly ThreadSafeDictionary<string, ThreadSafeDictionary<uint, uint>> m_AssociationRegister;
		/// <summary>
		/// Filter updates that disagreed with local state while local state led;
		/// _ForceSynchronizeFromCachedRemote replays them in the order they were added.
		/// </summary>
		private readonly ThreadSafeList<UpdateFilter> m_PendingUpdateFilterOperations = new ThreadSafeList<UpdateFilter>();
		/// <summary>
		/// When true, CheckMustSynchronizeFromRemote reports that the device leads whatever the
		/// amplifier says; it is true only while _ForceSynchronizeFromCachedRemote runs.
		/// </summary>
		private bool m_ForceMustSynchronizeFromRemote;
		/// <summary>
		/// Only the latest mismatching delay, gain and layer-modes operations are kept; a later
		/// mismatch overwrites the earlier one, and null means nothing is pending.
		/// </summary>
		private DalroVio.Audio.Common.Operations.InputEqualizer.UpdateDelay m_PendingUpdateDelayOperation;
		private DalroVio.Audio.Common.Operations.InputEqualizer.UpdateGain m_PendingUpdateGainOperation;
		private DalroVio.Audio.Common.Operations.InputEqualizer.UpdateLayersModes m_PendingUpdateLayerModesOperation;

		#endregion

		#region Creator

		/// <summary>
		/// The table may be null when no association was registered for the source entity.
		/// </summary>
		private static InputEqualizerReadOnlyLayer CreateAsReadOnly(ILayer layer, IDictionary<uint, uint> table)
		{
			return new KDSPInputEqualizerReadOnlyLayer(layer, table);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Field order matches the UpdateFilter overload below, so the two strings in a
		/// desynchronization report line up field by field.
		/// </summary>
		private static string ExtractParametersString(DualRaisedCosineShelfFilter filter) => "{" + filter.Enable.EditableState + ", " + filter.FrequencyA.EditableState + ", " + filter.FrequencyB.EditableState + ", " +
																							filter.SlopeA.EditableState + ", " + filter.SlopeB.EditableState + ", " + filter.GainA.EditableState + ", " + filter.GainB.EditableState + "}";

		private static string ExtractParametersString(UpdateFilter operation) => "{" + operation.IsEnabled + ", " + operation.FrequencyA + ", " + operation.FrequencyB + ", " + 
																				operation.SlopeA + ", " + operation.SlopeB + ", " + operation.GainA + ", " + operation.GainB + "}";


		/// <summary>
		/// True when any field differs. Type and enable are compared directly, but each numeric
		/// device value is first run through the local component's coercer, so a device value that
		/// coerces to the current local value is not reported as a difference.
		/// </summary>
		private static bool CheckIsFilterDesynchronized(KDSPDualRaisedCosineShelfFilter filter, UpdateFilter operation) => operation.Type != (uint)filter.Type.EditableState ||
																															 operation.IsEnabled != filter.Enable.EditableState ||
																															 filter.FrequencyA.StateDetails.Coercer.Coerce(operation.FrequencyA, filter.FrequencyA) != filter.FrequencyA.EditableState ||
																															 filter.FrequencyB.StateDetails.Coercer.Coerce(operation.FrequencyB, filter.FrequencyB) != filter.FrequencyB.EditableState ||
																															 filter.GainA.StateDetails.Coercer.Coerce(operation.GainA, filter.GainA) != filter.GainA.EditableState ||
																															 filter.GainB.StateDetails.Coercer.Coerce(operation.GainB, filter.GainB) != filter.GainB.EditableState ||
																															 filter.SlopeA.StateDetails.Coercer.Coerce(operation.SlopeA, filter.SlopeA) != filter.SlopeA.EditableState ||
																															 filter.SlopeB.StateDetails.Coercer.Coerce(operation.SlopeB, filter.SlopeB) != filter.SlopeB.EditableState;
		#endregion

		#region Interface

		#region Properties

		/// <summary>
		/// The cast throws when the parent is not a KDSPChannel, which Initialize rules out after
		/// initialization.
		/// </summary>
		public KDSPChannel Channel => (KDSPChannel)((IComponentContainer)this).Parent;

		/// <summary>
		/// Mirrors Gain.EditableState; OnGainPropertyChanged raises its change notification.
		/// </summary>
		public double GroupsGain => Gain.EditableState;

		#endregion

		#region Constructors

		internal KDSPInputEqualizer()
		{
			IsGainContributeApplied = true;

			m_AssociationRegister = new ThreadSafeDictionary<string, ThreadSafeDictionary<uint, uint>>();
		}

		protected override void Initialize()
		{
			base.Initialize();

			// Failing here, at initialization, stops the Channel cast from failing later inside a
			// handler.
			if (!(((IComponentContainer)this).Parent is KDSPChannel))
			{
				throw new InvalidOperationException("A KDSPInputEqualizer can be defined only inside a KDSPChannel");
			}
		}

		/// <summary>
		/// Handlers cast editable layers to KDSPInputEqualizerEditableLayer, which holds because
		/// the layers are created here.
		/// </summary>
		protected override InputEqualizerEditableLayer GenerateEditableLayer() => new KDSPInputEqualizerEditableLayer();

		#endregion

		#region Synchronization

		/// <summary>
		/// The device leads when a replay forces it or when the amplifier asks for editable state
		/// to follow the remote side.
		/// </summary>
		private bool CheckMustSynchronizeFromRemote()
		{
			var amplifier = Channel.Module.Amplifier;

			return m_ForceMustSynchronizeFromRemote || amplifier.SynchronizeEditableFromRemote == true;
		}

		/// <summary>
		/// Local edits go to the device only when the amplifier is not initializing and local state
		/// leads; while the device leads, Gain and Delay changes are not sent.
		/// </summary>
		private bool CanInvokeSetCommand()
		{
			var amplifier = Channel.Module.Amplifier;

			return !amplifier.IsInitializing && amplifier.SynchronizeEditableFromRemote == false;
		}

		/// <summary>
		/// Re-sends a failed input-equalizer command on a thread-pool thread with m_InvokeDelay.
		/// This happens only if the link is up, the command targets this channel's DSP identifier
		/// and the amplifier accepts it. ParentOrDefault lets a detached equalizer return quietly
		/// instead of throwing in the Channel cast.
		/// </summary>
		internal void _ReportCommandFailed(Command command)
		{
			var removedCommand = command as BaseInputEqualizerCommand;
			var channel = this.ParentOrDefault<KDSPChannel>();
			var amplifier = channel == null ? null : channel.ParentOrDefault<KDSPAmplifier>();

			if (channel != null && amplifier != null && amplifier.IsLinkActive && removedCommand != null && removedCommand.Channel == channel._GetDSPIdentifier() && amplifier.CanInvokeCommand(command))
			{
				ThreadPool.QueueUserWorkItem(obj => amplifier.InvokeCommand((Command)obj, m_InvokeDelay), removedCommand);
			}
		}

		/// <summary>
		/// Yields the Id of every editable or read-only filter in each layer, layer by layer;
		/// filters of other types are skipped.
		/// </summary>
		public IEnumerable<uint> GetEnabledFiltersIds()
		{
			foreach (var layer in Layers)
			{
				foreach (var filter in layer.Filters)
				{
					if (filter is InputEqualizerEditableFilter)
					{
						yield return ((InputEqualizerEditableFilter)filter).Id;
					}
					else if (filter is InputEqualizerReadOnlyFilter)
					{
						yield return ((InputEqualizerReadOnlyFilter)filter).Id;
					}
				}
			}
		}

		/// <summary>
		/// Only capacity is checked: the whole layer's filter count must fit.
		/// </summary>
		public bool CanMerge(ILayer layer)
		{
			return CanAddFilters(layer.Filters.Count);
		}

		/// <summary>
		/// Returns false without change when the layer does not fit, and throws when the same
		/// reference layer is already merged.
		/// </summary>
		public bool Merge(ILayer layer)
		{
			if (CanMerge(layer))
			{
				if (ContainsReadOnlyLayer(layer))
				{
					throw new InvalidOperationException("The same input equalizer layer cannot be merged twice");
				}

				ThreadSafeDictionary<uint, uint> table = null;
				// The register key is the Id of the nearest IEntity parent of the source
				// equalizer; without such a parent the new layer gets a null table.
				var amplifier = layer.Equalizer.ParentOrDefault<IEntity>();

				if (amplifier != null)
				{
					m_AssociationRegister.TryGetValue(amplifier.Id.ToString(), out table);
				}

				Add(CreateAsReadOnly(layer, table));

				// Drops the register entry once creating the layer has left its table empty, so a
				// later merge from the same entity starts without it.
				if (table != null && table.Count == 0)
				{
					m_AssociationRegister.Remove(amplifier.Id.ToString());
				}

				return true;
			}

			return false;
		}

		public bool Unmerge(ILayer layer)
		{
			InputEqualizerReadOnlyLayer readOnlyLayer;

			// False when the layer was never merged; otherwise the result of removing its
			// read-only wrapper.
			return TryGetReadOnlyLayer(layer, out readOnlyLayer) && Remove(readOnlyLayer);
		}

		private bool TryGetReadOnlyLayer(ILayer layer, out InputEqualizerReadOnlyLayer readOnlyLayer)
		{
			// Matches on ReferenceLayer equality and returns the first wrapper found.
			foreach (var currentReadOnlyLayer in Layers.OfType<InputEqualizerReadOnlyLayer>().Where(currentReadOnlyLayer => currentReadOnlyLayer.ReferenceLayer == layer))
			{
				readOnlyLayer = currentReadOnlyLayer;

				return true;
			}

			readOnlyLayer = null;

			return false;
		}

		private bool ContainsReadOnlyLayer(ILayer layer)
		{
			return TryGetReadOnlyLayer(layer, out _);
		}

		#endregion

		#region Status

		/// <summary>
		/// Limits and coercers come from the amplifier's model, so they follow the connected device
		/// model rather than this instance.
		/// </summary>
		public override T GetStateDetails<T>(StateDescriptor descriptor) => Channel.Module.Amplifier.Model.GetStateDetails<T>(descriptor);

		#endregion

		#region Synchronization

		/// <summary>
		/// Read requests in a fixed order: delay, gain, enabled filters, then layer modes; nothing
		/// is yielded when there is no channel.
		/// </summary>
		internal IEnumerable<Command> _GetInitializationSubCommands()
		{
			var channel = Channel;

			if (channel == null)
			{
				yield break;
			}

			yield return new GetDelay(channel._GetDSPIdentifier());
			yield return new GetGain(channel._GetDSPIdentifier());
			yield return new GetEnabledFilters(channel._GetDSPIdentifier());
			yield return new GetLayersModes(channel._GetDSPIdentifier());
		}

		/// <summary>
		/// Pushes local state to the device: gain, delay and layer modes, then RemoveAllFilters
		/// before every filter is re-sent. The clear must come before the SetFilter commands, or it
		/// would wipe the filters just sent.
		/// </summary>
		internal IEnumerable<Command> _GetRealignSubCommands()
		{
			var channel = Channel;

			if (channel == null)
			{
				yield break;
			}

			yield return new SetGain(channel._GetDSPIdentifier(), Gain.EditableState);
			yield return new SetDelay(channel._GetDSPIdentifier(), Delay.EditableState);
			yield return new SetLayersModes(channel._GetDSPIdentifier(), GetEditableLayersModes().ToArray());
			yield return new RemoveAllFilters(channel._GetDSPIdentifier());

			foreach (var realignCommand in GetFiltersRealignCommands())
			{
				yield return realignCommand;
			}
		}

		/// <summary>
		/// Every filter in an editable KDSP layer must be a KDSPDualRaisedCosineShelfFilter, and
		/// every filter in a read-only one a KDSPDualRaisedCosineShelfReadOnlyFilter, or the cast
		/// throws while the sequence is enumerated.
		/// </summary>
		private IEnumerable<Command> GetFiltersRealignCommands()
		{
			foreach (var layer in Layers)
			{
				var editableLayer = layer as KDSPInputEqualizerEditableLayer;
				var readOnlyLayer = layer as KDSPInputEqualizerReadOnlyLayer;

				if (editableLayer != null)
				{
					foreach (var filter in layer.Filters)
					{
						yield return GetRealignCommand((KDSPDualRaisedCosineShelfFilter) filter);
					}
				}
				else if (readOnlyLayer != null)
				{
					foreach (var filter in layer.Filters)
					{
						yield return GetRealignCommand((KDSPDualRaisedCosineShelfReadOnlyFilter)filter);
					}
				}
			}
		}

		/// <summary>
		/// Band A goes as frequency, gain and slope, then band B in the same order; values are
		/// narrowed from double to float.
		/// </summary>
		private Command GetRealignCommand(KDSPDualRaisedCosineShelfFilter filter) => new SetFilter(Channel._GetDSPIdentifier(), filter.Id, (uint)filter.Type.EditableState, 0, (float)filter.FrequencyA.EditableState, (float)filter.GainA.EditableState, (float)filter.SlopeA.EditableState,
																						 (float)filter.FrequencyB.EditableState, (float)filter.GainB.EditableState, (float)filter.SlopeB.EditableState, filter.Enable.EditableState);

		private Command GetRealignCommand(KDSPDualRaisedCosineShelfReadOnlyFilter filter) => new SetFilter(Channel._GetDSPIdentifier(), filter.Id, (uint)filter.Type.EditableState, 0, (float)filter.FrequencyA.EditableState, (float)filter.GainA.EditableState, (float)filter.SlopeA.EditableState,
																							   (float)filter.FrequencyB.EditableState, (float)filter.GainB.EditableState, (float)filter.SlopeB.EditableState, filter.Enable.EditableState);

		internal void _OnLinkUp()
		{

		}

		/// <summary>
		/// Each KDSP layer is told of the link loss, then pending mismatches are discarded so none
		/// recorded before the drop is replayed later.
		/// </summary>
		internal void _OnLinkDown()
		{
			foreach (var layer in Layers)
			{
				if (layer is KDSPInputEqualizerEditableLayer)
				{
					((KDSPInputEqualizerEditableLayer)layer)._OnLinkDown();
				}
				else if (layer is KDSPInputEqualizerReadOnlyLayer)
				{
					((KDSPInputEqualizerReadOnlyLayer)layer)._OnLinkDown();
				}
			}

			_ClearSynchronizeCache();
		}

		#endregion

		#endregion

		#region Overrides

		/// <summary>
		/// Gain is a multi-component whose contributions are combined by addition. Its changing
		/// event sends the new value to the device, and its changed event refreshes GroupsGain.
		/// </summary>
		protected override IEditableComponent<double> CreateGainComponent()
		{
			var component = new EditableMultiComponent<double>(this, GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerGainStateDescriptor.Instance), (value1, value2) => value1 + value2);

			component.PropertyChanging += OnGainPropertyChanging;
			component.PropertyChanged += OnGainPropertyChanged;

			return component;
		}

		private void OnGainPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			// Only EditableState changes are handled, and their event args are expected to be the
			// typed double variant, or the cast throws.
			if (e.PropertyName.Equals(nameof(Component<int>.EditableState)))
			{
				var args = (DalroVio.ComponentModel.PropertyChangingEventArgs<double>)e;

				OnGainEditableStateChanging(args.OldValue, args.NewValue);
			}
		}

		private void OnGainPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(nameof(Component<int>.EditableState)))
			{
				OnPropertyChanged(nameof(GroupsGain));
			}
		}

		/// <summary>
		/// Sends the incoming value, as a float, before the change lands, and only while local
		/// state leads.
		/// </summary>
		private void OnGainEditableStateChanging(double oldValue, double newValue)
		{
			if (CanInvokeSetCommand())
			{
				Channel.Module.Amplifier.InvokeCommand(new SetGain(Channel._GetDSPIdentifier(), (float)newValue), m_InvokeDelay);
			}
		}
		/// <summary>
		/// Built like the gain component, but with only a changing handler; delay is sent as a
		/// double, without the float narrowing used for gain.
		/// </summary>
		protected override IEditableComponent<double> CreateDelayComponent()
		{
			var component = new EditableMultiComponent<double>(this, GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerDelayStateDescriptor.Instance), (value1, value2) => value1 + value2);

			component.PropertyChanging += OnDelayPropertyChanging;

			return component;
		}

		private void OnDelayPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if (e.PropertyName.Equals(nameof(Component<int>.EditableState)))
			{
				var args = (DalroVio.ComponentModel.PropertyChangingEventArgs<double>)e;

				OnDelayEditableStateChanging(args.OldValue, args.NewValue);
			}
		}

		private void OnDelayEditableStateChanging(double oldValue, double newValue)
		{
			if (CanInvokeSetCommand())
			{
				Channel.Module.Amplifier.InvokeCommand(new SetDelay(Channel._GetDSPIdentifier(), newValue), m_InvokeDelay);
			}
		}

		public override BaseStatus GetStatus(StatusOperation operation)
		{
			var status = base.GetStatus(operation);

			// Rebuilt from the current read-only layers rather than copied from
			// m_AssociationRegister, so the saved tables always describe the layers that exist
			// now.
			status.Registry["FiltersTranscodingTable"] = GetAssociationRegister();
			status.Registry.Add("DeviceFamilyId", Channel.Module.Amplifier.Model.DeviceFamily.ID);

			return status;
		}

		public override void SetStatus(BaseStatus status, StatusOperation operation)
		{
			// Only a Dictionary<string, Dictionary<uint, uint>> is taken; anything else under the
			// key is ignored. Matching keys are replaced and other register entries are kept, all
			// before base.SetStatus runs.
			status.Registry.TryGetValue("FiltersTranscodingTable", out object obj);

			var associations = obj as Dictionary<string, Dictionary<uint, uint>>;
			if (associations != null)
			{
				foreach (var entry in associations)
				{
					m_AssociationRegister[entry.Key] = new ThreadSafeDictionary<uint, uint>(entry.Value);
				}
			}

			base.SetStatus(status, operation);
		}

		/// <summary>
		/// Replaces any table under the key with a thread-safe copy.
		/// </summary>
		internal void MergeToAssociationRegister(string key, IDictionary<uint, uint> table) => m_AssociationRegister[key] = new ThreadSafeDictionary<uint, uint>(table);

		/// <summary>
		/// Read-only layers from the same source entity share one dictionary under its Id string. A
		/// repeated AbsoluteFilterIndex within one key makes Dictionary.Add throw.
		/// </summary>
		private Dictionary<string, Dictionary<uint, uint>> GetAssociationRegister()
		{
			var register = new Dictionary<string, Dictionary<uint, uint>>();
			var readOnlyLayers = Layers.Where(l => l is KDSPInputEqualizerReadOnlyLayer);

			foreach (var layer in readOnlyLayers)
			{
				var amplifier = ((KDSPInputEqualizerReadOnlyLayer)layer).ReferenceLayer.Equalizer.ParentOrDefault<IEntity>();

				if (amplifier != null)
				{
					var key = amplifier.Id.ToString();
					Dictionary<uint, uint> dictionary;

					if (!register.TryGetValue(key, out dictionary))
					{
						register[key] = dictionary = new Dictionary<uint, uint>();
					}

					foreach (var filter in ((KDSPInputEqualizerReadOnlyLayer)layer).Filters)
					{
						dictionary.Add((uint)((KDSPDualRaisedCosineShelfReadOnlyFilter)filter).ReferenceFilter.AbsoluteFilterIndex, ((KDSPDualRaisedCosineShelfReadOnlyFilter)filter).Id);
					}
				}
			}

			return register;
		}
		#endregion

		#region Operations handling

		internal bool _UpdateInputEqualizerEnabledFiltersOperationHandler(UpdateEnabledFilters operation)
		{
			// Local ids are sorted and combined with the device's list; with no local filters the
			// device list is used as is.
			var filters = GetEnabledFiltersIds().AsList().AsSortedList(true);
			filters = filters.Count <= 0 ? new List<uint>(operation.AvailableFilters) : filters.MergeSort(operation.AvailableFilters.AsList(), true);

			if (!Channel.Module.Amplifier.IsInitializing)
			{
				// Each id is requested with GetFilter, so ids known only locally are queried too
				// and their replies pass through the filter handler. No request is sent while the
				// amplifier initializes.
				foreach (var filterId in filters)
				{
					Channel.Module.Amplifier.InvokeCommand(new GetFilter(Channel._GetDSPIdentifier(), filterId));
				}
			}

			return true;
		}

		internal bool _UpdateInputEqualizerFilterOperationHandler(UpdateFilter operation)
		{
			// A filter counts as a shelf type only if the top bit of Type is set and Type is a
			// defined DualRaisedCosineShelfType; device filters of other types are removed from
			// the device below.
			var isDRCSFilterType = (operation.Type & 0x80000000u) == 0x80000000u && ((IEnumerable<DualRaisedCosineShelfType>)Enum.GetValues(typeof(DualRaisedCosineShelfType))).Contains((DualRaisedCosineShelfType)operation.Type);

			if (operation.FilterId < 96u)
			{
				// Ids 0 to 95 pick a layer by FilterId / 32; for example, id 70 gives 70 / 32 = 2,
				// the third entry of Layers. This relies on the first entries of Layers being the
				// editable KDSP layers.
				var layer = (KDSPInputEqualizerEditableLayer)Layers.ElementAt((int)(operation.FilterId / 32u));

				if (layer != null)
				{
					var filter = (KDSPDualRaisedCosineShelfFilter)layer.Filters.FirstOrDefault(f => f is KDSPDualRaisedCosineShelfFilter && ((KDSPDualRaisedCosineShelfFilter)f).Id == operation.FilterId);

					// Device leads: the local filter is created, updated or removed to match the
					// report.
					if (CheckMustSynchronizeFromRemote())
					{
						if (operation.IsFilterActive)
						{
							if (filter == null)
							{
								if (isDRCSFilterType)
								{
									// Both capacity checks throw rather than silently dropping a
									// filter the device holds.
									if (!layer.CanAddFilter())
									{
										throw new InvalidOperationException("Maximum number of filters per layer exceeded");
									}

									if (!CanAddFilter())
									{
										throw new InvalidOperationException("Maximum number of filters exceeded");
									}

									// The filter is created with the device's id; if TryAdd fails,
									// filter stays null and no state is applied.
									if (layer.TryAdd(operation.FilterId, (DualRaisedCosineShelfType)operation.Type, out DualRaisedCosineShelfFilter added))
									{
										filter = added as KDSPDualRaisedCosineShelfFilter;
									}
								}
								else
								{
									// Active on the device with a non-shelf type and no local
									// filter, so the device copy is removed.
									Channel.Module.Amplifier.InvokeCommand(new RemoveFilter(Channel._GetDSPIdentifier(), operation.FilterId));
								}
							}

							if (filter != null)
							{
								filter.SetFilterState((DualRaisedCosineShelfType)operation.Type, operation.FrequencyA, operation.FrequencyB, operation.GainA, operation.GainB, operation.SlopeA, operation.SlopeB, operation.IsEnabled);
							}
						}
						else if (filter != null)
						{
							// The device reports the filter inactive, so the local copy goes.
							layer.Remove(filter);
						}
					}
					else
					{
						// Local state leads: differences are reported and queued for a later
						// replay instead of being applied.
						if (operation.IsFilterActive)
						{
							if (filter == null)
							{
								Channel.Module.Amplifier._ReportDesynchronization($"Input EQ filter {operation.FilterId}", "Active", "Not active");

								m_PendingUpdateFilterOperations.Add(operation);
							}
							else if (isDRCSFilterType)
							{
								if (CheckIsFilterDesynchronized(filter, operation))
								{
									Channel.Module.Amplifier._ReportDesynchronization($"Input EQ filter {operation.FilterId} parameters", ExtractParametersString(filter), ExtractParametersString(operation));

									m_PendingUpdateFilterOperations.Add(operation);
								}
							}
							else
							{
								// A local filter exists but the device holds a non-shelf type
								// under that id, so the device copy is removed.
								Channel.Module.Amplifier.InvokeCommand(new RemoveFilter(Channel._GetDSPIdentifier(), operation.FilterId));
							}
						}
						else if (filter != null && CheckIsFilterDesynchronized(filter, operation))
						{
							Channel.Module.Amplifier._ReportDesynchronization($"Input EQ filter {operation.FilterId} parameters", ExtractParametersString(filter), ExtractParametersString(operation));

							m_PendingUpdateFilterOperations.Add(operation);
						}
					}
				}
			}
			else
			{
				// Ids of 96 and above belong to merged read-only layers; the first read-only layer
				// holding the id wins.
				KDSPDualRaisedCosineShelfReadOnlyFilter filter = null;

				foreach (var layer in Layers.Where(l => l is InputEqualizerReadOnlyLayer))
				{
					filter = (KDSPDualRaisedCosineShelfReadOnlyFilter)((InputEqualizerReadOnlyLayer)layer).Filters.FirstOrDefault(f => f is KDSPDualRaisedCosineShelfReadOnlyFilter && ((KDSPDualRaisedCosineShelfReadOnlyFilter)f).Id == operation.FilterId);

					if (filter != null)
					{
						break;
					}
				}

				// Read-only filters always win. A device filter is removed when no local filter
				// has its id or its type is not a shelf type, and otherwise corrected field by
				// field. A device filter that is inactive and has no local counterpart is left
				// alone.
				if (operation.IsFilterActive)
				{
					if (filter == null)
					{
						Channel.Module.Amplifier.InvokeCommand(new RemoveFilter(Channel._GetDSPIdentifier(), operation.FilterId));
					}
					else if (isDRCSFilterType)
					{
						EnsureFilter(filter, operation);
					}
					else
					{
						Channel.Module.Amplifier.InvokeCommand(new RemoveFilter(Channel._GetDSPIdentifier(), operation.FilterId));
					}
				}
				else if (filter != null)
				{
					EnsureFilter(filter, operation);
				}
			}

			return true;
		}

		/// <summary>
		/// Sends one set command per field that differs, always carrying the local value, and
		/// returns whether any was sent. Comparisons are exact, without the coercion used by
		/// CheckIsFilterDesynchronized.
		/// </summary>
		private bool EnsureFilter(KDSPDualRaisedCosineShelfReadOnlyFilter filter, UpdateFilter operation)
		{
			var updateOccurred = false;

			// The type is re-sent when the device reports the filter inactive, even if the types
			// already match.
			if (!operation.IsFilterActive || operation.Type != (uint)filter.Type.EditableState)
			{
				Channel.Module.Amplifier.InvokeCommand(new SetFilterType(Channel._GetDSPIdentifier(), operation.FilterId, (uint)filter.Type.EditableState));
				updateOccurred = true;
			}

			if (operation.IsEnabled != filter.Enable.EditableState)
			{
				Channel.Module.Amplifier.InvokeCommand(new SetFilterEnable(Channel._GetDSPIdentifier(), operation.FilterId, filter.Enable.EditableState));
				updateOccurred = true;
			}

			if (operation.FrequencyA != filter.FrequencyA.EditableState)
			{
				Channel.Module.Amplifier.InvokeCommand(new SetFilterFrequency(Channel._GetDSPIdentifier(), operation.FilterId, DualRaisedCosineShelfIdentifier.A, (float)filter.FrequencyA.EditableState));
				updateOccurred = true;
			}

			if (operation.FrequencyB != filter.FrequencyB.EditableState)
			{
				Channel.Module.Amplifier.InvokeCommand(new SetFilterFrequency(Channel._GetDSPIdentifier(), operation.FilterId, DualRaisedCosineShelfIdentifier.B, (float)filter.FrequencyB.EditableState));
				updateOccurred = true;
			}

			if (operation.GainA != filter.GainA.EditableState)
			{
				Channel.Module.Amplifier.InvokeCommand(new SetFilterGain(Channel._GetDSPIdentifier(), operation.FilterId, DualRaisedCosineShelfIdentifier.A, (float)filter.GainA.EditableState));
				updateOccurred = true;
			}

			if (operation.GainB != filter.GainB.EditableState)
			{
				Channel.Module.Amplifier.InvokeCommand(new SetFilterGain(Channel._GetDSPIdentifier(), operation.FilterId, DualRaisedCosineShelfIdentifier.B, (float)filter.GainB.EditableState));
				updateOccurred = true;
			}


			if (operation.SlopeA != filter.SlopeA.EditableState)
			{
				Channel.Module.Amplifier.InvokeCommand(new SetFilterSlope(Channel._GetDSPIdentifier(), operation.FilterId, DualRaisedCosineShelfIdentifier.A, (float)filter.SlopeA.EditableState));
				updateOccurred = true;
			}

			if (operation.SlopeB != filter.SlopeB.EditableState)
			{
				Channel.Module.Amplifier.InvokeCommand(new SetFilterSlope(Channel._GetDSPIdentifier(), operation.FilterId, DualRaisedCosineShelfIdentifier.B, (float)filter.SlopeB.EditableState));
				updateOccurred = true;
			}

			return updateOccurred;
		}

		internal bool _UpdateInputEqualizerGainOperationHandler(UpdateGain operation)
		{
			// The device value is coerced by the local gain rules before any comparison.
			var coercedPreEditableState = Gain.StateDetails.Coercer.Coerce(operation.Gain, Gain);
			var component = (EditableMultiComponent<double>)Gain;

			if (CheckMustSynchronizeFromRemote())
			{
				if (coercedPreEditableState != component.EditableState)
				{
					// With no merged contributions, or when the preview of the coerced value as
					// base reproduces it, the device value becomes the base. Otherwise the
					// difference from the current total is tried as base. If neither works, the
					// local total is pushed back to the device.
					if (component.MergedComponents.Count() <= 0 || component.PreviewEditableState(coercedPreEditableState) == coercedPreEditableState)
					{
						component.BaseEditableState = coercedPreEditableState;
					}
					else if (component.PreviewEditableState(coercedPreEditableState - component.EditableState) == coercedPreEditableState)
					{
						component.BaseEditableState = coercedPreEditableState - component.EditableState;
					}
					else
					{
						Channel.Module.Amplifier.InvokeCommand(new SetGain(Channel._GetDSPIdentifier(), (float)component.EditableState));
					}
				}
			}
			else
			{
				// Values within IsEqual precision 6 count as equal and end the handling.
				if (component.EditableState.IsEqual(coercedPreEditableState, 6))
				{
					return true;
				}

				// A mismatch is reported and queued only when the total equals the base, with no
				// merged contribution; otherwise the local total is re-sent to the device.
				if (component.EditableState.IsEqual(component.BaseEditableState, 6))
				{
					Channel.Module.Amplifier._ReportDesynchronization("Input EQ gain", component.EditableState, coercedPreEditableState);

					m_PendingUpdateGainOperation = operation;
				}
				else
				{
					Channel.Module.Amplifier.InvokeCommand(new SetGain(Channel._GetDSPIdentifier(), (float)component.EditableState));
				}
			}

			return true;
		}

		internal bool _UpdateInputEqualizerDelayOperationHandler(DalroVio.Audio.Common.Operations.InputEqualizer.UpdateDelay operation)
		{
			var component = (EditableMultiComponent<double>)Delay;
			// Same rules as the gain handler, applied to delay; SetDelay carries the double value
			// without narrowing.
			var coercedPreEditableState = component.StateDetails.Coercer.Coerce(operation.Delay, component);

			if (CheckMustSynchronizeFromRemote())
			{
				if (coercedPreEditableState != component.EditableState)
				{
					if (component.MergedComponents.Count() <= 0 || component.PreviewEditableState(coercedPreEditableState) == coercedPreEditableState)
					{
						component.BaseEditableState = coercedPreEditableState;
					}
					else if (component.PreviewEditableState(coercedPreEditableState - component.EditableState) == coercedPreEditableState)
					{
						component.BaseEditableState = coercedPreEditableState - component.EditableState;
					}
					else
					{
						Channel.Module.Amplifier.InvokeCommand(new SetDelay(Channel._GetDSPIdentifier(), component.EditableState));
					}
				}
			}
			else
			{
				if (component.EditableState.IsEqual(coercedPreEditableState, 6))
				{
					return true;
				}

				if (component.EditableState.IsEqual(component.BaseEditableState, 6))
				{
					Channel.Module.Amplifier._ReportDesynchronization("Input EQ delay", component.EditableState, coercedPreEditableState);

					m_PendingUpdateDelayOperation = operation;
				}
				else
				{
					Channel.Module.Amplifier.InvokeCommand(new SetDelay(Channel._GetDSPIdentifier(), component.EditableState));
				}
			}

			return true;
		}

		internal bool _UpdateInputEqualizerLayersModesOperationHandler(UpdateLayersModes operation)
		{
			if (CheckMustSynchronizeFromRemote())
			{
				var i = 0;

				// Modes are taken by position among the editable layers, and a missing or
				// undefined mode falls back to default(LayerMode). For example, two modes for
				// three editable layers leave the third layer at default(LayerMode).
				foreach (var layer in Layers.Where(l => l is KDSPInputEqualizerEditableLayer))
				{
					var layerMode = operation.Modes.ElementAtOrDefault(i);

					if (!Enum.IsDefined(typeof(LayerMode), layerMode))
					{
						layerMode = default(LayerMode);
					}

					((KDSPInputEqualizerEditableLayer)layer).SetMode(layerMode);

					++i;
				}
			}
			else
			{
				var desynchronizationOccurred = false;
				var i = 0;

				// Each differing layer is reported with its position, but the whole operation is
				// queued once.
				foreach (var layer in Layers.OfType<KDSPInputEqualizerEditableLayer>())
				{
					var mode = operation.Modes.ElementAtOrDefault(i);

					if (!Enum.IsDefined(typeof(LayerMode), mode))
					{
						mode = default(LayerMode);
					}

					if (layer.Mode.EditableState != mode)
					{
						Channel.Module.Amplifier._ReportDesynchronization($"Input EQ layer {i} mode", layer.Mode.EditableState, mode);

						desynchronizationOccurred = true;
					}

					++i;
				}

				if (desynchronizationOccurred)
				{
					m_PendingUpdateLayerModesOperation = operation;
				}
			}

			return true;
		}

		/// <summary>
		/// Same re-send rule as _ReportCommandFailed, but reached through Channel, so the equalizer
		/// must be attached.
		/// </summary>
		internal bool _ReportRejectOperationHandler(ReportReject operation)
		{
			var removedCommand = operation.Command as BaseInputEqualizerCommand;

			if (Channel.Module.Amplifier.IsLinkActive && removedCommand != null && removedCommand.Channel == Channel._GetDSPIdentifier() && Channel.Module.Amplifier.CanInvokeCommand(operation.Command))
			{
				ThreadPool.QueueUserWorkItem(obj => Channel.Module.Amplifier.InvokeCommand((Command)obj, m_InvokeDelay), removedCommand);
			}

			return true;
		}

		#endregion

		#region Cache Synchronization

		/// <summary>
		/// Replays queued operations with the device forced to lead: filters first, then layer
		/// modes, delay and gain. Because the flag is set, the handlers take their device-leads
		/// branch and do not queue again. The finally block resets the flag and clears the queues
		/// even when a handler throws.
		/// </summary>
		internal void _ForceSynchronizeFromCachedRemote()
		{
			m_ForceMustSynchronizeFromRemote = true;

			try
			{

			// A snapshot is iterated, so the list can change during replay without breaking the
			// loop.
			foreach (var operation in m_PendingUpdateFilterOperations.ToArray())
			{
				_UpdateInputEqualizerFilterOperationHandler(operation);
			}

			if (m_PendingUpdateLayerModesOperation != null)
			{
				_UpdateInputEqualizerLayersModesOperationHandler(m_PendingUpdateLayerModesOperation);
			}

			if (m_PendingUpdateDelayOperation != null)
			{
				_UpdateInputEqualizerDelayOperationHandler(m_PendingUpdateDelayOperation);
			}

			if (m_PendingUpdateGainOperation != null)
			{
				_UpdateInputEqualizerGainOperationHandler(m_PendingUpdateGainOperation);
			}

			}
			finally
			{
				m_ForceMustSynchronizeFromRemote = false;

				_ClearSynchronizeCache();
			}
		}

		/// <summary>
		/// Clears every pending mismatch; called after a replay and when the link drops.
		/// </summary>
		internal void _ClearSynchronizeCache()
		{
			m_PendingUpdateFilterOperations.Clear();

			m_PendingUpdateLayerModesOperation = null;
			m_PendingUpdateDelayOperation = null;
			m_PendingUpdateGainOperation = null;
		}

		#endregion
	}
}
