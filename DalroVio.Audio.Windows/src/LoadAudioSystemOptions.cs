using System;

using DalroVio.Audio.Windows.Status.AudioSystem;


namespace DalroVio.Audio.Windows;

/// <summary>
/// Options for load an audio system
/// See <see cref="AudioSystemHelper.LoadAudioSystem(string, bool, LoadAudioSystemOptions)"/>
/// </summary>
public class LoadAudioSystemOptions
{
    /// <summary>
    /// Shared instance; the properties are init-only, so it can't be changed after creation.
    /// </summary>
    public static readonly LoadAudioSystemOptions Default;

    /// <summary>
    /// Suppress all dialogs
    /// </summary>
    public Boolean SkipConfirmation { get; init; }

    /// <summary>
    /// Reset system to an empty status before load new system
    /// Default true
    /// </summary>
    public Boolean ResetActualSystem { get; init; }

    /// <summary>
    /// True will not update <see cref="AudioSystem.SystemPath"/> with path of loaded audio system
    /// </summary>
    public Boolean KeepActualSystemPath { get; init; }

    /// <summary>
    /// An action wil be invoked when system load is started (after reset operation if required).
    /// </summary>
    public Action OnLoadStarted { get; init; }

    /// <summary>
    /// An action wil be invoked when system load is finished.
    /// </summary>
    public Action<bool> OnLoadCompleted { get; init; }

    /// <summary>
    /// An action wil be invoked when system load is aborted.
    /// </summary>
    public Action OnLoadCanceled { get; init; }

	/// <summary>
	/// ResetActualSystem defaults to true; the other flags default to false and the callbacks to
	/// null.
	/// </summary>
	public LoadAudioSystemOptions()
	{
        this.ResetActualSystem = true;
	}

	/// <summary>
	/// Makes a shallow copy, so the callbacks are shared with the original. A null options argument
	/// throws.
	/// </summary>
	public LoadAudioSystemOptions(LoadAudioSystemOptions options)
	{
        this.SkipConfirmation = options.SkipConfirmation;
        this.ResetActualSystem = options.ResetActualSystem;
        this.KeepActualSystemPath = options.KeepActualSystemPath;
        this.OnLoadCanceled = options.OnLoadCanceled;
        this.OnLoadCompleted = options.OnLoadCompleted;
        this.OnLoadStarted = options.OnLoadStarted;
    }

	static LoadAudioSystemOptions()
    {
        LoadAudioSystemOptions.Default = new LoadAudioSystemOptions();
    }
}
