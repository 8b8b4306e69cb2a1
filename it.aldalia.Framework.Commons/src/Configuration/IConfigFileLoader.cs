using System.IO;

namespace it.aldalia.Framework.Commons.Configuration
{
    /// <summary>
    /// Caricatore di file di configurazione, senza il tipo delle voci.
    /// </summary>
    public interface IConfigFileLoader
    {
        void Load();
        void Load(Stream src);
    }
}
