using System.IO;
using System.Text;
using DalroVio.Services.Enums;
using DalroVio.Services.Interfaces;
using DalroVio.Wrapper.Audinate.Models;
using DalroVio.Wrapper.Audinate.Models.Internal;
using GarroTo.Communication.Command.Dante;
using GarroTo.Communication.Command.Server;
using GarroTo.Communication.Enums;
using GarroTo.Communication.Event.Dante;
using GarroTo.Communication.Event.Server;
using GarroTo.Communication.Response.Dante;
using Xunit;

namespace Armonia.Tests.GarroTo
{
    public class ServiceMessageTests
    {
        static byte[] Frame(string text) => Encoding.UTF8.GetBytes(text).Concat(new byte[] { 0x19, 0x92 }).ToArray();

        // What the service manager hands to LoadParam: the bytes between the code and the terminator.
        static T Reparse<T>(T message) where T : IServiceMessage, new()
        {
            var bytes = message.Serialize();
            var copy = new T();
            copy.LoadParam(bytes.Skip(2).Take(bytes.Length - 4).ToArray());
            return copy;
        }

        static readonly Dictionary<string, Func<IServiceMessage>> Messages = new()
        {
            ["ES"] = () => new EnableServer(), ["SS"] = () => new ServerStatus(), ["DD"] = () => new StartDanteDiscovery(),
            ["SD"] = () => new StopDanteDiscovery(), ["PD"] = () => new PatchDanteDevice(),
        };

        [Fact]
        public void CommandsAreFramedAsCodeParameterAndTerminator()
        {
            Assert.Equal(Frame("ES1"), new EnableServer { Param = EnableStatus.Enabled }.Serialize());
            Assert.Equal(Frame("ES"), new EnableServer().Serialize());
            Assert.Equal(Frame("SS0"), new ServerStatus { Param = EnableStatus.Disabled }.Serialize());
            Assert.Equal(Frame("GD\"Desk\""), new GetDanteDeviceInfo { Param = "Desk" }.Serialize());
            Assert.Equal(Frame("SD"), new StopDanteDiscovery().Serialize());
            Assert.Equal("DD", new StartDanteDiscovery().Code);
        }

        [Fact]
        public void DanteParametersSurviveTheWire()
        {
            var patch = Reparse(new PatchDanteDevice { Param = new PatchDanteDevice.PatchingInfos("Amp", new[] { new DanteSubscription(2, "01@Desk") }, 1) });
            Assert.Equal(("Amp", 1u), (patch.Param.DeviceName, patch.Param.NumberOfPatching));
            Assert.Equal(new DanteSubscription(2, "01@Desk"), Assert.Single(patch.Param.PatchingInfo));

            var changed = Reparse(new DanteNetworkChanged { Param = new DanteNetworkChanged.Params("Amp", DanteChangeStatusEnum.Removed, "GRS") });
            Assert.Equal(("Amp", DanteChangeStatusEnum.Removed, "GRS"), (changed.Param.Name, changed.Param.ChangeStatus, changed.Param.ManufacturerId));

            var device = new DanteDevice(new DanteDeviceStruct("Amp", "10.0.0.2", 4440, true,
                new[] { new TxChannelStruct(1, "01", "Left") }, new[] { new RxChannelStruct(3, "In3", "01@Desk") }));
            var info = Reparse(new DanteDeviceInfoResponse { Param = new DanteDeviceInfoResponse.DeviceInfo(device) }).Param;
            Assert.Equal(("Amp", "10.0.0.2", 4440u, true), (info.Name, info.IpAddress, info.Port, info.IsReachable));
            Assert.Equal("Left", Assert.Single(info.TxChannels));
            Assert.Equal(new DanteSubscription(3, "01@Desk"), Assert.Single(info.RxChannels));
        }

        [Theory]
        [InlineData("ES", "7")]
        [InlineData("SS", "x")]
        [InlineData("DD", "{\"InterfacesNames\":[\"eth0\"")]
        [InlineData("PD", "[1,2]")]
        public void MalformedParametersAreRejected(string code, string param)
        {
            var message = Messages[code]();
            Assert.Throws<InvalidDataException>(() => message.LoadParam(Encoding.UTF8.GetBytes(param)));
        }

        [Fact]
        public void StopDiscoveryTakesNoParameter()
        {
            Assert.Throws<InvalidOperationException>(() => Messages["SD"]().LoadParam(new byte[] { 0x31 }));
        }
    }
}
