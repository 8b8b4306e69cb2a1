using System;
using DalroVio.Audio.Windows.Status.AudioSystem;

namespace DalroVio.Audio.Windows;

/// <summary>
/// Options for save Audio System file <br/>
/// See also <see cref="AudioSystemHelper.SaveAudioSystem(SaveAudioSystemOptions)"/>
/// </summary>
public class SaveAudioSystemOptions
{
    /// <summary>
    /// Shared default, with no forced location and no id changes.
    /// </summary>
    public static readonly SaveAudioSystemOptions Default;

    public enum Location
    {
        Local,
        Cloud
    }

    /// <summary>
    /// If set force location and not show the file browse dialog
    /// </summary>
    public Location? ForceLocation { get; init; }

    /// <summary>
    /// Suppress messages and errors
    /// </summary>
    public Boolean SuppressMessages { get; init; }

    public Boolean ChangeProjectId { get; init; }
    public Boolean ChangeVersionId { get; init; }

    public String NewProjectName { get; init; }
    public String NewVersionName { get; init; }

    /// <summary>
    /// Null leaves the parent folder unset.
    /// </summary>
    public Guid? NewParentFolder { get; init; }

   
    /// <summary>
    /// An action wil be invoked when saving process stats.
    /// </summary>
    public Action OnSaveStarted { get; init; }

    /// <summary>
    /// An action wil be invoked when saving process is finisched.
    /// </summary>
    public Action<bool> OnSaveCompleted { get; init; }

    /// <summary>
    /// An action wil be invoked when saving process is canceled.
    /// </summary>
    public Action OnSaveCanceled { get; init; }

    public SaveAudioSystemOptions()
	{
		
	}

	/// <summary>
	/// Makes a shallow copy that keeps the callback delegates. A null options argument throws. New
	/// properties must be added here or copies will drop them.
	/// </summary>
	public SaveAudioSystemOptions(SaveAudioSystemOptions options)
	{
		this.ForceLocation = options.ForceLocation;
        this.SuppressMessages = options.SuppressMessages;

        this.ChangeProjectId = options.ChangeProjectId;
        this.ChangeVersionId = options.ChangeVersionId;
        this.NewParentFolder = options.NewParentFolder;

        this.NewProjectName = options.NewProjectName;
        this.NewVersionName = options.NewVersionName;

        this.OnSaveCompleted = options.OnSaveCompleted;
        this.OnSaveCanceled = options.OnSaveCanceled;
        this.OnSaveStarted = options.OnSaveStarted;
    }

	static SaveAudioSystemOptions()
    {
        SaveAudioSystemOptions.Default = new SaveAudioSystemOptions();
    }
}
