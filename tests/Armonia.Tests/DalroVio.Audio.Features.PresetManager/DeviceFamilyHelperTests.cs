using DalroVio.Audio.CustomModels;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.PresetManager;

public class DeviceFamilyHelperTests
{
    [Theory]
    [InlineData(null, true)] // the DSP4 family itself
    [InlineData(DspType.DSP4v2, true)]
    [InlineData(DspType.DSPD, false)]
    public void OnlyDsp4FamiliesAndDsp4v2CustomModelsTakeTheDsp4PresetPath(DspType? custom, bool expected)
    {
        IDeviceFamily family = custom == null ? new DSP4ModelFamily() : new CustomModelDeviceFamily("{6B1D3C52-0F55-4E0B-9E1A-2C1F36C7A001}", "Custom", custom.Value, "m1");
        Assert.Equal(expected, DeviceFamilyHelper.IsDsp4BasedDeviceFamily(family));
    }
}
