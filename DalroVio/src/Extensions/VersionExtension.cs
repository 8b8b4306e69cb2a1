/*
 * Compares and formats System.Version values down to a chosen component. The CompareToUntil
 * methods build a VersionLevel flag set and hand it to CompareToWithLevel, which checks each
 * selected component from revision up to major. IsInRange builds on the full-depth comparison, and
 * ToStringEx writes the components a level admits.
 */
using System;

namespace DalroVio.Extensions
{
    public static class VersionExtension
    {
        public static int CompareToUntilRevision(this Version source, Version target, bool ignoreMissing = false)
        {
            VersionLevel level =
                VersionLevel.Revision |
                VersionLevel.Build |
                VersionLevel.Minor |
                VersionLevel.Major;

            return source.CompareToWithLevel(target, level, ignoreMissing);
        }

        public static int CompareToUntilBuild(this Version source, Version target, bool ignoreMissing = false)
        {
            VersionLevel level =
                VersionLevel.Build |
                VersionLevel.Minor |
                VersionLevel.Major;

            return source.CompareToWithLevel(target, level, ignoreMissing);
        }

        public static int CompareToUntilMinor(this Version source, Version target, bool ignoreMissing = false)
        {
            VersionLevel level =
                VersionLevel.Minor |
                VersionLevel.Major;

            return source.CompareToWithLevel(target, level, ignoreMissing);
        }

        public static int CompareToUntilMajor(this Version source, Version target, bool ignoreMissing = false)
            => source.CompareToWithLevel(target, VersionLevel.Major, ignoreMissing);

        /// <summary>
        /// Later checks overwrite earlier ones, so the most significant differing component
        /// decides, while equal components keep the result from below. Comparing 1.2.3 with 1.3.0
        /// at build depth sets 1 for the build and -1 for the minor, and the equal majors leave -1.
        /// </summary>
        public static int CompareToWithLevel(this Version source, Version target, VersionLevel level, bool ignoreMissing = false)
        {
            int result = 0;
            if((level & VersionLevel.Revision) > 0)
            {
                int sourceRevision = ignoreMissing ? Math.Max(source.Revision, 0) : source.Revision;
                int targetRevision = ignoreMissing ? Math.Max(target.Revision, 0) : target.Revision;

                if(sourceRevision < targetRevision)
                {
                    result = -1;
                }
                else if(sourceRevision > targetRevision)
                {
                    result = 1;
                }
            }

            if((level & VersionLevel.Build) > 0)
            {
                int sourceBuild = ignoreMissing ? Math.Max(source.Build, 0) : source.Build;
                int targetBuild = ignoreMissing ? Math.Max(target.Build, 0) : target.Build;

                if(sourceBuild < targetBuild)
                {
                    result = -1;
                }
                else if(sourceBuild > targetBuild)
                {
                    result = 1;
                }
            }

            if((level & VersionLevel.Minor) > 0)
            {
                if(source.Minor < target.Minor)
                {
                    result = -1;
                }
                else if(source.Minor > target.Minor)
                {
                    result = 1;
                }
            }

            if((level & VersionLevel.Major) > 0)
            {
                if(source.Major < target.Major)
                {
                    result = -1;
                }
                else if(source.Major > target.Major)
                {
                    result = 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Each component is appended when the numeric value of level is no greater than that
        /// component's flag. A major of -1 or less yields an empty string. A component of zero or
        /// less is written as .0 only when forceLevel is set, and is otherwise left out.
        /// </summary>
        public static string ToStringEx(this Version source, VersionLevel level, bool forceLevel = false)
        {
            string result = string.Empty;
            if(source.Major <= -1)
            {
                return result;
            }

            result = source.Major.ToString();

            if(level <= VersionLevel.Minor)
            {
                if(source.Minor > 0)
                {
                    result += "." + source.Minor.ToString();
                }
                else if(forceLevel)
                {
                    result += ".0";
                }
            }

            if(level <= VersionLevel.Build)
            {
                if(source.Build > 0)
                {
                    result += "." + source.Build.ToString();
                }
                else if(forceLevel)
                {
                    result += ".0";
                }
            }

            if(level <= VersionLevel.Revision)
            {
                if(source.Revision > 0)
                {
                    result += "." + source.Revision.ToString();
                }
                else if(forceLevel)
                {
                    result += ".0";
                }
            }

            return result;
        }

        /// <summary>
        /// Determine whether a version is inside a range or not.
        /// </summary>
        /// <param name="version">Version to evaluate.</param>
        /// <param name="minVersion">Minimum version value, included.</param>
        /// <param name="maxVersion">Maximum version value, included.</param>
        /// <returns>
        /// -1: Lower than minimum version
        /// 0: Within range [minVersion, maxVersion]
        /// 1: Greater than maximum version.
        /// </returns>
        public static int IsInRange(this Version version, Version minVersion, Version maxVersion)
        {
            // Before the bounds are tested, this check uses Version's own operators, which compare
            // all four components with undefined ones counted as -1.
            if(maxVersion < minVersion)
            {
                throw new ArgumentException("max version should be greater than or equal minVersion", nameof(maxVersion));                
            }

            // Both bounds are inclusive and ignoreMissing stays false. So 1.5 in [1.0, 2.0] gives
            // 0, and 2.0.1 against a maximum of 2.0 gives 1 because its build 1 exceeds the
            // undefined -1.
            if(version.CompareToUntilRevision(minVersion) < 0)
            {
                return -1;
            }
            if(version.CompareToUntilRevision(maxVersion) > 0)
            {
                return 1;
            }
            return 0;
        }
    }
}
