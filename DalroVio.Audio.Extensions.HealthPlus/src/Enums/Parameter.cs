namespace DalroVio.Audio.Extensions.HealthPlus.Enums
{
    /// <summary>
    /// Which value a health converter is asked to format (its converter parameter). No value is
    /// given by the sources: numbered by the compiler.
    /// </summary>
    public enum Parameter
    {
        Headroom
    }
}
