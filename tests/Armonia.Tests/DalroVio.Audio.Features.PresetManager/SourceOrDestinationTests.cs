using DalroVio.Audio.Features.PresetManager;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.PresetManager;

public class SourceOrDestinationTests
{
    private static SourceOrDestination Slot(MemoryAccessEnum access, string name) =>
        new(new FileMemorySlot { MemoryAccess = access, Description = name });

    [Fact]
    public void SlotsOfferTheOtherReadableSourcesAndWritableDestinations()
    {
        var ro = Slot(MemoryAccessEnum.READ_ONLY, "Rom");
        var rw = Slot(MemoryAccessEnum.ReadWrite, "Eeprom");
        var wo = Slot(MemoryAccessEnum.Write, "Card");
        var all = new[] { ro, rw, wo };
        foreach (var s in all) s.allAvailableSlots = all;

        Assert.Equal(new[] { rw, wo }, ro.getAvailableDestinations());
        Assert.Equal(new[] { wo }, rw.getAvailableDestinations());
        Assert.Equal(new[] { ro }, rw.getAvailableSources());
        // slots made from two memories are two different choices
        Assert.NotEqual(ro, rw);
    }
}
