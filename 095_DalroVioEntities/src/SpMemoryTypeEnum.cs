namespace DalroVio.Entities
{
    /// <summary>
    /// Memory a speaker preset lives in.
    /// </summary>
    public enum SpMemoryTypeEnum
    {
        Internal,
        OnBoard,

        // The name 011's preset manager gives to OnBoard.
        ExternalDevice = OnBoard
    }
}
