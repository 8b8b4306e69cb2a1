using System;

namespace DalroVio.Audio.Common.Adau
{
    using Adau;
    using Entities;
    using Extensions;

    /// <summary>
    /// Collection about the base addresses
    /// </summary>
    public class Addresses
    {       
        #region Consts
        /// <summary>
        /// The base address for discovery message
        /// </summary>
        public const uint DiscoveryAllInfoADDR = 0x00000000;
        
        /// <summary>
        /// The base address for discovery message
        /// </summary>
        public const uint DiscoveryStringADDR = 0x00000000;
        
        /// <summary>
        /// The base address for KMS parameters (SoftSet).
        /// </summary>
        public const uint CustomParamADDR = 0x00000400;

        /// <summary>
        /// The base address for preset load protection check.
        /// </summary>
        public const uint PresetLoadProtectionADDR = 0x00000100;

        /// <summary>
        /// The base address for vendor string and sub ids (Static page 1).
        /// </summary>
        public const uint VendorStringADDR = 0x00000200;

        /// <summary>
        /// The base address for firmware information (Static page 2).
        /// </summary>
        public const uint FirmwareInfoADDR = 0x00000300; 

        /// <summary>
        /// The base address where the vu-meter voltages and current values are written.
        /// </summary>
        public const uint ParamOper_AllVUMeterADDR = 0x00000500;

        /// <summary>
        /// The base address where the status parameters are located.
        /// </summary>
        public const uint ParamOper_AllStatusParamADDR = 0x00000500;
        
        /// <summary>
        /// This address lies 0x1B bytes into the shared 0x500 operational area.
        /// </summary>
        public const uint CurrentPresetADDR = 0x0000051b;

        /// <summary>
        /// The base address of the muting switches.
        /// </summary>
        public const uint MuteSwADDR = 0x00000700;
        
        /// <summary>
        /// This area is currently free
        /// </summary>
        public const uint BoardSerialADDR = 0x00000800;

        /// <summary>
        /// Maximum number of modules available for 4x250D only
        /// </summary>
        public const byte MaxModulesAvailable = 4;

        /// <summary>
        /// Maximum number of present availables
        /// </summary>
        public const uint PresetsAvailable = MaxModulesAvailable;

        /// <summary>
        /// The base address of Preset 0.
        /// </summary>
        public const uint Preset0ADDR = 0x00001000;

        /// <summary>
        /// The base address of Preset 1.
        /// </summary>
        public const uint Preset1ADDR = 0x00004000;

        /// <summary>
        /// The base address of Preset 2.
        /// </summary>
        public const uint Preset2ADDR = 0x00007000;

        /// <summary>
        /// The base address of Preset 3.
        /// </summary>
        public const uint Preset3ADDR = 0x0000A000;

        /// <summary>
        /// The base address of Preset_AUX.
        /// </summary>
        public const uint PresetAuxADDR = 0x0000D000;

        /// <summary>
        /// The base address of Preset_AUX.
        /// </summary>
        public const uint PresetAuxHeaderADDR = 0x0000D000;

        /// <summary>
        /// The offset for Preset_AUX Header.
        /// </summary>
        public const uint PresetAuxHeaderNameOFFS = 0x00000082;
        
        /// <summary>
        /// The base address of the BDL User Interface parameters.
        /// </summary>
        public const uint UiParametersADDR = 0x00010000;

        /// <summary>
        /// The base address of the BDL User Interface parameters.
        /// </summary>
        public const uint UiParametersOFFS = 0x0000285E;

        /// <summary>
        /// The base address of Firmware.
        /// </summary>
        public const uint FirmwareADDR = 0x00020000;

        /// <summary>
        /// The base address of command to write a preset data.
        /// </summary>
        public const uint CmdScriviPresetADDR = 0x00040000;

        /// <summary>
        /// The base address of command to write a firmware instruction.
        /// </summary>
        public const uint CmdScriviFirmwareADDR = 0x00040010;

        /// <summary>
        /// The base address of command for changing the preset.
        /// </summary>
        public const uint CmdCambiaPresetADDR = 0x00040020;

        /// <summary>
        /// The base address of command for blinking led of module.
        /// </summary>
        public const uint CmdLedBlinkADDR = 0x00040030;

        /// <summary>
        /// The base address of command for storing preset.
        /// </summary>
        public const uint CmdPresetStoreADDR = 0x00040040;

        /// <summary>
        /// The base address of command for controlling the power supply. It used to power on or off the internal power supplies.
        /// </summary>
        public const uint CmdPowerSupplyControlADDR = 0x00040050;

        /// <summary>
        /// The base address of the dsp register area (should be used just for readbacks).
        /// </summary>
        public const uint DspRegisterAreaADDR = 0x00051000;

        /// <summary>
        /// The base address of the dsp safeload area (low)
        /// </summary>
        public const uint DspSafeloadAreaADDR = 0x00051800;

        /// <summary>
        /// The base address and parameters of the high dsp input delay.
        /// </summary>
        public const uint HighDspInputDelayADDR = 0x00051900;

