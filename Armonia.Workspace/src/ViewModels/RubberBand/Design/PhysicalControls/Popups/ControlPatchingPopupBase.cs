/*
 * Keeps a local, bindable list of the zones in the workspace global bar while the popup is active,
 * and lets clicks on zone items change which zones the selected physical control governs. On
 * activation it subscribes to the global collection's change events and then fills the list in one
 * batch. Later changes are mirrored one at a time, and on deactivation it unsubscribes and empties
 * the list. Subclasses override the click handlers and use GetClickedZone to turn a single click
 * on a Border into its bound zone.
 */
using DalroVio.Audio.Common.PhysicalEntities;
using DalroVio.Audio.Common.Zones;
using DalroVio.Collections.Threading;
using DalroVio.MVVM.Windows.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Specialized;
using DalroVio.Collections;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups
{
    public class ControlPatchingPopupBase : BasePopup
    {
        /// <summary>
        /// Only this class writes to this list; Zones wraps it read-only for binding.
        /// </summary>
        private readonly ThreadSafeObservableCollection<IZone> m_zones;

        private string m_searchFilter;
        private ICanControlZones m_selectedPhysical;
        private bool m_multiselect;

        public ICanControlZones SelectedPhysical
        {
            get
            {
                return m_selectedPhysical;
            }

            set
            {
                if (m_selectedPhysical == value)
                {
                    return;
                }

                m_selectedPhysical = value;

                NotifyOfPropertyChange(() => SelectedPhysical);
            }
        }

        public ReadOnlyBindableCollection<IZone> Zones { get; private set; }

        public string SearchFilter
        {
            get
            {
                return m_searchFilter;
            }
            set
            {
                if (m_searchFilter == value)
                {
                    return;
                }

                m_searchFilter = value;

                NotifyOfPropertyChange(() => SearchFilter);
            }
        }

        public bool Multiselect
        {
            get
            {
                return m_multiselect;
            }

            set
            {
                if (m_multiselect == value)
                {
                    return;
                }

                m_multiselect = value;

                NotifyOfPropertyChange(() => Multiselect);
            }
        }

        public ControlPatchingPopupBase(Workspace currentWorkspace) : base(currentWorkspace)
        {
            m_zones = new ThreadSafeObservableCollection<IZone>();
            // The wrapper is created once here, so Zones keeps pointing at the same list across
            // activations while only its contents are cleared and refilled.
            Zones = m_zones.AsReadOnlyBindable();
        }

        /// <summary>
        /// Added and removed items in one event are both handled, new ones first, so a Replace
        /// event adds the new zones and then drops the old ones. Entities that are not IZone are
        /// skipped by OfType.
        /// </summary>
        private void GlobalEntities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                IEnumerable<IZone> newZones = e.NewItems.OfType<IZone>();
                m_zones.AddRange(newZones);
            }

            if (e.OldItems != null)
            {
                IEnumerable<IZone> oldZones = e.OldItems.OfType<IZone>();
                m_zones.RemoveRange(oldZones);
            }
        }

        public virtual void Zone_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) { }

        /// <summary>
        /// Returns null for anything but a single click (a double click has ClickCount 2), for a
        /// sender that is not a Border, or for a Border whose DataContext is not an IZone; callers
        /// treat null as nothing to do.
        /// </summary>
        protected IZone GetClickedZone(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 1)
            {
                return null;
            }

            Border border = sender as Border;
            if (border == null)
            {
                return null;
            }

            return border.DataContext as IZone;
        }

        /// <summary>
        /// A single click on the "none" item removes every zone from the selected physical control.
        /// </summary>
        public virtual void None_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 1)
            {
                return;
            }

            SelectedPhysical.ClearControlledZones();
        }

        protected virtual void AttatchEvents()
        {
            // Removing before adding keeps repeated activations from subscribing twice, so each
            // change is mirrored only once.
            CurrentWorkspace.WorkspaceGlobalBar.GlobalZonesEntities.CollectionChanged -= GlobalEntities_CollectionChanged;
            CurrentWorkspace.WorkspaceGlobalBar.GlobalZonesEntities.CollectionChanged += GlobalEntities_CollectionChanged;
        }

        protected virtual void DetachEvents()
        {
            CurrentWorkspace.WorkspaceGlobalBar.GlobalZonesEntities.CollectionChanged -= GlobalEntities_CollectionChanged;
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            AttatchEvents();
            // The list is filled after subscribing, so it starts from the global collection's
            // current zones and then follows its changes.
            FillZones();
        }

        protected override void OnDeactivate(bool close)
        {
            DetachEvents();
            // The list stays empty while the popup is inactive.
            m_zones.Clear();
            base.OnDeactivate(close);
        }

        protected virtual void FillZones()
        {
            // Notifications are off during Clear and AddRange so bound views do not react to each
            // step; the Refresh after turning them back on is the single update point.
            m_zones.IsNotifying = false;

            m_zones.Clear();
            IEnumerable<IZone> applicableZones = CurrentWorkspace.WorkspaceGlobalBar.GlobalZonesEntities.OfType<IZone>();
            m_zones.AddRange(applicableZones);

            m_zones.IsNotifying = true;
            m_zones.Refresh();
        }

    }
}
