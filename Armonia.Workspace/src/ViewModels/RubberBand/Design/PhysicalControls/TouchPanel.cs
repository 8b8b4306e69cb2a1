/*
 * Keeps the touch panels picked in the design workspace editing their zones and sub-zones as one
 * group. Each selection change re-reads the parent's selected items, caches the touch panels among
 * them and hands the first one to the patching popup as both zone and sub-zone controller. It also
 * flags whether the selected panels control different zones or sub-zones. Edits made in the
 * patching popup are copied to every other cached panel, and the functions popup's level flags
 * switch the patching popup's selection mode. A mismatch dialog can be opened over the cached
 * panels, and when it returns the selection is read again and the flag recomputed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.ComponentModel;

using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Audio.Controls.ViewModels;
using DalroVio.MVVM;
using DalroVio.Utilities;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Design;
using Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups;
using ITouchPanelEntity = DalroVio.Audio.Windows.PhysicalEntities.ITouchPanelEntity;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls
{
    public class TouchPanel : Name
	{
        /// <summary>
        /// Filter text for the zone list; here it is only stored and change-notified.
        /// </summary>
        private string m_filterSearchZones;
        /// <summary>
        /// True when the selected touch panels do not all control the same zones and sub-zones; set
        /// by evaluateOnSelectionChanged and touchPanelZonesMismatchCallback.
        /// </summary>
        private bool m_selectedZonesMismatch;
		/// <summary>
		/// Touch panels from the last selection read; while it is null the two patching handlers
		/// return without touching any panel.
		/// </summary>
		private List<ITouchPanelEntity> m_touchPanels;
		public BaseWorkspaceState Parent { get; private set; }
		/// <summary>
		/// Re-evaluated on each read, keeping only the global bar's zone entities that are IZone.
		/// </summary>
		public IEnumerable<IZone> Zones => Parent.CurrentWorkspace.WorkspaceGlobalBar.GlobalZonesEntities.OfType<IZone>();
		public bool MultiSelection
		{
			get => m_multiSelection;
			set
			{
				// Leaving early on an equal value keeps the view from getting a change
				// notification when nothing changed.
				if (m_multiSelection == value)
				{
					return;
				}
				m_multiSelection = value;
				NotifyOfPropertyChange(() => MultiSelection);
			}
		}

		/// <summary>
		/// Starts true, so multi-selection is on until something sets it off.
		/// </summary>
		private bool m_multiSelection = true;

		public string FilterSearchZones
        {
            get => m_filterSearchZones;
            set
            {
                if (m_filterSearchZones == value)
                {
                    return;
                }
                m_filterSearchZones = value;
                NotifyOfPropertyChange(() => FilterSearchZones);
            }
        }

        public bool SelectedZonesMismatch
        {
            get => m_selectedZonesMismatch;
            set
            {
                if (m_selectedZonesMismatch == value)
                {
                    return;
                }
                m_selectedZonesMismatch = value;
                NotifyOfPropertyChange(() => SelectedZonesMismatch);
            }
        }

        public ControlZonesAndSubZonesPatchingViewModel ControlZonesPatchingPopup { get; private set; }

        public TouchPanelSettingsPopup TouchPanelSettingsPopup { get; private set; }
        public TouchPanelFunctionsPopup TouchPanelFunctionsPopup { get; }

        public TouchPanel(BaseWorkspaceState parent)
            : base(parent)
        {
            Parent = parent;
            // Starts in the mode with three zones selected by default;
            // TouchPanelFunctionsPopup_PropertyChanged may switch it later.
            ControlZonesPatchingPopup = new ControlZonesAndSubZonesPatchingViewModel(ZnSzPatchingSelectionMode.ZonesOnlyMultiSelection_Default3ZonesSelected);
            ControlZonesPatchingPopup.SelectedZonesChanged += ControlZonesPatchingPopup_SelectedZonesChanged;
            ControlZonesPatchingPopup.SelectedSubZonesChanged += ControlZonesPatchingPopup_SelectedSubZonesChanged;

            // This subscription is what fills m_touchPanels; until the parent's selection changes,
            // edits in the patching popup reach no panel.
            parent.SelectedItemsChanged += Parent_SelectedItemsChanged;

            TouchPanelSettingsPopup = new TouchPanelSettingsPopup(parent.CurrentWorkspace, parent);
            TouchPanelFunctionsPopup = new TouchPanelFunctionsPopup(parent.CurrentWorkspace, parent);
            TouchPanelFunctionsPopup.PropertyChanged += TouchPanelFunctionsPopup_PropertyChanged;
        }

        /// <summary>
        /// Either level flag being on makes the patching popup start with no zones selected, and
        /// once both are off it goes back to the default three-zone mode; other property names are
        /// ignored.
        /// </summary>
        private void TouchPanelFunctionsPopup_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(TouchPanelFunctionsPopup.IsLevelEnabled):
                case nameof(TouchPanelFunctionsPopup.IsLevelInMismatch):
                    if (TouchPanelFunctionsPopup.IsLevelEnabled || TouchPanelFunctionsPopup.IsLevelInMismatch)
                    {
                        ControlZonesPatchingPopup.ChangeSelectionMode(ZnSzPatchingSelectionMode.ZonesOnlyMultiSelection_NoZonesSelectedAtStart);
                    }
                    else
                    {
                        ControlZonesPatchingPopup.ChangeSelectionMode(ZnSzPatchingSelectionMode.ZonesOnlyMultiSelection_Default3ZonesSelected);
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies a sub-zone add, remove or clear from the patching popup to the cached panels,
        /// leaving out the panel set as SubZonesController, so only the other selected panels get
        /// the change from this loop.
        /// </summary>
        private void ControlZonesPatchingPopup_SelectedSubZonesChanged(object sender, SelectedSubZonesChangedEventArgs e)
        {
            if (m_touchPanels == null)
            {
                return;
            }
            switch (e.Action)
            {
                case PatchingSelectionAction.AddItem:
                    foreach (ITouchPanelEntity touchPanel in m_touchPanels.Where(touchPanel => touchPanel != ControlZonesPatchingPopup.SubZonesController))
                    {
                        touchPanel.AddControlledSubZone(e.Item);
                    }
                    break;
                case PatchingSelectionAction.RemoveItem:
                    foreach (ITouchPanelEntity touchPanel in m_touchPanels.Where(touchPanel => touchPanel != ControlZonesPatchingPopup.SubZonesController))
                    {
                        touchPanel.RemoveControlledSubZone(e.Item);
                    }
                    break;
                case PatchingSelectionAction.ClearSelection:
                    foreach (ITouchPanelEntity touchPanel in m_touchPanels.Where(touchPanel => touchPanel != ControlZonesPatchingPopup.SubZonesController))
                    {
                        touchPanel.ClearControlledSubZones();
                    }
                    break;
                default:
                    // Any action other than add, remove or clear throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Same copying as for sub-zones, but for zones, leaving out the panel set as
        /// ZonesController.
        /// </summary>
        private void ControlZonesPatchingPopup_SelectedZonesChanged(object sender, SelectedZonesChangedEventArgs e)
        {
            if (m_touchPanels == null)
            {
                return;
            }



            switch (e.Action)
            {
                case PatchingSelectionAction.AddItem:
                    foreach (ITouchPanelEntity touchPanel in m_touchPanels.Where(touchPanel => touchPanel != ControlZonesPatchingPopup.ZonesController))
                    {
                        touchPanel.AddControlledZone(e.Item);
                    }
                    break;
                case PatchingSelectionAction.RemoveItem:
                    foreach (ITouchPanelEntity touchPanel in m_touchPanels.Where(touchPanel => touchPanel != ControlZonesPatchingPopup.ZonesController))
                    {
                        touchPanel.RemoveControlledZone(e.Item);
                    }
                    break;
                case PatchingSelectionAction.ClearSelection:
                    foreach (ITouchPanelEntity touchPanel in m_touchPanels.Where(touchPanel => touchPanel != ControlZonesPatchingPopup.ZonesController))
                    {
                        touchPanel.ClearControlledZones();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void Parent_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            evaluateOnSelectionChanged();
        }

        /// <summary>
        /// The first selected touch panel becomes the controller for both zones and sub-zones, and
        /// the others are compared against it.
        /// </summary>
        private void evaluateOnSelectionChanged()
        {
            List<ITouchPanelEntity> touchPanels = Parent.SelectedItems.OfType<ITouchPanelEntity>().ToList();
            m_touchPanels = touchPanels;
            if (touchPanels.Count == 0)
            {
                // With no touch panels selected, the controllers are cleared, but
                // SelectedZonesMismatch keeps whatever value it had before.
                ControlZonesPatchingPopup.UpdateControllers(null, null);
            }
            else
            {
                ITouchPanelEntity? touchPanel = touchPanels[0];
                if (touchPanel == null)
                {
                    ControlZonesPatchingPopup.UpdateControllers(null, null);
                }
                else
                {
                    ControlZonesPatchingPopup.UpdateControllers(touchPanel, touchPanel);

                    if (touchPanels.Count == 1)
                    {
                        // A lone panel has nothing to differ from.
                        SelectedZonesMismatch = false;
                    }
                    else
                    {
                        // Checks containment both ways for zones and for sub-zones, so order and
                        // repeats do not count; for example, if the first panel controls zones 1
                        // and 2 and another controls 1 and 3, zone 3 is missing from the first, so
                        // the flag is true. The first panel is also in the list but always matches
                        // itself.
                        SelectedZonesMismatch = touchPanels.Any(x => (x.ControlledZones.Any(zone => !touchPanel.ControlledZones.Contains(zone)) || touchPanel.ControlledZones.Any(zone => !x.ControlledZones.Contains(zone)))
                                                                     || (x.ControlledSubZones.Any(subZone => !touchPanel.ControlledSubZones.Contains(subZone)) || touchPanel.ControlledSubZones.Any(subZone => !x.ControlledSubZones.Contains(subZone))));
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the mismatch dialog closes. It clears the controllers before reading the
        /// selection again, and it recomputes the flag even for a single panel, which then gives
        /// false.
        /// </summary>
        private void touchPanelZonesMismatchCallback(object obj)
        {
            List<ITouchPanelEntity> touchPanels = Parent.SelectedItems.OfType<ITouchPanelEntity>().ToList();
            m_touchPanels = touchPanels;
            ControlZonesPatchingPopup.UpdateControllers(null, null);
            if (touchPanels.Count == 0)
            {
                return;
            }
            ITouchPanelEntity? touchPanel = touchPanels[0];
            ControlZonesPatchingPopup.UpdateControllers(touchPanel, touchPanel);
            SelectedZonesMismatch = touchPanels.Any(x => (x.ControlledZones.Any(zone => !touchPanel.ControlledZones.Contains(zone)) || touchPanel.ControlledZones.Any(zone => !x.ControlledZones.Contains(zone)))
                                                         || (x.ControlledSubZones.Any(subZone => !touchPanel.ControlledSubZones.Contains(subZone)) || touchPanel.ControlledSubZones.Any(subZone => !x.ControlledSubZones.Contains(subZone))));
        }
        /// <summary>
        /// This view model only applies in the design add, zones and controls states.
        /// </summary>
        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is DesignAdd || state is DesignZones || state is DesignControls;
        }

        /// <summary>
        /// The two popups follow this view model's lifecycle, and the base class is activated
        /// first.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            TouchPanelSettingsPopup.Activate();
            TouchPanelFunctionsPopup.Activate();
        }

        /// <summary>
        /// Deactivation runs the base class first, then passes the same close flag to both popups.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            TouchPanelSettingsPopup.Deactivate(close);
            TouchPanelFunctionsPopup.Deactivate(close);
        }

        /// <summary>
        /// Opens the dialog over the panels cached at the last selection change and has
        /// touchPanelZonesMismatchCallback run when it returns.
        /// </summary>
        public void FixZonesMismatch()
        {
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, new TouchPanelZonesMismatch(m_touchPanels), touchPanelZonesMismatchCallback, null, true);
        }
    }
}