        /// <summary>
        /// The base offset for restore delay params
        /// </summary>
        public const uint HighDspInputDelayOFFS = 0x00000245;

        /// <summary>
        /// The base address of the user area.
        /// </summary>
        public const uint UserAreaADDR = 0x00052000;

        /// <summary>
        /// The base address of the slot locking info.
        /// </summary>
        public const uint SlotLockingInfoOFFS = 0x0000000F;

        /// <summary>
        /// Each of these equals its preset base plus 0x265E. For example, 0x1000 + 0x265E = 0x365E.
        /// </summary>
        public const uint DTForPreset0ADDR = 0x0000365E;
        public const uint DTForPreset1ADDR = 0x0000665E;
        public const uint DTForPreset2ADDR = 0x0000965E;
        public const uint DTForPreset3ADDR = 0x0000C65E;
        
        /// <summary>
        /// The base address for lock offset.
        /// </summary>
        public const uint LockingParametersOFFS = 0x000000A0;

        /// <summary>
        /// This offset is relative to a preset base, so for preset 0 the CRC is at 0x1000 + 0x2E5E
        /// = 0x3E5E.
        /// </summary>
        public const uint PresetCrcOFFS = 0x00002E5E;

        /// <summary>
        /// The base address for data capture.
        /// </summary>
        public const uint DataCapture0OFFS = 0x00000082;
        #endregion

        #region Request field names
        // The names the Adau requests (DalroVio.Audio.Protocols.Adau.Messages) use for the areas
        // above, with the read lengths the protocol handler's reply registry expects.
        public const uint DISCOVERY_STRING = DiscoveryStringADDR;
        public const ushort DISCOVERY_STRING_LENGTH = 50;
        public const uint VENDOR_STRING = VendorStringADDR;
        public const ushort VENDOR_STRING_LENGTH = 50;
        public const uint NAME = PresetLoadProtectionADDR;
        public const ushort NAME_LENGTH = 16;
        public const uint FIRMWARE_INFO_OFFSET = FirmwareInfoADDR;
        public const ushort FIRMWARE_INFO_OFFSET_LENGTH = 128;
        public const uint PARAMETER = ParamOper_AllStatusParamADDR;
        public const uint PRESET_ID = CurrentPresetADDR;
        public const ushort PRESET_ID_LENGTH = 1;
        public const uint MuteSw = MuteSwADDR;
        public const ushort MuteSw_LENGTH = 1;
        public const uint FIRMWARE_SERIAL_NUMBER = BoardSerialADDR;
        public const uint CUSTOM_PARAMS = CustomParamADDR;
        public const uint PRESET_0 = Preset0ADDR;
        public const uint PRESET_1 = Preset1ADDR;
        public const uint PRESET_2 = Preset2ADDR;
        public const uint PRESET_3 = Preset3ADDR;
        public const uint PRESET_NAME = PresetAuxHeaderADDR + PresetAuxHeaderNameOFFS;
        public const uint GUI_PARAMS = UiParametersADDR;
        public const uint FIRMWARE_BASE_ADDRESS = FirmwareADDR;
        public const uint CMD_SCRIVI_PRESET = CmdScriviPresetADDR;
        public const uint CMD_SCRIVI_FIRMWARE_OFFSET = CmdScriviFirmwareADDR;
        public const uint CMD_CAMBIA_PRESET = CmdCambiaPresetADDR;
        public const uint CMD_LED_BLINK = CmdLedBlinkADDR;
        public const uint CMD_PRESET_STORE = CmdPresetStoreADDR;
        /// <summary>
        /// DSP parameter writes go to the safeload area; the register area is for readbacks.
        /// </summary>
        public const uint DSP_PARAMS = DspSafeloadAreaADDR;
        /// <summary>
        /// The GPIO readback register, 0x82 into the DSP register area.
        /// </summary>
        public const uint DSP_GPIO = DspRegisterAreaADDR + 0x82;
        public const ushort DSP_GPIO_LENGTH = 3;
        public const uint HIGH_DSP_INPUT_DELAY_INMEM_PARAMS = HighDspInputDelayADDR;
        /// <summary>
        /// The DSP parameters of the aux preset, 0x164B into it (where the protocol handler writes
        /// the aux preset's DSP parameters).
        /// </summary>
        public const uint AUX_DSP = PresetAuxADDR + 0x164B;
        #endregion
        #region Helper methods / functions
        /// <summary>
        /// Gets the preset address by number.
        /// </summary>
        /// <param name="presetIndex">Index of the preset.</param>
        /// <returns>The address of the given preset number</returns>
        public static uint GetPresetAddressByNumber(byte presetIndex)
        {
            // Presets 0-3 are spaced 0x3000 apart, and index 4 selects the AUX preset at 0xD000.
            // Any other index throws.
            if(presetIndex == 0)
                return Preset0ADDR;
            if(presetIndex == 1)
                return Preset1ADDR;
            if(presetIndex == 2)
                return Preset2ADDR;
            if(presetIndex == 3)
                return Preset3ADDR;
            if (presetIndex == 4)
                return PresetAuxADDR;

            throw new ArgumentOutOfRangeException("presetIndex");
        }
        #endregion
    }
}
