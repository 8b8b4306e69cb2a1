namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// Registers named by the test plans (parsed by name); the value is the register address. The
    /// code itself names none of them.
    /// </summary>
    public enum wfsTypeOfMeas : uint
    {
    }
}
