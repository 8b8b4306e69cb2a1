namespace DalroVio.Audio.Projects.Enums;

/// <summary>
/// Outcome of saving a project version to the cloud.
/// </summary>
public enum SaveProjectVersionResultState
{
    Succeeded,
    SucceededOffline,
    Failed
}
