using System.Globalization;
using DalroVio;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using DalroVio.Serialization;
using Xunit;

namespace Armonia.Tests.CoreLibrary
{
    public class KeyCrcConversionTests
    {
        [Fact]
        public void CacheKey_EqualPartsFindTheSameEntry_OtherValuesOrOrderDoNot()
        {
            var cache = new Dictionary<CacheKey, string> { [new CacheKey(DayOfWeek.Monday, 1000.0, 6.0)] = "hit" };

            Assert.Equal("hit", cache[new CacheKey(DayOfWeek.Monday, 1000.0, 6.0)]);
            Assert.False(cache.ContainsKey(new CacheKey(DayOfWeek.Monday, 1000.0, 6.5)));
            Assert.False(cache.ContainsKey(new CacheKey(DayOfWeek.Monday, 6.0, 1000.0)));
        }

        [Fact]
        public void Crc16_OfValuesMatchesTheCrcOfTheBytesTheStreamWrites()
        {
            var stream = new MemoryStream();
            stream.Write(-60);
            stream.Write((short)-2);

            ushort chained = CRC16.Compute(CRC16.Compute(0, -60), (short)-2);

            Assert.Equal(6, stream.Length);
            Assert.Equal(CRC16.Compute(0, stream.ToArray()), chained);
        }

        [Fact]
        public void TryGetValueAndConvert_ConvertsStoredValues_RefKeepsTheStartOnAMiss()
        {
            var fields = new Dictionary<string, object> { ["Mode"] = 3u, ["Retry"] = "true" };
            var day = DayOfWeek.Sunday;
            var missing = DayOfWeek.Friday;

            Assert.True(fields.TryGetValueAndConvert("Mode", ref day));
            Assert.Equal(DayOfWeek.Wednesday, day);
            Assert.False(fields.TryGetValueAndConvert("Absent", ref missing));
            Assert.Equal(DayOfWeek.Friday, missing);
            Assert.True(fields.TryGetValueAndConvert("Retry", out bool retry) && retry);
        }

        [Theory]
        [InlineData("2.5", "", true, 2.5)]
        [InlineData("2,5", "de-DE", true, 2.5)]
        [InlineData("abc", "", false, 0.0)]
        [InlineData(null, "", false, 0.0)]
        public void TryGetValueAndConvert_ReadsTextWithTheFormatProvider(string text, string culture, bool found, double expected)
        {
            var dictionary = new Dictionary<string, string>();
            if (text != null) dictionary["LFDisplay"] = text;

            Assert.Equal(found, dictionary.TryGetValueAndConvert("LFDisplay", out double value, CultureInfo.GetCultureInfo(culture)));
            Assert.Equal(expected, value);
        }

#pragma warning disable CS0618, SYSLIB0011
        [Fact]
        public void SaveBinary_WithTheVersionAgnosticBinder_RoundTripsAStatusRegistry()
        {
            AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
            var status = new BaseStatus { Id = "Ch1", Registry = { ["Gain"] = 1.5, ["Enable"] = true } };
            var stream = new MemoryStream();

            Serializer<BaseStatus>.SaveBinary(status, stream, VersionAgnosticSerializationBinder.Default);
            stream.Position = 0;
            var loaded = Serializer<BaseStatus>.LoadBinary(stream);

            Assert.Equal("Ch1", loaded.Id);
            Assert.Equal(1.5, loaded.Registry["Gain"]);
            Assert.True(loaded.Registry.ContainsKey("Enable"));
        }
#pragma warning restore CS0618, SYSLIB0011
    }
}
