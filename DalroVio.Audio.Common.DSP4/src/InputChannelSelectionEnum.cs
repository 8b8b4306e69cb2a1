namespace DalroVio.Audio.Common.DSP4
{
    /// <summary>
    /// Selected input, sent as a 32-bit integer. The sources give no wire values: numbered in the order the model first meets them; the names the UI uses for the same inputs stand as aliases.
    /// </summary>
    public enum InputChannelSelectionEnum
    {
        Analog,
        DigitalXLR,
        DigitalStreamB,
        DigitalStreamA,
        AnalogIn = Analog,
        Digital_XLR_AES3_IN = DigitalXLR,
        Ethernet1_AES3_IN = DigitalStreamA,
        Ethernet2_AES3_IN = DigitalStreamB,
    }
}
