using DalroVio.Diagnostics;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.Versioning;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DalroVio.Utilities
{
    public abstract class BaseApplicationInfo : IApplicationInfo
    {
        private string m_appData;
        private string m_commonDocs;
        private string m_companyAppData;
        private MacAppBundleInfo? m_macAppBundleInfo;

        /// <summary>
        /// The overridable GetGlobalVersion and abstract GetVersionType are called from here, so
        /// overrides run before a derived constructor body and must not rely on its fields.
        /// </summary>
        protected BaseApplicationInfo(string fallbackAppName = "UnknownApp", string fallbackCompany = "Garsalin")
        {
            MainAssembly = Assembly.GetEntryAssembly() ?? GetType().Assembly;
            var versionInfo = FileVersionInfo.GetVersionInfo(MainAssembly.Location);
            Name = versionInfo.ProductName ?? fallbackAppName;
            CompanyName = versionInfo.CompanyName ?? fallbackCompany;

            var version = MainAssembly.GetName().Version ?? new Version(1, 0, 0, 0);
            VersionHandler.Version = version;
            VersionHandler.GlobalVersion = GetGlobalVersion(version);

            var copyrightText = versionInfo.LegalCopyright;
            if (copyrightText != null)
            {
                var splitText = copyrightText.Split(' ');
                if (splitText.Length > 0
                    && int.TryParse(splitText.Last().Split('-').FirstOrDefault(), out int year))
                {
                    CopyrightStartDate = new DateTime(year, 1, 1);
                }
            }

            if (CopyrightStartDate == default)
            {
                CopyrightStartDate = new DateTime(2008, 1, 1);
            }

            // Nothing sets this earlier, so it becomes the time of construction.
            if (CopyrightEndDate == default)
            {
                CopyrightEndDate = DateTime.Now;
            }

            BasePath = System.IO.Path.GetDirectoryName(MainAssembly.Location) ?? string.Empty;
            VersionHandler.Type = GetVersionType();
        }

        public string AppDataDirectory => getAndEnsure(ref m_appData, GetAppDataDirectory);

        public string BasePath { get; }

        public VersionType BuildType => VersionHandler.Type;

        public string CommonDocsDirectory => getAndEnsure(ref m_commonDocs, GetCommonDocsDirectory);

        public string CompanyAppDataDirectory => getAndEnsure(ref m_companyAppData, GetCompanyAppDataDirectory);

        public string CompanyName { get; }

        public DateTime CopyrightEndDate { get; }

        public DateTime CopyrightStartDate { get; }

        public Version GlobalVersion => VersionHandler.GlobalVersion;

        /// <summary>
        /// The bundle info is looked up once and kept in the nullable field for later reads.
        /// </summary>
        public MacAppBundleInfo MacOSBundleInfo => m_macAppBundleInfo ?? (m_macAppBundleInfo = MacAppBundleInfo.GetBundleInfo(BasePath)).Value;

        public Assembly MainAssembly { get; }

        public string Name { get; }

        public Version Version => VersionHandler.Version;

        /// <summary>
        /// A leading space lets the suffix be appended straight after a version string.
        /// </summary>
        public string VersionSuffix => $" {VersionHandler.GetVersionSuffix()}";

        /// <summary>
        /// Returns the stored path if present; otherwise calls getPath, passes the result to
        /// Directory.Ensure and stores it, so later reads skip both calls.
        /// </summary>
        private static string getAndEnsure(ref string field, Func<string> getPath)
        {
            if (field != null)
            {
                return field;
            }

            field = getPath();
            DalroVio.IO.Directory.Ensure(field);

            return field;
        }

        protected virtual string GetAppDataDirectory()
        {
            return System.IO.Path.Combine(EnvironmentInfo.GetFolderPath(Environment.SpecialFolder.ApplicationData), CompanyName, Name);
        }

        protected virtual string GetCommonDocsDirectory()
        {
            return System.IO.Path.Combine(EnvironmentInfo.GetFolderPath(Environment.SpecialFolder.CommonDocuments), CompanyName, Name);
        }

        protected virtual string GetCompanyAppDataDirectory()
        {
            // Parent of the default AppDataDirectory, which adds Name below it.
            return System.IO.Path.Combine(EnvironmentInfo.GetFolderPath(Environment.SpecialFolder.ApplicationData), CompanyName);
        }

        protected abstract VersionType GetVersionType();

        protected virtual Version GetGlobalVersion(Version version) => version;

        public virtual IEnumerable<CultureInfo> GetAvailableLocalizations()
        {
            return MainAssembly.GetAvailableLocalizationCultures(SearchOption.AllDirectories);
        }
    }
}
