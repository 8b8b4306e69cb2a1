namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// Input the board's input selection sets it to play (DSP4.CurrentInput, refreshed from the
    /// selected InputChannelSelectionEnum). It is the model's own value, sent to no device; the
    /// sources give no numbers, so the inputs are numbered in the order the refresh meets them.
    /// </summary>
    public enum InputPlayingEnum
    {
        Analog,
        XLRDigital,
        DigitalStreamB,
        DigitalStreamA
    }
}
