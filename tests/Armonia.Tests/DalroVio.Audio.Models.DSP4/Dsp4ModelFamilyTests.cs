using DalroVio.Audio.Models.DSP4;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.Dsp4Model
{
    public class Dsp4ModelFamilyTests
    {
        // The preset manager sizes a DSP4's preset lists from the family's slots: ten in the list file, ten in EEPROM.
        [Theory]
        [InlineData(MemoryTypeEnum.ListFile, 10)]
        [InlineData(MemoryTypeEnum.EEPROM, 10)]
        [InlineData(MemoryTypeEnum.Flash, 0)]
        public void PresetSlotsGiveTenPresetsPerMemory(MemoryTypeEnum memory, int expected)
        {
            var family = new DSP4ModelFamily();

            Assert.Equal(expected, family.GetMaxNumberOfPresetsForMemoryType(memory));
            Assert.True(family.HandlesSinglePresetLocking);
        }
    }
}
