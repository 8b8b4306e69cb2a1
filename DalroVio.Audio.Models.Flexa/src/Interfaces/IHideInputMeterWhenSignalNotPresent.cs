namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    /// <summary>
    /// Capability marker: code that finds it on a Flexa model (or view model) turns the matching feature on.
    /// </summary>
    public interface IHideInputMeterWhenSignalNotPresent
    {
    }
}
