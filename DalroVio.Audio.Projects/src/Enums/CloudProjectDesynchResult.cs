namespace DalroVio.Audio.Projects.Enums;

/// <summary>
/// What the user chose for a local version that changed on the cloud meanwhile. Ignore (the
/// default) keeps the version local only.
/// </summary>
public enum CloudProjectDesynchResult
{
    Ignore,
    KeepBoth,
    Overwrite,
    Discard,
    Rename
}
