using System;
using System.Threading.Tasks;

using DalroVio.Audio.Projects.Status;
using DalroVio.Entities;

namespace DalroVio.Audio.Projects.Interfaces;

/// <summary>
/// The services that reset, load and save the program's audio system and hold the open project's details.
/// </summary>
public interface IAudioSystemManagementService
{
    event EventHandler AudioSystemLoading;
    event EventHandler AudioSystemLoaded;
    event EventHandler AudioSystemLoadFailed;
    event EventHandler AudioSystemReset;

    string CurrentPath { get; }
    string AutoSavesDirectory { get; }

    string ProjectName { get; set; }
    string ProjectCompany { get; set; }
    string ProjectLocation { get; set; }
    string ProjectLatLon { get; set; }
    string ProjectNotes { get; set; }
    string ContactCompany { get; set; }
    string ContactEmail { get; set; }
    string ContactName { get; set; }
    string ContactPhone { get; set; }

    void SetProjectId(Guid projectId);
    void SetProjectVersionId(Guid versionId);
    void SetIsCloudProject(bool isCloudProject);
    void ClearInfo();

    bool ResetAudioSystem(bool prompt);
    Task<bool> ResetAudioSystemAsync();
    void ResetEntityStatusTree(IEntity target, bool setBusy, bool skipMessages);
    void ImportEntityStatusTree(IEntity target);
    void ExportEntityStatusTree(string path = null, params IEntity[] entities);
    void ImportStatusTree(string tag, IComponentContainer target);
    void ExportStatusTree(string tag, IComponentContainer source);

    void LoadAudioSystemStatus(string path = null, LoadAudioSystemOptions options = null);
    void LoadAudioSystemFromCloud(Guid projectId, Guid? versionId = null, LoadAudioSystemOptions options = null);

    bool SaveAudioSystemStatus(string path = null, SaveAudioSystemOptions options = null);
    Task<bool> SaveAudioSystemStatusAsync(string path = null, SaveAudioSystemOptions options = null);
    bool SaveAudioSystemStatusOverCurrent();
    Task<bool> SaveAudioSystemStatusOverCurrentAsync();

    void ResetAutoSaveTimer();
    void SetAutoSaveTimer(TimeSpan interval);

    bool CheckSystemIsBusy(bool suppressMessages);
    T DoSystemBusyOperation<T>(bool suppressMessages, Func<T> action);
}
