using System.Xml.Serialization;
using DalroVio.Audio.Test.BurnInTypes;
using Xunit;

namespace Armonia.Tests.BurnInTypes
{
    public class DutTests
    {
        [Fact]
        public void DutRoundTripsThroughXml()
        {
            var dut = new DUT("PF-1", "0123456789[00042]") { Family = enDUTFamily.MEZZO, NumOutputs = 4 };
            var serializer = new XmlSerializer(typeof(DUT));
            var text = new StringWriter();
            serializer.Serialize(text, dut);
            var back = (DUT)serializer.Deserialize(new StringReader(text.ToString()));
            Assert.Equal(("PF-1", enDUTFamily.MEZZO, 4), (back.PF, back.Family, back.NumOutputs));
            Assert.Equal("456789", back.ProcessedSerialNumber);
        }

        [Theory]
        [InlineData("12[3]", "12")]
        [InlineData("ABCDEFGH", "ABCDEFGH")]
        public void ProcessedSerialKeepsAtMostSixCharactersBeforeTheBracket(string serial, string expected)
        {
            Assert.Equal(expected, new DUT("", serial).ProcessedSerialNumber);
        }
    }
}
