namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// The user equalizer of a line: the one the end user may edit even where a deployment
    /// locks the other equalizers.
    /// </summary>
    public interface IUserEq : IEqualizer
    {
    }
}
