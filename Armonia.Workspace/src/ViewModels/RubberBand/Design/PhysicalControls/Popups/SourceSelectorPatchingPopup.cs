/*
 * Lets the user patch one position of a source selector. Zone clicks build the set of zones the
 * physical control governs, the offered sources are those found in every chosen zone, and picking
 * a source writes those zones and that source onto the selected position. m_lastSelectedZones
 * remembers the zone set last written, so a later click can raise ZoneMismatch when the new set
 * differs while positions already carry zones. While the mismatch stands no source is written;
 * ConfirmUnpatching lifts it, and the next write then strips zones and source from every other
 * position.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Common.Windows.Zones;
using Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups.Bases;
using Armonia.Workspace.ViewModels.Wrappers;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.MVVM.Windows.Collections;
using ISourceSelectorPosition = DalroVio.Audio.Windows.PhysicalEntities.ISourceSelectorPosition;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups
{
    public class SourceSelectorPatchingPopup : BaseSelectorZonePatchingPopup<ISourceSelectorEntity, ISourceSelectorPosition>
    {
        #region Private Fields

        /// <summary>
        /// Zones copied onto the selected position at the last successful source commit, used to
        /// detect mismatches and to restore a selection on position change.
        /// </summary>
        private readonly ThreadSafeObservableCollection<IZone> m_lastSelectedZones;
        private readonly ThreadSafeObservableCollection<SourceEntityWrapper> m_sources;
        private SourceEntityWrapper m_selectedSource;
        private bool m_zoneMismatch;
        /// <summary>
        /// Set only by ConfirmUnpatching and consumed by the next successful commit; position
        /// changes, a None click and commits reset it.
        /// </summary>
        private bool m_confirmedZoneMismatch;

        #endregion

        #region Public Properties

        public SourceEntityWrapper SelectedSource
        {
            get => m_selectedSource;
            // The commit runs before the change notification, so bindings observe the position
            // already updated; assigning the same reference does nothing.
            set
            {
                if (m_selectedSource == value) return;
                m_selectedSource = value;
                onSelectedSourceChanged();
                NotifyOfPropertyChange(() => SelectedSource);
            }
        }

        public bool ZoneMismatch
        {
            get => m_zoneMismatch;
            set
            {
                if (m_zoneMismatch == value) return;
                m_zoneMismatch = value;
                NotifyOfPropertyChange(() => ZoneMismatch);
            }
        }

        public ReadOnlyBindableCollection<SourceEntityWrapper> Sources { get; private set; }

        #endregion

        #region Ctor

        public SourceSelectorPatchingPopup(Workspace currentWorkspace) : base(currentWorkspace)
        {
            m_lastSelectedZones = new ThreadSafeObservableCollection<IZone>();
            m_sources           = new ThreadSafeObservableCollection<SourceEntityWrapper>();

            Sources = m_sources.AsReadOnlyBindable();
        }

        #endregion

        #region Control Patching

        /// <summary>
        /// Without multiselect, clicking an already selected zone is ignored, so the last zone
        /// cannot be deselected that way; a new zone replaces the selection. With multiselect each
        /// click toggles the zone.
        /// </summary>
        public override void Zone_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IZone zone = GetClickedZone(sender, e);

            if (zone == null)
            {
                return;
            }

            // If I'm not multiselecting and the zone is already selected, I have to return
            if ((!Multiselect) && (SelectedPhysical.ControlledZones.Contains(zone)))
            {
                return;
            }

            // if the zone is already selected remove it
            if (SelectedPhysical.ControlledZones.Contains(zone))
            {
                SelectedPhysical.RemoveControlledZone(zone);
            }
            else
            {
                // else I have to select it if multiselecting is true or not
                if (!Multiselect)
                {
                    SelectedPhysical.ClearControlledZones();
                }

                SelectedPhysical.AddControlledZone(zone);
            }

            // Check for zone mismatch
            ZoneMismatch =
                SelectedPhysical.ControlledZones.Count > 0                   &&
                m_lastSelectedZones.Count              > 0                   &&
                SelectedPhysical.ControlledZones.Count > 0                   &&
                (SelectedPhysical.ControlledZones.Except(m_lastSelectedZones).Any() ||
                 SelectedPhysical.ControlledZones.Count != m_lastSelectedZones.Count) &&
                SelectedPhysical.Positions.Any(p => p.AssociatedZones.Count > 0);

            // The mismatch flag just computed is true only when zones are selected, a remembered
            // set exists, the two sets differ in members or count, and some position already has
            // zones; e.g. remembered {A,B}, now {A} gives a count difference and so a mismatch.
            m_sources.Clear();
            m_sources.AddRange(getCommonSources());

            // The source is shown only when the position's zones exactly match the current
            // selection; otherwise it is cleared so nothing is committed for a partial selection.
            SelectedSource = SelectedPosition.AssociatedZones.Except(SelectedPhysical.ControlledZones).Any() ||
                             SelectedPosition.AssociatedZones.Count != SelectedPhysical.ControlledZones.Count
                ? null
                : m_sources.FirstOrDefault(s => s.Source == SelectedPosition.AssociatedSource);
        }

        /// <summary>
        /// Lazily yields sources present in every controlled zone, skipping priority GPI sources;
        /// e.g. zone A holds S1,S2 and zone B holds S2,S3, giving only S2. Empty when no zone is
        /// controlled.
        /// </summary>
        private IEnumerable<SourceEntityWrapper> getCommonSources()
        {
            if (SelectedPhysical.ControlledZones.Count == 0)
            {
                yield break;
            }

            var sourcesAssociatedZones =
                SelectedPhysical.ControlledZones.Select(
                    z => z.Zoned.OfType<ISourceEntity>().Where(x => !(x is IPrioritySourceGpiEntity))).ToList();

            // Seeds the set with the first zone's sources and narrows it by each remaining zone,
            // so a single zone yields all its sources.
            var intersection = sourcesAssociatedZones.Skip(1).Aggregate(
                new HashSet<ISourceEntity>(sourcesAssociatedZones.First()),
                (h, e) =>
                {
                    h.IntersectWith(e);
                    return h;
                });

            foreach (var source in intersection)
            {
                var wrapper = new SourceEntityWrapper(source);

                // IsAssigned marks sources already used by another position of the same selector,
                // not the one being edited.
                if (SelectedPhysical.Positions.Where(p => p != SelectedPosition).Any(p => p.AssociatedSource == source))
                {
                    wrapper.IsAssigned = true;
                }

                yield return wrapper;
            }
        }

        /// <summary>
        /// Reloads the selection from the new position, clearing any pending mismatch so the new
        /// position starts clean.
        /// </summary>
        protected override void OnSelectedPositionChanged(ISourceSelectorPosition position)
        {
            if (position == null)
            {
                return;
            }

            ZoneMismatch               = false;
            m_confirmedZoneMismatch    = false;

            SelectedPhysical.ClearControlledZones();
            m_sources.Clear();

            if (position.AssociatedZones.Count > 0)
            {
                SelectedPhysical.AddControlledZone(position.AssociatedZones);
                m_sources.AddRange(getCommonSources());
                // Picks the wrapper whose source the position already holds, which also re-runs
                // the commit with identical zones.
                SelectedSource = m_sources.FirstOrDefault(s => s.Source == position.AssociatedSource);
            }
            else
            {
                SelectedSource = null;
                // Se ci sono zone selezionate in precedenza e il selettore ha una posizione le cui zone associate
                // sono tutte tra quelle zone ma in numero diverso, ripristino le zone selezionate in precedenza.
                if (m_lastSelectedZones.Count > 0 &&
                    SelectedPhysical.Positions.Any(
                        p => !p.AssociatedZones.Except(m_lastSelectedZones).Any() &&
                             !(p.AssociatedZones.Count == m_lastSelectedZones.Count)))
                {
                    // Restores the remembered zones and their common sources, but leaves
                    // SelectedSource null so nothing is written until the user chooses.
                    SelectedPhysical.AddControlledZone(m_lastSelectedZones);
                    m_sources.AddRange(getCommonSources());
                }
                else
                {
                    // Nothing worth restoring: the remembered zones are forgotten and the position
                    // is left unpatched.
                    m_lastSelectedZones.Clear();
                    SelectedPosition.ClearAssociatedZones();
                    SelectedPosition.AssociatedSource = null;
                }
            }

            // More than one loaded zone switches to multiselect so further clicks toggle zones
            // instead of replacing them.
            Multiselect = SelectedPhysical.ControlledZones.Count > 1;
        }

        /// <summary>
        /// Commits the current zones and source to the selected position and remembers the zones;
        /// it does nothing without a source, without zones, or while a mismatch awaits
        /// confirmation.
        /// </summary>
        private void onSelectedSourceChanged()
        {
            if (m_selectedSource == null ||
                SelectedPhysical.ControlledZones.Count <= 0 ||
                ZoneMismatch)
            {
                return;
            }

            SelectedPosition.ClearAssociatedZones();
            m_lastSelectedZones.Clear();
            SelectedPosition.AddAssociatedZones(SelectedPhysical.ControlledZones);
            m_lastSelectedZones.AddRange(SelectedPhysical.ControlledZones);
            SelectedPosition.AssociatedSource = m_selectedSource.Source;

            // After confirmation, every other position loses its zones and source, so only this
            // position keeps a patch that may overlap differently.
            if (m_confirmedZoneMismatch)
            {
                foreach (var position in SelectedPhysical.Positions)
                {
                    if (position == SelectedPosition)
                    {
                        continue;
                    }

                    position.AssociatedSource = null;
                    position.ClearAssociatedZones();
                }

                m_confirmedZoneMismatch = false;
            }
        }

        /// <summary>
        /// Only single clicks unpatch the position; it clears zones, source, offered sources and
        /// any mismatch state, but keeps the remembered zones.
        /// </summary>
        public override void None_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 1)
            {
                return;
            }

            SelectedPhysical.ClearControlledZones();
            SelectedPosition.ClearAssociatedZones();
            SelectedPosition.AssociatedSource = null;
            SelectedSource         = null;
            ZoneMismatch           = false;
            m_confirmedZoneMismatch = false;

            m_sources.Clear();
        }

        /// <summary>
        /// Does not commit by itself: it only lets the next source choice through and arms the
        /// clearing of other positions.
        /// </summary>
        public void ConfirmUnpatching()
        {
            ZoneMismatch           = false;
            m_confirmedZoneMismatch = true;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Also drops the selected physical control and remembered zones, and turns multiselect
        /// off.
        /// </summary>
        public override void Clear()
        {
            base.Clear();

            SelectedPhysical = null;
            m_lastSelectedZones.Clear();
            SelectedSource = null;
            m_sources.Clear();
            Multiselect    = false;
        }
        #endregion
    }
}
