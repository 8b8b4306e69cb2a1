using Armonia.RemoteEntitiesList.ViewModels;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Flexa.Interfaces.Network;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.RemoteEntitiesList
{
    public class ChangeIpViewModelTests
    {
        private sealed class QuickIpModel : BaseEntityModel, ISupportPrivomexQuickIp
        {
            public override string Name => "Q";
            public override string ShortName => "Q";
            public override string Description => "Q";
            public override string Category => "Q";
            public override string Manufacturer => "Q";
            public override string UniqueId => "Q";
            protected override IEntity InternalCreateEntity(Guid? id) => null;
        }

        private static RemoteEntityWrapper Device(IEntityModel model) => new RemoteEntityWrapper("A", "udp", "p", null, model, "1.0", true, true, null, null);

        // The dialog opens only for a model with the quick IP change; a static address is sent only
        // once address and subnet are valid, the gateway valid or left empty, while automatic addressing always is.
        [Fact]
        public void QuickIpChange_OpensForItsModelsOnly_AndConfirmsAStaticAddressOnlyWhenValid()
        {
            Assert.Throws<ArgumentException>(() => new ChangeIpViewModel(Device(null)));

            var dialog = new ChangeIpViewModel(Device(new QuickIpModel()));
            Assert.True(dialog.CanConfirm);

            dialog.IsStatic = true;
            dialog.IPAddress = "192.168.1.20";
            Assert.False(dialog.CanConfirm);
            dialog.Subnet = "255.255.255.0";
            Assert.True(dialog.CanConfirm);
            dialog.Gateway = "192.168.1.x";
            Assert.False(dialog.CanConfirm);
            dialog.Gateway = "";
            Assert.True(dialog.CanConfirm);
        }
    }
}
