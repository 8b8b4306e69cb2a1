using System.Reflection;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Features.PresetManagement;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.PresetManagement;

public class PresetManagementFactoryTests
{
    public interface IPresetDevice : IPresetManageable, IEntity, IFeatureable { }
    public interface IPresetOnly : IPresetManageable, IFeatureable { }

    public class Fake : DispatchProxy
    {
        public Func<string, object> On;
        protected override object Invoke(MethodInfo method, object[] args) => On(method.Name);
    }

    private static T Make<T>(Func<string, object> on)
    {
        var proxy = DispatchProxy.Create<T, Fake>();
        ((Fake)(object)proxy).On = on;
        return proxy;
    }

    private static IPresetDevice Device(MemoryTypeEnum memory, int presets)
    {
        var family = Make<IDeviceFamily>(m => m == "get_MemorySlots" ? new[] { new DeviceFamilyMemorySlot { MemoryType = memory, NumberOfPresets = presets } } : null);
        var model = Make<IEntityModel>(m => m == "get_DeviceFamily" ? family : null);
        return Make<IPresetDevice>(m => m == "get_Model" ? model : null);
    }

    [Theory]
    [InlineData(MemoryTypeEnum.Internal, 5, true)]
    [InlineData(MemoryTypeEnum.External, 1, true)]
    [InlineData(MemoryTypeEnum.Internal, 0, false)]      // a memory holding no presets
    [InlineData(MemoryTypeEnum.ListFile, 5, false)]      // presets only in a memory the tab does not manage
    public void PresetManageableEntity_IsExtendedOnlyWithPresetsInAnInternalOrExternalMemory(MemoryTypeEnum memory, int presets, bool expected)
    {
        Assert.Equal(expected, PresetManagementFactory.Instance.CanExtend(Device(memory, presets)));
    }

    [Fact]
    public void NothingAndNonPresetItems_AreNotExtended_ButANonEntityPresetDeviceIs()
    {
        Assert.False(PresetManagementFactory.Instance.CanExtend(null));
        Assert.False(PresetManagementFactory.Instance.CanExtend(Make<IFeatureable>(m => null)));
        Assert.True(PresetManagementFactory.Instance.CanExtend(Make<IPresetOnly>(m => null)));
    }

}
