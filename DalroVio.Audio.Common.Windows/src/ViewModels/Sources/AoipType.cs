namespace DalroVio.Audio.Common.Windows.ViewModels.Sources
{
    /// <summary>
    /// The audio-over-IP kind of a patchable source or of a discovered device: a Dante channel or an AES67 flow.
    /// </summary>
    public enum AoipType
    {
        Dante,
        Aes67
    }
}
