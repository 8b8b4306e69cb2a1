using System;
using System.IO;
using System.Text.Json;

namespace Armonia.Common.CheckLicense.Impl
{
    /// <summary>
    /// The licence of this installation: the local licence file, which records the first run of the
    /// trial, and the online login of a registered user.
    /// </summary>
    public class LicenseService : ILicenseService
    {
        /// <summary>
        /// The service on the licence file of the program's files folder
        /// </summary>
        public static readonly LicenseService Default = new LicenseService(Path.Combine(Constants.ARMONIA_FILES_DIR, "License.json"));

        private readonly string m_FilePath;

        public LicenseService(string filePath)
        {
            m_FilePath = filePath;
        }

        /// <summary>
        /// Reads the local licence file. On the first run there is none yet: it is written with the
        /// current time as the first run, so later runs count the trial days from it.
        /// </summary>
        public LicenseFile LoadLicense()
        {
            if (File.Exists(m_FilePath))
            {
                var licenseFile = JsonSerializer.Deserialize<LicenseFile>(File.ReadAllText(m_FilePath));
                if (licenseFile != null && licenseFile.License != null)
                    return licenseFile;
            }

            var firstRun = new LicenseFile { License = new License { DateTimeFirstRun = DateTime.Now } };
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_FilePath)));
            File.WriteAllText(m_FilePath, JsonSerializer.Serialize(firstRun));
            return firstRun;
        }

        /// <summary>
        /// Logs the user in on the licence server
        /// </summary>
        /// <returns>The user id, or null or empty when the login is refused</returns>
        public string RemoteLogin(string mail, string password)
        {
            return LicenseServer.LicenseServerClient.Login(mail, password);
        }
    }
}
