/*
 * Runs an amplifier's initialization as a command sequence that grows as replies arrive, and turns
 * group replies into entities. It watches the amplifier's initialization events, so it resets its
 * state when its own run starts and stops accepting new commands once that run fails. Each inner
 * command that succeeds moves a cursor forward. Replies carrying firmware, group lists or status
 * queue follow-up requests, either right after the current command or at the end. Group data
 * replies go through the amplifier's entity generator, which finds a matching entity, creates one,
 * or retries after an abort; matched groups get a channel of the first module added as a member.
 */
using DalroVio.Audio.Common.Commands.Grouping;
using DalroVio.Audio.Common.Commands.KAESOP;
using DalroVio.Audio.Common.Commands.PresetLocking;
using DalroVio.Audio.Common.Grouping;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.Grouping;
using DalroVio.Audio.Entities.Devices;
using DalroVio.Audio.Entities.Groups;
using DalroVio.Audio.Models.Groups;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Events.Observer;
using DalroVio.Extensions;
using DalroVio.Network;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Aggregated command whose inner list is extended while it runs; commands queued through Add
    /// or Insert are tracked separately from those passed to the constructor.
    /// </summary>
    internal class KAmplifierInitializationCommand : AggregatedCommand
    {
        private readonly KAmplifier m_Amplifier;
        /// <summary>
        /// Every command added through Add or Insert, kept so that a failure can remove exactly
        /// those from the aggregate and leave the constructor's commands in place.
        /// </summary>
        private readonly List<Command> m_MergedCommands;
        /// <summary>
        /// How many commands AddAfterCurrent has already inserted during the current success
        /// callback, so that successive inserts stay in call order; reset after each success.
        /// </summary>
        private int m_AfterCurrentCounter;
        /// <summary>
        /// Index of the inner command whose success is being handled; it goes back to 0 when this
        /// command's run starts.
        /// </summary>
        private int m_Cursor;
        /// <summary>
        /// Guards the failure flag together with the merged command list and the pending token, so
        /// Add and Insert cannot slip a command in while a failure is being cleaned up.
        /// </summary>
        private readonly object m_InitializationFailedSyncRoot = new object();
        private bool m_IsInitializationFailed;
        /// <summary>
        /// Generation left waiting for a later operation to complete it; a failure aborts it
        /// through the generator.
        /// </summary>
        private GenerationToken m_PendingGenerationToken;

        #region Properties

        protected KAmplifier Amplifier
        {
            get { return m_Amplifier; }
        }

        #endregion

        #region "Constructors"

        /// <summary>
        /// Only the started handler is attached here; the failure and success handlers are attached
        /// once the amplifier reports that this command has started.
        /// </summary>
        public KAmplifierInitializationCommand(KAmplifier amplifier, params Command[] commands)
            : base(commands)
        {
            if (amplifier == null)
                throw new ArgumentNullException(nameof(amplifier));
            m_Amplifier = amplifier;
            m_MergedCommands = new List<Command>();

            m_Amplifier.InitializationStarted += OnInitializationStarted;
            m_IsInitializationFailed = false;
        }

        #endregion

        /// <summary>
        /// Runs when the amplifier starts an initialization. If that run belongs to another
        /// command, this instance detaches all its handlers and takes no further part. Otherwise it
        /// resets the cursor and clears the failure flag so a restarted run accepts commands again.
        /// </summary>
        private void OnInitializationStarted(object sender, InitializationStartedEventArgs args)
        {
            if (!ReferenceEquals(args.Command, this))
            {
                UnhookEvents();
                return;
            }
            m_Cursor = 0;
            lock (m_InitializationFailedSyncRoot)
            {
                m_IsInitializationFailed = false;
            }
            // Removing each handler before adding it keeps a repeated start of this command from
            // attaching the handler twice, which would run the failure cleanup twice.
            m_Amplifier.InitializationFailed -= OnInitializationFailed;
            m_Amplifier.InitializationFailed += OnInitializationFailed;
            m_Amplifier.InitializationSucceeded -= OnInitializationSucceeded;
            m_Amplifier.InitializationSucceeded += OnInitializationSucceeded;
        }

        /// <summary>
        /// Detaches all handlers, without checking which command the event names.
        /// </summary>
        private void OnInitializationSucceeded(object sender, InitializationSucceededEventArgs args)
        {
            UnhookEvents();
        }

        /// <summary>
        /// Keeps the started handler attached, so if the amplifier starts this same command again
        /// the failure and success handlers are attached again.
        /// </summary>
        private void OnInitializationFailed(object sender, InitializationFailedEventArgs args)
        {
            if (!ReferenceEquals(args.Command, this))
            {
                UnhookEvents();
                return;
            }
            m_Amplifier.InitializationFailed -= OnInitializationFailed;
            m_Amplifier.InitializationSucceeded -= OnInitializationSucceeded;
            lock (m_InitializationFailedSyncRoot)
            {
                // Setting the flag under the lock makes every later Add or Insert a no-op, so
                // follow-ups from replies still in flight are dropped.
                m_IsInitializationFailed = true;
                GenerationToken token = m_PendingGenerationToken;
                if (token != null)
                {
                    // The token is cleared only when a generator is available; without one the
                    // token is left as it is.
                    if (m_Amplifier.TryGetGenerator(out var generator))
                    {
                        generator.TryAbortGeneration(token.Entry.Entity.Id);
                        m_PendingGenerationToken = null;
                    }
                }
                // Removes only the commands merged during the run; the list is then cleared so a
                // restarted run begins with no record of them.
                foreach (Command command in m_MergedCommands)
                    Remove(command);
                m_MergedCommands.Clear();
            }
        }

        private void UnhookEvents()
        {
            m_Amplifier.InitializationStarted -= OnInitializationStarted;
            m_Amplifier.InitializationFailed -= OnInitializationFailed;
            m_Amplifier.InitializationSucceeded -= OnInitializationSucceeded;
        }

        /// <summary>
        /// Silently ignored after a failure; otherwise the command is appended to the aggregate and
        /// recorded for removal.
        /// </summary>
        protected override void Add(Command command)
        {
            lock (m_InitializationFailedSyncRoot)
                if (!m_IsInitializationFailed)
                {
                    m_MergedCommands.Add(command);
                    base.Add(command);
                }
        }

        /// <summary>
        /// Same failure gate as Add; the command is recorded whatever index it is inserted at.
        /// </summary>
        protected override void Insert(int index, Command command)
        {
            lock (m_InitializationFailedSyncRoot)
                if (!m_IsInitializationFailed)
                {
                    m_MergedCommands.Add(command);
                    base.Insert(index, command);
                }
        }

        /// <summary>
        /// Inserts directly after the current command, so two calls in a row put the second command
        /// ahead of the first.
        /// </summary>
        protected void AddAsNext(Command command)
        {
            Insert(m_Cursor + 1, command);
        }

        /// <summary>
        /// Example: with the cursor at 3, the first call inserts at 4 and the second at 5, so the
        /// two commands run in the order they were added.
        /// </summary>
        protected void AddAfterCurrent(Command command)
        {
            Insert(m_Cursor + 1 + m_AfterCurrentCounter, command);
            m_AfterCurrentCounter++;
        }

        /// <summary>
        /// Sealed so subclasses override the indexed overload instead. The cursor moves only after
        /// the handler has run, so positions the handler computes still count from the command that
        /// just succeeded.
        /// </summary>
        protected sealed override void OnInnerCommandSucceeded(Command command, Operation operation)
        {
            OnInnerCommandSucceeded(m_Cursor, command, operation);
            m_Cursor++;
            m_AfterCurrentCounter = 0;
        }

        /// <summary>
        /// Chooses a follow-up by the type of the reply; only the first matching branch runs.
        /// UpdateGroupsData is tested before ContainsGroupData, so a group list reply is never
        /// treated as single-group data.
        /// </summary>
        protected virtual void OnInnerCommandSucceeded(int index, Command command, Operation operation)
        {
            UpdateInformation info = operation as UpdateInformation;
            if (info != null)
            {
                IProvideFwVersionParse provider = this.Amplifier.Model as IProvideFwVersionParse;
                // If the model cannot parse firmware versions, or the version is below the locking
                // threshold, nothing is queued. Otherwise group lists for both channels go right
                // after the current command, and general locking goes to the end.
                if (provider != null && provider.ParseFirmwareVersion(info.FirmwareVersionString).Version >= KAmplifier.SupportsLockingKFRNTFirmwareVersion)
                {
                    AddAfterCurrent(new GetGroupsData(ChannelIdentifier.A));
                    AddAfterCurrent(new GetGroupsData(ChannelIdentifier.B));
                    Add(new GetGeneralLocking());
                }
                    
            }
            else if (operation is UpdateGroupsData)
            {
                SignalGroupsDataRetrieved((UpdateGroupsData) operation);
            }
            else if (ContainsGroupData(command, operation))
            {
                SignalGroupDataRetrieved(command, operation);
            }
            else if ((operation is UpdateStatus) && ((UpdateStatus)operation).Status.Components.Contains((byte)2))
            {
                // A status reply whose components include the byte value 2 queues a parameter read
                // and a fresh status read at the end of the sequence.
                Add(new GetParameters());
                Add(new GetStatus());
            }


        }

        private void SignalGroupsDataRetrieved(UpdateGroupsData updateGroupsData)
        {
            // A null setting counts as allowed, so group lists are expanded unless synchronization
            // is explicitly false.
            bool isSynchronizable = m_Amplifier.SynchronizeEditableFromRemote ?? true;
            if (isSynchronizable)
                OnGroupsDataRetrieved(updateGroupsData);
        }

        /// <summary>
        /// Only group lists whose version equals the supported grouping version are expanded. One
        /// base group request per active slot goes right after the current command, in the order
        /// ToScrambled yields. Channels other than A and B are ignored.
        /// </summary>
        protected virtual void OnGroupsDataRetrieved(UpdateGroupsData operation)
        {
            if (operation.Parameters.Version.Equals(KAmplifier.SupportedGroupingVersion))
            {
                if (operation.Channel == ChannelIdentifier.A)
                {
                    foreach(ushort slot in operation.Parameters.ActiveSlots.ToScrambled())
                        AddAfterCurrent(new GetBaseGroupData(operation.Channel, slot));
                }
                else if (operation.Channel == ChannelIdentifier.B)
                {
                    foreach(ushort slot in operation.Parameters.ActiveSlots.ToScrambled())
                        AddAfterCurrent(new GetBaseGroupData(operation.Channel, slot));
                }
            }

        }
        /// <summary>
        /// The default decides by the command type alone, not by the reply.
        /// </summary>
        protected virtual bool ContainsGroupData(Command command, Operation operation)
        {
            return command is GetBaseGroupData;
        }

        private void SignalGroupDataRetrieved(Command command, Operation operation)
        {
            IEntity entity;
            // Whether an entity was found is not used here; any effect happens inside the
            // retrieval.
            TryRetrieveEntity(operation, out entity);
        }

        /// <summary>
        /// When a token is pending, the operation is offered to it first, and a reply that does not
        /// complete the token is not used for anything else. A completed token whose generation
        /// cannot finish falls through to the loop with the token's data. The loop repeats while a
        /// step asks to re-evaluate and initialization has not failed.
        /// </summary>
        private bool TryRetrieveEntity(Operation operation, out IEntity entity)
        {
            entity = null;
            GenerationToken pendingToken = m_PendingGenerationToken;
            if (m_Amplifier.TryGetGenerator(out var generator))
            {
                bool evaluate;
                EntityData data;
                if (pendingToken != null)
                {
                    if (pendingToken.TryCompleteGeneration(operation))
                    {
                        m_PendingGenerationToken = null;
                        if (TryCompleteGeneration(generator, pendingToken.Entry, out evaluate))
                        {
                            OnEntityRetrieved(pendingToken.Entry.Entity, pendingToken.Data);
                            entity = pendingToken.Entry.Entity;
                            return true;
                        }
                        else
                            data = pendingToken.Data;
                    }
                    else
                        return false;
                }
                else if (!TryExtractData(operation, out data))
                {
                    return false;
                }
                do
                {
                    EntityGenerationEntry entry;
                    if (TryGetGenerationEntry(generator, data, out entry, out evaluate))
                    {
                        entity = entry.Entity;
                        if (!entry.IsPending)
                        {
                            OnEntityRetrieved(entity, data);
                            return true;
                        }
                        // A pending entry is handed to a token that waits for a later operation.
                        // With the default factory returning null, the generation is aborted
                        // instead.
                        if ((m_PendingGenerationToken = pendingToken = CreatePendingGenerationToken(entry, data)) == null)
                        {
                            generator.TryAbortGeneration(entry.Entity.Id);
                        }
                        return false;
                    }

                } while (evaluate && !m_IsInitializationFailed);
            }
            return false;
        }

        /// <summary>
        /// Accepts only base group replies whose group type maps to a non-empty model id; anything
        /// else yields no data.
        /// </summary>
        protected virtual bool TryExtractData(Operation operation, out EntityData data)
        {
            UpdateBaseGroupData operationGroupData = operation as UpdateBaseGroupData;
            if (operationGroupData != null)
            {
                string modelId = GetModelId(operationGroupData.Parameters.GroupType);
                if (!string.IsNullOrEmpty(modelId))
                {
                    // The attenuation is negated before it is stored, so a reported attenuation of
                    // 6 becomes -6, the value SetEntityData writes to the group's gain.
                    data = new BasicGroupData(operationGroupData.Parameters.Id, modelId, operationGroupData.Channel, operationGroupData.Parameters.Name, operationGroupData.Parameters.Mute, -operationGroupData.Parameters.OutputAttenuation);
                    return true;
                }
            }
            data = null;
            return false;
        }

        /// <summary>
        /// Channel A maps to the first channel of the first module, and any other channel to the
        /// second; the member is added with TryAdd.
        /// </summary>
        protected virtual void OnEntityRetrieved(IEntity entity, EntityData data)
        {
            IBasicGroup basicGroup = entity as IBasicGroup;
            BasicGroupData info = data as BasicGroupData;
            if (basicGroup != null && info != null)
            {
                Channel channel = info.Channel == ChannelIdentifier.A ? this.m_Amplifier.Modules[0].Channels[0] : this.m_Amplifier.Modules[0].Channels[1];
                basicGroup.Members.TryAdd(channel);
            }
        }

        /// <summary>
        /// A new entry is filled in and completed. An existing entry is checked against the data,
        /// then each conflicting entry is checked. If none matches, another generation is started,
        /// aliasing the data id to the new entity id when it is new. A false return with
        /// re-evaluation set makes the caller's loop try again.
        /// </summary>
        private bool TryGetGenerationEntry(IEntityGenerator generator, EntityData data, out EntityGenerationEntry entry, out bool reevaluate)
        {
            reevaluate = false;
            bool isNew;
            if (generator.TryGetEntryOrStartGeneration(data.Id, data.ModelId, out entry, out isNew))
            {
                if (isNew)
                {
                    TrySetDataAndCompleteGeneration(generator, entry, data, out reevaluate);
                    return !reevaluate;
                }
                if (CheckEntry(entry, data, out reevaluate))
                    return true;
                if (!reevaluate)
                {
                    // ToArray iterates over a snapshot of the conflicts. TryGetEntry overwrites
                    // entry, so after the loop entry refers to the last conflict that was found.
                    foreach (Guid modelConflictId in entry.Conflicts.ToArray())
                    {
                        if (generator.TryGetEntry(modelConflictId, ref entry))
                        {
                            if (CheckEntry(entry, data, out reevaluate))
                                return true;
                            if (reevaluate)
                                return false;
                        }
                    }
                    if(generator.TryStartGeneration(data.ModelId, data.Id, true, ref entry, ref isNew, null))
                    {
                        if (isNew)
                            generator.TryAddAlias(data.Id, entry.Entity.Id);
                        TrySetDataAndCompleteGeneration(generator, entry, data, out reevaluate);
                        return !reevaluate;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Succeeds when the data is applied and either generation is not yet full or completion
        /// succeeds. If the data cannot be applied, the generation is aborted and a retry is
        /// requested.
        /// </summary>
        private bool TrySetDataAndCompleteGeneration(IEntityGenerator generator, EntityGenerationEntry entry, EntityData data, out bool reevaluate)
        {
            reevaluate = false;
            if (SetEntityData(entry.Entity, data, out bool isFullyGenerated))
                return !isFullyGenerated || TryCompleteGeneration(generator, entry, out reevaluate);
            generator.TryAbortGeneration(entry.Entity.Id);
            reevaluate = true;
            return false;
        }

        /// <summary>
        /// A completion that fails is turned into an abort plus a retry request.
        /// </summary>
        private bool TryCompleteGeneration(IEntityGenerator generator, EntityGenerationEntry entry, out bool reevaluate)
        {
            reevaluate = false;
            if (generator.TryCompleteGeneration(entry.Entity.Id))
                return true;
            generator.TryAbortGeneration(entry.Entity.Id);
            reevaluate = true;
            return false;
        }

        /// <summary>
        /// Only a basic group entity paired with basic group data is filled in, copying its name,
        /// gain and mute; in that case it always reports itself fully generated.
        /// </summary>
        protected virtual bool SetEntityData(IEntity entity, EntityData data, out bool isFullyGenerated)
        {
            IBasicGroup bgEntity = entity as IBasicGroup;
            BasicGroupData bgData = data as BasicGroupData;
            if (bgEntity != null && bgData != null)
            {
                bgEntity.Name = bgData.Name;
                bgEntity.ProvideGain.EditableState = bgData.OutputAttenuation;
                bgEntity.Mute.EditableState = bgData.IsMuted;
                isFullyGenerated = true;
                return true;
            }
            isFullyGenerated = false;
            return false;
        }

        /// <summary>
        /// Subclasses return a token to wait on a pending entry; the default null causes an abort.
        /// </summary>
        protected virtual GenerationToken CreatePendingGenerationToken(EntityGenerationEntry entry, EntityData data)
        {
            return null;
        }

        /// <summary>
        /// Only BasicGroup maps to a model id; every other type returns empty, which TryExtractData
        /// rejects.
        /// </summary>
        protected virtual string GetModelId(GroupDataType groupType)
        {
            switch (groupType)
            {
                case GroupDataType.BasicGroup:
                    return GroupUniqueIds.BasicGroup;
            }
            return string.Empty;
        }

        private bool CheckIsProperEntity(IEntity entity, EntityData data)
        {
            // The model id must match before the group's contents are compared.
            return entity.Model.UniqueId.Equals(data.ModelId) && IsProperEntity(entity, data);
        }

        protected virtual bool IsProperEntity(IEntity entity, EntityData data)
        {
            IBasicGroup bgEntity = entity as IBasicGroup;
            if (bgEntity != null)
            {
                BasicGroupData bgData = data as BasicGroupData;
                if (bgData != null)
                {
                    // The incoming mute and gain are passed through the entity's own coercers
                    // before comparing, so stored values match raw device values that coerce to
                    // them. The name must be exactly equal.
                    return bgEntity.Mute.EditableState.Equals(bgEntity.Mute.StateDetails.Coercer.Coerce(bgData.IsMuted, null)) &&
                           bgEntity.ProvideGain.EditableState.Equals(bgEntity.ProvideGain.StateDetails.Coercer.Coerce(bgData.OutputAttenuation, null)) &&
                           bgEntity.Name.Equals(bgData.Name);
                }
            }
            return false;
        }

        private bool CheckEntry(EntityGenerationEntry entry, EntityData data, out bool reevaluate)
        {
            reevaluate = false;
            // Waits up to five minutes for the entry. A wait that times out or yields no result on
            // an aborted entry asks the caller to retry rather than treating the entry as a
            // mismatch.
            if (!(entry.WaitGeneration(TimeSpan.FromMinutes(5))).GetValueOrDefault() && entry.IsAborted)
            {
                reevaluate = true;
                return false;
            }
            if (m_IsInitializationFailed)
            {
                reevaluate = true;
                return false;
            }
            return CheckIsProperEntity(entry.Entity, data);
        }

        /// <summary>
        /// Group values read from the device: OutputAttenuation holds the negated attenuation, and
        /// Channel chooses which channel becomes a member.
        /// </summary>
        protected class BasicGroupData : EntityData
        {
            public BasicGroupData(Guid guid, string modelId, ChannelIdentifier channel, string name, bool isMuted, double outputAttenuation)
                : base(guid, modelId)
            {
                this.Channel = channel;
                this.Name = name;
                this.IsMuted = isMuted;
                this.OutputAttenuation = outputAttenuation;
            }

            public string Name { get; private set; }
            public bool IsMuted { get; private set; }
            public double OutputAttenuation { get; private set; }
            public ChannelIdentifier Channel { get; private set; }
        }

        /// <summary>
        /// Identity shared by all extracted data: the id and model id used to look up or start a
        /// generation.
        /// </summary>
        protected abstract class EntityData
        {
            protected EntityData(Guid id, string modelId)
            {
                this.Id = id;
                this.ModelId = modelId;
            }

            public Guid Id { get; private set; }

            public string ModelId { get; private set; }
        }

        /// <summary>
        /// Ties a pending generation to its data; subclasses decide which later operation completes
        /// it.
        /// </summary>
        protected abstract class GenerationToken
        {
            protected GenerationToken(EntityGenerationEntry entry, EntityData data)
            {
                this.Entry = entry;
                this.Data = data;
            }

            public EntityGenerationEntry Entry { get; private set; }

            public EntityData Data { get; private set; }

            public abstract bool TryCompleteGeneration(Operation operation);
        }

    }
}
