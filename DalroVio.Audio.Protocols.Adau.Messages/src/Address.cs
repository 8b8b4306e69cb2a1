using System;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau
{
    public static class Address
    {
        /// <summary>
        /// Sets the fixed high bits, puts the module number at bit 20 and ORs in the map address;
        /// for example module 1 and map address 4096 give 0x05101000. Module or map bits that
        /// overlap each other are merged by OR, not added.
        /// </summary>
        public static uint Compute(uint moduleAddress, uint memoryMapAddress)
        {
            return 83886080u | moduleAddress << 20 | memoryMapAddress;
        }

        /// <summary>
        /// Reduces a full address to the base of the memory region it falls in, using only the low
        /// 20 bits; any address inside a preset region also reports that preset's number.
        /// </summary>
        public static uint ToMapAddress(byte[] completeAddress, out int? presetNum)
        {
            uint address = (1048575u & BitConverter.ToUInt32(completeAddress, 0));
            // Any address in this range maps to the start of the UI parameter block.
            if ((address >= Addresses.UiParametersADDR) && (address <= 96255u))
                address = Addresses.UiParametersADDR;
            presetNum = null;
            // Presets 0 to 3 each span 9303 addresses from their base; an address in a gap between
            // regions is returned unchanged with no preset number.
            if ((address >= Addresses.Preset0ADDR) && (address <= 13398u))
            {
                presetNum = 0;
                address = Addresses.Preset0ADDR;
            }
            else if ((address >= Addresses.Preset1ADDR) && (address <= 25686u))
            {
                presetNum = 1;
                address = Addresses.Preset1ADDR;
            }
            else if ((address >= Addresses.Preset2ADDR) && (address <= 37974u))
            {
                presetNum = 2;
                address = Addresses.Preset2ADDR;
            }
            else if ((address >= Addresses.Preset3ADDR) && (address <= 50262u))
            {
                presetNum = 3;
                address = Addresses.Preset3ADDR;
            }
            else if ((address >= Addresses.PresetAuxADDR) && (address <= 62550u))
                address = Addresses.PresetAuxADDR;
            return address;
        }
    }
}
