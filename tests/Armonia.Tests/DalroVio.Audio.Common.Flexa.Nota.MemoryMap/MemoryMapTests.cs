using System.Globalization;
using System.Net;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using DalroVio.Audio.Common.Flexa.Nota.MemoryMap;
using Xunit;

namespace Armonia.Tests.MemoryMap
{
    public class MemoryMapTests
    {
        private static MemoryAreaMain map(string device) => device == "nota" ? NotaMemoryMap.Map : DCRiderMemoryMap.Map;

        private static string hex(byte[] bytes) => BitConverter.ToString(bytes).Replace("-", " ");

        [Fact]
        public void NotaFieldsSitAtTheRunningTotalAndRepeatedBlocksAreShifted()
        {
            var nota = NotaMemoryMap.Map;

            Assert.Equal(0x140u, nota.Info.MACAddress.StartAddress);   // 0xA4 record + 156 spare
            Assert.Equal(0x150u, nota.Info.FWInfo.StartAddress);
            Assert.Equal(0x2800u, nota.MatrixType.StartAddress);
            Assert.Equal(0xEE000000u, nota.Locking.StartAddress);      // after the uint gap
            // Input 2 reuses the template addresses of input 1, moved by one 0x8000 block.
            var pilot = nota.Inputs.Inputs2.SourceSelection.PilotTone;
            Assert.Equal(0x18100u, pilot.StartAddress);
            Assert.Equal(0x18104u, pilot.PilotToneFreqCH.StartAddress);
            Assert.Same(pilot.PilotToneFreqCH, nota.ToMemoryArea("flexa.inputsource.1.sourceselector.pilottone.frequency"));
            Assert.Same(nota.Inputs.Inputs2.SourceSelection, nota.ToMemoryArea("crc.flexa.sources.1"));
        }

        [Fact]
        public void DCRiderStandbyIsFoundByKeyAndAddress()
        {
            var dcRider = DCRiderMemoryMap.Map;

            Assert.Equal(0x640000u, dcRider.Standby.Standby.StartAddress);
            Assert.Same(dcRider.Standby.Standby, dcRider.ToMemoryArea(0x640000, 4));
            Assert.Equal("flexa.general.standby", dcRider.ToArmoniaKey(0x640000, 4));
            Assert.Equal(0xEE000000u, dcRider.Locking.StartAddress);
        }

        [Theory]
        [InlineData("nota")]
        [InlineData("dcrider")]
        public void EveryFieldLiesInsideItsParentAfterThePreviousOne(string device)
        {
            void check(MemoryAreaDetailed area)
            {
                var previousEnd = area.StartAddress;
                foreach (var field in area.GetFields())
                {
                    Assert.True(field.StartAddress >= previousEnd && field.EndAddress <= area.EndAddress, $"{field.GetType().Name} at {field.StartAddress:X}");
                    previousEnd = field.EndAddress;
                    check(field);
                }
            }

            check(map(device));
        }

        [Fact]
        public void AnAreaAndItsOnlyFieldResolveToTheKeyedField()
        {
            var nota = NotaMemoryMap.Map;

            // NameArea and its Name field both start at 0x1000 and are 80 bytes long.
            Assert.Same(nota.Name.Name, nota.ToMemoryArea(0x1000, 80));
            Assert.Equal("flexa.name", nota.ToArmoniaKey(0x1000, 80));
            Assert.Null(nota.ToMemoryArea(0x1000, 81));
            Assert.Null(nota.ToArmoniaKey(nota.Name));
        }

