namespace DalroVio.Extensions;

/// <summary>
/// Enumeration representing the options for versions
/// </summary>
[Flags]
public enum VersionLevel
{
    /// <summary>
    /// Each level is a single bit, so levels combine. For example, Major | Minor = 0xC.
    /// </summary>
    Revision = 0x1,
    Build = 0x2,
    Minor = 0x4,
    Major = 0x8,

    // The name another version gives to the two leading parts.
    Two = Major | Minor
};

