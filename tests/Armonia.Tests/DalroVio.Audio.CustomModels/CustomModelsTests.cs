using System.Xml.Serialization;
using DalroVio.Audio.CustomModels;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.CustomModels;

public class CustomModelsTests
{
    private static CustomModelInfo Load(string dspType)
    {
        var xml = "<Models><Model><Name>Amp</Name><UniqueId>U7</UniqueId><BasedOn>A1</BasedOn><ManufacturerId>M</ManufacturerId>"
                  + $"<DeviceFamily GUID=\"{{0B7C2D1E-0000-4000-8000-000000000001}}\" Description=\"Fam\" DspType=\"{dspType}\" /></Model></Models>";
        using var reader = new StringReader(xml);
        var info = (CustomModelsInfo)new XmlSerializer(typeof(CustomModelsInfo)).Deserialize(reader);
        return Assert.Single(info.Models);
    }

    // The model id is prefixed with BasedOn only for the platforms built on another model.
    [Theory]
    [InlineData("FDI", "A1U7")]
    [InlineData("MPS_MM", "A1U7")]
    [InlineData("DIGIMOD", "U7")]
    public void ModelFile_IsRead_AndGivesTheFinalUniqueId(string dspType, string expected)
    {
        var model = Load(dspType);
        Assert.Equal(Enum.Parse<DspType>(dspType), model.DeviceFamily.DspType);
        Assert.Equal(expected, model.GetFinalUniqueId());
    }

    [Theory]
    [InlineData(DspType.DSP_LITE, 2, 10, MemoryAccessEnum.READ_ONLY, true)]
    [InlineData(DspType.DSP_LITE_PLUS, 2, 50, MemoryAccessEnum.ReadWrite, true)]
    [InlineData(DspType.ICEPOWER_MONO, 0, 0, MemoryAccessEnum.ReadWrite, false)]
    [InlineData(DspType.DIGIMOD, 2, 4, MemoryAccessEnum.READ_ONLY, false)]
    public void Family_SlotsAndLocking_FollowTheDspType(DspType type, int slots, int presets, MemoryAccessEnum secondAccess, bool singleLock)
    {
        var family = new CustomModelDeviceFamily("{0B7C2D1E-0000-4000-8000-000000000002}", "Fam", type, "M");
        Assert.Equal(slots, family.MemorySlots.Length);
        if (slots > 0)
        {
            Assert.All(family.MemorySlots, s => Assert.Equal(presets, s.NumberOfPresets));
            Assert.Equal(secondAccess, family.MemorySlots[1].MemoryAccess);
        }
        Assert.Equal(singleLock, family.CanLockSingleSlot());
        Assert.IsAssignableFrom<ICustomDeviceFamily>(family);
    }
}