        [Theory]
        [InlineData("nota", "flexa.inputsource.0.sourceselector.pilottone.frequency", 1000.5, "00 20 7A 44", typeof(float), "1000.5")]
        [InlineData("nota", "flexa.inputsource.0.sourceselector.pilottone.enable", true, "01 00 00 00", typeof(bool), "True")]
        [InlineData("nota", "flexa.internalrouting.configuration", 0x1234, "34 12", typeof(ushort), "4660")]
        [InlineData("nota", "flexa.inputsource.0.sourceselector.priorities.0.sourceindex", 3, "03", typeof(byte), "3")]
        [InlineData("nota", "flexa.macaddress", "00-11-22-AA-BB-CC", "00 11 22 AA BB CC", typeof(System.Net.NetworkInformation.PhysicalAddress), "001122AABBCC")]
        [InlineData("nota", "flexa.name", "Amp", "41 6D 70 00", typeof(string), "Amp")]
        [InlineData("dcrider", "flexa.general.standby", 1, "01 00 00 00", typeof(uint), "1")]
        [InlineData("dcrider", "flexa.general.lineoutmode", -2, "FE FF", typeof(short), "-2")]
        public void ValuesAreWrittenInTheFieldSizeAndReadBack(string device, string key, object value, string bytesStart, Type readType, string read)
        {
            var area = map(device).ToMemoryArea(key);

            var bytes = area.GetBytes(value);

            Assert.Equal(area.Size, (uint)bytes.Length);
            Assert.StartsWith(bytesStart, hex(bytes));
            Assert.All(bytes.Skip(bytesStart.Split(' ').Length), b => Assert.Equal(0, b));
            var decoded = area.GetValue(bytes);
            Assert.IsType(readType, decoded);
            Assert.Equal(read, Convert.ToString(decoded, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void SubFieldsAreReadFromTheWholeAreaBuffer()
        {
            var network = NotaMemoryMap.Map.AES67.AES67Readings.NetworkBasic;
            byte[] data = { 1, 4, 0, 2, 1, 192, 168, 1, 10, 255, 255, 255, 0, 192, 168, 1, 1, 0, 0x11, 0x22, 0x33, 0x44, 0x55 };

            Assert.Equal((byte)4, network.GetValue(data, network.Mode));
            Assert.Equal(IPAddress.Parse("192.168.1.10"), network.GetValue(data, network.IPAddress));
            Assert.Equal(IPAddress.Parse("192.168.1.1"), network.GetValue(data, network.Gateway));
            Assert.Equal("001122334455", network.GetValue(data, network.MACAddress).ToString());
            Assert.Equal(5, network.FindOffset(network.IPAddress));
            Assert.Null(network.IPAddress.GetValue(data, network));   // a sub-area before the area
        }

        [Fact]
        public void LockingRecordsAreFoundByLockingId()
        {
            var records = NotaMemoryMap.GetLockingAreas().ToList();
            var way2Eq = Assert.Single(NotaMemoryMap.FindLockingAreas("flexa.ways.1.eq"));

            Assert.Equal(14, records.Count);
            Assert.Equal(0x610034u, way2Eq.StartAddress);
            Assert.Equal(0x610038u, way2Eq.Password.StartAddress);
            Assert.Empty(NotaMemoryMap.FindLockingAreas("flexa.ways.9.eq"));
        }

        private class TwoKeysArea : MemoryAreaMain
        {
            public TwoKeysArea(string secondKey) : base(0x100, 0x108)
            {
                AddField(4, MemoryAreaDetailed.Types.Bool, "a.key");
                AddField(4, MemoryAreaDetailed.Types.Bool, secondKey);
            }
        }

        [Fact]
        public void OverfullAreasAndRepeatedKeysAreRefused()
        {
            var area = new MemoryAreaDetailed(null, 0x100, 0x108);
            area.AddField(4, MemoryAreaDetailed.Types.UInt32);

            Assert.Throws<ArgumentOutOfRangeException>(() => area.AddSpace(5));
            Assert.Equal(0x104u, area.AddField(4, MemoryAreaDetailed.Types.UInt32).StartAddress);
            Assert.Throws<ArgumentException>(() => new TwoKeysArea("A.KEY"));
            Assert.Equal(0x104u, new TwoKeysArea("b.key").ToMemoryArea("B.Key").StartAddress);
        }
    }
}
