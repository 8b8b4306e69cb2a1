namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// State texts of a DUT switch (noise gate...), as the Mezzo commands read and write them.
    /// </summary>
    public enum enEnableDisable : int
    {
        DISABLE = 0,
        ENABLE = 1
    }
}
