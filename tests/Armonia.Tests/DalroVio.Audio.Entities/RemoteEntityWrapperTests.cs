using System.Collections.Specialized;
using System.Linq;
using DalroVio.Audio.Entities;
using Xunit;

namespace Armonia.Tests.AudioEntities
{
    public class RemoteEntityWrapperTests
    {
        [Fact]
        public void ConnectionStateAndRoleIdsFollowTheDiscoveredDevice()
        {
            var wrapper = new RemoteEntityWrapper("A|B", "udp", "p1", "1", null, "2.3.4", true, false, "A|B|1", null);
            var changed = new System.Collections.Generic.List<string>();
            wrapper.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Assert.False(wrapper.IsConnected);
            wrapper._OnConnected("tcp", "p2", null, true);
            Assert.True(wrapper.IsConnected && wrapper.IsReachable);
            Assert.Equal(("tcp", "p2"), (wrapper.CommunicationId, wrapper.ProtocolId));
            wrapper._OnDisconnected();
            Assert.False(wrapper.IsConnected);
            Assert.Contains(nameof(RemoteEntityWrapper.IsConnected), changed);

            Assert.Equal(new System.Version(2, 3, 4), wrapper.FirmwareVersion.Version);
            Assert.Equal("B", wrapper.Serial);
            Assert.False(wrapper.IsLinked);
            Assert.Null(wrapper.LinkId);
            wrapper.EntitiesMgmt(null, NotifyCollectionChangedAction.Remove);
            Assert.DoesNotContain(nameof(RemoteEntityWrapper.Entities), changed);
            Assert.Equal(new[] { ("1", "A|B|1") }, wrapper.RoleUniqueIds.Select(p => (p.First, p.Second)));
        }

        [Theory]
        [InlineData("M|S1|2", "v1.7.2-rc1", "S1", "1.7.2")]
        [InlineData("M", "garbage", "", "0.0")]
        public void SerialAndFirmwareVersion_ComeFromTheDiscoveryStrings(string id, string fw, string serial, string version)
        {
            var wrapper = new RemoteEntityWrapper(id, "udp", "p", null, null, fw, true, true, null, null);
            Assert.Equal((serial, version), (wrapper.Serial, wrapper.FirmwareVersion.Version.ToString()));
        }
    }
}
