namespace it.aldalia.Framework.Commons.Configuration
{
    /// <summary>
    /// Voce di un file di configurazione; StringId è la chiave con cui viene caricata.
    /// </summary>
    public interface IConfigurationEntry
    {
        string StringId { get; set; }
    }
}
