/*
 * Event arguments that carry one sub-zone and the selection action applied to it; both go
 * unchanged to the base constructor.
 */
using DalroVio.Audio.Common.Windows.Zones.SubZones;

namespace DalroVio.Audio.Controls.ViewModels
{
    public class SelectedSubZonesChangedEventArgs : BasePatchingSelectionEventArgs<ISubZone>
    {
        public SelectedSubZonesChangedEventArgs(ISubZone item, PatchingSelectionAction action)
             : base(item, action)
        {
        }
    }
}
