/*
 * Event arguments that carry one zone and the selection action applied to it, passed unchanged to
 * the base constructor.
 */
using DalroVio.Audio.Common.Windows.Zones;

namespace DalroVio.Audio.Controls.ViewModels
{
    public class SelectedZonesChangedEventArgs : BasePatchingSelectionEventArgs<IZone>
    {
        public SelectedZonesChangedEventArgs(IZone item, PatchingSelectionAction action) :
            base(item, action)
        {
        }

    }
}
