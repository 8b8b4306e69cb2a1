using System;
using Microsoft.Win32;
using DalroVio.Audio.Projects;
using DalroVio.Versioning;

namespace Armonia.Common
{
    /// <summary>
    /// Provides helper class to manage paths in Armonia
    /// </summary>
    public static class ArmoniaPathHelper
    {
        /// <summary>
        /// Legacy installs are found under the Windows uninstall key, where each product is a
        /// subkey named with the installer's _is1 suffix.
        /// </summary>
        private const string ARMONIA_LEGACY_REGISTRY_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string ARMONIA_LEGACY_REGISTRY_NAME = "Armonía_is1";
        private const string ARMONIA_LEGACY_BETA_REGISTRY_NAME = "ArmoníaBeta_is1";
        private const string ARMONIA_LEGACY_RC_REGISTRY_NAME = "ArmoníaRC_is1";
        private const string ARMONIA_LEGACY_REGISTRY_KEY = "InstallLocation";

        /// <summary>
        /// Current installs register under their own vendor key, one subkey per release channel.
        /// </summary>
        private const string ARMONIA_REGISTRY_PATH = @"SOFTWARE\Powersoft\";
        private const string ARMONIA_REGISTRY_NAME = "PowersoftArmoniaPlus";
        private const string ARMONIA_BETA_REGISTRY_NAME = "PowersoftArmoniaPlusBeta";
        private const string ARMONIA_ALPHA_REGISTRY_NAME = "PowersoftArmoniaPlusAlpha";
        private const string ARMONIA_RC_REGISTRY_NAME = "PowersoftArmoniaPlusRC";
        private const string ARMONIA_REGISTRY_KEY = "InstallPath";

        /// <summary>
        /// Provides the folder name where Presets are stored
        /// </summary>
        public const string ARMONIA_PRESETS_FOLDER = "Presets";

        /// <summary>
        /// Provides the folder name where Plugins are stored
        /// </summary>
        public const string ARMONIA_PLUGINS_FOLDER = "Plugins";

        /// <summary>
        /// Provides the folder name where Oem files are stored
        /// </summary>
        public const string ARMONIA_OEM_FOLDER = "Oem";

        /// <summary>
        /// Looks up the install folder in the 64-bit view of HKLM on 64-bit Windows and in the
        /// 32-bit view otherwise. It returns false when the subkey is missing or reading the value
        /// throws. A true result can still give a null path if the value is absent or is not a
        /// string.
        /// </summary>
        private static bool tryGetArmoniaInstallationPath(VersionType versionType, bool getLegacyPaths, out string path)
        {
            // The out value starts as empty so that callers get "" rather than null when the
            // subkey is missing.
            path = "";
            // Read the registry
            var reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);

            string name;
            switch (versionType)
            {
                // Legacy installs had no alpha channel, so an alpha lookup in legacy mode reads
                // the legacy beta entry.
                case VersionType.ALPHA:
                    name = getLegacyPaths ? ARMONIA_LEGACY_BETA_REGISTRY_NAME : ARMONIA_ALPHA_REGISTRY_NAME;
                    break;

                case VersionType.BETA:
                    name = getLegacyPaths ? ARMONIA_LEGACY_BETA_REGISTRY_NAME : ARMONIA_BETA_REGISTRY_NAME;
                    break;

                case VersionType.RC:
                    name = getLegacyPaths ? ARMONIA_LEGACY_RC_REGISTRY_NAME : ARMONIA_RC_REGISTRY_NAME;
                    break;

                // Every other version type, release included, maps to the main product entry.
                default:
                    name = getLegacyPaths ? ARMONIA_LEGACY_REGISTRY_NAME : ARMONIA_REGISTRY_NAME;
                    break;
            }

            // Load registry key
            string subPath = getLegacyPaths ? ARMONIA_LEGACY_REGISTRY_PATH : ARMONIA_REGISTRY_PATH;
            // OpenSubKey returns null when the key does not exist, which is handled next. Neither
            // this key nor the base key is disposed here.
            var armoniaKey = reg.OpenSubKey($@"{subPath}{name}");
            if (armoniaKey == null)
            {
                return false;
            }

            try
            {
                string keyName = getLegacyPaths ? ARMONIA_LEGACY_REGISTRY_KEY : ARMONIA_REGISTRY_KEY;
                // GetValue returns null for a missing value. A non-string value makes the cast
                // throw, and that is caught below.
                path = (string)armoniaKey.GetValue(keyName);
                return true;
            }
            catch (Exception)
            {
            }

            return false;            
        }

        /// <summary>
        /// Gets the path where specified version of Armonia is installed
        /// </summary>
        /// <param name="versionType">Version type</param>
        /// <param name="path">Installation path or empty if Armonia is not installed</param>
        /// <returns>True on success, False otherwise</returns>
        public static bool TryGetArmoniaInstallationPath(VersionType versionType, out string path)
        {
            return tryGetArmoniaInstallationPath(versionType, false, out path);
        }

        /// <summary>
        /// Gets the path where Armonia is installed
        /// </summary>
        /// <param name="path">Installation path or empty if Armonia is not installed</param>
        /// <returns>True on success, False otherwise</returns>
        public static bool TryGetArmoniaInstallationPath(out string path)
        {
            // Uses the running build's channel from VersionHandler.Type, so a beta build looks for
            // the beta install.
            return tryGetArmoniaInstallationPath(VersionHandler.Type, false, out path);
        }

        /// <summary>
        /// Gets the path where specified version of Legacy Armonia is installed
        /// </summary>
        /// <param name="versionType">Version type</param>
        /// <param name="path">Installation path or empty if Armonia is not installed</param>
        /// <returns>True on success, False otherwise</returns>
        public static bool TryGetLegacyArmoniaInstallationPath(VersionType versionType, out string path)
        {
            return tryGetArmoniaInstallationPath(versionType, true, out path);
        }

        /// <summary>
        /// Gets the path where Legacy Armonia is installed
        /// </summary>
        /// <param name="path">Installation path or empty if Armonia is not installed</param>
        /// <returns>True on success, False otherwise</returns>
        public static bool TryGetLegacyArmoniaInstallationPath(out string path)
        {
            // Same as the overload above, but it reads the legacy uninstall entries.
            return tryGetArmoniaInstallationPath(VersionHandler.Type, true, out path);
        }
    }
}
