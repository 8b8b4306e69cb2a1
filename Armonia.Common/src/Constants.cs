/*
 * Computes fixed folder paths under the all-users Documents folder.
 */
using System;
using System.IO;

namespace Armonia.Common
{
    public static class Constants
    {
        public static readonly string ARMONIA_FILES_DIR = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Powersoft"), "Armonia");
        /// <summary>
        /// Relies on declaration order, so the field above is initialized first.
        /// </summary>
        public static readonly string ARMONIA_HELP_DIR = Path.Combine(ARMONIA_FILES_DIR, "Help");
    }
}
