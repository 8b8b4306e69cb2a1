/*
 * Keeps the base zone and sub-zone selection in step with optional controller objects. Selecting
 * or removing an item is checked against the controller and then forwarded to it, and clearing the
 * selection also clears the controller's list. When a controller is swapped, the selection is
 * cleared and refilled from that controller's controlled items. Two flags mark those refills so
 * that they neither write back into the controller nor raise selection-changed events.
 * UpdateControllers installs both controllers at once and marks which wrappers may be selected.
 */
using System.Linq;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;

namespace DalroVio.Audio.Controls.ViewModels
{
    public class ControlZonesAndSubZonesPatchingViewModel : ZonesAndSubZonesPatchingViewModel
    {
        #region Fields

        /// <summary>
        /// True only while the selection is being refilled from a controller. While set, clears,
        /// adds and removes are not forwarded to that controller, and selection events are
        /// suppressed.
        /// </summary>
        private bool m_isUpdatingSubZonesController;
        private bool m_isUpdatingZonesController;
        /// <summary>
        /// May be null, and then sub-zone selection is neither checked against a controller nor
        /// mirrored to one.
        /// </summary>
        private ICanControlSubZones m_subZonesController;
        private ICanControlZones m_zonesController;

        #endregion

        #region Properties

        public ICanControlZones ZonesController
        {
            get => m_zonesController;
            private set
            {
                // Setting the same instance again is ignored, so the selection is not reloaded
                // from it. The old value is kept so that the change handler receives both
                // controllers.
                if (ReferenceEquals(m_zonesController, value)) { return; }
                var oldValue = m_zonesController;
                m_zonesController = value;
                OnPropertyChanged(nameof(ZonesController));
                OnZonesControllerChanged(oldValue, m_zonesController);
            }
        }

        public ICanControlSubZones SubZonesController
        {
            get => m_subZonesController;
            private set
            {
                if (ReferenceEquals(m_subZonesController, value)) { return; }
                var oldValue = m_subZonesController;
                m_subZonesController = value;
                OnPropertyChanged(nameof(SubZonesController));
                OnSubZonesControllerChanged(oldValue, m_subZonesController);
            }
        }

        #endregion

        #region Constructor

        public ControlZonesAndSubZonesPatchingViewModel(ZnSzPatchingSelectionMode selectionMode) : base(selectionMode)
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// The property already holds newController when this runs, so the flag must be set first.
        /// Otherwise the ClearSelectedSubZones override below would empty the new controller's list
        /// before it is read back.
        /// </summary>
        protected virtual void OnSubZonesControllerChanged(ICanControlSubZones oldController, ICanControlSubZones newController)
        {
            try
            {
                m_isUpdatingSubZonesController = true;

                ClearSelectedSubZones();

                if (newController != null)
                {
                    // The flag also stops each TrySelect from adding the item back to the
                    // controller that supplied it.
                    TrySelect(newController.ControlledSubZones);
                    // Expands every zone that holds a selected sub-zone, so the reloaded selection
                    // is visible.
                    foreach (var wrapper in Zones)
                    {
                        if (wrapper.SubZones.Any(x => SelectedSubZones.Contains(x.SubZone)))
                        {
                            wrapper.ShowSubZones = true;
                        }
                    }
                }
            }
            finally
            {
                m_isUpdatingSubZonesController = false;
            }
        }

        protected virtual void OnZonesControllerChanged(ICanControlZones oldController, ICanControlZones newController)
        {
            try
            {
                m_isUpdatingZonesController = true;

                // As with sub-zones, the flag keeps this clear from wiping the new controller's
                // zone list before TrySelect reads it.
                ClearSelectedZones();

                if (newController != null)
                {
                    TrySelect(newController.ControlledZones);
                }
            }
            finally
            {
                m_isUpdatingZonesController = false;
            }
        }

        #endregion

        #region Overrides

        #region Protected methods

