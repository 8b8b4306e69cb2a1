/*
 * Keeps a bindable list of lines, one per speakerable that currently has speaker mates on an
 * entity that supports them, and runs discovery, blinking, adding and removing of those mates.
 * Handlers attached to the audio system, its entities, their standby status and each speakerable's
 * mate collection mostly lead to two background recomputations. One rebuilds the line dictionary
 * and the mate total, and the other recomputes the standby flag. Discovery runs over the
 * supporting entities in parallel and writes one progress text per entity into a dictionary, and
 * each change to it is joined into DiscoveryDetails. Disposal removes the handlers attached in the
 * constructor and on entity addition.
 */
namespace Armonia.UI.ViewModels.OfflineObjectsFinder
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Caliburn.Micro;

    using DalroVio.Audio.Entities;
    using DalroVio.Audio.Entities.Interfaces;
    using DalroVio.Audio.Windows;
    using DalroVio.Audio.Windows.Speakers;
    using DalroVio.Audio.Entities.SpeakerMates;
    using DalroVio.BaseImplementations;
    using DalroVio.Collections.ObjectModel;
    using DalroVio.Collections.Threading;
    using DalroVio.Entities;
    using DalroVio.Entities.Components.Generic;
    using DalroVio.Extensions;
    using DalroVio.MVVM.Windows;
    using DalroVio.MVVM.Windows.Collections;
    using DalroVio.MVVM.Windows.Interfaces;

    public class SpeakerMateDiscoveryManager : DisposablePropertyChangedBase
    {
        private readonly AudioSystem m_audioSystem;
        /// <summary>
        /// Holds one progress text per entity while discovery runs, and every change to it rebuilds
        /// DiscoveryDetails through m_discoveryProgress_CollectionChanged.
        /// </summary>
        private readonly ThreadSafeObservableDictionary<ICanSupportSpeakerMate, string> m_discoveryProgress;
        private readonly IProvideSpeakerMateSettings m_mateSettings;
        /// <summary>
        /// Keyed by speakerable, with Lines as a bindable view of its values; only
        /// updateSupportingDevicesAsync adds or removes entries, and it subscribes or unsubscribes
        /// each wrapper's Mates at the same time.
        /// </summary>
        private readonly ThreadSafeObservableDictionary<ISpeakerable, SpeakerMateLineWrapper> m_speakerMateLines;
        private bool m_anyInStandby;
        private bool m_areAllDiscoveredMatesBlinking;
        /// <summary>
        /// A new source is created for each discovery run and passed to Parallel.ForEachAsync as
        /// the run's token.
        /// </summary>
        private CancellationTokenSource? m_discoveryCancellationTokenSource;
        private string m_discoveryDetails;
        private bool m_isDiscovering;
        private double m_minMeasuredVoltage;
        private int m_totalSpeakerMates;

        public bool AnyInStandby
        {
            get => m_anyInStandby;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_anyInStandby);
        }

        public bool AreAllDiscoveredMatesBlinking
        {
            get => m_areAllDiscoveredMatesBlinking;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_areAllDiscoveredMatesBlinking);
        }

        public string DiscoveryDetails
        {
            get => m_discoveryDetails;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_discoveryDetails);
        }

        public OfflineObjectsFinder Finder { get; }

        public bool IsDiscovering
        {
            get => m_isDiscovering;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_isDiscovering);
        }

        public IReadOnlyBindableList<SpeakerMateLineWrapper> Lines { get; }

        public double MinMeasuredVoltage
        {
            get => m_minMeasuredVoltage;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_minMeasuredVoltage);
        }

        public int TotalSpeakerMates
        {
            get => m_totalSpeakerMates;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_totalSpeakerMates);
        }

        public SpeakerMateDiscoveryManager(OfflineObjectsFinder finder)
        {
            this.Finder = finder;

            m_discoveryProgress = new ThreadSafeObservableDictionary<ICanSupportSpeakerMate, string>();
            // Subscribed before any progress is written, so the very first discovery message
            // already reaches DiscoveryDetails.
            m_discoveryProgress.CollectionChanged += this.m_discoveryProgress_CollectionChanged;

            m_speakerMateLines = new ThreadSafeObservableDictionary<ISpeakerable, SpeakerMateLineWrapper>();
            Lines = m_speakerMateLines.Values.AsBindable();

            m_mateSettings = IoC.Get<IProvideSpeakerMateSettings>();
            m_mateSettings.SpeakerMateSettingsChanged += this.mateSettings_SpeakerMateSettingsChanged;
            // Written to the field rather than the property, so no change notification is raised
            // during construction; later changes arrive through
            // mateSettings_SpeakerMateSettingsChanged.
            m_minMeasuredVoltage = m_mateSettings.SpeakerMateMinMeasuredVoltage;

            m_audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
            m_audioSystem.EntityAdded += this.audioSystem_EntityAdded;
            m_audioSystem.EntityRemoved += this.audioSystem_EntityRemoved;

            // Picks up entities that already exist, since EntityAdded fires only for later
            // additions, and attaches the same per-entity handlers as audioSystem_EntityAdded.
            foreach (var canSupportSpeakerMate in m_audioSystem.Entities.OfType<ICanSupportSpeakerMate>())
            {
                if (canSupportSpeakerMate is ISupportStandby supportStandby)
                    supportStandby.StandbyStatus.PropertyChanged += this.standbyStatus_PropertyChanged;

                canSupportSpeakerMate.InitializationSucceeded += this.supportSpeakerMate_InitializationSucceeded;
                canSupportSpeakerMate.PropertyChanged += this.supportSpeakerMate_PropertyChanged;

                foreach (var speakerable in canSupportSpeakerMate.Speakerables)
                    speakerable.SpeakerMates.CollectionChanged += this.speakerMates_CollectionChanged;
            }

            // Both recomputations run after every handler is attached, so a change that lands
            // between subscription and the first pass still starts a fresh pass.
            this.updateSupportingDevicesAsync();
            this.updateAnyInStandbyAsync();
        }

        /// <summary>
        /// Entities that cannot support speaker mates are ignored; a supporting entity gets the
        /// same handlers the constructor attaches, followed by both recomputations.
        /// </summary>
        private void audioSystem_EntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (e.Entity is not ICanSupportSpeakerMate canSupportSpeakerMate)
                return;

            if (e.Entity is ISupportStandby supportStandby)
                supportStandby.StandbyStatus.PropertyChanged += this.standbyStatus_PropertyChanged;

            canSupportSpeakerMate.InitializationSucceeded += this.supportSpeakerMate_InitializationSucceeded;
            canSupportSpeakerMate.PropertyChanged += this.supportSpeakerMate_PropertyChanged;

            foreach (var speakerable in canSupportSpeakerMate.Speakerables)
                speakerable.SpeakerMates.CollectionChanged += this.speakerMates_CollectionChanged;

            this.updateSupportingDevicesAsync();
            this.updateAnyInStandbyAsync();
        }

        /// <summary>
        /// Detaches the handlers attached on addition, then recomputes, so lines for speakerables
        /// of the removed entity are dropped when they no longer appear among the supporting
        /// entities.
        /// </summary>
        private void audioSystem_EntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            if (e.Entity is not ICanSupportSpeakerMate canSupportSpeakerMate)
                return;

            if (e.Entity is ISupportStandby supportStandby)
                supportStandby.StandbyStatus.PropertyChanged -= this.standbyStatus_PropertyChanged;

            canSupportSpeakerMate.InitializationSucceeded -= this.supportSpeakerMate_InitializationSucceeded;
            canSupportSpeakerMate.PropertyChanged -= this.supportSpeakerMate_PropertyChanged;

            foreach (var speakerable in canSupportSpeakerMate.Speakerables)
                speakerable.SpeakerMates.CollectionChanged -= this.speakerMates_CollectionChanged;

            this.updateSupportingDevicesAsync();
            this.updateAnyInStandbyAsync();
        }

        private void m_discoveryProgress_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Joins the texts with newlines in the dictionary's value order; for example, values
            // "A: Found 3" and "" give "A: Found 3\n", so an entity whose channels have all
            // finished leaves an empty line until Finished removes it.
            this.DiscoveryDetails = String.Join('\n', m_discoveryProgress.Values);
        }

        private void mates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only recounts; a change inside a line's Mates does not add or remove lines.
            updateTotalMates();
        }

        private void mateSettings_SpeakerMateSettingsChanged(object? sender, EventArgs e)
        {
            this.MinMeasuredVoltage = m_mateSettings.SpeakerMateMinMeasuredVoltage;
        }

        private void speakerMates_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // A speakerable that gains its first mate or loses its last one must gain or lose its
            // line, so the full rebuild runs rather than just the recount.
            this.updateSupportingDevicesAsync();
        }

        private void standbyStatus_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only RemoteState changes can alter AnyInStandby; other standby properties are
            // ignored.
            if (e.PropertyName == nameof(IRemoteComponent<bool>.RemoteState))
                this.updateAnyInStandbyAsync();
        }

        private void supportSpeakerMate_InitializationSucceeded(object? sender, InitializationSucceededEventArgs e)
        {
            this.updateSupportingDevicesAsync();
        }

        private void supportSpeakerMate_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // SupportsSpeakerMate is a filter in both recomputations, so toggling it reruns both.
            if (e.PropertyName == nameof(ICanSupportSpeakerMate.SupportsSpeakerMate))
            {
                this.updateSupportingDevicesAsync();
                this.updateAnyInStandbyAsync();
            }
        }

        /// <summary>
        /// Copies each speakerable's mates before clearing, because clearing empties the collection
        /// being read; each copied mate is then unassigned from every speaker in the system, not
        /// only its owner. For example, 2 speakerables with 3 mates each and 4 speakers give 24
        /// unassign calls.
        /// </summary>
        private void removeSpeakerMatesFromLines(params ISpeakerable[] speakerables)
        {
            var speakers = m_audioSystem.Entities.OfType<ISpeaker>()
                                        .ToList();
            foreach (var speakerable in speakerables)
            {
                var matesToUnassign = speakerable.SpeakerMates.ToList();

                speakerable.ClearSpeakerMates();

                foreach (var mate in matesToUnassign)
                    foreach (var item in speakers)
                        item.UnassignSpeakerMate(mate);
            }
        }

        private void updateAnyInStandbyAsync()
        {
            Task.Factory.StartNewRecursive(() =>
            {
                // True when at least one supporting entity that also implements ISupportStandby
                // reports RemoteState true; entities without standby support never count, and no
                // matching entity gives false.
                this.AnyInStandby = m_audioSystem.Entities.OfType<ICanSupportSpeakerMate>()
                                                          .Where(x => x.SupportsSpeakerMate)
                                                          .OfType<ISupportStandby>()
                                                          .Any(x => x.StandbyStatus.RemoteState);
            });
        }

        /// <summary>
        /// Gathers every speakerable with at least one mate on a supporting entity into check and
        /// adds a wrapper for any that has no line yet. It then removes and disposes lines whose
        /// key is not in check. For example, with lines {A, B} and mates now on A and C, C gains a
        /// line and B's line is unsubscribed and disposed.
        /// </summary>
        private void updateSupportingDevicesAsync()
        {
            Task.Factory.StartNewRecursive(() =>
            {
                var check = new List<ISpeakerable>();
                // The token is held across the add pass and the prune pass, so the membership
                // checks and the changes they lead to happen under one lock acquisition.
                using (var readToken = m_speakerMateLines.Lock.CreateUpgradeableReadToken())
                {
                    readToken.Acquire();

                    foreach (var entity in m_audioSystem.Entities.OfType<ICanSupportSpeakerMate>()
                                                                 .Where(x => x.SupportsSpeakerMate))
                        foreach (var speakerable in entity.Speakerables.Where(x => x.SpeakerMates.Count > 0))
                        {
                            check.Add(speakerable);

                            if (!m_speakerMateLines.ContainsKey(speakerable))
                            {
                                var wrapper = new SpeakerMateLineWrapper(this, speakerable);
                                wrapper.Mates.CollectionChanged += this.mates_CollectionChanged;
                                m_speakerMateLines.Add(speakerable, wrapper);
                            }
                        }

                    // The keys to remove are copied with ToList before removal, since removing
                    // entries while enumerating Keys would invalidate the enumeration.
                    foreach (var speakerable in m_speakerMateLines.Keys.Where(x => !check.Contains(x))
                                                                       .ToList())
                        if (m_speakerMateLines.Remove(speakerable, out var removed))
                        {
                            removed.Mates.CollectionChanged -= this.mates_CollectionChanged;
                            removed.Dispose();
                        }
                }

                // Runs after the lock token is released and on every rebuild, because added or
                // removed lines change the total even when no single Mates collection changed.
                this.updateTotalMates();
            });
        }

        private void updateTotalMates()
        {
            // Sums the mate counts over all lines; for example, lines with 3 and 2 mates give 5,
            // and no lines give 0.
            TotalSpeakerMates = m_speakerMateLines.Values.Sum(x => x.Mates.Count);
        }

        internal void OnMateBlinkChanged()
        {
            // All over an empty sequence is true, so with no lines or no mates the flag becomes
            // true.
            AreAllDiscoveredMatesBlinking = this.Lines.SelectMany(x => x.Mates)
                                                      .All(x => x.IsBlinking);
        }

        protected override void DisposeManagedResources()
        {
            m_mateSettings.SpeakerMateSettingsChanged -= this.mateSettings_SpeakerMateSettingsChanged;
            m_audioSystem.EntityAdded -= this.audioSystem_EntityAdded;
            // Walks the entities present now and detaches every per-entity handler the constructor
            // and audioSystem_EntityAdded attach.
            foreach (var entity in m_audioSystem.Entities.OfType<ICanSupportSpeakerMate>())
            {
                entity.InitializationSucceeded -= this.supportSpeakerMate_InitializationSucceeded;
                entity.PropertyChanged -= this.supportSpeakerMate_PropertyChanged;

                if (entity is ISupportStandby supportStandby)
                    supportStandby.StandbyStatus.PropertyChanged -= this.standbyStatus_PropertyChanged;

                foreach (var speakerable in entity.Speakerables)
                    speakerable.SpeakerMates.CollectionChanged -= this.speakerMates_CollectionChanged;
            }

            m_audioSystem.EntityRemoved -= this.audioSystem_EntityRemoved;
            Lines.TryDisposeIfPossible();
            m_speakerMateLines.Dispose();
            foreach (var item in m_speakerMateLines.Values)
            {
                item.Mates.CollectionChanged -= this.mates_CollectionChanged;
                item.Dispose();
            }
            m_speakerMateLines.Clear();

            base.DisposeManagedResources();
        }

        public void AddAllSpeakerMates()
        {
            // Only lines not yet added are offered, and all of them go into a single modal.
            var listToAdd = this.Lines.Where(x => !x.IsAdded)
                                      .ToList();
            // With nothing left to add, no modal is opened.
            if (listToAdd.Count <= 0)
                return;

            var modalToShow = new SpeakerMateAddModal(this.Finder, listToAdd);
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, modalToShow);
        }

        public void AddSpeakerMates(SpeakerMateLineWrapper wrapper)
        {
            // A line that is already added is ignored, so the modal never receives it.
            if (wrapper.IsAdded)
                return;

            var modalToShow = new SpeakerMateAddModal(this.Finder, wrapper.ToEnumerable());
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, modalToShow);
        }

        public void BlinkAllSpeakerMates()
        {
            // The target state is the inverse of the aggregate flag: if every mate blinks, all are
            // stopped; otherwise all are told to blink, including those already blinking.
            var shouldBlink = !this.AreAllDiscoveredMatesBlinking;
            // Each mate's Blink call runs in parallel with the token supplied by
            // Parallel.ForEachAsync.
            Task.Factory.StartNewSingle(() => Parallel.ForEachAsync(this.Lines.SelectMany(x => x.Mates), async (wrapper, ct) => await wrapper.Mate.Blink(shouldBlink, ct)));
        }

        public void BlinkSpeakerMate(SpeakerMateWrapper wrapper)
        {
            // Toggles a single mate from its own current IsBlinking, independent of the aggregate
            // flag.
            Task.Factory.StartNew(async () => await wrapper.Mate.Blink(!wrapper.Mate.IsBlinking, default(CancellationToken)));
        }

        public void DiscoverySpeakerMates()
        {
            // Checked here to avoid queueing a task, and again inside the task because
            // IsDiscovering is set only once the task runs.
            if (this.IsDiscovering)
                return;

            Task.Factory.StartNewSingle(async () =>
            {
                if (this.IsDiscovering)
                    return;

                this.IsDiscovering = true;
                try
                {
                    // Takes a snapshot of the entities supporting speaker mates when the run
                    // starts; entities added or toggled during the run are not part of it.
                    var entities = m_audioSystem.Entities.OfType<ICanSupportSpeakerMate>()
                                                         .Where(x => x.SupportsSpeakerMate)
                                                         .ToList();
                    m_discoveryCancellationTokenSource = new CancellationTokenSource();
                    await Parallel.ForEachAsync(entities,
                                                m_discoveryCancellationTokenSource.Token,
                                                async (entity, cancellationToken) =>
                                                {
                                                    // One status line per channel of this entity, so
                                                    // several channels retrieving at once each show
                                                    // their own line under the entity's header.
                                                    var inProgressChannels = new ThreadSafeDictionary<int, string>();

                                                    if (!(await entity.DiscoverySpeakerMates((phase, channel, speakerMateId, currentIndex, total) =>
                                                        {
                                                            // Progress callback; indexes and channels are shown
                                                            // 1-based. For example, channel 0, currentIndex 2
                                                            // and total 5 give "SpeakerMate 3 of 5 in channel
                                                            // 1".
                                                            switch (phase)
                                                            {
                                                                case SpeakerMateDiscoveryPhase.Started:
                                                                    this.m_discoveryProgress[entity] = $"{entity.Name} ({entity.CommunicationAddress}): Discovering...";
                                                                    break;
                                                                case SpeakerMateDiscoveryPhase.FoundMates:
                                                                    this.m_discoveryProgress[entity] = $"{entity.Name} ({entity.CommunicationAddress}): Found {total}";
                                                                    break;
                                                                case SpeakerMateDiscoveryPhase.RetrievingInfos:
                                                                    inProgressChannels[channel!.Value] = $"Retrieving informations for SpeakerMate {(currentIndex is null ? null : currentIndex + 1)} of {total} in channel {(channel is null ? null : channel + 1)}";
                                                                    this.m_discoveryProgress[entity] = $"{entity.Name} ({entity.CommunicationAddress}):\n\t{String.Join("\n\t", inProgressChannels.Values)}";
                                                                    break;
                                                                case SpeakerMateDiscoveryPhase.RetrievingInfosFinished:
                                                                    inProgressChannels.Remove(channel!.Value);
                                                                    // When the last channel of the entity finishes, its
                                                                    // entry is set to an empty string rather than
                                                                    // removed; only the Finished phase removes it.
                                                                    this.m_discoveryProgress[entity] = inProgressChannels.Count <= 0
                                                                        ? ""
                                                                        : $"{entity.Name} ({entity.CommunicationAddress}):\n\t{String.Join("\n\t", inProgressChannels.Values)}";
                                                                    break;
                                                                case SpeakerMateDiscoveryPhase.Finished:
                                                                    this.m_discoveryProgress.Remove(entity);
                                                                    break;
                                                                default:
                                                                    // Any phase not listed throws, and the exception
                                                                    // escapes the callback into the discovery call.
                                                                    throw new ArgumentOutOfRangeException(nameof(phase), phase, null);
                                                            }
                                                        }, cancellationToken)).Item1)
                                                        return;
                                                });

                    // Waits one second before clearing the remaining progress, so DiscoveryDetails
                    // keeps its last content for that long.
                    await Task.Delay(1000);
                    this.m_discoveryProgress.Clear();
                }
                catch (Exception e)
                {
                    // Exceptions from any entity are logged here rather than propagated, and the
                    // finally block still resets IsDiscovering so a new run can start.
                    e.LogAsError();
                }
                finally
                {
                    this.IsDiscovering = false;
                }
            });
        }

        public void RemoveAllSpeakerMates()
        {
            // Takes the speakerable of every current line; the lines themselves change only when
            // the next rebuild runs.
            this.removeSpeakerMatesFromLines(this.Lines.Select(x => x.Speakerable)
                                                       .ToArray());
        }

        public void RemoveAllSpeakerMatesExceptThis(SpeakerMateLineWrapper wrapper)
        {
            // Leaves out the given line's speakerable by reference comparison and clears all the
            // others.
            this.removeSpeakerMatesFromLines(this.Lines.Select(x => x.Speakerable)
                                                       .Where(x => x != wrapper.Speakerable)
                                                       .ToArray());
        }

        public void RemoveSpeakerMates(SpeakerMateLineWrapper wrapper)
        {
            // Clears one line's speakerable, unassigning its mates from all speakers.
            this.removeSpeakerMatesFromLines(wrapper.Speakerable);
        }

        public void SetAllMatesToAuto(SpeakerMateLineWrapper wrapper)
        {
            // Writes 0 to Position of each mate wrapper in the line; a line with no mates is left
            // unchanged.
            foreach (var item in wrapper.Mates)
                item.Position = 0;
        }
    }
}
