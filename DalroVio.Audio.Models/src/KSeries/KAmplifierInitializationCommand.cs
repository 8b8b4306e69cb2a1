/*
 * Runs a list of inner commands for a KAmplifier and, as each one succeeds, queues follow-up
 * commands. These are group queries when the firmware is new enough, one base-group query per
 * active slot, and parameter and status reads. Each base-group reply becomes an EntityData, which
 * the amplifier's entity generator either matches to an existing entity or uses to start a new
 * one; matching can block while another generation is still pending. Amplifier initialization
 * events reset the cursor and, on failure, wake any blocked check, abort the pending generation
 * and remove the merged commands. One lock guards the failed flag so that no command is added
 * after a failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Armonia.Common;
using DalroVio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.Grouping;
using DalroVio.Audio.Common.Commands.KAESOP;
using DalroVio.Audio.Common.Commands.PresetLocking;
using DalroVio.Audio.Common.Grouping;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.Grouping;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Models.Groups;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using DalroVio.Network;


namespace DalroVio.Audio.Models.KSeries
{
	internal class KAmplifierInitializationCommand : AggregatedCommand
	{
		#region Nested Types

		/// <summary>
		/// Identity used to look up or start the generation of an entity: the entity id plus the
		/// model id that GetModelId chose.
		/// </summary>
		protected abstract class EntityData
		{
			public Guid Id { get; private set; }
			public string ModelId { get; private set; }

			protected EntityData(Guid id, string modelId)
			{
				Id = id;
				ModelId = modelId;
			}
		}

		/// <summary>
		/// Values of one base-group reply; OutputAttenuation holds the negated device value, see
		/// TryExtractData.
		/// </summary>
		protected class BasicGroupData : EntityData
		{
			public string Name { get; private set; }
			public bool IsMuted { get; private set; }
			public double OutputAttenuation { get; private set; }
			public ChannelIdentifier Channel { get; private set; }

			public BasicGroupData(Guid guid, string modelId, ChannelIdentifier channel, string name, bool isMuted, double outputAttenuation)
				: base(guid, modelId)
			{
				this.Channel = channel;
				Name = name;
				IsMuted = isMuted;
				OutputAttenuation = outputAttenuation;
			}
		}

		/// <summary>
		/// Wraps a generation entry that was still pending after matching, so that a later
		/// operation can finish it through TryCompleteGeneration.
		/// </summary>
		protected abstract class GenerationToken
		{
			public EntityGenerationEntry Entry { get; private set; }
			public EntityData Data { get; private set; }

			protected GenerationToken(EntityGenerationEntry entry, EntityData data)
			{
				Entry = entry;
				Data = data;
			}

			public abstract bool TryCompleteGeneration(Operation operation);
		}

		#endregion

		#region Fields

		private readonly KAmplifier m_Amplifier;
		/// <summary>
		/// Commands that passed through Add or Insert while not failed; OnInitializationFailed
		/// removes them again.
		/// </summary>
		private readonly List<Command> m_MergedCommands;

		/// <summary>
		/// Guards m_IsInitializationFailed and m_MergedCommands, so Add and Insert cannot
		/// interleave with the failure cleanup.
		/// </summary>
		private readonly object m_InitializationFailedSyncRoot = new object();

		/// <summary>
		/// Number of commands already inserted behind the current one while its success is handled;
		/// reset when the cursor moves on.
		/// </summary>
		private int m_AfterCurrentCounter;

		/// <summary>
		/// Index of the inner command whose success is being handled; set back to 0 when this
		/// command's initialization starts.
		/// </summary>
		private int m_Cursor;
		private bool m_IsInitializationFailed;

		/// <summary>
		/// Set only when CreatePendingGenerationToken returns a token; cleared when the generation
		/// completes or is aborted on failure.
		/// </summary>
		private GenerationToken m_PendingGenerationToken;

		/// <summary>
		/// Volatile because the PropertyChanged handler and the failure handler signal or dispose
		/// it while CheckEntry is blocked on it.
		/// </summary>
		private volatile EventWaitHandle m_WaitHandle;
		private volatile bool m_IsHandleDisposed;

		#endregion

		#region Properties

		protected KAmplifier Amplifier
		{
			get
			{
				return m_Amplifier;
			}
		}

		#endregion

		#region Constructors

		public KAmplifierInitializationCommand(KAmplifier amplifier, params Command[] commands)
			: base(commands)
		{
			if (amplifier == null)
			{
				throw new ArgumentNullException("amplifier");
			}

			m_Amplifier = amplifier;
			m_MergedCommands = new List<Command>();
			// Only the start event is hooked here; the failure and success handlers are attached
			// once a start event names this command.
			m_Amplifier.InitializationStarted += OnInitializationStarted;
			m_IsInitializationFailed = false;
		}

		#endregion

		#region Event Handling

		private void OnInitializationStarted(object sender, InitializationStartedEventArgs args)
		{
			// A start for another command means this one is not the active initialization, so it
			// detaches from all three events.
			if (!ReferenceEquals(args.Command, this))
			{
				UnhookEvents();
				return;
			}
			m_Cursor = 0;
			lock (m_InitializationFailedSyncRoot) {
				m_IsInitializationFailed = false;
			}
			// Removing before adding keeps a single subscription if the start event fires more
			// than once.
			m_Amplifier.InitializationFailed -= OnInitializationFailed;
			m_Amplifier.InitializationFailed += OnInitializationFailed;
			m_Amplifier.InitializationSucceeded -= OnInitializationSucceeded;
			m_Amplifier.InitializationSucceeded += OnInitializationSucceeded;
		}

		private void OnInitializationSucceeded(object sender, InitializationSucceededEventArgs args)
		{
			UnhookEvents();
		}

		private void OnInitializationFailed(object sender, InitializationFailedEventArgs args)
		{
			if (!ReferenceEquals(args.Command, this))
			{
				UnhookEvents();
				return;
			}
			m_Amplifier.InitializationFailed -= OnInitializationFailed;
			m_Amplifier.InitializationSucceeded -= OnInitializationSucceeded;
			lock (m_InitializationFailedSyncRoot) {
				m_IsInitializationFailed = true;

				// Signalling before disposing releases a thread blocked in CheckEntry, which then
				// sees the failed flag instead of waiting out the five-minute timeout.
				SignalHandle();
				DisposeHandle();

				var genToken = m_PendingGenerationToken;
				IEntityGenerator generator;
				if (genToken != null && m_Amplifier.TryGetGenerator(out generator))
				{
					generator.TryAbortGeneration(genToken.Entry.Entity.Id);
					m_PendingGenerationToken = null;
				}

				// Takes back every follow-up command this class merged in; the commands passed to
				// the constructor are not in this list.
				foreach (var command in m_MergedCommands)
				{
					Remove(command);
				}
				m_MergedCommands.Clear();
			}
		}

		private void UnhookEvents()
		{
			m_Amplifier.InitializationStarted -= OnInitializationStarted;
			m_Amplifier.InitializationFailed -= OnInitializationFailed;
			m_Amplifier.InitializationSucceeded -= OnInitializationSucceeded;
		}
		#endregion

		/// <summary>
		/// After a failure the command is dropped without notice.
		/// </summary>
		protected override void Add(Command command)
		{
			lock (m_InitializationFailedSyncRoot)
			{
				if (!m_IsInitializationFailed)
				{
					m_MergedCommands.Add(command);
					base.Add(command);
				}
			}
		}

		protected override void Insert(int index, Command command)
		{
			lock (m_InitializationFailedSyncRoot)
			{
				if (!m_IsInitializationFailed)
				{
					m_MergedCommands.Add(command);
					base.Insert(index, command);
				}
			}
		}

		/// <summary>
		/// Inserts directly behind the current command, so repeated calls put each new command
		/// ahead of the one added before it.
		/// </summary>
		protected void AddAsNext(Command command)
		{
			Insert(m_Cursor + 1, command);
		}

		/// <summary>
		/// Keeps call order: with the cursor at 3, two calls insert at 4 and then 5.
		/// </summary>
		protected void AddAfterCurrent(Command command)
		{
			Insert(m_Cursor + 1 + m_AfterCurrentCounter, command);
			m_AfterCurrentCounter++;
		}


		#region Process

		/// <summary>
		/// Subclasses override the indexed overload; the cursor advances only after that handler
		/// has finished queuing its follow-ups.
		/// </summary>
		protected sealed override void OnInnerCommandSucceeded(Command command, Operation operation)
		{
			OnInnerCommandSucceeded(m_Cursor, command, operation);
			m_Cursor++;
			m_AfterCurrentCounter = 0;
		}

		protected virtual void OnInnerCommandSucceeded(int index, Command command, Operation operation)
		{
			var updateInformation = operation as UpdateInformation;
			if (updateInformation != null)
			{
				var provideFwVersionParse = m_Amplifier.Model as IProvideFwVersionParse;
				// When the firmware is at least the locking-support version, the group lists of
				// channels 0x01 and 0x02 are queried right after the current command, and general
				// locking is queried at the end.
				if (provideFwVersionParse != null && provideFwVersionParse.ParseFirmwareVersion(updateInformation.FirmwareVersionString).Version >= KAmplifier.SupportsLockingKFRNTFirmwareVersion)
				{
					AddAfterCurrent(new GetGroupsData((ChannelIdentifier)0x01));
					AddAfterCurrent(new GetGroupsData((ChannelIdentifier)0x02));
					Add(new GetGeneralLocking());
				}
			}
			else if (operation is UpdateGroupsData)
			{
				SignalGroupsDataRetrieved((UpdateGroupsData)operation);
			}
			else if (ContainsGroupData(command, operation))
			{
				SignalGroupDataRetrieved(command, operation);
			}
			else
			{ 
				var updateStatus = operation as UpdateStatus;
				// When the status lists component 0x02, parameters and status are read again at
				// the end of the queue.
				if (updateStatus != null && ((AdvancedAudioDeviceStatus)updateStatus.Status).Components.Contains(0x02))
				{
					Add(new GetParameters());
					Add(new GetStatus());
				}
			}
		}

		private void SignalGroupsDataRetrieved(UpdateGroupsData updateGroupsData)
		{
			var synchronizeFromRemote = m_Amplifier.SynchronizeEditableFromRemote;
			// A null setting counts as true, so groups are read unless synchronizing from remote
			// is explicitly off.
			if (synchronizeFromRemote == null || synchronizeFromRemote.Value)
			{
				OnGroupsDataRetrieved(updateGroupsData);
			}
		}

		protected virtual void OnGroupsDataRetrieved(UpdateGroupsData operation)
		{
			// Replies with any other grouping version are ignored; for each channel, one
			// base-group query is queued per active slot, in the order ToScrambled yields.
			if (operation.Parameters.Version.Equals(KAmplifier.SupportedGroupingVersion))
			{
				if (operation.Channel == (ChannelIdentifier)0x01)
				{
					foreach (var i in operation.Parameters.ActiveSlots.ToScrambled())
					{
						AddAfterCurrent(new GetBaseGroupData(operation.Channel, i));
					}
				}
				else if (operation.Channel == (ChannelIdentifier)0x02)
				{
					foreach (var i in operation.Parameters.ActiveSlots.ToScrambled())
					{
						AddAfterCurrent(new GetBaseGroupData(operation.Channel, i));
					}
				}
			}
		}

		protected virtual bool ContainsGroupData(Command command, Operation operation)
		{
			return command is GetBaseGroupData;
		}

		private void SignalGroupDataRetrieved(Command command, Operation operation)
		{
			IEntity entity;
			// The result is not used; the work happens in the entity and member updates that
			// TryRetrieveEntity triggers.
			TryRetrieveEntity(operation, out entity);
		}

		/// <summary>
		/// Either finishes the pending token with this operation, or extracts fresh data and asks
		/// the generator for a matching entity; OnEntityRetrieved runs only when an entity is
		/// settled.
		/// </summary>
		private bool TryRetrieveEntity(Operation operation, out IEntity entity)
		{
			entity = null;

			var genToken = m_PendingGenerationToken;
			IEntityGenerator generator;
			if (m_Amplifier.TryGetGenerator(out generator))
			{
				bool reEvaluate;

				EntityData data;
				if (genToken != null)
				{
					if (genToken.TryCompleteGeneration(operation))
					{
						m_PendingGenerationToken = null;
						if(TryCompleteGeneration(generator, genToken.Entry, out reEvaluate))
						{
							OnEntityRetrieved(genToken.Entry.Entity, genToken.Data);
							entity = genToken.Entry.Entity;
							return true;
						}
						data = genToken.Data;
					}
					else
					{
						return false;
					}
				}
				else if (!TryExtractData(operation, out data)) {
					return false;
				}

				// Retries while a step asks for reevaluation (aborted entry, failed data set or
				// completion), but stops once initialization has failed.
				do
				{
					EntityGenerationEntry entry;
					if (TryGetGenerationEntry(generator, data, out entry, out reEvaluate))
					{
						entity = entry.Entity;
						if (!entry.IsPending)
						{
							OnEntityRetrieved(entity, data);
							return true;
						}
						// Without a token the pending generation cannot be finished later, so it
						// is aborted; the base class never creates one.
						m_PendingGenerationToken = genToken = CreatePendingGenerationToken(entry, data);
						if (genToken == null)
						{
							generator.TryAbortGeneration(entry.Entity.Id);
						}
						return false;
					}
				} while (reEvaluate && !m_IsInitializationFailed);
			}

			return false;
		}

		protected virtual bool TryExtractData(Operation operation, out EntityData data)
		{
			var updateBaseGroupData = (operation as UpdateBaseGroupData);
			if (updateBaseGroupData != null)
			{
				var guidString = GetModelId(updateBaseGroupData.Parameters.GroupType);
				if (!String.IsNullOrEmpty(guidString))
				{
					// The attenuation is negated here, so a device value of 6 is stored as -6 and
					// written to ProvideGain.
					data = new BasicGroupData(updateBaseGroupData.Parameters.Id, guidString, updateBaseGroupData.Channel, updateBaseGroupData.Parameters.Name, updateBaseGroupData.Parameters.Mute, -updateBaseGroupData.Parameters.OutputAttenuation);
					return true;
				}
			}
			data = null;
			return false;
		}

		protected virtual void OnEntityRetrieved(IEntity entity, EntityData data)
		{
			var basicGroup = entity as IBasicGroup;
			var basicGroupData = data as BasicGroupData;
			if (basicGroup != null && basicGroupData != null)
			{
				// Channel 0x01 maps to the first channel of module 0; every other value maps to
				// the second.
				var channel = (basicGroupData.Channel == (ChannelIdentifier)0x01) ? m_Amplifier.Modules[0].Channels[0] : m_Amplifier.Modules[0].Channels[1];
				basicGroup.Members.TryAdd(channel);
			}
		}

		/// <summary>
		/// A conflict-free entry is accepted if it matches the data. Otherwise each conflicting
		/// entry is checked, and if none matches a new generation is started and filled with the
		/// data. A true reEvaluate tells the caller to try again.
		/// </summary>
		private bool TryGetGenerationEntry(IEntityGenerator generator, EntityData data, out EntityGenerationEntry entry, out bool reEvaluate)
		{
			reEvaluate = false;

			bool withConflict;
			if (generator.TryGetEntryOrStartGeneration(data.Id, data.ModelId, out entry, out withConflict))
			{
				if (withConflict)
				{
					// On a conflict the entry is filled with this data and completed right away
					// instead of being compared.
					TrySetDataAndCompleteGeneration(generator, entry, data, out reEvaluate);
					return !reEvaluate;
				}
				if (CheckEntry(entry, data, out reEvaluate))
				{
					return true;
				}
				
				if (!reEvaluate)
				{
					bool sameEntityCreatedInParallel;
					// The first conflicting entry that matches wins; an entry that turns out
					// aborted ends the search with reEvaluate set.
					foreach (var guid in entry.Conflicts.ToArray())
					{
						if (generator.TryGetEntry(guid, out entry))
						{
							if (CheckEntry(entry, data, out reEvaluate))
							{
								return true;
							}
							if (reEvaluate)
							{
								return false;
							}
						}
					}

					if (generator.TryStartGeneration(data.ModelId, data.Id, true, out entry, out sameEntityCreatedInParallel, null))
					{
						if (sameEntityCreatedInParallel)
						{
							// If the same entity was created meanwhile, the device id is
							// registered as an alias of that entity's id.
							generator.TryAddAlias(data.Id, entry.Entity.Id);
						}
						TrySetDataAndCompleteGeneration(generator, entry, data, out reEvaluate);
						return !reEvaluate;
					}
				}
			}
			return false;
		}

		private bool TrySetDataAndCompleteGeneration(IEntityGenerator generator, EntityGenerationEntry entry, EntityData data, out bool reEvaluate)
		{
			reEvaluate = false;
			bool isFullyGenerated;
			if (SetEntityData(entry.Entity, data, out isFullyGenerated))
			{
				// Succeeds when the data was set and the entity is either not fully generated yet
				// or completes; data that cannot be set aborts the generation and asks for
				// reevaluation.
				return !isFullyGenerated || TryCompleteGeneration(generator, entry, out reEvaluate);
			}
			generator.TryAbortGeneration(entry.Entity.Id);
			reEvaluate = true;
			return false;
		}

		private bool TryCompleteGeneration(IEntityGenerator generator, EntityGenerationEntry entry, out bool reEvaluate)
		{
			reEvaluate = false;
			if (generator.TryCompleteGeneration(entry.Entity.Id))
			{
				return true;
			}
			// A generation that does not complete is aborted, so the caller's retry starts from a
			// clean state.
			generator.TryAbortGeneration(entry.Entity.Id);
			reEvaluate = true;
			return false;
		}

		protected virtual bool SetEntityData(IEntity entity, EntityData data, out bool isFullyGenerated)
		{
			// Only BasicGroupData on an IBasicGroup is handled; anything else returns false, and
			// the generation is aborted.
			var basicGroup = entity as IBasicGroup;
			var basicGroupData = data as BasicGroupData;
			if (basicGroup != null && basicGroupData != null)
			{
				((IEntity)basicGroup).Name = basicGroupData.Name;
				basicGroup.ProvideGain.EditableState = basicGroupData.OutputAttenuation;
				basicGroup.Mute.EditableState = basicGroupData.IsMuted;
				isFullyGenerated = true;
				return true;
			}
			isFullyGenerated = false;
			return false;
		}

		protected virtual GenerationToken CreatePendingGenerationToken(EntityGenerationEntry entry, EntityData data)
		{
			return null;
		}
		#endregion

		#region Select Generation Id

		protected virtual string GetModelId(GroupDataType groupType)
		{
			switch (groupType)
			{
				case GroupDataType.Basic:
					return GroupUniqueIds.BasicGroup;
				default:
					return String.Empty;
			}
		}

		#endregion

		#region Similarity Check

		private bool CheckIsProperEntity(IEntity entity, EntityData data)
		{
			return (entity.Model.UniqueId.Equals(data.ModelId) && IsProperEntity(entity, data));
		}

		protected virtual bool IsProperEntity(IEntity entity, EntityData data)
		{
			var basicGroup = (entity as IBasicGroup);
			if (basicGroup != null) {
				var basicGroupData = (data as BasicGroupData);
				if (basicGroupData != null) {
					// The incoming values go through the entity's own coercers before comparison,
					// so a value the coercer would adjust still matches the stored state.
					return (basicGroup.Mute.EditableState.Equals(basicGroup.Mute.StateDetails.Coercer.Coerce(basicGroupData.IsMuted, null)) &&
						basicGroup.ProvideGain.EditableState.Equals(basicGroup.ProvideGain.StateDetails.Coercer.Coerce(basicGroupData.OutputAttenuation, null)) &&
						basicGroup.Name.Equals(basicGroupData.Name));
				}
			}
			return false;
		}

		#endregion

		#region Wait Handle

		/// <summary>
		/// Blocks up to five minutes while the entry is pending. It then reports reEvaluate on
		/// failure or abort, or else whether the entity's model and values match the data.
		/// </summary>
		private bool CheckEntry(EntityGenerationEntry entry, EntityData data, out bool reEvaluate)
		{
			reEvaluate = false;
			// Each check uses its own unnamed event, so only this command's waiter is released.
			// AutoReset releases a single waiter per Set.
			m_WaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
			m_IsHandleDisposed = false;
			entry.PropertyChanged += OnEntryPropertyChanged;

			// An entry that is already settled needs no wait, so the handle is closed at once.
			if (!entry.IsPending || entry.IsAborted)
			{
				DisposeHandle();
			}
			else
			{
				WaitHandle();
			}
			entry.PropertyChanged -= OnEntryPropertyChanged;

			if (m_IsInitializationFailed)
			{
				reEvaluate = true;
				return false;
			}

			// An aborted entry cannot be used; the caller retries with a fresh lookup.
			if (entry.IsAborted)
			{
				reEvaluate = true;
				return false;
			}

			return CheckIsProperEntity(entry.Entity, data);
		}

		private void OnEntryPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change to the pending or aborted state wakes the waiter. The handler detaches
			// on the first such notification.
			if (e.PropertyName.Equals("IsAborted") ||
				e.PropertyName.Equals("IsPending"))
			{
				((EntityGenerationEntry)sender).PropertyChanged -= OnEntryPropertyChanged;
				SignalHandle();
			}
		}

		private void WaitHandle()
		{
			var waitHandle = m_WaitHandle;
			if (waitHandle != null && !m_IsHandleDisposed)
			{
				// After the wait returns, whether signalled or timed out, the handle is closed;
				// the entry's state is then read directly.
				waitHandle.WaitOne(TimeSpan.FromMinutes(5));
				DisposeHandle();
			}
		}

		private void SignalHandle()
		{
			var waitHandle = m_WaitHandle;
			if (waitHandle != null && !m_IsHandleDisposed)
			{
				waitHandle.Set();
			}
		}

		private void DisposeHandle()
		{
			// The flag is set before closing so that SignalHandle on another thread skips the
			// handle being closed.
			m_IsHandleDisposed = true;
			var waitHandle = m_WaitHandle;
			if (waitHandle != null)
			{
				waitHandle.Close();
			}
			m_WaitHandle = null;
		}

		#endregion
	}
}
