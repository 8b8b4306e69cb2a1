namespace DalroVio.Audio.GreyBoxes
{
    /// <summary>
    /// Load impedance of an amplifier output, in ohm.
    /// </summary>
    public enum AmplifierIMP
    {
        Default = 4
    }
}
