using System.Net;
using DalroVio.Audio.Protocols.Http4221.Messages.Verso;
using DalroVio.Audio.Protocols.Http4221.Messages.Verso.Responses;
using DalroVio.Network.Abstraction;
using Newtonsoft.Json;
using Xunit;

namespace Armonia.Tests.Http4221
{
    public class VersoMessagesTests
    {
        private const string NETWORK_REPLY =
            "{\"Interfaces\":[{\"Id\":0,\"Mode\":1,\"Ip\":\"192.168.1.20\",\"Netmask\":\"255.255.255.0\",\"Gateway\":\"192.168.1.1\",\"Name\":\"eth0\",\"Mac\":\"00:11:22:33:44:55\",\"Link\":1,\"LinkSpeed\":100}],\"Dns\":[\"8.8.8.8\"],\"Ntp\":[]}";

        [Fact]
        public void NetworkReply_BecomesInterfaceSettings_WithTheFirstDns()
        {
            var reply = JsonConvert.DeserializeObject<GetNetworkResponse>(NETWORK_REPLY);
            var settings = reply.Interfaces[0].ToNetInterfaceSettings(new() { IPAddress.Parse("8.8.8.8"), IPAddress.Parse("1.1.1.1") });

            Assert.Equal(NetworkRouting.Dhcp, settings.AddressingConfiguration);
            Assert.Equal(IPAddress.Parse("192.168.1.20"), settings.Ip);
            Assert.Equal(IPAddress.Parse("255.255.255.0"), settings.SubnetMask);
            Assert.Equal(IPAddress.Parse("192.168.1.1"), settings.Gateway);
            Assert.Equal(IPAddress.Parse("8.8.8.8"), settings.Dns);
        }

        [Theory]
        [InlineData("\"Ip\":\"192.168.1.20\"", "\"Ip\":\"not-an-ip\"", "Ip")]
        [InlineData("\"Gateway\":\"192.168.1.1\"", "\"Gateway\":null", "Gateway")]
        public void MalformedAddressInReply_BecomesNull(string field, string malformed, string property)
        {
            var reply = JsonConvert.DeserializeObject<GetNetworkResponse>(NETWORK_REPLY.Replace(field, malformed));
            var settings = reply.Interfaces[0].ToNetInterfaceSettings();

            Assert.Null(settings.GetType().GetProperty(property).GetValue(settings));
            Assert.Null(settings.Dns);
        }

        [Fact]
        public void EmptyGateway_MeansAnyAddress()
        {
            var reply = JsonConvert.DeserializeObject<GetNetworkResponse>(NETWORK_REPLY.Replace("\"192.168.1.1\"", "\"\""));
            Assert.Equal(IPAddress.Any, reply.Interfaces[0].ToNetInterfaceSettings().Gateway);
        }

        [Theory]
        [InlineData(true, "{\"type\":\"sint\",\"value\":1}")]
        [InlineData(2.5d, "{\"type\":\"sfloat\",\"value\":2.5}")]
        [InlineData(7u, "{\"type\":\"suint\",\"value\":7}")]
        [InlineData("lobby", "{\"type\":\"sstring\",\"value\":\"lobby\"}")]
        public void CommandValue_IsWrittenWithItsTypeTag(object value, string json)
        {
            Assert.Equal(json, JsonConvert.SerializeObject(VersoValue.From(value)));
        }

        [Fact]
        public void ValueInReply_ConvertsToTheExpectedType_AndAnUnknownTypeGivesNoValue()
        {
            var value = JsonConvert.DeserializeObject<VersoValue>("{\"type\":\"sint\",\"value\":12}");
            Assert.True(value.TryGet(out int number));
            Assert.Equal(12, number);
            Assert.Null(VersoValue.From(new object()));
        }
    }
}
