using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DalroVio.Entities.Firmware
{
    /// <summary>
    /// A device firmware version: up to four numbers ("2.0.2.52", a leading "v" allowed) and an
    /// optional text label after them ("1.7.2-rc1", "1.7.2 beta"). Versions are ordered by their
    /// numbers, missing parts counting as 0, then by label; a version without label comes first.
    /// </summary>
    public class FirmwareVersion : IComparable<FirmwareVersion>, IEquatable<FirmwareVersion>
    {
        private static readonly Regex s_Pattern = new Regex(@"^[vV]?(\d+(?:\.\d+){0,3})(?:[\s\-_]*([A-Za-z].*))?$", RegexOptions.CultureInvariant);

        /// <summary>
        /// The unknown version (0.0), lower than any other.
        /// </summary>
        public static readonly FirmwareVersion Empty = new FirmwareVersion(new Version(0, 0), null);

        public Version Version { get; }

        /// <summary>
        /// The label after the numbers; empty when there is none.
        /// </summary>
        public string Suffix { get; }

        public FirmwareVersion(Version version)
            : this(version, null)
        {
        }

        public FirmwareVersion(Version version, string suffix)
        {
            Version = version ?? throw new ArgumentNullException(nameof(version));
            Suffix = suffix?.Trim() ?? string.Empty;
        }

        public FirmwareVersion(int major, int minor, int build)
            : this(new Version(major, minor, build), null)
        {
        }

        /// <exception cref="FormatException">If the text is no firmware version.</exception>
        public FirmwareVersion(string version)
        {
            if (!TryParse(version, out var parsed))
            {
                throw new FormatException($"'{version}' is not a firmware version");
            }
            Version = parsed.Version;
            Suffix = parsed.Suffix;
        }

        /// <exception cref="FormatException">If the text is no firmware version.</exception>
        public static FirmwareVersion Parse(string version)
        {
            return new FirmwareVersion(version);
        }

        public static bool TryParse(string text, out FirmwareVersion version)
        {
            version = null;
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            var match = s_Pattern.Match(text.Trim());
            if (!match.Success)
            {
                // A numeric part after '-' ("5.3.8-3041", the K controllers' form) is the build number.
                match = s_Pattern.Match(text.Trim().Replace('-', '.'));
                if (!match.Success)
                {
                    return false;
                }
            }

            var parts = match.Groups[1].Value.Split('.');
            var numbers = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!int.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out numbers[i]))
                {
                    return false;
                }
            }

            Version v;
            switch (numbers.Length)
            {
                case 1: v = new Version(numbers[0], 0); break;
                case 2: v = new Version(numbers[0], numbers[1]); break;
                case 3: v = new Version(numbers[0], numbers[1], numbers[2]); break;
                default: v = new Version(numbers[0], numbers[1], numbers[2], numbers[3]); break;
            }
            version = new FirmwareVersion(v, match.Groups[2].Value);
            return true;
        }

        public int CompareTo(FirmwareVersion other)
        {
            if (other is null)
            {
                return 1;
            }

            int result = Normalize(Version).CompareTo(Normalize(other.Version));
            return result != 0 ? result : string.Compare(Suffix, other.Suffix, StringComparison.OrdinalIgnoreCase);
        }

        private static Version Normalize(Version v)
        {
            return new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
        }

        public bool Equals(FirmwareVersion other)
        {
            return !(other is null) && CompareTo(other) == 0;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FirmwareVersion);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Normalize(Version), Suffix.ToUpperInvariant());
        }

        public override string ToString()
        {
            return Suffix.Length == 0 ? Version.ToString() : Version + "-" + Suffix;
        }

        private static int Compare(FirmwareVersion left, FirmwareVersion right)
        {
            if (left is null)
            {
                return right is null ? 0 : -1;
            }
            return left.CompareTo(right);
        }

        public static bool operator ==(FirmwareVersion left, FirmwareVersion right) => Compare(left, right) == 0;

        public static bool operator !=(FirmwareVersion left, FirmwareVersion right) => Compare(left, right) != 0;

        public static bool operator <(FirmwareVersion left, FirmwareVersion right) => Compare(left, right) < 0;

        public static bool operator >(FirmwareVersion left, FirmwareVersion right) => Compare(left, right) > 0;

        public static bool operator <=(FirmwareVersion left, FirmwareVersion right) => Compare(left, right) <= 0;

        public static bool operator >=(FirmwareVersion left, FirmwareVersion right) => Compare(left, right) >= 0;
    }
}
