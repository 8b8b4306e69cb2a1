namespace DalroVio.Audio.GreyBoxes
{
    /// <summary>
    /// Listener distance from the loudspeaker, in metres, that the preset calculator compensates
    /// the high-frequency air absorption for.
    /// </summary>
    public enum WHRDistance
    {
        Near = 5
    }
}
