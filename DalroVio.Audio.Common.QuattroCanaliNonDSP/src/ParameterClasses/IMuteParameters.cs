namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// Mute state of each channel.
    /// </summary>
    public interface IMuteParameters
    {
        int Channels { get; }
        bool[] Mute { get; }
    }
}
