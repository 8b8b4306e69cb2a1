using Common.Enums;
using Common.Models;
using Newtonsoft.Json;
using Xunit;

namespace Armonia.Tests.CommonSettings
{
    public class AppSettingsTests
    {
        [Theory]
        [InlineData("\"Server\"", DeviceTypeEnum.Server)]
        [InlineData("\"Amplifier, Fallback\"", DeviceTypeEnum.Amplifier | DeviceTypeEnum.Fallback)]
        [InlineData("2", DeviceTypeEnum.Wallmount)]
        public void AppConfigJsonLoadsIntoSettings(string deviceType, DeviceTypeEnum expected)
        {
            var s = JsonConvert.DeserializeObject<AppSettings>("{\"serverPort\":5000,\"websocketServerPort\":5001,\"telnetServerPort\":23,\"telnetREPLServerAvailable\":true," +
                "\"debugLogEnabled\":true,\"serviceServerPort\":8080,\"deviceType\":" + deviceType + "}");
            Assert.Equal((5000, 5001, 23, 8080), (s.ServerPort, s.WebsocketServerPort, s.TelnetServerPort, s.ServiceServerPort));
            Assert.True(s.TelnetREPLServerAvailable && s.DebugLogEnabled && !s.LogFileEnabled);
            Assert.Equal(expected, s.DeviceType);
        }
    }
}
