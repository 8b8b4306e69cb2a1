namespace DalroVio.Entities
{
    /// <summary>
    /// Memory a speaker preset lives in.
    /// </summary>
    public enum SpMemoryTypeEnum
    {
        Internal,
        OnBoard,

        // The name DalroVio.Audio.Extensions.PresetManager's preset manager gives to OnBoard.
        ExternalDevice = OnBoard
    }
}
