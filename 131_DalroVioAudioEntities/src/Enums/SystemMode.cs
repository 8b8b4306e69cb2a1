namespace DalroVio.Audio.Entities.Enums
{
    /// <summary>
    /// Whether the system runs without devices, against emulated ones, or on deployed hardware.
    /// </summary>
    public enum SystemMode
    {
        Offline,
        Emulation,
        Deployed
    }

    /// <summary>
    /// Backed by uint, so values stay non-negative when stored or sent.
    /// </summary>
    public enum ProjectMode : uint
    {
        Touring,
        Installation,
        Simulation,
        MultimediaMode,
        PA,
        Performance,
        Design
    }


}
