/*
 * Holds the fixed addresses and offsets of the device memory map: discovery and status locations
 * are word indexes times 4, which gives byte addresses, and flash preset slots, command areas and
 * DSP areas are absolute addresses. The offsets ending in OFFS are added to a base address, such
 * as a preset slot's start. GetPresetAddressByNumber turns a slot index into the base of that
 * slot.
 */
using System;

namespace DalroVio.Audio.Common.Flexa
{
    public class Addresses
    {
        // Discovery
        public const uint DiscoveryAllInfoADDR = 0 * 4;
        public const uint DiscoveryStringADDR = 0 * 4;

        /// <summary>
        /// Each word index is multiplied by 4 to get a byte address, for example 256 * 4 = 1024.
        /// </summary>
        public const uint CustomParamADDR = 256 * 4;
        public const uint PresetLoadProtectionADDR = 64 * 4;
        public const uint VendorStringADDR = 128 * 4;
        public const uint FirmwareInfoADDR = 192 * 4;
        /// <summary>
        /// ParamOper_AllVUMeterADDR and ParamOper_AllStatusParamADDR both resolve to 320 * 4 =
        /// 1280.
        /// </summary>
        public const uint ParamOper_AllVUMeterADDR = 320 * 4;
        public const uint ParamOper_AllStatusParamADDR = 320 * 4;
        /// <summary>
        /// Adds 27 bytes to 1280 and gives 1307, which is not a multiple of 4, unlike the other
        /// word-based addresses.
        /// </summary>
        public const uint CurrentPresetADDR = 320 * 4 + 27;
        public const uint MuteSwADDR = 448 * 4;
        public const uint BoardSerialADDR = 512 * 4;

        public const byte MaxModulesAvailable = 4;
        public const uint PresetsAvailable = 4;

        // presets on flash-----FIRST IS THE FIRST CONTIGUOUS SECTOR, SECOND IS THE 128 KBYTE SECTOR
        public const uint Preset0ADDR = 0x1000;                    // 4096
        /// <summary>
        /// Preset slots start at 0x1000 and are 12 KiB (12288 bytes) apart, so slot n starts at
        /// 4096 + n * 12288; for example, slot 2 starts at 28672.
        /// </summary>
        public const uint Preset1ADDR = 0x1000 + 1 * (12 * 1024); // 16384
        public const uint Preset2ADDR = 0x1000 + 2 * (12 * 1024); // 28672
        public const uint Preset3ADDR = 0x1000 + 3 * (12 * 1024); // 40960
        public const uint PresetAuxADDR = 0x1000 + 4 * (12 * 1024); // 53248: AUX NO MORE USED, ONLY HEADER
        /// <summary>
        /// Same address as PresetAuxADDR.
        /// </summary>
        public const uint PresetAuxHeaderADDR = 0x1000 + 4 * (12 * 1024);    // 53248
        public const uint PresetAuxHeaderNameOFFS = 130;

        public const uint UiParametersADDR = 0x10000;        //65536
        /// <summary>
        /// Added to a preset slot's base address rather than used on its own.
        /// </summary>
        public const uint UiParametersOFFS = 0x285E;        // Start of the Ui parameter inside the Preset area

        public const uint FirmwareADDR = 0x20000;        // 131072

        public const uint CmdScriviPresetADDR = 0x40000;
        public const uint CmdScriviFirmwareADDR = 0x40010;
        public const uint CmdCambiaPresetADDR = 0x40020;

        public const uint CmdLedBlinkADDR = 0x40030;
        public const uint CmdPresetStoreADDR = 0x40040;
        public const uint CmdPowerSupplyControlADDR = 0x40050;
        public const uint DspRegisterAreaADDR = 0x51000;
        public const uint DspSafeloadAreaADDR = 0x51800;
        public const uint HighDspInputDelayADDR = 0x51900; // input delay WARNING : ON FLEXA IT IS A SWORD ( uint 16 bits)
        public const uint HighDspInputDelayOFFS = 581;

        // Users live here
        public const uint UserAreaADDR = 0x52000;

        // Preset Locking
        public const uint SlotLockingInfoOFFS = 15; //end of dt ++++ TwoBytes DT + 32Bytes DigestHash + Number of Bytes
        /// <summary>
        /// Each DT address is a preset base plus 0x265E (9822); for example, preset 1 gives 16384 +
        /// 9822 = 26206.
        /// </summary>
        public const uint DTForPreset0ADDR = Preset0ADDR + 0x265E;
        public const uint DTForPreset1ADDR = Preset1ADDR + 0x265E;
        public const uint DTForPreset2ADDR = Preset2ADDR + 0x265E;
        public const uint DTForPreset3ADDR = Preset3ADDR + 0x265E;
        public const uint LockingParametersOFFS = 160;

        // CrcPreset inside preset area
        public const uint PresetCrcOFFS = 0x2E5E;//11870

        // Measure Harwares Offset
        public const uint DataCapture0OFFS = 130;

        /// <summary>
        /// Accepts indexes 0 through 4, where 4 returns the aux slot base. Any index of 5 or more
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static uint GetPresetAddressByNumber(byte presetIndex)
        {
            if (presetIndex == 0)
            {
                return Preset0ADDR;
            }
            if (presetIndex == 1)
            {
                return Preset1ADDR;
            }
            if (presetIndex == 2)
            {
                return Preset2ADDR;
            }
            if (presetIndex == 3)
            {
                return Preset3ADDR;
            }
            if (presetIndex == 4)
            {
                return PresetAuxADDR;
            }

            throw new ArgumentOutOfRangeException(nameof(presetIndex));
        }
    }
}
