namespace DalroVio.Audio.Extensions.InstallationViews.Server.Models
{
    /// <summary>
    /// Rapresenta dei limiti numerici.
    /// Attualmente utilizzata per descrivere delle soglie in dB.
    /// </summary>
    public class Limit
    {
        /// <summary>
        /// Min and Max are in dB, unlike the linear gains sent elsewhere.
        /// </summary>
        public double Min { get; set; }
        public double Max { get; set; }
    }

    /// <summary>
    /// Rappresenta un limite numerico specifico per un entità o elemento grafico.
    /// </summary>
    public class SpecificLimit : Limit
    {
        public uint Id { get; set; }
    }
}
