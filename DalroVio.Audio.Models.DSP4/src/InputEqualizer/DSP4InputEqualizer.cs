/*
 * Models the input equalizer of one DSP4 board and keeps its editable gain, delay, enable, phase
 * reverse and filter layers in step with the device. It also merges in read-only layers that
 * mirror equalizers on other boards. Device reports arrive as update operations, and each handler
 * does one of two things: when the board synchronizes from remote, it applies the report to local
 * state; otherwise it reports a desynchronization and caches the operation.
 * _ForceSynchronizeFromCachedRemote later replays those caches with the remote side forced to win.
 * _GetRealignSubCommands does the opposite and pushes local state back to the device. Local edits
 * become commands sent through the parent DSP4 after a short delay, and group, mute, gain, delay
 * and polarity totals are read from that board.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Locking;
using DalroVio.Audio.Common.DSP4.Commands.Group;
using DalroVio.Audio.Common.DSP4.Commands.PresetLocking;
using DalroVio.Audio.Common.DSP4.Commands.Input;
using DalroVio.Audio.Common.DSP4.Operations.Input;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.InputEqualizer;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Models;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.Components;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Multi;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using DalroVio.Collections.Threading;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DualRaisedCosineShelfType = DalroVio.Audio.Common.Filters.Enums.DualRaisedCosineShelfType;


namespace DalroVio.Audio.Models.DSP4.InputEqualizer
{
	/// <summary>
	/// Represents an input equalizer of a <see cref="DSP4"/>. 
	/// </summary>
	public sealed class DSP4InputEqualizer : 
		Audio.Models.InputEqualizer.InputEqualizer, 
		IGroupable, 
		DalroVio.Entities.Interfaces.IProvideOverallMute,
		DalroVio.Entities.Interfaces.IProvideOverallPolarity,
		DalroVio.Entities.Interfaces.IProvideOverallGain,
		DalroVio.Entities.Interfaces.IProvideOverallDelay,
		IInputEqualizerLayer
	{
		/// <summary>
		/// Returns the engine value for avoid input equalizer deadline interval reset during input setters operation execution.
		/// </summary>
		private const Boolean RESET_DEADLINE = false;

		/// <summary>
		/// Returns the engine value for the CHANNEL_IDENTIFIER parameter of the commands.
		/// </summary>
		private const DSPChannelIdentifier CHANNEL_IDENTIFIER = DSPChannelIdentifier.First;

		/// <summary>
		/// Time delay used before sending a command to implement a weak mech.: if two UpdateMute and UpdatePolarity commands (similar case for other couples of commands) are triggered one after the other, UpdatePolarity will be committed just after 100ms, ensuring that the other command has already been committed during this period.
		/// </summary>
		private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(100);

		/// <summary>
		/// Dictionary that stores the associations between the ids of filters used on the other multichannel DSP4 and the ids of filters used on this one.
		/// First level key is the id of remote boards (devices preset) and the second level keys are the ids of the filters.
		/// We have to track this associations because the active filters are reported only on the master board.
		/// </summary>
		private Dictionary<String/*Board GUID*/, Dictionary<uint/*Remote filter id*/, uint/*Local filter id*/>> m_AssociationRegister;

		/// <summary>
		/// Flag that contains the overriden must synchronize from remote value
		/// </summary>
		private Boolean m_ForceMustSynchronizeFromRemote;

		/// <summary>
		/// Update input delay operation cache used during synchronization.
		/// </summary>
		private UpdateInputDelay m_PendingUpdateDelayOperation;

		/// <summary>
		/// Update input gain operation cache used during synchronization.
		/// </summary>
		private UpdateInputGain m_PendingUpdateGainOperation;

		/// <summary>
		/// Update layers modes operation cache used during synchronization.
		/// </summary>
		private UpdateLayersModes m_PendingUpdateLayerModesOperation;

		/// <summary>
		/// Update filters operation cache used during synchronization.
		/// </summary>
		private readonly ThreadSafeList<UpdateFilter> m_PendingUpdateFilterOperations = new ThreadSafeList<UpdateFilter>();

		/// <summary>
		/// Only switches on the inherited gain contribution flag; the components are built later in
		/// Initialize, which needs a DSP4 parent to read state details from.
		/// </summary>
		internal DSP4InputEqualizer()
        {
			IsGainContributeApplied = true;
		}

		/// <summary>
		/// Wraps a layer owned by another board's equalizer as a read-only layer here. The table
		/// maps remote filter indexes to local filter ids and is null when no association was
		/// restored for that board.
		/// </summary>
		private static InputEqualizerReadOnlyLayer CreateAsReadOnly(ILayer layer, Dictionary<uint, uint> table)
		{
			return new DSP4InputEqualizerReadOnlyLayer(layer, table);
		}

		/// <summary>
		/// Builds the text used in desynchronization reports for the local filter, in the order
		/// enable, frequency A, frequency B, slope A, slope B, gain A, gain B.
		/// </summary>
		private static string ExtractParametersString(DualRaisedCosineShelfFilter filter)
		{
			return "{" + filter.Enable.EditableState + ", "
					 + filter.FrequencyA.EditableState + ", "
					 + filter.FrequencyB.EditableState + ", "
					 + filter.SlopeA.EditableState + ", "
					 + filter.SlopeB.EditableState + ", "
					 + filter.GainA.EditableState + ", "
					 + filter.GainB.EditableState + "}";
		}

		/// <summary>
		/// Lists the reported values in the same order as the filter overload, so the local and
		/// remote strings of one report line up field by field.
		/// </summary>
		private static string ExtractParametersString(UpdateFilter operation)
		{
			return "{" + operation.IsEnabled + ", "
					 + operation.FrequencyA + ", "
					 + operation.FrequencyB + ", "
					 + operation.SlopeA + ", "
					 + operation.SlopeB + ", "
					 + operation.GainA + ", "
					 + operation.GainB + "}";
		}

		/// <summary>
		/// True when the reported filter differs from the local one. Type and enable are compared
		/// directly. Each numeric value from the device is first run through the coercer of the
		/// matching local component, so a reported value that coerces to the local value counts as
		/// equal.
		/// </summary>
		private static bool CheckIsFilterDesynchronized(DSP4DualRaisedCosineShelfFilter filter, UpdateFilter operation)
		{
			return operation.Type != (uint)filter.Type.EditableState ||
					operation.IsEnabled != filter.Enable.EditableState ||
					filter.FrequencyA.StateDetails.Coercer.Coerce(operation.FrequencyA, filter.FrequencyA) != filter.FrequencyA.EditableState ||
					filter.FrequencyB.StateDetails.Coercer.Coerce(operation.FrequencyB, filter.FrequencyB) != filter.FrequencyB.EditableState ||
					filter.GainA.StateDetails.Coercer.Coerce(operation.GainA, filter.GainA) != filter.GainA.EditableState ||
					filter.GainB.StateDetails.Coercer.Coerce(operation.GainB, filter.GainB) != filter.GainB.EditableState ||
					filter.SlopeA.StateDetails.Coercer.Coerce(operation.SlopeA, filter.SlopeA) != filter.SlopeA.EditableState ||
					filter.SlopeB.StateDetails.Coercer.Coerce(operation.SlopeB, filter.SlopeB) != filter.SlopeB.EditableState;
		}

		/// <summary>
		/// Gets the <see cref="DSP4"/> which defines this instance.
		/// </summary>
		/// <value>A <see cref="DSP4"/> which defines this instance.</value>
		public DSP4 Channel
		{
			get
			{
				return DSP4Board;
			}
		}
	
        /// <summary>
		/// Gets the gain obtained by summing the value defined in the input equalizer used into the groups which contains the <see cref="DSP4"/>.
		/// </summary>
		/// <value>A double that represents the gain obtained by summing the value defined in the input equalizer used into the groups which contains the <see cref="DSP4"/>.</value>
		public Double GroupsGain
		{
			get
			{
				// Starts at zero, so the result is 0 when there is no parent board or when no
				// group is an IAdvancedGroup.
				Double gain = 0;

                if (DSP4Board != null)
                {
                    foreach (KeyValuePair<IGroup, UInt16> kv in DSP4Board.GroupsAssociationTable)
                    {
                        // Only advanced groups own an equalizer; other group kinds add nothing.
                        // For example, two advanced groups whose equalizers are at -3 and +1 give
                        // a sum of -2.
                        if (kv.Key is IAdvancedGroup group)
                        {
                            gain += group.Equalizer.Gain.EditableState;
                        }
                    }
                }
				
				return gain;
			}
		}
		
		/// <summary>
		/// Dispatches the GroupsGain changed event.
		/// </summary>
		public void RefreshGroupsGain()
		{
			// GroupsGain is computed on each read and has no setter, so listeners learn of a new
			// sum only through this notification.
			OnPropertyChanged("GroupsGain");
		}
		
		/// <summary>
		/// Gets the delay obtained by summing the value defined in the input equalizer used into the groups which contains the <see cref="DSP4"/>.
		/// </summary>
		/// <value>A double that represents the delay obtained by summing the value defined in the input equalizer used into the groups which contains the <see cref="DSP4"/>.</value>
		public Double GroupsDelay
		{
			get
			{
				Double delay = 0;
				
				// Same summation as GroupsGain, over each advanced group's equalizer delay instead
				// of its gain.
				foreach (KeyValuePair<IGroup, UInt16> kv in DSP4Board.GroupsAssociationTable)
				{
					if (kv.Key is IAdvancedGroup group)
					{
						delay += group.Equalizer.Delay.EditableState;
					}
				}
				
				return delay;
			}
		}
		
		/// <summary>
		/// Dispatches the GroupsDelay changed event.
		/// </summary>
		public void RefreshGroupsDelay()
		{
			OnPropertyChanged("GroupsDelay");
		}

		/// <summary>
		/// Gets the group gain component of the input equalizer.
		/// </summary>
		public RemoteableComponent<Double> GroupGain { get; private set; }

		/// <summary>
		/// Gets the group delay component of the input equalizer.
		/// </summary>
		public RemoteableComponent<Double> GroupDelay { get; private set; }

		/// <summary>
		/// Gets the input equalizer enable component.
		/// </summary>
		public RemoteableComponent<Boolean> Enable { get; set; }

		/// <summary>
		/// Gets the phase reverse component.
		/// </summary>
		public LockableRemoteableComponent.WithCommand<Boolean> PhaseReverse { get; private set; }

		/// <summary>
		/// Gets this component's parent.
		/// </summary>
		public IComponentContainer Parent
		{
			get
			{
				// Reads the container parent through the IComponentContainer interface; DSP4Board
				// and the groupable members below all go through this value.
				return ((IComponentContainer)this).Parent;
			}
		}

		private DSP4 DSP4Board
		{
			get
			{
				// Direct cast: it yields null when there is no parent, and Initialize rejects any
				// parent that is not a DSP4.
				return (DSP4) Parent;
			}
		}

		public DSP4 GetParentBoard()
		{
			return this.Parent<DSP4>();
		}

		/// <inheritdoc/>
		protected override void Initialize()
		{
			// The parent check runs before base.Initialize, so no components are built under a
			// parent of the wrong kind.
			if (!(Parent is DSP4))
			{
				throw new InvalidOperationException("A DSP4InputEqualizer can be defined only inside a DSP4");
			}

			base.Initialize();

            DSP4 amplifier = GetParentBoard();

			// Every component created below takes its state details from the parent board's model,
			// so limits and coercion match those of the board.
			var model = (IComponentAwareEntityModel)amplifier.Model;

			// The command targets the operative preset and, like the other setters here, is sent
			// with the shared delay and without resetting the deadline.
			Enable = new RemoteableComponent.WithCommand<Boolean>(this, model.GetStateDetails<BooleanStateDetails>(InputEqualizerEnableStateDescriptor.Instance), value =>
			{
				// The 100 ms delay gives an earlier queued command time to aldalia before this one.
				amplifier.InvokeCommand(new SetInputEnableProcessing(PresetNumberEnum.Operative, value), m_InvokeDelay, RESET_DEADLINE);

			}, amplifier.IsNotInitializing, "enable");

			Enable.RequestSynchronizeOnEditableStateChanging(amplifier.IsNotInitializing);

			// The first callback sends mute and polarity together in one command, so the board's
			// current Mute value is read and sent again alongside the new phase reverse value. The
			// second callback handles the locking state.
			PhaseReverse = new LockableRemoteableComponent.WithCommand<Boolean>(amplifier.SourceLockCode, this, model.GetStateDetails<BooleanStateDetails>(PhaseReverseStateDescriptor.Instance), value =>
			{
				amplifier.InvokeCommand(new SetInputMuteAndPolarity(amplifier.Mute.EditableState, value), m_InvokeDelay, RESET_DEADLINE);

			}, value =>{

				//Update source locking parameters (to keep them the same in UC)
		        SourceLockingParametersCollection params1 = amplifier.GetSourceLockingParameters();
		        // Reads the board's current source locking parameters and changes only
		        // InputPhaseReverse, so SetSourceLocking carries every other field as it was.
		        params1.InputPhaseReverse = value;

				amplifier.InvokeCommand(new SetSourceLocking(params1, PresetNumberEnum.Operative), m_InvokeDelay, RESET_DEADLINE);
			});

			// Requests synchronization both when the value changes and when its locking state
			// changes.
			PhaseReverse.RequestSynchronizeOnEditableStateChanging(amplifier.IsNotInitializing);
			PhaseReverse.RequestSynchronizeLockingOnEditableLockingStateChanging(amplifier.IsNotInitializing);
			// When the base class applies the phase reverse contribution, the phase point
			// generator gets a new modifier function so the computed phase response follows the
			// new polarity; the cast assumes that generator is a CompositePointGenerator.
			PhaseReverse.ExecuteOnEditableStateChanged((s, e) =>
																			{
																				if (IsPhaseReverseContributeApplied)
																				{
																					((CompositePointGenerator)FrequencyResponseGenerator.Phase).ModifierFunction = this.CreatePhaseModifierFunction();
																				}
																			});

			// GroupGain and GroupDelay share the state details of the equalizer's own gain and
			// delay but send no command. In this class they are set only by
			// OnGroupGainPropertyChanged and OnGroupDelayPropertyChanged.
			GroupGain = new RemoteableComponent<Double>(this, model.GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerGainStateDescriptor.Instance));
			GroupGain.RequestSynchronizeOnEditableStateChanging(amplifier.IsNotInitializing);

			
			GroupDelay = new RemoteableComponent<Double>(this, model.GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerDelayStateDescriptor.Instance));
			GroupDelay.RequestSynchronizeOnEditableStateChanging(amplifier.IsNotInitializing);

			// Only Enable and PhaseReverse are registered as child components; GroupGain and
			// GroupDelay stay outside the component list.
			AddComponent(Enable);
			AddComponent(PhaseReverse);
		}

		/// <inheritdoc/>
		protected override Boolean GetPhaseReverseStatus()
        {
			// The base class reads polarity through this method, and it answers with the editable
			// value rather than the remote one.
			return PhaseReverse.EditableState;
		}

		/// <inheritdoc/>
		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			// Subscribes after the base call, which creates Gain and Delay. A change of either
			// one's editable state is relayed as a GroupsGain or GroupsDelay notification.
			Gain.PropertyChanged += OnGainPropertyChanged;
			Delay.PropertyChanged += OnDelayPropertyChanged;
		}

		private void OnGainPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EditableState")
			{
				OnPropertyChanged("GroupsGain");
			}
		}
				
		private void OnDelayPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EditableState")
			{
				OnPropertyChanged("GroupsDelay");
			}
		}

		/// <inheritdoc/>
		protected override InputEqualizerEditableLayer GenerateEditableLayer()
		{
			// Other methods cast editable layers to DSP4InputEqualizerEditableLayer, which holds
			// only because this factory produces that type.
			return new DSP4InputEqualizerEditableLayer();
		}

		/// <summary>
		/// Gives true while a cached replay forces the remote values to win; otherwise it follows
		/// the board's SynchronizeEditableFromRemote flag, and an unset flag counts as false.
		/// </summary>
		private Boolean CheckMustSynchronizeFromRemote()
        {
			DSP4 board = GetParentBoard();

			if (!m_ForceMustSynchronizeFromRemote)
			{
				if (board.SynchronizeEditableFromRemote.HasValue)
				{
					return board.SynchronizeEditableFromRemote.Value;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// This is not the plain negation of CheckMustSynchronizeFromRemote. While the board is
		/// initializing, or while its flag is unset, both methods give false, so remote values are
		/// not applied and local edits are not sent either.
		/// </summary>
		private Boolean CanInvokeSetCommand()
		{
			DSP4 board = GetParentBoard();

			if (!board.IsInitializing)
			{
				if (board.SynchronizeEditableFromRemote.HasValue)
				{
					return !board.SynchronizeEditableFromRemote.Value;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Resends only commands that belong to the input equalizer; other command types are
		/// ignored here.
		/// </summary>
		internal void _ReportCommandFailed(Command command)
		{
			BaseInputEqualizerCommand inputEqCommand = command as BaseInputEqualizerCommand;
			DSP4 amplifier = GetParentBoard();

            if (amplifier != null)
			{
                // A resend also needs an active link and a board that still accepts the command.
                if (amplifier.IsLinkActive && inputEqCommand != null && amplifier.CanInvokeCommand(command))
				{
					// The command is handed to a thread-pool work item as its state, so the resend
					// runs off the caller's thread and still uses the standard delay.
					ThreadPool.QueueUserWorkItem(obj => amplifier.InvokeCommand((Command)obj, m_InvokeDelay, RESET_DEADLINE), inputEqCommand);
				}
			}
		}

		/// <summary>
		/// Gets an enumerable collection with the id of all enabled filters on this input equalizer.
		/// </summary>
		/// <returns>An enumerable collection with the id if all enabled filters on this input equalizer.</returns>
		public IEnumerable<UInt32> GetEnabledFiltersIds()
		{
			// Yields the id of each editable or read-only input equalizer filter found in any
			// layer, editable and merged alike. The filter's Enable state is not checked, and
			// filters of other types are skipped.
			foreach (ILayer layer in Layers)
			{
				foreach (IFilter filter in layer.Filters)
				{
					if (filter is InputEqualizerEditableFilter)
					{
						yield return ((InputEqualizerEditableFilter) filter).Id;
					}
					else if (filter is InputEqualizerReadOnlyFilter)
					{
						yield return ((InputEqualizerReadOnlyFilter) filter).Id;
					}
				}
			}
		}

		/// <inheritdoc/>
		public Boolean CanMerge(ILayer layer)
		{
			// Merging depends only on capacity: this equalizer must be able to take as many
			// filters as the incoming layer holds.
			return CanAddFilters(layer.Filters.Count);
		}

		/// <inheritdoc/>
		public Boolean Merge(ILayer layer)
		{
			// Returns false without side effects when there is not enough room. Merging a layer
			// that is already mirrored here throws.
			if (CanMerge(layer))
			{
				if (ContainsReadOnlyLayer(layer))
				{
					throw new InvalidOperationException("The same input equalizer layer cannot be merged twice");
				}

				// Looks for the remote board's association table, which SetStatus restores, so the
				// mirrored filters can keep the local ids they had before. With no parent entity
				// or no register, the layer is created with a null table.
				IEntity remoteBoard = layer.Equalizer.ParentOrDefault<IEntity>();
				
				Dictionary<UInt32, UInt32> assocTable = null;
				
				if (remoteBoard != null)
				{
					if (m_AssociationRegister != null)
					{
						m_AssociationRegister.TryGetValue(remoteBoard.Id.ToString(), out assocTable);
					}
				}
				
				Add(CreateAsReadOnly(layer, assocTable));

				// A table that is left empty once the layer has been created is dropped from the
				// register.
				if (m_AssociationRegister != null && assocTable != null && assocTable.Count == 0)
				{
					m_AssociationRegister.Remove(remoteBoard.Id.ToString());
				}

				return true;
			}

			return false;
		}

		/// <inheritdoc/>
		public Boolean Unmerge(ILayer layer)
		{
			// Finds the read-only layer that mirrors the given layer and removes it; returns false
			// when no such layer is found or when the removal fails.
			return TryGetReadOnlyLayer(layer, out InputEqualizerReadOnlyLayer readOnlyLayer) && Remove(readOnlyLayer);
		}

		private Boolean TryGetReadOnlyLayer(ILayer layer, out InputEqualizerReadOnlyLayer readOnlyLayer)
		{
			// Matching is by identity of the referenced remote layer, and the first match ends the
			// search.
			foreach (InputEqualizerReadOnlyLayer currentReadOnlyLayer in
			         Layers.Where(l => l is InputEqualizerReadOnlyLayer).Cast<InputEqualizerReadOnlyLayer>()
				         .Where(currentReadOnlyLayer => currentReadOnlyLayer.ReferenceLayer ==
				                                        layer))
			{
				readOnlyLayer = currentReadOnlyLayer;
				return true;
			}

			readOnlyLayer = null;
			return false;
		}

		private Boolean ContainsReadOnlyLayer(ILayer layer)
		{
			return TryGetReadOnlyLayer(layer, out InputEqualizerReadOnlyLayer _);
		}

		/// <inheritdoc/>
		public override T GetStateDetails<T>(StateDescriptor descriptor)
		{
			// Every state detail lookup is routed to the parent board's model, matching the
			// details the components received in Initialize.
			return ((IComponentAwareEntityModel)GetParentBoard().Model).GetStateDetails<T>(descriptor);
		}

		/// <summary>
		/// Pushes local state to the device in this order: enable, gain, delay, mute with polarity,
		/// layer modes, removal of each filter with a pending report, and SetFilter for each
		/// editable-layer filter.
		/// </summary>
		public IEnumerable<Command> _GetRealignSubCommands()
		{
			yield return new SetInputEnableProcessing(PresetNumberEnum.Operative, Enable.EditableState);
			// Gain is kept in dB locally and sent to the device as a linear value.
			yield return new SetGain(CHANNEL_IDENTIFIER, ConversionHelper.DbToLinear(Gain.EditableState));
			yield return new SetDelay(CHANNEL_IDENTIFIER, Delay.EditableState);
			yield return new SetInputMuteAndPolarity(GetParentBoard().Mute.EditableState, PhaseReverse.EditableState);
			yield return new SetLayersModes(CHANNEL_IDENTIFIER, GetEditableLayersModes().ToArray());

		    // Removals come before the SetFilter commands. A reported filter that still exists
		    // locally is first removed and then recreated from local values, while one that exists
		    // only on the device is simply removed.
		    foreach (UpdateFilter filterOperation in m_PendingUpdateFilterOperations)
            {
				yield return new RemoveFilter(CHANNEL_IDENTIFIER, filterOperation.FilterId);
            }

		    // Only filters of editable layers are sent here; filters mirrored in read-only layers
		    // are not part of the realignment.
		    foreach (Command command in GetFiltersRealignCommands())
		    {
                yield return command;
            }
        }

		private IEnumerable<Command> GetFiltersRealignCommands()
        {
            foreach (ILayer layer in Layers)
            {
                if (layer is DSP4InputEqualizerEditableLayer)
                {
                    // The loop variable's type casts each filter, so editable layers are expected
                    // to hold only DSP4DualRaisedCosineShelfFilter instances.
                    foreach (DSP4DualRaisedCosineShelfFilter filter in layer.Filters)
                    {
                        yield return GetRealignCommand(filter);
                    }
                }
            }
        }

		private Command GetRealignCommand(DSP4DualRaisedCosineShelfFilter filter)
		{
			return new SetFilter(CHANNEL_IDENTIFIER,
							      filter.Id,
							      (UInt32)filter.Type.EditableState,
							      0,   //No need to realign group layer code for layers created locally
							      (Single)filter.FrequencyA.EditableState,
							      (Single)filter.GainA.EditableState,
							      (Single)filter.SlopeA.EditableState,
							      (Single)filter.FrequencyB.EditableState,
							      (Single)filter.GainB.EditableState,
							      (Single)filter.SlopeB.EditableState,
							      filter.Enable.EditableState);
		}

		/// <summary>
		/// Unlike local filters, a mirrored filter sends its own GroupLayerCode so the device keeps
		/// it tied to its group layer.
		/// </summary>
		private Command GetRealignCommand(DSP4DualRaisedCosineShelfReadOnlyFilter filter)
		{
			return new SetFilter(CHANNEL_IDENTIFIER,
								  filter.Id,
								  (UInt32)filter.Type.EditableState,
								  filter.GroupLayerCode,
								  (Single)filter.FrequencyA.EditableState,
								  (Single)filter.GainA.EditableState,
								  (Single)filter.SlopeA.EditableState,
								  (Single)filter.FrequencyB.EditableState,
								  (Single)filter.GainB.EditableState,
								  (Single)filter.SlopeB.EditableState,
								  filter.Enable.EditableState);
		}

		internal void _OnLinkUp()
        {
        }

		internal void _OnLinkDown()
		{
			// Each editable or read-only DSP4 layer is told about the link loss; layers of any
			// other type are skipped.
			foreach (InputEqualizerLayer layer in Layers)
            {
				if (layer is DSP4InputEqualizerEditableLayer)
                {
					((DSP4InputEqualizerEditableLayer)layer)._OnLinkDown();
				}
				else if (layer is DSP4InputEqualizerReadOnlyLayer)
				{
					((DSP4InputEqualizerReadOnlyLayer)layer)._OnLinkDown();
				}
			}
			
			// Invalidating the remote states makes Enable and PhaseReverse count as unsynchronized
			// once the link returns.
			PhaseReverse.InvalidateRemoteState();
			Enable.InvalidateRemoteState();

			// Cached desynchronized operations date from the lost link, so they are discarded
			// rather than replayed later.
			_ClearSynchronizeCache();
        }

		/// <inheritdoc/>
		protected override IEditableComponent<Double> CreateGainComponent()
		{
			// The base value and any merged contributions are combined by addition; for example, a
			// base of -6 combined with +2 gives -4.
			EditableMultiComponent<Double> component = new EditableMultiComponent<Double>(
				this,
				this.GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerGainStateDescriptor.Instance),
				(v1, v2) => v1 + v2);
			
			// Listens on PropertyChanging rather than PropertyChanged, so the command is built
			// from the new value passed in the event arguments.
			component.PropertyChanging += OnGainPopertyChanging;

			return component;
		}

		private void OnGainPopertyChanging(Object sender, PropertyChangingEventArgs e)
		{
			if (e.PropertyName.Equals("EditableState"))
			{
				// The cast assumes that EditableState changes always raise the generic Double
				// event arguments.
				PropertyChangingEventArgs<Double> casted = (PropertyChangingEventArgs<Double>) e;
				OnGainEditableStateChanging(casted.OldValue, casted.NewValue);
			}
		}
		
		private void OnGainEditableStateChanging(Double oldValue, Double newValue)
		{
			// Sends only when CanInvokeSetCommand allows it; during initialization or
			// remote-driven synchronization the change stays local.
			if (CanInvokeSetCommand())
			{
				DSP4 amplifier = GetParentBoard();
				// Converts the new dB value to linear and narrows it to Single before sending.
				amplifier.InvokeCommand(new SetGain(CHANNEL_IDENTIFIER, (Single)ConversionHelper.DbToLinear(newValue)), m_InvokeDelay, RESET_DEADLINE);
			}
		}

		/// <summary>
		/// Method that handles the group gain property change signal.
		/// </summary>
		/// <param name="sender">The IComponent that send the signal.</param>
		/// <param name="e">Event arguments.</param>
		public void OnGroupGainPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
            // Public so it can be subscribed to the Gain component of a group's equalizer; the
            // sender is expected to be an IEditableComponent of Double.
            if (e.PropertyName.Equals("EditableState"))
            {
                IEditableComponent<Double> component = ((IEditableComponent<Double>)sender);
                Double val = component.EditableState;

                // Finds the sending group by comparing hash codes of each advanced group's
                // equalizer Gain with the sender's. Every match sends SetGain2Group with the
                // UInt16 value paired with that group in GroupsAssociationTable, and these
                // commands use InvokeCommand without the delay arguments.
                Int32 code = component.GetHashCode();
                foreach(KeyValuePair<IGroup, UInt16> kv in DSP4Board.GroupsAssociationTable)
                    if (kv.Key is IAdvancedGroup && ((IAdvancedGroup)kv.Key).Equalizer.Gain.GetHashCode() == code)
                        GetParentBoard().InvokeCommand(new SetGain2Group(val, kv.Value));

                // Mirrors the group value into GroupGain and then announces that the GroupsGain
                // sum has changed.
                GroupGain.EditableState = val;
				OnPropertyChanged("GroupsGain");
			}
		}
		
		/// <summary>
		/// Method that handles the group delay property change signal.
		/// </summary>
		/// <param name="sender">The IComponent that send the signal.</param>
		/// <param name="e">Event arguments.</param>
		public void OnGroupDelayPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
            // Same matching as OnGroupGainPropertyChanged, applied to each group equalizer's
            // Delay, sending SetDelayGroup and mirroring the value into GroupDelay.
            if (e.PropertyName.Equals("EditableState"))
            {
                IEditableComponent<Double> component = ((IEditableComponent<Double>)sender);
                Double val = component.EditableState;

                Int32 code = component.GetHashCode();
                foreach (KeyValuePair<IGroup, UInt16> kv in DSP4Board.GroupsAssociationTable)
                    if (kv.Key is IAdvancedGroup && ((IAdvancedGroup)kv.Key).Equalizer.Delay.GetHashCode() == code)
                        GetParentBoard().InvokeCommand(new SetDelayGroup(val, kv.Value));

				GroupDelay.EditableState = val;
				OnPropertyChanged("GroupsDelay");
            }
		}

		/// <inheritdoc/>
		protected override IEditableComponent<Double> CreateDelayComponent()
		{
			// Built the same way as the gain component: values are combined by addition, and edits
			// are caught on PropertyChanging.
			EditableMultiComponent<Double> component = new EditableMultiComponent<Double>(
				this,
				this.GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerDelayStateDescriptor.Instance),
				(v1, v2) => v1 + v2);
			
			component.PropertyChanging += OnDelayPropertyChanging;

			return component;
		}

		private void OnDelayPropertyChanging(Object sender, PropertyChangingEventArgs e)
		{
			if (e.PropertyName.Equals("EditableState"))
			{
				PropertyChangingEventArgs<Double> casted = (PropertyChangingEventArgs<Double>) e;
				OnDelayEditableStateChanging(casted.OldValue, casted.NewValue);
			}
		}

		private void OnDelayEditableStateChanging(Double oldValue, Double newValue)
		{
			if (CanInvokeSetCommand())
			{
				DSP4 amplifier = GetParentBoard();
				// Unlike gain, delay is sent in its local unit with no conversion.
				amplifier.InvokeCommand(new SetDelay(CHANNEL_IDENTIFIER, newValue), m_InvokeDelay, RESET_DEADLINE);
			}
		}

		/// <inheritdoc/>
		public override BaseStatus GetStatus(StatusOperation operation)
		{
			// Adds the device family id and the filter association table to the base status.
			BaseStatus status = base.GetStatus(operation);

			DSP4 amplifier = GetParentBoard();

			status.Registry.Add("DeviceFamilyId", amplifier.Model.DeviceFamily.ID);

			// The table is rebuilt from the current read-only layers, and each inner dictionary is
			// stored in status form; SetStatus accepts this form back.
			status.Registry["FiltersTranscodingTable"] = GetAssociationTable().ToDictionary(x => x.Key, x => DictionaryStatusHelper.GetStatus(x.Value));

			return status;
		}

		/// <inheritdoc/>
		public override void SetStatus(BaseStatus status, StatusOperation operation)
		{
			// A missing table, or one of an unexpected type, leaves the register empty instead of
			// null.
			object statusObject;

			status.Registry.TryGetValue("FiltersTranscodingTable", out statusObject);

			// Accepts the table either as plain nested dictionaries or as the per-board status
			// form written by GetStatus.
			if (!(statusObject is Dictionary<String, Dictionary<UInt32, UInt32>> assocTable))
			{
				if (statusObject is Dictionary<String, BaseStatus> statusAssocTable)
				{
					assocTable = statusAssocTable.ToDictionary(x => x.Key, x => DictionaryStatusHelper.FromStatus<UInt32, UInt32>(x.Value));
				}
				else
				{
					assocTable = new Dictionary<String, Dictionary<UInt32, UInt32>>();
				}
			}

			// The register is replaced before base.SetStatus runs, so any Merge performed during
			// that call already sees the restored associations.
			m_AssociationRegister = assocTable;
			
			base.SetStatus(status, operation);
		}

		/// <summary>
		/// Groups associations by remote board id as a string, then maps each mirrored filter's
		/// remote AbsoluteFilterIndex to its local Id. For example, remote index 5 mirrored locally
		/// as id 40 gives the entry 5 to 40 under that board's id.
		/// </summary>
		private Dictionary<String, Dictionary<UInt32, UInt32>> GetAssociationTable()
		{
			Dictionary<String, Dictionary<UInt32, UInt32>> assocTable = new Dictionary<String, Dictionary<UInt32, UInt32>>();

			foreach (DSP4InputEqualizerReadOnlyLayer readOnlyLayer in
			         Layers.Where(l => l is DSP4InputEqualizerReadOnlyLayer)
				         .Cast<DSP4InputEqualizerReadOnlyLayer>())
			{
				// Layers whose referenced equalizer has no entity parent are skipped, since there
				// is no board id to file them under.
				IEntity remoteBoard = readOnlyLayer.ReferenceLayer.Equalizer.ParentOrDefault<IEntity>();
				
				if (remoteBoard == null)
				{
					continue;
				}

				String remoteBoardId = remoteBoard.Id.ToString();

				if (!assocTable.TryGetValue(remoteBoardId, out Dictionary<UInt32, UInt32> remoteBoardFilterTable))
				{
					assocTable[remoteBoardId] = remoteBoardFilterTable = new Dictionary<UInt32, UInt32>();
				}

				foreach (DSP4DualRaisedCosineShelfReadOnlyFilter readOnlyFilter in readOnlyLayer.Filters)
				{
					// Dictionary.Add throws when two mirrored filters from the same board share a
					// remote index.
					remoteBoardFilterTable.Add((UInt32)readOnlyFilter.ReferenceFilter.AbsoluteFilterIndex, readOnlyFilter.Id);
				}
			}

			return assocTable;

		}

		internal Boolean _UpdateInputEqualizerEnabledFiltersOperationHandler(UpdateEnabledFilters operation)
		{
			// Starts from the sorted ids of the filters known locally. When there are none, the
			// device's list is used as it is; otherwise the two lists are merged.
			IList<UInt32> mergedFilters = GetEnabledFiltersIds().AsList().AsSortedList(true);

			if (mergedFilters.Count <= 0)
			{
				mergedFilters = new List<UInt32>(operation.AvailableFilters);
			}
			else
			{
				mergedFilters = mergedFilters.MergeSort(operation.AvailableFilters.AsList(), true);
			}

		    // Requests every filter in the merged list, so each one known on either side is
		    // queried again; no query is sent while the board is initializing.
		    if (!GetParentBoard().IsInitializing)
			{
				foreach (UInt32 filterId in mergedFilters)
				{
					GetParentBoard().InvokeCommand(new GetFilter(CHANNEL_IDENTIFIER, filterId), m_InvokeDelay, RESET_DEADLINE);
				}
			}

			return true;
		}

		internal Boolean _UpdateInputEqualizerFilterOperationHandler(UpdateFilter operation)
		{
            // A type counts as known only when its top bit is set and the value is also a defined
            // DualRaisedCosineShelfType member. Unknown types lead to removal on the device.
            Boolean isKnownType = ((operation.Type & 0x80000000u) == 0x80000000u) && ((DualRaisedCosineShelfType[]) Enum.GetValues(typeof(DualRaisedCosineShelfType))).Contains((DualRaisedCosineShelfType)operation.Type);
			
			//Local filters, contained on this board
			if (operation.FilterId < 96)
			{
				// Ids below 96 belong to this board's editable layers, 32 ids per layer. For
				// example, id 70 selects layer index 2, since 70 / 32 = 2.
				DSP4InputEqualizerEditableLayer layer = (DSP4InputEqualizerEditableLayer)Layers.ElementAt((Int32)(operation.FilterId / 32));

				if (layer != null)
				{
					// Looks for the local filter with exactly this id in that layer; null means
					// the device knows a filter that does not exist locally.
					DSP4DualRaisedCosineShelfFilter filter = layer.Filters.FirstOrDefault(f => f is DSP4DualRaisedCosineShelfFilter && ((InputEqualizerEditableFilter)f).Id == operation.FilterId) as DSP4DualRaisedCosineShelfFilter;

					// Remote-wins branch: an active filter that is missing locally is created, an
					// unknown type is removed on the device, and an inactive filter is removed
					// locally.
					if (CheckMustSynchronizeFromRemote())
					{
						if (operation.IsFilterActive)
						{
							if (filter == null)
							{
								if (isKnownType)
								{
									// Both the per-layer limit and the overall limit are checked,
									// and either one throws. During a cached replay, the finally
									// block in _ForceSynchronizeFromCachedRemote still clears the
									// caches.
									if (!layer.CanAddFilter())
									{
										throw new InvalidOperationException("Maximum number of filters per layer exceeded");
									}
									
									if (!CanAddFilter())
									{
										throw new InvalidOperationException("Maximum number of filters exceeded");
									}
									
									DualRaisedCosineShelfFilter result = null;

									// Creates the filter under the device's id and type; if TryAdd
									// fails, filter stays null and no state is applied.
									if (layer.TryAdd(operation.FilterId, (DualRaisedCosineShelfType)operation.Type, out result))
									{
										filter = result as DSP4DualRaisedCosineShelfFilter;
									}
								}
								else
								{
									GetParentBoard().InvokeCommand(new RemoveFilter(CHANNEL_IDENTIFIER, operation.FilterId), m_InvokeDelay, RESET_DEADLINE);
								}
							}

							if (filter != null)
							{
								// Copies every reported parameter into the local filter, whether
								// it was just created or already existed.
								filter.SetFilterState((DualRaisedCosineShelfType)operation.Type, operation.FrequencyA, operation.FrequencyB, operation.GainA, operation.GainB, operation.SlopeA, operation.SlopeB, operation.IsEnabled);
							}
						}
						else
						{
							if (filter != null)
							{
								layer.Remove(filter);
							}
						}
					}
					else
					{
						// Local-wins branch: nothing local changes. Differences are reported and
						// the operation is cached, either for a later forced replay or for removal
						// during realignment.
						if (operation.IsFilterActive)
                        {
							//Checked first because it means that desynchronization could be solved restoring the remote state instead of removing the filter
							if (filter == null)
                            {
								GetParentBoard()._ReportDesynchronization($"Input EQ filter {operation.FilterId}", "Active", "Not active");
								m_PendingUpdateFilterOperations.Add(operation);
							}
							else if (isKnownType)
							{
								// A known filter whose parameters coerce to the local values
								// raises no report.
								if (CheckIsFilterDesynchronized(filter, operation))
								{
									GetParentBoard()._ReportDesynchronization($"Input EQ filter {operation.FilterId} parameters", ExtractParametersString(filter), ExtractParametersString(operation));
									m_PendingUpdateFilterOperations.Add(operation);
								}
							}
							else
							{
								GetParentBoard().InvokeCommand(new RemoveFilter(CHANNEL_IDENTIFIER, operation.FilterId), m_InvokeDelay, RESET_DEADLINE);
							}
						}
						else
						{
							// A filter the device reports as inactive is cached only when its
							// reported parameters also differ from the local ones.
							if (filter != null && CheckIsFilterDesynchronized(filter, operation))
							{
								GetParentBoard()._ReportDesynchronization($"Input EQ filter {operation.FilterId} parameters", ExtractParametersString(filter), ExtractParametersString(operation));
								m_PendingUpdateFilterOperations.Add(operation);
							}
						}
					}
				}
			}
			else //Filters contained on other boards
			{
                // Ids of 96 and above are filters mirrored from other boards; the first read-only
                // layer holding a filter with that local id wins.
                DSP4DualRaisedCosineShelfReadOnlyFilter remoteFilter = null;

				foreach (ILayer layer in Layers.Where(l => l is InputEqualizerReadOnlyLayer))
				{
					remoteFilter = ((InputEqualizerReadOnlyLayer)layer).Filters.FirstOrDefault(f => f is DSP4DualRaisedCosineShelfReadOnlyFilter && ((DSP4DualRaisedCosineShelfReadOnlyFilter)f).Id == operation.FilterId) as DSP4DualRaisedCosineShelfReadOnlyFilter;

					if (remoteFilter != null)
					{
						break;
					}
				}

				// An active device filter with no local mirror, or with an unknown type, is
				// removed on the device. Otherwise the local mirror is sent to the device whenever
				// the two differ.
				if (operation.IsFilterActive)
				{
					if (remoteFilter == null)
					{
						GetParentBoard().InvokeCommand(new RemoveFilter(CHANNEL_IDENTIFIER, operation.FilterId), m_InvokeDelay, RESET_DEADLINE);
					}
					else if (isKnownType)
					{
						if (EnsureFilter(remoteFilter, operation))
						{
							//Action of reconfiguration performed to restore parameters modified before the reconfiguration (this action will not, returning false)
						}
					}
					else
					{
						GetParentBoard().InvokeCommand(new RemoveFilter(CHANNEL_IDENTIFIER, operation.FilterId), m_InvokeDelay, RESET_DEADLINE);
					}
				}
				else
				{
					// For an inactive filter that is still mirrored here, EnsureFilter always
					// resends it, because an inactive report alone triggers SetFilter.
					if (remoteFilter != null)
					{
						EnsureFilter(remoteFilter, operation);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// For mirrored filters the local state wins. Returns true when a SetFilter with the local
		/// values was sent, and false when the device already matched.
		/// </summary>
		private Boolean EnsureFilter(DSP4DualRaisedCosineShelfReadOnlyFilter filter, UpdateFilter operation)
		{
			Boolean result = false;

			// The device counts as matching only if the filter is active, has the same type and
			// enable state, and every reported numeric value coerces to the local value.
			if (!operation.IsFilterActive ||
			     operation.Type != (UInt32)filter.Type.EditableState ||
			     operation.IsEnabled != filter.Enable.EditableState ||
			     filter.FrequencyA.StateDetails.Coercer.Coerce(operation.FrequencyA, filter) != filter.FrequencyA.EditableState ||
			     filter.FrequencyB.StateDetails.Coercer.Coerce(operation.FrequencyB, filter) != filter.FrequencyB.EditableState ||
			     filter.GainA.StateDetails.Coercer.Coerce(operation.GainA, filter) != filter.GainA.EditableState ||
			     filter.GainB.StateDetails.Coercer.Coerce(operation.GainB, filter) != filter.GainB.EditableState ||
			     filter.SlopeA.StateDetails.Coercer.Coerce(operation.SlopeA, filter) != filter.SlopeA.EditableState ||
			     filter.SlopeB.StateDetails.Coercer.Coerce(operation.SlopeB, filter) != filter.SlopeB.EditableState)
			{
				GetParentBoard().InvokeCommand(new SetFilter(CHANNEL_IDENTIFIER,
				                                              filter.Id,
				                                              (UInt32)filter.Type.EditableState,
				                                              filter.GroupLayerCode,
				                                              (Single)filter.FrequencyA.EditableState,
				                                              (Single)filter.GainA.EditableState,
				                                              (Single)filter.SlopeA.EditableState,
				                                              (Single)filter.FrequencyB.EditableState,
				                                              (Single)filter.GainB.EditableState,
				                                              (Single)filter.SlopeB.EditableState,
				                                              filter.Enable.EditableState,
															  true), m_InvokeDelay, RESET_DEADLINE);

				result = true;
			}

			return result;
		}

		internal Boolean _UpdateInputEqualizerGainOperationHandler(UpdateInputGain operation)
		{
			// Converts the reported linear gain to dB and coerces it, so it is compared on the
			// same scale and limits as the local value.
			Double val = Gain.StateDetails.Coercer.Coerce(ConversionHelper.LinearToDB(operation.Value), this.Gain);

			if (CheckMustSynchronizeFromRemote())
			{
				if (val != Gain.EditableState)
				{
					// The combined gain includes merged contributions, so the device value is
					// stored as a base value that reproduces it: first the value itself, then the
					// value minus the current editable gain. If neither previews to the device
					// value, the local gain is sent back to the device.
					EditableMultiComponent<Double> gain = (EditableMultiComponent<Double>)Gain;

					//If no custom offset is defined or no result
					if (gain.MergedComponents.Count() == 0 || gain.PreviewEditableState(val) == val)
					{
						gain.BaseEditableState = val;
					}
					else if (gain.PreviewEditableState(val - gain.EditableState) == val)
					{
						gain.BaseEditableState = val - gain.EditableState;
					}
					else
					{
						//Go to editable
						GetParentBoard().InvokeCommand(new SetGain(CHANNEL_IDENTIFIER, (Single)ConversionHelper.DbToLinear(Gain.EditableState)), m_InvokeDelay, RESET_DEADLINE);
					}
				}
			}
            else
            {
                // Local-wins: only the latest differing gain report is kept; a newer one
                // overwrites it.
                if (Gain.EditableState != val)
                {
					GetParentBoard()._ReportDesynchronization("Input EQ gain", Gain.EditableState, val);
					// Cached so that _ForceSynchronizeFromCachedRemote can replay it later.
					m_PendingUpdateGainOperation = operation;
                }
            }

			return true;
		}

		internal Boolean _UpdateInputEqualizerDelayOperationHandler(UpdateInputDelay operation)
		{
			// Delay is reported in the local unit and is only coerced, never converted.
			Double val = Delay.StateDetails.Coercer.Coerce(operation.Value, this.Delay);

			if (CheckMustSynchronizeFromRemote())
			{
				if (val != Delay.EditableState)
				{

					// Same base-value fitting as the gain handler, with a resend of the local
					// delay when neither candidate reproduces the device value.
					EditableMultiComponent<Double> delay = (EditableMultiComponent<Double>)Delay;

					//If no custom offset is defined or no result
					if (delay.MergedComponents.Count() == 0 || delay.PreviewEditableState(val) == val)
					{
						delay.BaseEditableState = val;
					}
					else if (delay.PreviewEditableState(val - delay.EditableState) == val)
					{
						delay.BaseEditableState = val - delay.EditableState;
					}
				    else
					{
						//Go to editable
						GetParentBoard().InvokeCommand(new SetDelay(CHANNEL_IDENTIFIER, Delay.EditableState), m_InvokeDelay, RESET_DEADLINE);
					}
				}
			}
			else
			{
                if (Delay.EditableState != val)
                {
	                GetParentBoard()._ReportDesynchronization("Input EQ delay", Delay.EditableState, val);
					m_PendingUpdateDelayOperation = operation;
                }
            }

			return true;
		}

		internal Boolean _UpdateInputEqualizerLayersModesOperationHandler(UpdateLayersModes operation)
		{
			if (CheckMustSynchronizeFromRemote())
			{
				// Modes are matched to editable layers by position, so the nth editable layer
				// takes the nth reported mode.
				var index = 0;

				foreach (ILayer layer in Layers.Where(l => l is DSP4InputEqualizerEditableLayer))
				{
					DSP4InputEqualizerEditableLayer editableLayer = (DSP4InputEqualizerEditableLayer)layer;

					// When the device reports fewer modes than there are layers,
					// ElementAtOrDefault supplies default(LayerMode). For example, with three
					// editable layers and two reported modes, the third layer gets that default
					// value, or ByPass if the default is not a defined member.
					LayerMode mode = operation.Modes.ElementAtOrDefault(index);
					
					// Values outside the LayerMode enumeration fall back to ByPass instead of
					// being applied.
					if (!Enum.IsDefined(typeof(LayerMode), mode))
					{
						mode = LayerMode.ByPass;
					}

					editableLayer.SetMode(mode);
					
					index++;
				}
			}
			else
			{
				// Local-wins: every differing layer is reported with its index, but the whole
				// operation is cached only once.
				Boolean mustUpdateLayerModes = false;

				Int32 layerIndex = 0;

				foreach (DSP4InputEqualizerEditableLayer layer in Layers.OfType<DSP4InputEqualizerEditableLayer>())
				{					
					LayerMode mode = operation.Modes.ElementAtOrDefault(layerIndex);
					
					if (!Enum.IsDefined(typeof(LayerMode), mode))
					{
						mode = LayerMode.ByPass;
					}
				
					if (layer.Mode.EditableState != mode)
					{
						GetParentBoard()._ReportDesynchronization($"Input EQ layer {layerIndex} mode", layer.Mode.EditableState, mode);
						mustUpdateLayerModes = true;
					}

					layerIndex++;
				}
				
				if (mustUpdateLayerModes)
				{
					m_PendingUpdateLayerModesOperation = operation;
				}
			}

			return true;
		}

		internal Boolean _ReportRejectOperationHandler(ReportReject operation)
		{
			// Only input equalizer commands are retried; for any other rejected command the
			// rejection is just acknowledged.
			BaseInputEqualizerCommand inputEqCommand = operation.Command as BaseInputEqualizerCommand;

			DSP4 amplifier = GetParentBoard();

            if (amplifier.IsLinkActive && inputEqCommand != null && amplifier.CanInvokeCommand(operation.Command))
			{
				// Same retry as _ReportCommandFailed, except that the board is looked up again
				// inside the work item.
				ThreadPool.QueueUserWorkItem(obj => GetParentBoard().InvokeCommand((Command)obj, m_InvokeDelay, RESET_DEADLINE), inputEqCommand);
			}

			return true;
		}

		/// <summary>
		/// Replays cached reports with the remote side forced to win, in this order: filters, layer
		/// modes, delay, gain.
		/// </summary>
		internal void _ForceSynchronizeFromCachedRemote()
		{
			// While this flag is set, CheckMustSynchronizeFromRemote gives true, so each handler
			// takes its remote-wins branch instead of caching again.
			m_ForceMustSynchronizeFromRemote = true;

			try
			{
				// Iterates over a snapshot, so any change to the list during the replay does not
				// disturb the loop.
				foreach (UpdateFilter filterOperation in m_PendingUpdateFilterOperations.ToArray())
				{
					_UpdateInputEqualizerFilterOperationHandler(filterOperation);	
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
				// Resets the flag and empties the caches even if a handler throws, such as when a
				// filter capacity limit is exceeded.
				m_ForceMustSynchronizeFromRemote = false;

				_ClearSynchronizeCache();
			}
		}

		internal void _ClearSynchronizeCache()
		{
			// Clears the cached filter reports and the latest layer mode, delay and gain reports
			// together.
			m_PendingUpdateFilterOperations.Clear();
			
			m_PendingUpdateLayerModesOperation = null;
			m_PendingUpdateDelayOperation = null;
			m_PendingUpdateGainOperation = null;
		}

		/// <inheritdoc/>
		public GroupCollection Groups
		{
			get
			{
				// Grouping is a property of the board: groups, membership checks and unassignment
				// all delegate to the parent DSP4.
				return DSP4Board.Groups;
			}
		}

		/// <inheritdoc/>
		public Boolean CanBeGroupedBy(IGroup group)
		{
			return DSP4Board.CanBeGroupedBy(group);
		}

		/// <inheritdoc/>
		public Boolean UnassignFromGroup(IGroup group)
		{
			return DSP4Board.UnassignFromGroup(group);
		}

		/// <inheritdoc/>
		public String GroupableName
		{
			get
			{
				// A fixed name shared by every input equalizer, not one specific to a board.
				return "Input";
			}
		}

		/// <inheritdoc/>
		public Boolean OverallGroupPolarity
		{
			get
			{
				return DSP4Board.OverallGroupPolarity;
			}
		}

		/// <inheritdoc/>
		public Boolean DoesOverallPolarityCancelPolarity
		{
			get
			{
				return DSP4Board.DoesOverallPolarityCancelPolarity;
			}
		}

		/// <inheritdoc/>
		public Boolean OverallGroupMute
		{
			get
			{
				return DSP4Board.OverallGroupMute;
			}
		}
	
		/// <inheritdoc/>
		public Boolean OverallMute
		{
			get
			{
				return DSP4Board.OverallMute;
			}
		}
		
		/// <inheritdoc/>
		public String OverallMuteDescription
		{
			get
			{
				return DSP4Board.OverallMuteDescription;
			}
		}

		/// <inheritdoc/>
		public Double OverallGroupDelay
		{
			get
			{
				return DSP4Board.OverallGroupDelay;
			}
		}

		/// <inheritdoc/>
		public Double OverallDelay
		{
			get
			{
				return DSP4Board.OverallDelay;
			}
		}
	
		/// <inheritdoc/>
		public String AmplifierName
		{
			get
			{
				return DSP4Board.AmplifierName;
			}
		}
		
		/// <inheritdoc/>
		public Guid AmplifierGuid
		{
			get
			{
				// Identifies the equalizer by its parent board's id, so it shares that identity
				// with its board.
				return DSP4Board.Id;
			}
		}
	
		/// <summary>
		/// Gets this model index in the channel's input equalizers parent collection. Always -1, because it is not stored in any collection.
		/// </summary>
		/// <value>Always -1.</value>
		public Int32 Index
		{
			get
			{
				return -1;
			}
		}
		
		/// <inheritdoc/>
		public Int32 GroupableGlobalIndex
		{
			get
			{
				// Constant values: global index 0 and size 1, so the equalizer counts as a single
				// groupable item.
				return 0;
			}
		}
		
		/// <inheritdoc/>
		public Int32 Size
		{
			get
			{
				return 1;
			}
		}

		/// <inheritdoc/>
		public Double OverallGroupGain
		{
			get
			{
				return DSP4Board.OverallGroupGain;
			}
		}
	
		/// <inheritdoc/>
		public Double OverallGain
		{
			get
			{
				return DSP4Board.OverallGain;
			}
		}
	}
}
