using System.IO;
using System.Linq;
using System.Text;
using DalroVio.Audio.Extensions.GreyBoxes;
using Xunit;

namespace Armonia.Tests.GreyBoxes
{
    public class GreyBoxParseTests
    {
        private const int LegSlotSize = 3152;

        // Fixed part of a .gyx image (header .. extra memory); its length is what the buffer parser consumes.
        private static byte[] FixedPart(uint fwType)
        {
            var raw = new byte[8192];
            raw[0] = 1;
            Encoding.ASCII.GetBytes("BOX").CopyTo(raw, 16);
            System.BitConverter.GetBytes(fwType).CopyTo(raw, 48 + 8);
            int used = new GreyBox().Parse(raw);
            return raw.Take(used).ToArray();
        }

        private static byte[] LegSlot(int id, string label)
        {
            var slot = new byte[LegSlotSize];
            System.BitConverter.GetBytes(id).CopyTo(slot, 0);
            Encoding.ASCII.GetBytes(label).CopyTo(slot, 4);
            return slot;
        }

        [Theory]
        [InlineData(0)]
        [InlineData(3)]
        [InlineData(7)]
        public void Parse_ReadsHeaderAndEveryUsedLegSlot_SkippingEmptyOnes(int usedSlot)
        {
            var ms = new MemoryStream();
            ms.Write(FixedPart(0x1234));
            for (int i = 0; i < 8; i++)
                ms.Write(i == usedSlot || i == 1 ? LegSlot(10 + i, "Leg" + i) : LegSlot(-1, ""));
            ms.Position = 0;

            var box = new GreyBox();
            box.Parse(new BinaryReader(ms));

            Assert.Equal(0x1234u, box.FwType);
            Assert.Equal("BOX", Encoding.ASCII.GetString(box.Header.GreyBoxName).TrimEnd('\0'));
            var expected = new[] { -1, 10 + 1, 10 + usedSlot }.Distinct().OrderBy(x => x);
            Assert.Equal(expected, box.Legs.Select(l => l.Id).OrderBy(x => x));
            Assert.Contains(box.Legs, l => l.Label == "Leg" + usedSlot);
            // Every slot takes the same room, used or empty: the whole image is consumed.
            Assert.Equal(ms.Length, ms.Position);
        }

        [Fact]
        public void Parse_TruncatedFile_Throws()
        {
            var ms = new MemoryStream(FixedPart(1).Concat(LegSlot(5, "A").Take(100)).ToArray());
            Assert.ThrowsAny<IOException>(() => new GreyBox().Parse(new BinaryReader(ms)));
        }

        // The tool loads a .gyx through the helper: used legs get a readable label, a damaged file gives null.
        [Fact]
        public void GetPELLARASettings_LabelsTheUsedLegs_AndGivesNullForADamagedFile()
        {
            var path = Path.GetTempFileName();
            try
            {
                var image = new MemoryStream();
                image.Write(FixedPart(1));
                for (int i = 0; i < 8; i++)
                    image.Write(i == 0 ? LegSlot(4, "Top") : i == 1 ? LegSlot(5, "") : LegSlot(-1, ""));
                File.WriteAllBytes(path, image.ToArray());

                var box = PELLARAHelper.GetPELLARASettings(path);
                Assert.Contains(box.Legs, l => l.Label == "Leg(4)_Top");
                var unnamed = Assert.Single(box.Legs, l => l.Id == 5);
                Assert.Equal(string.Format("Leg(5)_{0}_{1}", unnamed.XoverFilter.Hpf.Freq, unnamed.XoverFilter.Lpf.Freq), unnamed.Label);

                File.WriteAllBytes(path, FixedPart(1).Concat(LegSlot(4, "Top").Take(100)).ToArray());
                Assert.Null(PELLARAHelper.GetPELLARASettings(path));
            }
            finally { File.Delete(path); }
        }
    }
}
