namespace GarroTo.Communication.Enums
{
    /// <summary>
    /// What happened to a discovered Dante device or AES67 flow; same values as the wrapper's
    /// native change status.
    /// </summary>
    public enum DanteChangeStatusEnum
    {
        Added = 0,
        Removed = 2
    }
}
