using DalroVio.SmaartFileSupport.FileParts;
using Xunit;

namespace Armonia.Tests.SmaartFileSupport
{
    public class SmaartFileHeaderTests
    {
        [Theory]
        [InlineData("good", true)]
        [InlineData("signature", false)]
        [InlineData("short", false)]
        public void BaseHeaderIsReadOnlyFromAWholeSignedHeader(string fault, bool expected)
        {
            var stream = new MemoryStream();
            var written = new SmaartFileBaseHeader { Version = 2.5f, ReferenceHeaderOffset = 64 };
            Assert.True(written.WriteBaseHeader(new BinaryWriter(stream)));
            var bytes = stream.ToArray();
            if (fault == "signature") bytes[0] = (byte)'X';
            if (fault == "short") bytes = bytes.Take(12).ToArray();

            var read = SmaartFileBaseHeader.GetBaseHeader(new BinaryReader(new MemoryStream(bytes)));
            Assert.Equal(expected, read != null);
            if (expected) Assert.Equal((2.5f, 64), (read.Version, read.ReferenceHeaderOffset));
        }
    }
}
