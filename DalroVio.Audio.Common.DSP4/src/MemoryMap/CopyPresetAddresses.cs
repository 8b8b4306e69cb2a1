namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    /// <summary>
    /// |[Param]            |[P]|  |[Address]  |     [DataType]  |    [ArrayElements]    |[Description]
    /// =======================================================================================================
    /// |Preset_Copy        |RW |  |00010000h  |     uint16      |           3           |This frame is used to copy one preset to another. Bytes content explanation:                                           
    ///                                                                                  [0]: source preset number, possible values: 0...2, 255 (200 will also work)
    ///                                                                                  [1]: destination preset number, possible values: 0...2, 255
    ///                                                                                  [2]: reserved, set to 0
    ///                                                                                  
    ///                                                    "setValues([0,255,0], 0x10000)" will copy preset 1 [0] to current preset [255],please note that the command will load the copied preset
    /// </summary>
    public class CopyPresetAddresses : MainBaseArea
    {
        /// <summary>
        /// Copy frame address, well outside the other main-area offsets. Writing to it triggers a
        /// copy and loads the copied preset.
        /// </summary>
        private const uint COPY_PRESET_OFFSET = 0x00010000;

        public CopyPresetAddresses()
        {
            CalculateStart();
            AddressOffset = COPY_PRESET_OFFSET;
            Size = 3;
        }
    }
}
