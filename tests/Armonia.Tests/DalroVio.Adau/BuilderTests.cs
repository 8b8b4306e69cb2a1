using DalroVio.Adau;
using DalroVio.Mathematics;
using Xunit;

namespace Armonia.Tests.Adau
{
    public class BuilderTests
    {
        const int DefinitionTable = 585 + 2 + 5120 + 4096 + 19;

        // A SigmaStudio export folder: model define, program, parameters and registers in the program file.
        static string Export(bool v310)
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string s = v310 ? "_IC_1" : "";
            string regs = string.Join(", ", Enumerable.Range(0, 24).Select(i => $"0x{i:X2}"));
            File.WriteAllLines(Path.Combine(dir, "E_IC_1.h"), new[] {
                "#define DEVICE_ARCHITECTURE_IC_1 \"ADAU1702\"",
                $"ADI_REG_TYPE Program_Data{s}[PROGRAM_SIZE{s}] = {{", "0x01, 0x02,", "0x03, 0x04", "};",
                $"ADI_REG_TYPE Param_Data{s}[PARAM_SIZE{s}] = {{", "0x0A,", "};",
                $"ADI_REG_TYPE R3_HWCONFIGURATION{s}_Default[R3_HWCONFIGURATION{s}_SIZE] = {{", regs, "};" });
            File.WriteAllLines(Path.Combine(dir, "E_IC_1_PARAM.h"), new[] {
                "#define MOD_RMSLIMITER_1_RMSLIMITER_ALG0_MONNOPOSGAIN10_ADDR 100",
                "#define MOD_OUTPUTPROC_2_OUTEQ_ALG0_COUNT 40" });
            File.WriteAllText(Path.Combine(dir, "E_IC_1_REG.h"), "");
            return dir;
        }

        static PresetInfo Info => new PresetInfo { Name = "P1", BaseInfo = new ProductInfo { Manufacturer = "M", Family = "F", Model = "X" }, VendorInfo = new ProductInfo() };

        [Fact]
        public void ExportFolderBuildsAPresetImageEndingWithItsCrc()
        {
            byte[] image = new Builder().Build(Info, Export(false), Builder.SigmaStudioVersion.v3_04);

            Assert.Equal(Builder.PRESET_SIZE, image.Length);
            Assert.Equal("AP v1.0.0.0", System.Text.Encoding.ASCII.GetString(image, 0, 11));
            Assert.Equal("M|F|X", System.Text.Encoding.ASCII.GetString(image, 30, 5));
            Assert.Equal(new byte[] { 2, 0, 1, 2, 3, 4 }, image.Skip(585).Take(6));
            Assert.Equal(0x0A, image[585 + 2 + 5120]);
            ushort crc = CRC16.Compute(0, image.Take(image.Length - 2).ToArray());
            Assert.Equal(crc, BitConverter.ToUInt16(image, image.Length - 2));
        }

        [Fact]
        public void DefinitionTableHoldsTheParameterBlocks()
        {
            byte[] image = new Builder().Build(Info, Export(false), Builder.SigmaStudioVersion.v3_04);
            var entries = image.Skip(DefinitionTable + 1).Take(12).ToArray();

            Assert.Equal(Builder.DefinitionTableVersion, image[DefinitionTable]);
            Assert.Contains(new byte[] { (byte)DSPProcessingBlocks.RMS_MONO_GAIN, 1, 100, 0, 0, 0 }, new[] { entries.Take(6), entries.Skip(6) }.Select(e => e.ToArray()));
            Assert.Contains(new byte[] { (byte)DSPProcessingBlocks.OUTPUT_EQUALIZER, 2, 0, 0, 8, 0 }, new[] { entries.Take(6), entries.Skip(6) }.Select(e => e.ToArray()));
        }

        [Fact]
        public void A310BuildLeavesLater304BuildsOnTheir304Patterns()
        {
            var builder = new Builder();
            builder.Build(Info, Export(true), Builder.SigmaStudioVersion.v3_10);
            byte[] image = builder.Build(Info, Export(false), Builder.SigmaStudioVersion.v3_04);

            Assert.Contains((byte)DSPProcessingBlocks.RMS_MONO_GAIN, new[] { image[DefinitionTable + 1], image[DefinitionTable + 7] });
        }

        [Fact]
        public void MissingFilesGiveAnEmptyImageAndUnknownModelThrows()
        {
            string dir = Export(false);
            File.Delete(Path.Combine(dir, "E_IC_1_REG.h"));
            Assert.Empty(new Builder().Build(Info, dir, Builder.SigmaStudioVersion.v3_04));

            dir = Export(false);
            File.WriteAllText(Path.Combine(dir, "E_IC_1.h"), "#define DEVICE_ARCHITECTURE_IC_1 \"ADAU1401\"");
            Assert.Throws<InvalidOperationException>(() => new Builder().Build(Info, dir, Builder.SigmaStudioVersion.v3_04));
        }
    }
}
