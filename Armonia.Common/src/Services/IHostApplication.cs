namespace Armonia.Common.Services
{
    /// <summary>
    /// The Armonia host application as the option items and services see it: where it writes its
    /// auto-saves and logs, how often and how many auto-saves it keeps, and the serial port it uses by default.
    /// </summary>
    public interface IHostApplication
    {
        /// <summary>
        /// Gets or sets the delay between two auto-saves
        /// </summary>
        int AutoSavesDelay { get; set; }

        /// <summary>
        /// Gets the path to the directory the auto-saves are written to
        /// </summary>
        string AutoSavesDirectory { get; }

        /// <summary>
        /// Gets the folder of the documents shared by all users (the application info's)
        /// </summary>
        string CommonDocsDirectory => Caliburn.Micro.IoC.Get<DalroVio.Interfaces.IApplicationInfo>().CommonDocsDirectory;

        /// <summary>
        /// Gets or sets how many auto-save files are kept
        /// </summary>
        int AutoSavesMaxFiles { get; set; }

        /// <summary>
        /// Gets or sets the name of the serial port used by default (empty when none is chosen)
        /// </summary>
        string DefaultSerialPort { get; set; }

        /// <summary>
        /// Gets the path to the directory the log files are written to
        /// </summary>
        string LogDirectory { get; }
    }
}
