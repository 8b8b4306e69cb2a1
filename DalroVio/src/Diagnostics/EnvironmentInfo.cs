using System;
using System.Runtime.InteropServices;

namespace DalroVio.Diagnostics
{
    /// <summary>
    /// Operating system details and folders, the same on every platform the program runs on.
    /// </summary>
    public static class EnvironmentInfo
    {
        public static bool IsMacOs() => RuntimeInformation.IsOSPlatform(OSPlatform.OSX);

        /// <summary>
        /// Returns the special folder; on macOS and Linux, where CommonDocuments has no system
        /// folder, the shared documents live in the user's documents folder.
        /// </summary>
        public static string GetFolderPath(Environment.SpecialFolder folder)
        {
            var path = Environment.GetFolderPath(folder);

            if (string.IsNullOrEmpty(path) && folder == Environment.SpecialFolder.CommonDocuments)
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }

            return path;
        }

        public static string GetOperatingSystemDescription() => RuntimeInformation.OSDescription;
    }
}
