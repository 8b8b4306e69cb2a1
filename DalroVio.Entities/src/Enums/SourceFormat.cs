namespace DalroVio.Entities.Enums
{
    /// <summary>
    /// Transport format of an audio source.
    /// </summary>
    public enum SourceFormat
    {
        Analog,
        Aes3,
        Aes3E,
        Dante,
        Aes67,
        AudioVideoBridging,
        // Formats the Flexa zone sources name (values not given by the sources).
        Live,
        Generator,
        Internal,
        Wult,
        Unknown,
        // Formats the workspace's source panels name (values not given by the sources).
        SoundwebDantePcmRx,
        SoundwebDanteCrestRx,
        SwishDanteSourceTx,
        Digital,
        USB,
        // The name Armonia.Workspace's patchable-amplifier converter gives to USB.
        Usb = USB,
        // Formats DalroVio.Audio.Models.SourceEntity's priority source names (values not given by the sources).
        mono,
        mic_net,
        // Formats Armonia.Workspace's priority source panel names (values not given by the sources).
        PCM,
        AES67PCM
    }
}
