/*
 * Keeps the zone and subzone selection for a patching view, gated by the flags of
 * ZnSzPatchingSelectionMode. It mirrors the audio system's zones as ZonePatchingWrapper items,
 * adding and removing them on EntityAdded and EntityRemoved, and drops selected subzones that no
 * longer belong to any zone. Clicks, TrySelect and RemoveSelected change the two thread-safe
 * selection lists, and each real change raises SelectedZonesChanged or SelectedSubZonesChanged;
 * the wrappers listen to the subzone event to expand themselves. Dispose unhooks the handlers,
 * disposes the wrappers and empties the selections without raising events.
 */
using DalroVio.BaseImplementations;
using DalroVio.Extensions;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Collections.Threading;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DalroVio.Audio.Controls.ViewModels
{
    public class ZonesAndSubZonesPatchingViewModel : DisposablePropertyChangedBase
    {
        //**********************************************************************
        // Private Fields
        //**********************************************************************
        #region [.private fields.]
        private readonly AudioSystem m_audioSystem;
        /// <summary>
        /// The writable lists stay private; SelectedSubZones, SelectedZones and Zones expose
        /// read-only bindable views of them.
        /// </summary>
        private readonly ThreadSafeObservableCollection<ISubZone> m_selectedSubZones;
        private readonly ThreadSafeObservableCollection<IZone> m_selectedZones;
        private readonly ThreadSafeObservableCollection<ZonePatchingWrapper> m_zones;
        private string m_searchFilter;
        private ZnSzPatchingSelectionMode m_selectionMode;
        #endregion
        //**********************************************************************
        // Events
        //**********************************************************************
        #region [.events.]
        public event EventHandler<SelectedZonesChangedEventArgs> SelectedZonesChanged;
        public event EventHandler<SelectedSubZonesChangedEventArgs> SelectedSubZonesChanged;
        #endregion
        //**********************************************************************
        // Public Properties
        //**********************************************************************
        #region [.public properties.]
        public IReadOnlyBindableList<IZone> SelectedZones { get; }
        public IZone FirstSelectedZone => m_selectedZones.FirstOrDefault();
        public ISubZone FirstSelectedSubZone => m_selectedSubZones.FirstOrDefault();
        public IReadOnlyBindableList<ISubZone> SelectedSubZones { get; }
        public ZnSzPatchingSelectionMode SelectionMode
        {
            get { return m_selectionMode; }
            // Private setter: callers change the mode through ChangeSelectionMode, which also
            // clears selections the new mode disallows.
            private set
            {
                if (m_selectionMode == value)
                    return;
                m_selectionMode = value;
                OnPropertyChanged(nameof(SelectionMode));
            }
        }
        public string SearchFilter
        {
            get { return m_searchFilter; }
            set
            {
                if (m_searchFilter == value)
                    return;
                m_searchFilter = value;
                OnPropertyChanged(nameof(SearchFilter));
            }
        }
        public IReadOnlyBindableList<ZonePatchingWrapper> Zones { get; }
        #endregion
        //**********************************************************************
        // Construction
        //**********************************************************************
        public ZonesAndSubZonesPatchingViewModel(ZnSzPatchingSelectionMode selectionMode)
        {
            // The collections are created before the replay below, because AudioSystem_EntityAdded
            // adds to m_zones and each new wrapper subscribes to this object's events.
            m_selectionMode = selectionMode;
            m_zones = new ThreadSafeObservableCollection<ZonePatchingWrapper>();
            Zones = m_zones.AsReadOnlyBindable();
            m_selectedSubZones = new ThreadSafeObservableCollection<ISubZone>();
            SelectedSubZones = m_selectedSubZones.AsReadOnlyBindable();
            m_selectedZones = new ThreadSafeObservableCollection<IZone>();
            SelectedZones = m_selectedZones.AsReadOnlyBindable();
            // The zones already in the audio system get their wrappers here; EntityAdded brings the
            // later ones.
            m_audioSystem = Caliburn.Micro.IoC.Get<IAudioPluginHost>().AudioSystem;
            foreach (var zone in m_audioSystem.Entities.OfType<IZone>())
                AudioSystem_EntityAdded(m_audioSystem, new DalroVio.Entities.EntityAddedEventArgs(zone));
            m_audioSystem.EntityAdded += AudioSystem_EntityAdded;
            m_audioSystem.EntityRemoved += AudioSystem_EntityRemoved;
        }

        public virtual void Item_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking a zone or a subzone toggles its selection:
            // - if it's already selected, we remove it from the selection
            // - if it's not selected, we try to select it
            if (!(sender is FrameworkElement element)) return;
            switch (element.DataContext)
            {
                case ZonePatchingWrapper zonePatching:
                    // The write token is held across the Contains test and the change, so the
                    // toggle decision and its action happen under one lock; break leaves the using
                    // block and releases the token.
                    using (var token = m_selectedZones.Lock.CreateWriteToken())
                    {
                        token.Acquire();
                        if (m_selectedZones.Contains(zonePatching.Zone))
                        {
                            RemoveSelected(zonePatching.Zone);
                            break;
                        }
                        // Not selected yet, but TrySelect may still refuse, for example when the
                        // mode lacks SingleZone, and it may clear other selections first.
                        TrySelect(zonePatching.Zone);
                    }
                    break;
                case SubZonePatchingWrapper subZonePatching:
                    using (var token = m_selectedSubZones.Lock.CreateWriteToken())
                    {
                        token.Acquire();
                        if (m_selectedSubZones.Contains(subZonePatching.SubZone))
                        {
                            RemoveSelected(subZonePatching.SubZone);
                            break;
                        }
                        TrySelect(subZonePatching.SubZone);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Takes the removed zone's wrapper out and disposes it, then deselects the zone and each
        /// of its subzones. RemoveSelected raises Removed only for items that were selected, so
        /// unselected ones cause no events.
        /// </summary>
        private void AudioSystem_EntityRemoved(object sender, DalroVio.Entities.EntityRemovedEventArgs e)
        {
            if (!(e.Entity is IZone zone))
                return;

            // first we need to remove our facade
            var facade = m_zones.FirstOrDefault(x => ReferenceEquals(x.Zone, zone));
            if (facade != null)
            {
                m_zones.Remove(facade);
                // Unhooked so later changes to the removed zone's subzones no longer trigger
                // pruning here.
                facade.Zone.SubZones.CollectionChanged -= SubZones_CollectionChanged;
                facade.Dispose();
            }

            // then try to unselect it
            foreach (var subZone in zone.SubZones)
                RemoveSelected(subZone);
            RemoveSelected(zone);
        }

        /// <summary>
        /// Fires for any change in any wrapped zone's subzones. It gathers the subzones of all
        /// wrapped zones and deselects each selected subzone not among them. For example, if zone A
        /// has a1 and a2, {a2} is selected and a2 leaves A, then a2 is deselected with a Removed
        /// event.
        /// </summary>
        private void SubZones_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // With nothing selected nothing can be left without a zone, so the scan is skipped.
            if (m_selectedSubZones.Count <= 0)
                return;
            var allSubzones = m_zones.SelectMany(x => x.Zone.SubZones).ToList();

            // Collected into a list first because RemoveSelected changes m_selectedSubZones, which
            // would otherwise still be enumerated.
            var toRemove = m_selectedSubZones.Where(x => !allSubzones.Contains(x)).ToList();
            foreach (var removed in toRemove)
                RemoveSelected(removed);
        }

        private void AudioSystem_EntityAdded(object sender, DalroVio.Entities.EntityAddedEventArgs e)
        {
            if (!(e.Entity is IZone zone))
                return;
            // Passing this as parent makes the wrapper subscribe to SelectedSubZonesChanged.
            var facade = new ZonePatchingWrapper(this, zone);
            m_zones.Add(facade);
            // Subscribed per zone so SubZones_CollectionChanged can prune selections; the matching
            // unsubscriptions are in AudioSystem_EntityRemoved and DisposeManagedResources.
            facade.Zone.SubZones.CollectionChanged += SubZones_CollectionChanged;
        }

        #region [.destruction.]
        protected override void DisposeManagedResources()
        {
            m_audioSystem.EntityAdded -= AudioSystem_EntityAdded;
            m_audioSystem.EntityRemoved -= AudioSystem_EntityRemoved;
            SelectedSubZones.TryDisposeIfPossible();
            SelectedZones.TryDisposeIfPossible();
            Zones.TryDisposeIfPossible();
            // Iterates a copy because each wrapper is removed from m_zones inside the loop.
            foreach (var zone in m_zones.ToList())
            {
                zone.Zone.SubZones.CollectionChanged -= SubZones_CollectionChanged;
                zone.Dispose();
                m_zones.Remove(zone);
            }

            // Cleared directly rather than through ClearSelected, so no Cleared events are raised
            // during disposal.
            m_selectedZones.Clear();
            m_selectedSubZones.Clear();
            base.DisposeManagedResources();
        }
        #endregion

        //**********************************************************************
        // Protected Methods
        //**********************************************************************
        protected virtual void RiseSelectedSubZonesChanged(ISubZone subZone, PatchingSelectionAction action)
        {
            // The item is null for Cleared and is the added or removed item otherwise; handlers
            // run synchronously on the caller's thread.
            SelectedSubZonesChanged?.Invoke(this, new SelectedSubZonesChangedEventArgs(subZone, action));
        }
        protected virtual void RiseSelectedZonesChanged(IZone zone, PatchingSelectionAction action)
        {
            SelectedZonesChanged?.Invoke(this, new SelectedZonesChangedEventArgs(zone, action));
        }
        /// <summary>
        /// Does nothing for the same mode. Selections the new mode no longer allows at all are
        /// cleared, raising Cleared; for example, going from SingleZone|SingleSubZone to SingleZone
        /// clears the subzones and keeps the zones. The property is set last, so listeners to the
        /// clear events still see the old mode.
        /// </summary>
        public virtual void ChangeSelectionMode(ZnSzPatchingSelectionMode selectionMode)
        {
            if (selectionMode == SelectionMode)
                return;
            if (!selectionMode.HasFlag(ZnSzPatchingSelectionMode.SingleSubZone))
                ClearSelectedSubZones();
            if (!selectionMode.HasFlag(ZnSzPatchingSelectionMode.SingleZone))
                ClearSelectedZones();

            SelectionMode = selectionMode;
        }
        public void ClearSelected()
        {
            ClearSelectedSubZones();
            ClearSelectedZones();
        }
        /// <summary>
        /// Raises Cleared only when something was actually removed; ClearSelectedZones below
        /// follows the same rule.
        /// </summary>
        public virtual void ClearSelectedSubZones()
        {
            if (m_selectedSubZones.Count > 0)
            {
                m_selectedSubZones.Clear();
                RiseSelectedSubZonesChanged(null, PatchingSelectionAction.Cleared);
            }
        }
        public virtual void ClearSelectedZones()
        {
            if (m_selectedZones.Count > 0)
            {
                m_selectedZones.Clear();
                RiseSelectedZonesChanged(null, PatchingSelectionAction.Cleared);
            }
        }
        /// <summary>
        /// Returns whether the zone was selected, and raises the Removed event only in that case.
        /// </summary>
        public virtual bool RemoveSelected(IZone zone)
        {
            var removed = m_selectedZones.Remove(zone);
            if (removed)
                RiseSelectedZonesChanged(zone, PatchingSelectionAction.Removed);
            return removed;
        }
        public virtual bool RemoveSelected(ISubZone subZone)
        {
            var removed = m_selectedSubZones.Remove(subZone);
            if (removed)
                RiseSelectedSubZonesChanged(subZone, PatchingSelectionAction.Removed);
            return removed;
        }
        /// <summary>
        /// Returns false at once when zones are not selectable at all. Otherwise each zone is tried
        /// in order, and &amp;&amp; stops at the first refusal: for [A, null, B], A is selected,
        /// null returns false and B is never tried. An empty sequence returns true.
        /// </summary>
        public bool TrySelect(System.Collections.Generic.IEnumerable<IZone> zones)
        {
            if (!SelectionMode.HasFlag(ZnSzPatchingSelectionMode.SingleZone))
                return false;
            var output = true;

            foreach (var zone in zones)
                output = output && TrySelect(zone);
            return output;
        }
        /// <summary>
        /// Worked case with mode SingleZone|SingleSubZone: with zone A selected, TrySelect(B)
        /// clears the zones (Cleared), clears any subzones because mixing is off, then adds B and
        /// raises Added. Calling TrySelect(B) again returns true with no events, through the early
        /// exit below.
        /// </summary>
        public virtual bool TrySelect(IZone zone)
        {
            if (zone == null)
                return false;
            if (!SelectionMode.HasFlag(ZnSzPatchingSelectionMode.SingleZone))
                return false;
            if (!SelectionMode.HasFlag(ZnSzPatchingSelectionMode.MultipleZone))
            {
                // Reselecting the only selected zone counts as success and leaves the subzone
                // selection untouched.
                if (m_selectedZones.Count == 1 && ReferenceEquals(m_selectedZones[0], zone))
                    return true;
                ClearSelectedZones();
            }
            if (!SelectionMode.HasFlag(ZnSzPatchingSelectionMode.AllowMixing))
                ClearSelectedSubZones();
            var output = m_selectedZones.AddIfNotExist(zone);
            if (output)
                RiseSelectedZonesChanged(zone, PatchingSelectionAction.Added);
            return output;
        }
        /// <summary>
        /// Follows the same stop-at-first-refusal rule as the zone overload, gated by
        /// SingleSubZone.
        /// </summary>
        public bool TrySelect(System.Collections.Generic.IEnumerable<ISubZone> subZones)
        {
            if (!SelectionMode.HasFlag(ZnSzPatchingSelectionMode.SingleSubZone))
                return false;
            var output = true;

            foreach (var subZone in subZones)
                output = output && TrySelect(subZone);
            return output;
        }
        /// <summary>
        /// Mirrors TrySelect(IZone) with the subzone flags. Without MultipleSubZone the selection
        /// is replaced unless this subzone is already the only one, and without AllowMixing,
        /// selecting a subzone clears the zone selection.
        /// </summary>
        public virtual bool TrySelect(ISubZone subZone)
        {
            if (subZone == null)
                return false;
            if (!SelectionMode.HasFlag(ZnSzPatchingSelectionMode.SingleSubZone))
                return false;
            if (!SelectionMode.HasFlag(ZnSzPatchingSelectionMode.MultipleSubZone))
            {
                if (m_selectedSubZones.Count == 1 && ReferenceEquals(m_selectedSubZones[0], subZone))
                    return true;
                ClearSelectedSubZones();
            }
            if (!SelectionMode.HasFlag(ZnSzPatchingSelectionMode.AllowMixing))
                ClearSelectedZones();
            var output = m_selectedSubZones.AddIfNotExist(subZone);
            if (output)
                RiseSelectedSubZonesChanged(subZone, PatchingSelectionAction.Added);
            return output;
        }
    }
}
