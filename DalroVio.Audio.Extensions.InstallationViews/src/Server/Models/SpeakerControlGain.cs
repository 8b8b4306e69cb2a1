namespace DalroVio.Audio.Extensions.InstallationViews.Server.Models
{
    /// <summary>
    /// Modella il gain per gli SpeakerControl
    /// Il valore del gain è LINEARE, non db.
    /// </summary>
    public class SpeakerControlGain : OverflowValue<double>
    {
        /// <summary>
        /// Mode is never set in SpeakerControlValues.FromControl, so it stays 0 there.
        /// </summary>
        public int Mode { get; set; }
    }
}
