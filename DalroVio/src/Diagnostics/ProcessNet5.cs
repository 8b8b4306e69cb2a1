using System.Diagnostics;

namespace DalroVio.Diagnostics
{
    /// <summary>
    /// Starts a process the way Process.Start(string) did before .NET 5: through the shell, so a
    /// document or folder opens with the program associated with it.
    /// </summary>
    public static class ProcessNet5
    {
        /// <summary>
        /// Opens the file, folder or program through the shell. Errors (a missing file, no
        /// associated program) are thrown to the caller as Process.Start throws them.
        /// </summary>
        public static Process Start(string fileName)
        {
            return Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }
    }
}
