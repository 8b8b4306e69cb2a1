/*
 * A zone picker that edits which zones the selected physical control governs and raises
 * ZoneSelected or ZoneUnselected for the zone it adds or removes. In multiselect mode a click
 * toggles the clicked zone. Otherwise a click on a zone that is not already controlled replaces
 * the current zone.
 */
using DalroVio.Audio.Common.PhysicalEntities;
using DalroVio.Audio.Common.Zones;
using DalroVio.Events;
using System;
using System.Linq;
using System.Windows.Input;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups
{
    public class ControlZonesPatchingPopup : ControlPatchingPopupBase
    {
        public event EventHandler<EventArgsWrapper<IZone>> ZoneSelected;
        public event EventHandler<EventArgsWrapper<IZone>> ZoneUnselected;

        /// <summary>
        /// defaultMultiselect only sets the starting mode; Multiselect can still be changed later.
        /// </summary>
        public ControlZonesPatchingPopup(Workspace currentWorkspace, bool defaultMultiselect = false) : base(currentWorkspace)
        {
            Multiselect = defaultMultiselect;
        }

        public override void Zone_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IZone zone = GetClickedZone(sender, e);

            if (zone == null)
            {
                return;
            }

            // Toggle example: with {A} controlled, clicking B gives {A, B} and ZoneSelected(B);
            // clicking A then gives {B} and ZoneUnselected(A).
            if (Multiselect)
            {
                if (SelectedPhysical.ControlledZones.Contains(zone))
                {
                    SelectedPhysical.RemoveControlledZone(zone);
                    onZoneUnselected(zone);
                }
                else
                {
                    SelectedPhysical.AddControlledZone(zone);
                    onZoneSelected(zone);
                }

                return;
            }

            // Clicking a zone that is already controlled does nothing and raises no event. With
            // {A}, clicking B raises ZoneUnselected(A), clears, adds B and raises ZoneSelected(B).
            // With no zone controlled, FirstOrDefault yields null, so ZoneUnselected is raised
            // with a null zone.
            if (!SelectedPhysical.ControlledZones.Contains(zone))
            {
                onZoneUnselected(SelectedPhysical.ControlledZones.FirstOrDefault());
                SelectedPhysical.ClearControlledZones();
                SelectedPhysical.AddControlledZone(zone);
                onZoneSelected(zone);
            }
        }

        private void onZoneSelected(IZone zone)
        {
            // Copying the delegate to a local before the null check means an unsubscribe between
            // the check and the call cannot lead to invoking null.
            EventHandler<EventArgsWrapper<IZone>> handler = ZoneSelected;
            if(handler != null)
            {
                EventArgsWrapper<IZone> args = new EventArgsWrapper<IZone>(zone);
                handler(this, args);
            }
        }

        private void onZoneUnselected(IZone zone)
        {
            EventHandler<EventArgsWrapper<IZone>> handler = ZoneUnselected;
            if(handler != null)
            {
                EventArgsWrapper<IZone> args = new EventArgsWrapper<IZone>(zone);
                handler(this, args);
            }
        }
    }
}
