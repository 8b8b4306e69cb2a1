/*
 * Carries the settings and progress callbacks for loading an audio system. Properties are
 * init-only, so an instance cannot change after construction. A caller wanting different settings
 * copies an existing instance, such as the shared Default, through the copy constructor and
 * overrides properties in an object initializer.
 */
using System;

namespace DalroVio.Audio.Projects.Status;

public class LoadAudioSystemOptions
{
    /// <summary>
    /// Skip the confirmation dialog when loading a system (this will discard current modifications)
    /// </summary>
    public bool SkipConfirmation { get; init; }
    
    /// <summary>
    /// Will reset the actual system before loading
    /// </summary>
    public bool ResetActualSystem { get; init; } = true;
    
    
    /// <summary>
    /// Try to keep/reload the actual system path.
    /// </summary>
    public bool KeepActualSystemPath { get; init; }
    
    
    
    
    /// <summary>
    /// Callback to be called when the loading of the file is started
    /// </summary>
    public Action? OnLoadStarted { get; init; }
    
    /// <summary>
    /// Callback to be called when the loading of the file is completed
    /// </summary>
    public Action<bool>? OnLoadCompleted { get; init; }
    
    /// <summary>
    /// Callback to be called when the loading of the file is canceled
    /// </summary>
    public Action? OnLoadCanceled { get; init; }

    /// <summary>
    /// Default options
    /// </summary>
    public static readonly LoadAudioSystemOptions Default = new ();

    /// <summary>
    /// Default constructor
    /// </summary>
    public LoadAudioSystemOptions()
    {
    }
    
    /// <summary>
    /// Copy constructor to construct a new options object with some options changed
    /// </summary>
    /// <param name="options">options to copy</param>
    public LoadAudioSystemOptions(LoadAudioSystemOptions options)
    {
        // Copies every property, including ResetActualSystem, so the copy keeps the source's value
        // rather than the true default; copying an instance built with ResetActualSystem = false
        // gives false. Callbacks are copied as delegate references, so both objects invoke the
        // same handlers.
        SkipConfirmation = options.SkipConfirmation;
        ResetActualSystem = options.ResetActualSystem;
        KeepActualSystemPath = options.KeepActualSystemPath;
        OnLoadCanceled = options.OnLoadCanceled;
        OnLoadCompleted = options.OnLoadCompleted;
        OnLoadStarted = options.OnLoadStarted;
    }
}