        /// <summary>
        /// Listeners are not told about a selection that is being rebuilt from a controller.
        /// </summary>
        protected override void RiseSelectedSubZonesChanged(ISubZone subZone,
                                                            PatchingSelectionAction action)
        {
            if (m_isUpdatingSubZonesController)
            {
                return;
            }

            base.RiseSelectedSubZonesChanged(subZone, action);
        }

        protected override void RiseSelectedZonesChanged(IZone zone,
                                                         PatchingSelectionAction action)
        {
            if (m_isUpdatingZonesController)
            {
                return;
            }

            base.RiseSelectedZonesChanged(zone, action);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The base selection is always cleared; the controller list is cleared only for a user
        /// action, not during a reload.
        /// </summary>
        public override void ClearSelectedSubZones()
        {
            base.ClearSelectedSubZones();

            if (!m_isUpdatingSubZonesController)
            {
                SubZonesController?.ClearControlledSubZones();
            }
        }

        public override void ClearSelectedZones()
        {
            base.ClearSelectedZones();

            if (!m_isUpdatingZonesController)
            {
                ZonesController?.ClearControlledZones();
            }
        }

        /// <summary>
        /// The controller is updated only if the base really removed the zone. A zone that was not
        /// selected returns false and leaves the controller untouched.
        /// </summary>
        public override bool RemoveSelected(IZone zone)
        {
            if (!base.RemoveSelected(zone))
            {
                return false;
            }

            if (!m_isUpdatingZonesController)
            {
                ZonesController?.RemoveControlledZone(zone);
            }

            return true;
        }

        public override bool RemoveSelected(ISubZone subZone)
        {
            if (!base.RemoveSelected(subZone))
            {
                return false;
            }

            if (!m_isUpdatingSubZonesController)
            {
                SubZonesController?.RemoveControlledSubZone(subZone);
            }

            return true;
        }

        public override bool TrySelect(IZone zone)
        {
            // With no controller, "?? true" lets the base alone decide. With a controller whose
            // CanControlZone returns false, the result is false and the base selection is not
            // changed.
            if (!(ZonesController?.CanControlZone(zone) ?? true) ||
                !base.TrySelect(zone))
            {
                return false;
            }

            if (!m_isUpdatingZonesController)
            {
                ZonesController?.AddControlledZone(zone);
            }

            return true;
        }

        public override bool TrySelect(ISubZone subZone)
        {
            if (!(SubZonesController?.CanControlSubZone(subZone) ?? true) ||
                !base.TrySelect(subZone))
            {
                return false;
            }

            if (!m_isUpdatingSubZonesController)
            {
                SubZonesController?.AddControlledSubZone(subZone);
            }

            return true;
        }

        #endregion

        #endregion

        #region Public methods

        /// <summary>
        /// Each property setter runs its change handler, which refills the selection from the new
        /// controller. Passing the same instance as before skips that refill.
        /// </summary>
        public void UpdateControllers(ICanControlZones zonesController, ICanControlSubZones subZonesController)
        {
            m_isUpdatingZonesController = true;
            m_isUpdatingSubZonesController = true;

            ZonesController = zonesController;
            SubZonesController = subZonesController;

            // With a null controller, the CanBeSelected values set earlier are left as they are.
            if (zonesController != null)
            {
                foreach (var wrapper in Zones)
                {
                    wrapper.CanBeSelected = zonesController.CanControlZone(wrapper.Zone);
                }
            }

            if (subZonesController != null)
            {
                foreach (var zoneWrapper in Zones)
                {
                    foreach (var subZoneWrapper in zoneWrapper.SubZones)
                    {
                        subZoneWrapper.CanBeSelected = subZonesController.CanControlSubZone(subZoneWrapper.SubZone);
                    }
                }
            }

            m_isUpdatingZonesController = false;
            m_isUpdatingSubZonesController = false;
        }

        #endregion
    }
}
