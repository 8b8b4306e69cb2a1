namespace DalroVio.Audio.Family
{
    /// <summary>
    /// DSP families a processing block is made for (values not given by the sources).
    /// </summary>
    public enum DSPFamilies
    {
        IPAL,
        MDRIVE_DSP
    }
}
