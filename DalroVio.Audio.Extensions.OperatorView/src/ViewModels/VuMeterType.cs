namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    /// <summary>
    /// What a VU meter tool shows: the output voltage or the headroom left before clipping.
    /// </summary>
    public enum VuMeterType
    {
        OutputVoltage,
        Headroom
    }
}
