using System.Collections;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Extensions.XSeriesFwUpdater.Comparers;
using DalroVio.Audio.Extensions.XSeriesFwUpdater.Model;
using Xunit;

namespace Armonia.Tests.XSeriesFwUpdater
{
    // The updater's device list sorts by address: the address is read from the communication id (port left out) and ordered by its numbers.
    public class FUEIPAddressComparerTests
    {
        private static FirmwareUpdatableEntity Device(string communicationId) =>
            new FirmwareUpdatableEntity(new RemoteEntityWrapper("u", communicationId, "p", null, null, "1.0", true, true, null, null));

        [Fact]
        public void DevicesSortByAddressNumbers()
        {
            var list = new ArrayList { Device("TCP_192.168.1.2:7000"), Device("TCP_192.168.0.10:7000"), Device("TCP_192.168.0.9:7000") };

            list.Sort(new FUEIPAddressComparer());

            Assert.Equal(new[] { "192.168.0.9", "192.168.0.10", "192.168.1.2" }, list.Cast<FirmwareUpdatableEntity>().Select(e => e.Ip));
        }
    }
}
