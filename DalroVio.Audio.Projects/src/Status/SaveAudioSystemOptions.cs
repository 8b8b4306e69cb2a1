/*
 * Holds the settings and progress callbacks for saving an audio system, built the same way as the
 * load options: init-only properties, a shared Default instance and a copy constructor for
 * deriving variants.
 */
using System;

namespace DalroVio.Audio.Projects.Status;

public class SaveAudioSystemOptions
{
    public enum Location
    {
        Local,
        Cloud
    }
    
    
    /// <summary>
    /// Nullable, so leaving it unset is distinct from forcing either Local or Cloud.
    /// </summary>
    public Location? ForceLocation { get; init; } = null;
    
    public bool SuppressMessages { get; init; } = false;
    
    public bool ChangeProjectId { get; init; } = false;
    
    public bool ChangeVersionId { get; init; } = false;
    
    public string? NewProjectName { get; init; } = null;
    
    public string? NewVersionName { get; init; } = null;
    
    public Guid? NewParentFolder { get; init; } = null;




    public Action? OnSaveStarted { get; init; } = null;
    
    public Action<bool>? OnSaveCompleted { get; init; } = null;
    
    public Action? OnSaveCanceled { get; init; } = null;
    
    public static readonly SaveAudioSystemOptions Default = new ();

    public SaveAudioSystemOptions()
    {
    }
    
    public SaveAudioSystemOptions(SaveAudioSystemOptions options)
    {
        // Copies all ten properties; a property added to the class must also be added here, or
        // copies will silently reset it to its default.
        ForceLocation = options.ForceLocation;
        SuppressMessages = options.SuppressMessages;
        ChangeProjectId = options.ChangeProjectId;
        ChangeVersionId = options.ChangeVersionId;
        NewParentFolder = options.NewParentFolder;
        NewProjectName = options.NewProjectName;
        NewVersionName = options.NewVersionName;
        OnSaveCompleted = options.OnSaveCompleted;
        OnSaveCanceled = options.OnSaveCanceled;
        OnSaveStarted = options.OnSaveStarted;
    }
}
