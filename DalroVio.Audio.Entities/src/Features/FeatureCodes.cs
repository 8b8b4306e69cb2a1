namespace DalroVio.Audio.Entities.Features
{
    /// <summary>
    /// Optional hardware features a device reports (DalroVio.Audio.Models.Adau.UI's OttoCanali general details show the multimedia core
    /// and IPS versions only where the device has the feature). Values not given by the sources: numbered in
    /// the order the callers meet them.
    /// </summary>
    public enum FeatureCodes
    {
        MultimediaCore,
        IPS
    }
}
