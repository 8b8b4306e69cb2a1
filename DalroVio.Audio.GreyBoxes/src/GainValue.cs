namespace DalroVio.Audio.GreyBoxes
{
    /// <summary>
    /// Amplifier gain settings, in dB.
    /// </summary>
    public enum GainValue
    {
        Gain32dB = 32
    }
}
