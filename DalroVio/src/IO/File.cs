using System;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.IO
{
    ///<summary>
    /// Defines file operation shorthands with error handling
    ///</summary>
    public static class File
    {
        /// <summary>
        /// Tries to create a copy of an existing file if not already present.
        /// </summary>
        /// <param name="sourceFileName">Path of the existing file.</param>
        /// <param name="destFileName">Path, name and extension of the new file.</param>
        /// <param name="overwrite">True to overwrite the file if present. False if not.</param>
        /// <returns>True if the method succeeded. False if not.</returns>
        public static bool TryCopy(string sourceFileName, string destFileName, bool overwrite)
        {
            try
            {
                // Any exception, whether from a missing source, an existing target with overwrite
                // false, or denied access, is caught below, so callers only ever see true or
                // false.
                System.IO.File.Copy(sourceFileName, destFileName, overwrite);
                return true;
            }
            catch (Exception exc)
            {
                // The failure is logged as a warning and not rethrown, so a caller that ignores
                // the result loses the reason except in the log.
                LogManager.WriteWarning(exc.GetLogMessage("Handled exception in TryCopy"));
                return false;
            }
        }

        /// <summary>
        /// Tries to delete the file at the specified path.
        /// </summary>
        /// <param name="filePath">Path of the file to delete.</param>
        /// <returns>True if the method succeeded. False if not.</returns>
        public static bool TryDelete(string filePath)
        {
            try
            {
                // File.Delete does not throw when the file is absent, so a missing file returns
                // true.
                System.IO.File.Delete(filePath);
                return true;
            }
            catch (Exception exc)
            {
                // As in TryCopy, every exception becomes a logged warning and a false result.
                LogManager.WriteWarning(exc.GetLogMessage("Handled exception in tryDelete"));
                return false;
            }
        }
    }
}
