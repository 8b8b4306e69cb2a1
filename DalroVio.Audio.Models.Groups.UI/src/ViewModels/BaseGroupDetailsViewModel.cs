/*
 * Keeps a tab's view of a group's members in step with the audio system. Member amplifier GUIDs
 * are looked up as entities and split into amplifiers, passive speakers and active speakers. Each
 * entity is wrapped and placed under the rack or array group it currently links to. A rebuild is
 * started when the model is assigned, when the member collection changes, or when a wrapped entity
 * reports an IsRacked or IsGroupped change. All five wrapper dictionaries share one reader-writer
 * lock, and a rebuild holds its write token while it adds, moves and removes wrappers. Disposal
 * unhooks every handler and disposes every wrapper.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities.Grouping;
using DalroVio.Windows.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Collections;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DalroVio.Audio.Models.Groups.UI.ViewModels
{
    /// <summary>
    /// Supplies the rack and array-group wrappers that a group tab binds to; IsInAlarm is fixed at
    /// false for this tab.
    /// </summary>
    public abstract class BaseGroupDetailsViewModel : BaseEntityViewModel<BasicGroup>,
        BaseGroupEntityViewModel.IGroupTabViewModel
    {
        #region Fields

        /// <summary>
        /// Active speakers reuse SpeakerWrapper but are kept apart from m_speakerWrappers, because
        /// they are subscribed only when they implement IArrayGroupableEntity.
        /// </summary>
        private readonly ThreadSafeDictionary<IActiveSpeaker, SpeakerWrapper> m_activeSpeakerWrappers;
        /// <summary>
        /// Keyed by IEntity because every member entity that is neither kind of speaker lands here.
        /// </summary>
        private readonly ThreadSafeDictionary<IEntity, AmplifierWrapper> m_amplifierWrappers;
        /// <summary>
        /// Observable, so the ArrayGroups view reflects wrappers added or removed by a rebuild.
        /// </summary>
        private readonly ThreadSafeObservableDictionary<IGroup, ArrayGroupWrapper> m_arrayGroupWrappers;
        private readonly AudioSystem m_audioSystem;
#pragma warning disable IDE0052 // Remove unread private members
        private readonly ThreadSafeObservableDictionary<IRack, RackWrapper> m_rackWrappers;
        private readonly ThreadSafeDictionary<ISpeaker, SpeakerWrapper> m_speakerWrappers;
        /// <summary>
        /// Passed to every dictionary, so one write token covers all of them together.
        /// </summary>
        private readonly ReaderWriterLockSlim m_wrappersLock;

        #endregion Fields

        #region Properties
#pragma warning restore IDE0052 // Remove unread private members
        public bool IsInAlarm => false;
        /// <summary>
        /// Created once in the constructor as a bindable view over the wrapper values and never
        /// reassigned.
        /// </summary>
        public ReadOnlyBindableCollection<ArrayGroupWrapper> ArrayGroups { get; }
        public ReadOnlyBindableCollection<RackWrapper> Racks { get; }

        #endregion Properties

        #region Constructors

        protected BaseGroupDetailsViewModel()
        {
            //Locks and dictionaries
            m_wrappersLock = new ReaderWriterLockSlim();
            // Sharing m_wrappersLock lets updateMembersWrappers hold a single write token while it
            // edits racks, array groups and entity wrappers as one step.
            m_arrayGroupWrappers = new ThreadSafeObservableDictionary<IGroup, ArrayGroupWrapper>(m_wrappersLock);
            m_rackWrappers = new ThreadSafeObservableDictionary<IRack, RackWrapper>(m_wrappersLock);
            m_amplifierWrappers = new ThreadSafeDictionary<IEntity, AmplifierWrapper>(m_wrappersLock);
            m_speakerWrappers = new ThreadSafeDictionary<ISpeaker, SpeakerWrapper>(m_wrappersLock);
            m_activeSpeakerWrappers = new ThreadSafeDictionary<IActiveSpeaker, SpeakerWrapper>(m_wrappersLock);

            //Get entities
            m_audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;

            //Private collections const bindings
            Racks = m_rackWrappers.Values.AsBindable();
            // Changes made by later rebuilds reach these views through the observable
            // dictionaries, not by replacing the properties.
            ArrayGroups = m_arrayGroupWrappers.Values.AsBindable();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Only IsGroupped starts a rebuild. A speaker that joins another array group then has its
        /// wrapper moved to that group's wrapper.
        /// </summary>
        private void arrayGroupable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IArrayGroupableEntity.IsGroupped))
                updateMembersWrappersAsync();
        }

        /// <summary>
        /// Every kind of change, including reset, leads to the same full rebuild, so the action in
        /// e is ignored.
        /// </summary>
        private void members_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => updateMembersWrappersAsync();

        /// <summary>
        /// Only IsRacked starts a rebuild, which rereads LinkedRack and moves the amplifier wrapper
        /// to its new rack.
        /// </summary>
        private void rackableEntity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IRackableEntity.IsRacked))
                updateMembersWrappersAsync();
        }

        /// <summary>
        /// Rebuilds all wrappers from the current members: it adds wrappers for new entities, moves
        /// existing ones to their current rack or array group, and removes wrappers for entities
        /// that are no longer members.
        /// </summary>
        private void updateMembersWrappers()
        {
            // With no model the list is empty, so the rebuild removes every wrapper. Distinct
            // merges duplicates: members on amplifiers A, A, B give [A, B].
            var entitiesIds = Model?.Members.Select(x => x.AmplifierGuid).Distinct().ToList() ?? new List<Guid>();

            //Split the member entities by kind
            var amplifiers = new List<IEntity>();
            var speakers = new List<ISpeaker>();
            var activeSpeakers = new List<IActiveSpeaker>();
            foreach (var item in m_audioSystem
                .Entities
                .Where(x => entitiesIds.Contains(x.Id)))
            {
                // ISpeaker is tested first, so an entity implementing both speaker interfaces is
                // treated as a passive speaker.
                if (item is ISpeaker speaker)
                    speakers.Add(speaker);
                else if (item is IActiveSpeaker activeSpeaker)
                    activeSpeakers.Add(activeSpeaker);
                else amplifiers.Add(item);
            }

            // The entity scan above runs before the write token is acquired; only the dictionary
            // and wrapper edits run under the token.
            using (var writeLock = m_wrappersLock.CreateWriteToken())
            {
                writeLock.Acquire();

                //Create lists
                var existingRacks = new List<IRack>();
                var existingArrayGroups = new List<IGroup>();

                //Add new wrappers
                foreach (var amplifier in amplifiers)
                {
                    // The handler is attached only when the wrapper is first created, so repeated
                    // rebuilds don't stack subscriptions.
                    if (!m_amplifierWrappers.TryGetValue(amplifier, out var amplifierWrapper))
                    {
                        if (amplifier is IRackableEntity rackableEntity)
                            rackableEntity.PropertyChanged += rackableEntity_PropertyChanged;
                        m_amplifierWrappers[amplifier] = amplifierWrapper = new AmplifierWrapper(amplifier);
                    }

                    // The rack is read on every rebuild, so an amplifier whose LinkedRack has
                    // changed follows it.
                    var rack = amplifierWrapper.LinkedRack;
                    existingRacks.AddIfNotExist(rack);
                    if (!m_rackWrappers.TryGetValue(rack, out var rackWrapper))
                        m_rackWrappers[rack] = rackWrapper = new RackWrapper(rack);

                    rackWrapper.Amplifiers.AddIfNotExist(amplifierWrapper);
                    // Taking the amplifier out of every other rack wrapper means a moved amplifier
                    // leaves its old rack.
                    foreach (var wrapper in m_rackWrappers.Values.Where(x => x != rackWrapper))
                        wrapper.Amplifiers.Remove(amplifierWrapper);
                }
                foreach (var speaker in speakers)
                {
                    if (!m_speakerWrappers.TryGetValue(speaker, out var speakerWrapper))
                    {
                        // Passive speakers are always subscribed. Active speakers below are
                        // subscribed only if they are groupable.
                        speaker.PropertyChanged += arrayGroupable_PropertyChanged;
                        m_speakerWrappers[speaker] = speakerWrapper = new SpeakerWrapper(speaker);
                    }

                    var arrayGroup = speakerWrapper.LinkedArrayGroup;
                    existingArrayGroups.AddIfNotExist(arrayGroup);
                    if (!m_arrayGroupWrappers.TryGetValue(arrayGroup, out var arrayGroupWrapper))
                        m_arrayGroupWrappers[arrayGroup] = arrayGroupWrapper = new ArrayGroupWrapper(arrayGroup);

                    arrayGroupWrapper.Speakers.AddIfNotExist(speakerWrapper);
                    foreach (var wrapper in m_arrayGroupWrappers.Values.Where(x => x != arrayGroupWrapper))
                        wrapper.Speakers.Remove(speakerWrapper);
                }
                foreach (var activeSpeaker in activeSpeakers)
                {
                    if (!m_activeSpeakerWrappers.TryGetValue(activeSpeaker, out var speakerWrapper))
                    {
                        if (activeSpeaker is IArrayGroupableEntity arrayGroupableEntity)
                            arrayGroupableEntity.PropertyChanged += arrayGroupable_PropertyChanged;
                        m_activeSpeakerWrappers[activeSpeaker] = speakerWrapper = new SpeakerWrapper(activeSpeaker);
                    }

                    var arrayGroup = speakerWrapper.LinkedArrayGroup;
                    existingArrayGroups.AddIfNotExist(arrayGroup);
                    if (!m_arrayGroupWrappers.TryGetValue(arrayGroup, out var arrayGroupWrapper))
                        m_arrayGroupWrappers[arrayGroup] = arrayGroupWrapper = new ArrayGroupWrapper(arrayGroup);

                    arrayGroupWrapper.Speakers.AddIfNotExist(speakerWrapper);
                    foreach (var wrapper in m_arrayGroupWrappers.Values.Where(x => x != arrayGroupWrapper))
                        wrapper.Speakers.Remove(speakerWrapper);
                }

                //Remove old wrappers
                foreach (var (existingAmplifier, existingAmplifierWrapper) in m_amplifierWrappers
                    .Where(x => !amplifiers.Contains(x.Key))
                    .ToList())
                {
                    // ToList above takes a snapshot, so entries can be removed while the stale set
                    // is walked. The order here is remove, unhook, detach from all racks, then
                    // dispose.
                    m_amplifierWrappers.Remove(existingAmplifier);
                    if (existingAmplifier is IRackableEntity rackableEntity)
                        rackableEntity.PropertyChanged -= rackableEntity_PropertyChanged;
                    foreach (var wrapper in m_rackWrappers.Values)
                        wrapper.Amplifiers.Remove(existingAmplifierWrapper);
                    existingAmplifierWrapper.Dispose();
                }
                foreach (var (existingSpeaker, existingSpeakerWrapper) in m_speakerWrappers
                    .Where(x => !speakers.Contains(x.Key))
                    .ToList())
                {
                    m_speakerWrappers.Remove(existingSpeaker);
                    existingSpeaker.PropertyChanged -= arrayGroupable_PropertyChanged;
                    foreach (var wrapper in m_arrayGroupWrappers.Values)
                        wrapper.Speakers.Remove(existingSpeakerWrapper);
                    existingSpeakerWrapper.Dispose();
                }
                foreach (var (existingSpeaker, existingSpeakerWrapper) in m_activeSpeakerWrappers
                    .Where(x => !activeSpeakers.Contains(x.Key))
                    .ToList())
                {
                    m_activeSpeakerWrappers.Remove(existingSpeaker);
                    if (existingSpeaker is IArrayGroupableEntity arrayGroupableEntity)
                        arrayGroupableEntity.PropertyChanged -= arrayGroupable_PropertyChanged;
                    foreach (var wrapper in m_arrayGroupWrappers.Values)
                        wrapper.Speakers.Remove(existingSpeakerWrapper);
                    existingSpeakerWrapper.Dispose();
                }
                // A rack goes if no current amplifier links to it or it has been left empty. For
                // example, an amplifier moved from rack R1 to R2 leaves R1 with zero amplifiers,
                // so R1 is removed.
                foreach (var (existingRack, existingRackWrapper) in m_rackWrappers
                    .Where(x => !existingRacks.Contains(x.Key) || x.Value.Amplifiers.Count == 0)
                    .ToList())
                {
                    m_rackWrappers.Remove(existingRack);
                    existingRackWrapper.Dispose();
                }
                // Array groups are pruned the same way: they are dropped when no speaker links to
                // them or when they have no speakers left.
                foreach (var (existingArrayGroup, existingArrayGroupWrapper) in m_arrayGroupWrappers
                    .Where(x => !existingArrayGroups.Contains(x.Key) || x.Value.Speakers.Count == 0)
                    .ToList())
                {
                    m_arrayGroupWrappers.Remove(existingArrayGroup);
                    existingArrayGroupWrapper.Dispose();
                }
            }
        }

        /// <summary>
        /// Each trigger starts its own task. Several rebuilds can therefore run at once, but their
        /// write sections wait on the shared lock.
        /// </summary>
        private void updateMembersWrappersAsync()
        {
            // The call returns without waiting, so wrappers are not yet current when an event
            // handler returns.
            Task.Factory.StartNewRecursive(updateMembersWrappers);
        }

        /// <summary>
        /// Unhooking the members handler first stops new rebuilds from being triggered while
        /// teardown runs.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.Model.Members.CollectionChanged -= members_CollectionChanged;

            // The bindable views are disposed before the dictionaries they are built on.
            Racks.Dispose();
            ArrayGroups.Dispose();

            m_rackWrappers.Values.DisposeAll();
            m_rackWrappers.Clear();
            m_rackWrappers.Dispose();

            m_arrayGroupWrappers.Values.DisposeAll();
            m_arrayGroupWrappers.Clear();
            m_arrayGroupWrappers.Dispose();

            // The entity wrapper dictionaries get no Dispose call here. Each entry's handler is
            // removed and its wrapper disposed, then the dictionary is cleared.
            foreach (var (entity, amplifierWrapper) in m_amplifierWrappers)
            {
                if (entity is IRackableEntity rackableEntity)
                    rackableEntity.PropertyChanged -= rackableEntity_PropertyChanged;
                amplifierWrapper.Dispose();
            }
            m_amplifierWrappers.Clear();

            foreach (var (speaker, speakerWrapper) in m_speakerWrappers)
            {
                speaker.PropertyChanged -= arrayGroupable_PropertyChanged;
                speakerWrapper.Dispose();
            }
            m_speakerWrappers.Clear();

            foreach (var (speaker, speakerWrapper) in m_activeSpeakerWrappers)
            {
                if (speaker is IArrayGroupableEntity arrayGroupableEntity)
                    arrayGroupableEntity.PropertyChanged -= arrayGroupable_PropertyChanged;
                speakerWrapper.Dispose();
            }
            m_activeSpeakerWrappers.Clear();

            base.DisposeManagedResources();
        }

        /// <summary>
        /// The tab title comes from the localized Members resource.
        /// </summary>
        protected override string GetDisplayName()
            => LocalizationManager.GetResource<string>(AudioCommonTextKeys.Members);

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            // Subscribing after base.OnModelAssigned uses the Model that call has set. The
            // following call does the first build.
            Model.Members.CollectionChanged += members_CollectionChanged;
            updateMembersWrappersAsync();
        }

        #endregion Methods
    }
}
