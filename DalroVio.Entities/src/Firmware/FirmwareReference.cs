using System;
using DalroVio.Extensions;

namespace DalroVio.Entities.Firmware
{
    /// <summary>
    /// The firmware version a model is made for, and the rule that says whether a device's
    /// reported version fits it. The device version is parsed by the model where the model parses
    /// versions of its own (IProvideFwVersionParse); a version that does not parse counts as the
    /// lowest one.
    /// </summary>
    public class FirmwareReference
    {
        /// <summary>
        /// How far the versions are compared and which newer versions still fit. A version
        /// equal to the reference at the compared parts always fits.
        /// </summary>
        [Flags]
        public enum CompareMode
        {
            /// <summary>All four parts are compared.</summary>
            Equal = 0,
            /// <summary>Any newer version fits too.</summary>
            Greater = 1,
            /// <summary>Only major and minor are compared.</summary>
            Minor = 2,
            /// <summary>Major, minor and build are compared.</summary>
            PerBuild = 4,
            /// <summary>A version of a higher major fits too.</summary>
            AllowMajorGreater = 8
        }

        /// <summary>
        /// The device version against the reference: Equal when it fits.
        /// </summary>
        public enum CompareResult
        {
            Older,
            Equal,
            Newer
        }

        private readonly IProvideFwVersionParse m_VersionParser;
        private readonly Func<string, FirmwareVersion, IProvideFwVersionParse, CompareResult> m_CustomCompare;
        private readonly CompareMode m_Mode;

        public FirmwareReference(string referenceVersion, IEntityModel model, CompareMode compareMode = CompareMode.Equal,
            Func<string, FirmwareVersion, IProvideFwVersionParse, CompareResult> customCompare = null)
        {
            m_VersionParser = model as IProvideFwVersionParse;
            m_CustomCompare = customCompare;
            m_Mode = compareMode;
            ReferenceFirmwareVersion = Parse(referenceVersion)
                ?? throw new FormatException($"'{referenceVersion}' is not a firmware version");
        }

        public FirmwareVersion ReferenceFirmwareVersion { get; }

        /// <summary>
        /// Compares a version reported by a device with the reference; a custom compare given
        /// at construction decides alone.
        /// </summary>
        public CompareResult CompareVersion(string versionString)
        {
            if (m_CustomCompare != null)
            {
                return m_CustomCompare(versionString, ReferenceFirmwareVersion, m_VersionParser);
            }

            var device = (m_VersionParser != null ? m_VersionParser.ParseFirmwareVersion(versionString) : Parse(versionString))
                ?? FirmwareVersion.Empty;
            var version = device.Version;
            var reference = ReferenceFirmwareVersion.Version;

            int result;
            if ((m_Mode & CompareMode.Minor) != 0)
                result = version.CompareToUntilMinor(reference, true);
            else if ((m_Mode & CompareMode.PerBuild) != 0)
                result = version.CompareToUntilBuild(reference, true);
            else
                result = version.CompareToUntilRevision(reference, true);

            if (result == 0
                || (result > 0 && (m_Mode & CompareMode.Greater) != 0)
                || (version.Major > reference.Major && (m_Mode & CompareMode.AllowMajorGreater) != 0))
            {
                return CompareResult.Equal;
            }
            return result < 0 ? CompareResult.Older : CompareResult.Newer;
        }

        /// <summary>
        /// Reads a version as FirmwareVersion does, or in the devices' "5.3.8-3041" form, where
        /// the number after the dash is the next part of the version.
        /// </summary>
        private static FirmwareVersion Parse(string text)
        {
            if (FirmwareVersion.TryParse(text, out var version) || FirmwareVersion.TryParse(text?.Replace('-', '.'), out version))
            {
                return version;
            }
            return null;
        }
    }
}
