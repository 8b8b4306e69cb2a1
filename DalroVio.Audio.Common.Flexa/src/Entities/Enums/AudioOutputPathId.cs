namespace DalroVio.Audio.Common.Flexa.Entities.Enums
{
    /// <summary>
    /// Output paths of a hub: the ambient path, the two paths A and B (two hub channels per device
    /// channel, A first) and the master. No source gives the numbers: they follow the order in
    /// which the protocol handler first meets the names.
    /// </summary>
    public enum AudioOutputPathId
    {
        Ambient,
        A,
        B,
        MASTER,
    }
}
