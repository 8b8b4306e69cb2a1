using DalroVio.Audio.Extensions.PresetManager;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.PresetManagerExtension;

public class PresetSlotsTests
{
    private static SourceOrDestination Slot(MemoryAccessEnum access) => new(new FileMemorySlot { MemoryAccess = access, Description = access.ToString() });

    [Fact]
    public void EachSlotOffersTheOtherReadableSourcesAndWritableDestinations()
    {
        var ro = Slot(MemoryAccessEnum.READ_ONLY);
        var rw = Slot(MemoryAccessEnum.ReadWrite);
        var wo = Slot(MemoryAccessEnum.Write);
        var all = new[] { ro, rw, wo };
        foreach (var s in all) s.allAvailableSlots = all;

        Assert.Equal(new[] { rw, wo }, ro.getAvailableDestinations());
        Assert.Equal(new[] { ro }, rw.getAvailableSources());
        Assert.Equal(new[] { ro, rw }, wo.getAvailableSources());
    }
}
