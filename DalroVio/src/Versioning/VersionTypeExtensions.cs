namespace DalroVio.Versioning;

public static class VersionTypeExtensions
{
    /// <summary>
    /// Returns the text shown after a version number: empty for a release build, otherwise the
    /// type name, e.g. "Beta" or "RC".
    /// </summary>
    public static string ToSuffix(this VersionType type)
    {
        switch (type)
        {
            case VersionType.Release:
                return string.Empty;
            case VersionType.ReleaseCandidate:
                return "RC";
            case VersionType.Beta:
                return "Beta";
            case VersionType.Alpha:
                return "Alpha";
            default:
                return type.ToString();
        }
    }
}
