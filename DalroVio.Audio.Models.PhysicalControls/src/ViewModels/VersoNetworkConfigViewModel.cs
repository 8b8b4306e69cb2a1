/*
 * Splits a device's network configuration into two child view models, one per Ethernet interface.
 * Assigning a model hands each child its matching entry from model.Network; a null model leaves
 * both children unchanged and skips the base step.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Entities;
using DalroVio.Network;

namespace DalroVio.Audio.Models.PhysicalControls.ViewModels
{
    public class VersoNetworkConfigViewModel : BaseViewModel<VersoEntity>
    {
        public VersoEthernetViewModel Eth0 { get; }
        public VersoCloudEthernetViewModel Eth1 { get; }

        public VersoNetworkConfigViewModel()
        {
            Eth0 = new VersoEthernetViewModel();
            Eth1 = new VersoCloudEthernetViewModel();
        }

        protected override void OnModelAssigned()
        {
            var model = Model;
            if (model == null)
                return;

            Eth0.Model = model.Network.Eth0;
            Eth1.Model = model.Network.Eth1;
            base.OnModelAssigned();
        }
    }
}
