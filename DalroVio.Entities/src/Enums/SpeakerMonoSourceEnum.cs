namespace DalroVio.Entities.Enums
{
    /// <summary>
    /// How a speaker plays a mono source.
    /// </summary>
    public enum SpeakerMonoSourceEnum
    {
        MonoO,
        MonoM,

        // The names the workspace and the Flexa zones give to the same two choices.
        Off = MonoO,
        On = MonoM

    }
}
