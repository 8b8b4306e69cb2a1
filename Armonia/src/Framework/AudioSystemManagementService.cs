/*
 * Keeps the host's current audio system in step with files and cloud projects. It creates a blank
 * system, loads and saves whole systems, and imports or exports entities, entity lists and
 * component status trees. It also resets entities, runs timed auto-saves with pruning, and
 * recovers an error dump. Most file operations run inside DoSystemBusyOperation, which sets the
 * shared m_systemIsBusy flag so another operation started meanwhile returns false. Before a load
 * or reset, ManageAudioSystemTransition offers to save pending changes. Successful loads and saves
 * update CurrentPath and the IModificationManager flags, and they restart the auto-save timer.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using System.Windows;

using Caliburn.Micro;

using DalroVio;
using DalroVio.IO;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.ComponentModel;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows.Status.Converters;

using Armonia.Common.Services;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Projects.Status;
using DalroVio.Audio.Projects.Cloud;
using DalroVio.Entities.Grouping;
using DalroVio.MVVM.Windows;
using Armonia.UI;
using Armonia.UI.Shell;
using Armonia.Localization;
using Armonia.Properties;
using DalroVio.Windows.Globalization;
using DalroVio.Windows.Grouping;
using DalroVio.Controls.Layout;

using Path = System.IO.Path;
using Directory = System.IO.Directory;
using File = System.IO.File;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using HybridFirMissingException = DalroVio.Audio.Windows.Status.Converters.HybridFirMissingException;

namespace Armonia.Framework
{
    /// <summary>Implements the services required to manage an <see cref="AudioSystem" /> instance.</summary>
    [Export(typeof(IAudioSystemManagementService))]
    [Export(typeof(DalroVio.Interfaces.IProvideProjectInfos))]
    public class AudioSystemManagementService : IAudioSystemManagementService, DalroVio.Interfaces.IProvideProjectInfos
    {
        #region Fields

        /// <summary>
        /// Backing delegate for CurrentPathChanged; the custom accessors below update it and
        /// SetCurrentPath reads it.
        /// </summary>
        private event EventHandler<ValueChangedEventArgs<string>> currentPathChanged;
        /// <summary>
        /// Shared busy flag: DoSystemBusyOperation sets it for the length of an operation and
        /// clears it in a finally, DoIgnoreBusyOperation clears it for a while and restores it, and
        /// CheckSystemIsBusy reports it, which is also how the auto-save callback backs off while a
        /// user operation holds it.
        /// </summary>
        private bool m_systemIsBusy;
        /// <summary>
        /// Backing fields for ProjectId and ProjectVersionId, kept so the setters can compare
        /// against the old value and raise their change events only when the value differs.
        /// </summary>
        private Guid m_ProjectId;
        private Guid m_ProjectVersionId;

        /// <summary>
        /// Collaborators received through the importing constructor. The file type manager resolves
        /// import and export by string tags such as "System", "SystemX", "Entity", "Rack" and
        /// "Entity List"; the three delegates at the end are the only way this class shows dialogs
        /// and status text.
        /// </summary>
        private readonly IFileTypeManager m_FileTypeManager;
        private readonly IHostApplication m_Host;
        private readonly ILogService m_LogService;
        private readonly IPrintService<AudioSystem> m_PrintService;
        private readonly ShowMessageBox m_ShowMessageBox;
        private readonly ShowSelectPathDialog m_ShowSelectPathDialog;
        private readonly ShowLocalizedStatusMessage m_ShowStatusMessage;

        /// <summary>
        /// Created by the first SetAutoSaveTimer call and afterwards only rescheduled with Change;
        /// its callback runs AutoSaveAudioSystemStatus on a thread-pool thread, not on the UI
        /// thread.
        /// </summary>
        private System.Threading.Timer m_AutoSaveTimer;
        #endregion

        #region Events

        /// <summary>
        /// Raised during LoadAudioSystemStatus after the file is chosen and any save prompt is
        /// answered, before the modification flag is cleared and the system is optionally reset.
        /// </summary>
        public event EventHandler AudioSystemLoading;
        /// <summary>
        /// Raised after a successful import, once the status has been applied and CurrentPath
        /// points to the loaded file.
        /// </summary>
        public event EventHandler AudioSystemLoaded;
        /// <summary>
        /// Raised when the import returned false or null or threw, before the error is logged and
        /// shown.
        /// </summary>
        public event EventHandler AudioSystemLoadFailed;
        /// <summary>
        /// Raised last in a confirmed ResetAudioSystem, after the system is reset and the modified
        /// flag is cleared.
        /// </summary>
        public event EventHandler AudioSystemReset;

        /// <summary>Raised when the current path is changed.</summary>
        public event EventHandler<ValueChangedEventArgs<string>> CurrentPathChanged
        {
            // Adds a handler without a lock: it reads the field, builds the combined delegate and
            // swaps it in with Interlocked.CompareExchange, retrying whenever another thread
            // changed the field between the read and the swap, so concurrent subscriptions are not
            // lost.
            add { EventHandler<ValueChangedEventArgs<string>> original, current = currentPathChanged; do { original = current; EventHandler<ValueChangedEventArgs<string>> updated = (EventHandler<ValueChangedEventArgs<string>>)Delegate.Combine(original, value); current = System.Threading.Interlocked.CompareExchange(ref currentPathChanged, updated, original); } while (current != original); }
            // Mirror of add using Delegate.Remove with the same compare-and-swap retry loop;
            // removing a handler that is not subscribed leaves the delegate unchanged.
            remove { EventHandler<ValueChangedEventArgs<string>> original, current = currentPathChanged; do { original = current; EventHandler<ValueChangedEventArgs<string>> updated = (EventHandler<ValueChangedEventArgs<string>>)Delegate.Remove(original, value); current = System.Threading.Interlocked.CompareExchange(ref currentPathChanged, updated, original); } while (current != original); }
        }

        #endregion

        #region Properties

        /// <summary>Gets the current <see cref="DalroVio.Audio.Windows.AudioSystem" /> instance.</summary>
        public AudioSystem AudioSystem { get { return ((IAudioPluginHost)m_Host).AudioSystem; } }

        /// <summary>Gets the current audio system file path.</summary>
        public string CurrentPath { get; private set; }

        /// <summary>
        /// Read from the host on every access; the auto-save writer, its pruning and
        /// EmergencyStatusExportRecovery all work in this directory.
        /// </summary>
        public string AutoSavesDirectory { get { return m_Host.AutoSavesDirectory; } }

        /// <summary>
        /// ClearInfo sets all of these details to null, on reset and on a load whose options
        /// request a reset of the actual system; otherwise a load keeps them.
        /// </summary>
        public string ProjectName { get; set; }
        public string ProjectCompany { get; set; }
        public string ProjectLocation { get; set; }
        public string ProjectLatLon { get; set; }
        public string ProjectNotes { get; set; }
        public string ContactCompany { get; set; }
        public string ContactEmail { get; set; }
        public string ContactName { get; set; }
        public string ContactPhone { get; set; }

        /// <summary>Cloud id of the open project (empty for a local one).</summary>
        public Guid ProjectId
        {
            get { return m_ProjectId; }
            private set
            {
                // Assigning a Guid equal to the current one returns here, so ProjectIdChanged
                // fires only on a real change and carries the old and new id.
                var l_Old = m_ProjectId;
                if (l_Old == value) return;
                m_ProjectId = value;
                ProjectIdChanged?.Invoke(this, new ValueChangedEventArgs<Guid>(l_Old, value));
            }
        }
        /// <summary>Cloud id of the open project version.</summary>
        public Guid ProjectVersionId
        {
            get { return m_ProjectVersionId; }
            private set
            {
                // Same change-only rule as ProjectId, raising ProjectVersionIdChanged with the old
                // and new version id.
                var l_Old = m_ProjectVersionId;
                if (l_Old == value) return;
                m_ProjectVersionId = value;
                ProjectVersionIdChanged?.Invoke(this, new ValueChangedEventArgs<Guid>(l_Old, value));
            }
        }
        /// <summary>
        /// Inside this class it becomes true only through SetIsCloudProject, which a successful
        /// cloud load calls, and goes back to false in ClearInfo.
        /// </summary>
        public bool IsCloudProject { get; private set; }
        /// <summary>Cloud folder of the open project (empty for a local one).</summary>
        public Guid ProjectFolderId { get; private set; }
        /// <summary>
        /// Plain auto-properties: code in this class never reads or writes them, and ClearInfo
        /// leaves them unchanged.
        /// </summary>
        public string ProjectType { get; set; }
        public DateTime LastModifiedDateTime { get; set; }
        public bool ExcludeLocalHost { get; set; }
        public int ViewsHostsSort { get; set; }
        public bool ViewsHostsIsSortAsc { get; set; }
        public bool IsShownViewsHostTab { get; set; }

        /// <summary>
        /// Raised from the ProjectId and ProjectVersionId setters, so ClearInfo and the cloud load
        /// raise them too whenever an id actually changes.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<Guid>> ProjectIdChanged;
        public event EventHandler<ValueChangedEventArgs<Guid>> ProjectVersionIdChanged;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioSystemManagementService" /> class.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="logService">The log service.</param>
        /// <param name="fileTypeManager">The file type manager.</param>
        /// <param name="printService">The print service</param>
        /// <param name="showMessageBox">The message box presenter.</param>
        /// <param name="showSelectPathDialog">The select path dialog presenter.</param>
        /// <param name="showStatusMessage">The status presenter.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     <para><paramref name="host" /> is a null reference (Nothing in Visual Basic).</para>
        ///     <para>-or-</para>
        ///     <para><paramref name="showMessageBox" /> is a null reference (Nothing in Visual Basic).</para>
        ///     <para>-or-</para>
        ///     <para><paramref name="showSelectPathDialog" /> is a null reference (Nothing in Visual Basic).</para>
        ///     <para>-or-</para>
        ///     <para><paramref name="showStatusMessage" /> is a null reference (Nothing in Visual Basic).</para>
        /// </exception>
        [ImportingConstructor]
        public AudioSystemManagementService(IHostApplication host,
                                            ILogService logService,
                                            IFileTypeManager fileTypeManager,
                                            IPrintService<AudioSystem> printService,
                                            ShowMessageBox showMessageBox,
                                            ShowSelectPathDialog showSelectPathDialog,
                                            ShowLocalizedStatusMessage showStatusMessage)
        {
            // The host is checked first and must also implement IAudioPluginHost, because the
            // AudioSystem property casts it on every access; a host without it fails here instead
            // of at first use.
            if (host == null) { throw new ArgumentNullException("host"); }
            if (!(host is IAudioPluginHost)) { throw new InvalidOperationException(string.Format("An host implementing {0} is required", typeof(IAudioPluginHost))); }
            // Only the three delegates are checked for null; logService, fileTypeManager and
            // printService are stored as given.
            if (showStatusMessage == null) { throw new ArgumentNullException("showStatusMessage"); }
            if (showMessageBox == null) { throw new ArgumentNullException("showMessageBox"); }
            if (showSelectPathDialog == null) { throw new ArgumentNullException("showSelectPathDialog"); }

            m_Host = host;
            m_LogService = logService;
            m_FileTypeManager = fileTypeManager;
            m_PrintService = printService;
            // CurrentPath starts empty, which the save methods treat as "ask for a file" and the
            // auto-save treats as "no file-name suffix".
            CurrentPath = string.Empty;

            m_ShowMessageBox = showMessageBox;
            m_ShowSelectPathDialog = showSelectPathDialog;
            m_ShowStatusMessage = showStatusMessage;
        }
        #endregion

        

        #region IAudioSystemManagementService Members

        /// <summary>Resets the audio system.</summary>
        public bool ResetAudioSystem(bool prompt)
        {
            // The save-or-discard question comes first; Cancel there, or a failed or cancelled
            // save after Yes, stops the reset before the confirmation prompt appears.
            if (!ManageAudioSystemTransition()) { return false; }
            // With prompt false the confirmation is skipped; with prompt true only an explicit Yes
            // proceeds, and No is the default button.
            bool l_Confirmed = !prompt || m_ShowMessageBox(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ConfirmNewSystem), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CreateNewSystemQuestion), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;
            if (!l_Confirmed) { return false; }
            // Path and project info are cleared before AudioSystem.Reset, and the timer restarts
            // so the first auto-save of the new system waits a full configured interval.
            SetCurrentPath(string.Empty);
            ClearInfo();
            AudioSystem.Reset();
            ResetAutoSaveTimer();
            m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.StatusReady);
            m_LogService.Write(LogMessageType.Information, "New system created");
            // The notification provider is resolved from the container and may be null, in which
            // case the notification reset is skipped.
            INotificationProvider notifier = IoC.Get<INotificationProvider>();
            if (notifier != null)
                notifier.ResetNotification();

            
            // Cleared after the reset and notifications, so the next ManageAudioSystemTransition
            // sees no pending changes and asks nothing.
            IoC.Get<IModificationManager>().SetIsModified(false);
            AudioSystemReset?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>Resets the audio system after asking the user, on the caller's thread (the prompts are dialogs).</summary>
        public Task<bool> ResetAudioSystemAsync()
        {
            // The reset runs synchronously before any task exists, so the returned task is already
            // completed and an exception from ResetAudioSystem reaches the caller directly instead
            // of being stored in the task.
            return Task.FromResult(ResetAudioSystem(true));
        }
         

        /// <summary>
        /// Decides whether the current system may be replaced. Without pending changes the answer
        /// is taken as No and the method returns true with no prompt. With changes, Yes saves first
        /// and continues only if the save succeeded, No discards and continues, and Cancel, also
        /// the default button, returns false.
        /// </summary>
        private bool ManageAudioSystemTransition()
        {
            bool l_Continue = false;
            var l_Message = LocalizationManager.GetResource<string>(TextKeys.ConfirmCurrentAudioSystemSaveBeforeChange);
            MessageBoxResult l_Result = IoC.Get<IModificationManager>().IsModified ? m_ShowMessageBox(l_Message, LocalizationManager.GetResource<string>(TextKeys.ChangeAudioSystemQuestion), MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel) : MessageBoxResult.No;
            
            if (l_Result == MessageBoxResult.Yes || l_Result == MessageBoxResult.No)
            {
                l_Continue = true;

                if (l_Result == MessageBoxResult.Yes)
                {
                        // The save goes through DoIgnoreBusyOperation because this method is
                        // called from inside LoadAudioSystemStatus's busy operation; with the flag
                        // still set, the nested DoSystemBusyOperation would return false and
                        // cancel the load. With an empty CurrentPath the save opens a path dialog,
                        // and cancelling it also yields false.
                        DoIgnoreBusyOperation(() => { l_Continue = SaveAudioSystemStatus(path: CurrentPath); });

                        
                }
            }
            return l_Continue;
        }

        /// <summary>Loads the status of the <see cref="AudioSystem" /> instance from the specified path.</summary>
        public void LoadAudioSystemStatus(string path = null, LoadAudioSystemOptions options = null)
        {
            // A null options argument falls back to LoadAudioSystemOptions.Default, so callers may
            // omit every callback.
            options = options ?? LoadAudioSystemOptions.Default;
            IShell shell = IoC.Get<IShell>();
            // The shell runs the load as its own busy operation, and DoSystemBusyOperation inside
            // it claims this service's flag; if another service operation holds the flag, the
            // inner lambda never runs and none of the options callbacks fire.
            shell.DoAsyncBusyOperation(() =>

                DoSystemBusyOperation(false, () => 
                {
                // Loading proceeds if either importer is available; the file extension later picks
                // between the "System" and "SystemX" tags.
                if (!m_FileTypeManager.CanImport("System") && !m_FileTypeManager.CanImport("SystemX"))
                {
                    options.OnLoadCanceled?.Invoke();
                    return false;
                }

                // Ask user to select a file
                if (string.IsNullOrEmpty(path))
                {
                    // The dialog offers both extensions in one filter, and only the first selected
                    // path is used.
                    SelectedPathDialogResult l_Result = m_ShowSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.OpenFile) { Filter = "Audio System file (*.paw, *.pawx)|*.pawx;*.paw" });
                    if (l_Result.WasCanceled)
                    {
                        options.OnLoadCanceled?.Invoke();
                        return false;
                    }
                    path = l_Result.Paths.First();
                }
                // A missing file, like a cancelled dialog, reports through OnLoadCanceled and
                // returns false without any message box.
                if (!File.Exists(path))
                {
                    options.OnLoadCanceled?.Invoke();
                    return false;
                }

                // With SkipConfirmation set, pending changes are neither saved nor asked about;
                // otherwise Cancel, or a failed save, cancels the load here.
                if (!options.SkipConfirmation)
                {
                    bool l_Continue = ManageAudioSystemTransition();
                    if (!l_Continue)
                    {
                        options.OnLoadCanceled?.Invoke();
                        return false;
                    }
                }
                // From here the load is committed: OnLoadStarted and AudioSystemLoading fire
                // before any state is touched.
                options.OnLoadStarted?.Invoke();
                AudioSystemLoading?.Invoke(this, EventArgs.Empty);
                {
                    // The modified flag is cleared and the manager locked while the file is
                    // applied; IsLocked goes back to false after success or failure, just before
                    // OnLoadCompleted.
                    IModificationManager l_ModificationManager = IoC.Get<IModificationManager>();
                    l_ModificationManager.SetIsModified(false);
                    l_ModificationManager.IsLocked = true;
                    // Without ResetActualSystem the current system, project info and layouts are
                    // kept and the loaded status is applied on top of them.
                    if (options.ResetActualSystem)
                    {
                        ClearInfo();
                        AudioSystem.Reset();
                        LayoutManager.ClearAll();
                    }
                    // The auto-save countdown restarts here, before the import, as it does after a
                    // reset or a save.
                    ResetAutoSaveTimer();
                }

                // Status messages in this method are passed to Execute.OnUIThread, which runs them
                // on the UI thread.
                Execute.OnUIThread(() => m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.LoadingFileFormat, path));

                // Nullable to hold TryImport's bool? result; only true counts as success, so null
                // and false both take the failure branch.
                bool? l_Success = false;
                AudioSystemStatus l_Status = null;
                try
                {
                    // The comparison is ordinal and case-sensitive: "show.paw" uses the "System"
                    // importer, while "show.pawx" and every other extension use "SystemX".
                    if (System.IO.Path.GetExtension(path) == ".paw")
                    {
                        l_Success = m_FileTypeManager.TryImport("System", path, out l_Status);
                    }
                    else
                        l_Success = m_FileTypeManager.TryImport("SystemX", path, out l_Status);

                }
                catch (Exception ex)
                {
                    // An importer exception is logged and treated like a false result, so the
                    // failure branch below still raises AudioSystemLoadFailed and shows the error
                    // box.
                    l_Success = false;
                    m_LogService.Write(LogMessageType.Error, "Could not load audio system file with old method ({0}){1}", path, Environment.NewLine + ex);
                }

                


                if (l_Success == true)
                {
                    // The status is applied before CurrentPath changes, so CurrentPathChanged
                    // handlers already see the loaded system.
                    AudioSystem.SetStatus(l_Status, StatusOperation.Undefined);
                    SetCurrentPath(path);
                    m_LogService.Write(LogMessageType.Information, "Successfully loaded audio system file ({0})", path);

                    Execute.OnUIThread(() => m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.LoadedFileFormat, path));

                    INotificationProvider notifier = IoC.Get<INotificationProvider>();
                    if (notifier != null)
                        notifier.ResetNotification();
                    AudioSystemLoaded?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    AudioSystemLoadFailed?.Invoke(this, EventArgs.Empty);

                    m_LogService.Write(LogMessageType.Error, "Unsuccessfully loaded audio system file ({0})", path);

                    Execute.OnUIThread(() =>
                    {
                        m_ShowStatusMessage(LogMessageType.Error, Helper.LocalizationSource, TextKeys.LoadFileFailedFormat, path);
                        m_ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CannotLoadFileFormat), path), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.LoadFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    });
                }
                // Unlocked on both branches, before OnLoadCompleted reports whether the import
                // itself succeeded.
                IoC.Get<IModificationManager>().IsLocked = false;
                options.OnLoadCompleted?.Invoke(l_Success == true);
                // The busy-operation result is true once an import was attempted, even a failed
                // one; false means the load stopped before starting, and OnLoadCompleted carries
                // the import outcome.
                return true;
            })); 
        }

        /// <summary>
        /// Emergency status export recovery.
        /// </summary>
        public void EmergencyStatusExportRecovery()
        {
            // Only the first file matching ERROR_*.paw is handled per call; any others stay for a
            // later call.
            try
            {
                var l_Files = Directory.GetFiles(AutoSavesDirectory, "ERROR_*.paw");
                if (l_Files.Length > 0)
                {
                    // GetFiles already returns full paths, and Path.Combine returns its second
                    // argument unchanged when that argument is rooted, so this is the same full
                    // path.
                    var l_ErrorFile = Path.Combine(AutoSavesDirectory, l_Files[0]);
                    // String.Replace swaps each "ERROR" in the full path for "AUTOSAVE", so
                    // ERROR_show.paw becomes AUTOSAVE_show.paw.
                    string l_AutoSave = l_ErrorFile.Replace("ERROR", "AUTOSAVE");

                    // Counts up until a free name is found: if AUTOSAVE_show.paw exists the next
                    // try is AUTOSAVE_show_(1).paw, then AUTOSAVE_show_(2).paw, each built from
                    // the error file name rather than from the previous attempt.
                    Int32 l_DuplicateCounter = 0;
                    while (File.Exists(l_AutoSave))
                    {
                        l_DuplicateCounter += 1;
                        l_AutoSave = String.Format((l_ErrorFile.Replace("ERROR", "AUTOSAVE")).Replace(".paw", "_({0}).paw"), l_DuplicateCounter);
                    }


                    // The file is moved before the user is asked, so it is renamed even when the
                    // user declines to open it, and the same error file is not offered again on
                    // the next call.
                    File.Move(l_ErrorFile, l_AutoSave);
                    MessageBoxResult l_Result = m_ShowMessageBox(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CrashDumpFileExistsMessage), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.OpenFileQuestion), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (l_Result == MessageBoxResult.Yes)
                    {
                        // Opening goes through the normal load, including the save-before-change
                        // question and the busy check.
                        LoadAudioSystemStatus(path: l_AutoSave);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing auto-saves directory, for which GetFiles
                // throws, is written to the console only; the user sees no message.
                Console.WriteLine("Error trying to recover the status saved after an unhandled exception: " + ex.Message);
            }
        }
        /// <summary>Saves the specified statusof the <see cref="AudioSystem" /> instance to the specified path.</summary>
        public bool SaveAudioSystemStatus(string path = null, SaveAudioSystemOptions options = null)
        {
            // The callbacks bracket the private save, so OnSaveCompleted receives false also when
            // the save was skipped because the service was busy or the dialog was cancelled.
            options = options ?? SaveAudioSystemOptions.Default;
            options.OnSaveStarted?.Invoke();
            // The named arguments bind to the private overload; SuppressMessages therefore selects
            // its auto-save behaviour, including leaving CurrentPath and the main modified flag
            // unchanged.
            bool l_Saved = SaveAudioSystemStatus(path: path, suppressMessage: options.SuppressMessages);
            options.OnSaveCompleted?.Invoke(l_Saved);
            return l_Saved;
        }

        public Task<bool> SaveAudioSystemStatusAsync(string path = null, SaveAudioSystemOptions options = null)
        {
            // Task.Run executes the synchronous save on a thread-pool thread; the task's result is
            // the same bool, and a thrown exception faults the task.
            return Task.Run(() => SaveAudioSystemStatus(path, options));
        }

        /// <summary>Saves the audio system over the file it was loaded from (an empty path asks for one).</summary>
        public bool SaveAudioSystemStatusOverCurrent()
        {
            // The one-argument call binds to the public overload with default options, so an empty
            // CurrentPath opens the save dialog.
            return SaveAudioSystemStatus(CurrentPath);
        }

        public Task<bool> SaveAudioSystemStatusOverCurrentAsync()
        {
            // Like SaveAudioSystemStatusAsync, the work runs through Task.Run on a thread-pool
            // thread.
            return Task.Run(() => SaveAudioSystemStatusOverCurrent());
        }

        /// <summary>Downloads the project version from the cloud and loads its file.</summary>
        public void LoadAudioSystemFromCloud(Guid projectId, Guid? versionId = null, LoadAudioSystemOptions options = null)
        {
            // Blocks the calling thread until the download finishes; GetAwaiter().GetResult
            // rethrows the original exception instead of an AggregateException.
            var l_Data = CloudProjectsManager.Istance.GetProjectFile(projectId, versionId).GetAwaiter().GetResult();
            // Anything other than a File result with a path is a failure: it is logged with the
            // result code and reported through OnLoadCanceled, which null options simply skip.
            if (l_Data.OperationResult != CloudProjectsManager.GetProjectFileResult.File || string.IsNullOrEmpty(l_Data.FilePath))
            {
                m_LogService.Write(LogMessageType.Error, "Could not get the cloud project {0} ({1})", projectId, l_Data.OperationResult);
                options?.OnLoadCanceled?.Invoke();
                return;
            }
            // The caller's completion callback is captured first, because the options passed to
            // the load replace OnLoadCompleted with a wrapper that calls it.
            var l_Completed = options?.OnLoadCompleted;
            LoadAudioSystemStatus(l_Data.FilePath, new LoadAudioSystemOptions(options ?? LoadAudioSystemOptions.Default)
            {
                OnLoadCompleted = success =>
                {
                    // Cloud ids are set inside the completion callback, which runs after the
                    // load's own ClearInfo when ResetActualSystem is set, so they survive it; a
                    // failed load leaves them as they were.
                    if (success)
                    {
                        SetProjectId(projectId);
                        // The version id prefers the version returned with the file, then the
                        // requested one, then Guid.Empty; with no CurrentVersion and a null
                        // versionId it becomes Guid.Empty.
                        SetProjectVersionId(l_Data.CurrentVersion?.ID ?? versionId ?? Guid.Empty);
                        ProjectFolderId = l_Data.ParentFolderId;
                        SetIsCloudProject(true);
                    }
                    l_Completed?.Invoke(success);
                }
            });
        }

        /// <summary>
        /// Reset the auto save timer with the interval indicated in the Settings.
        /// </summary>
        public void ResetAutoSaveTimer()
        {
            // AutoSaveDelay is taken as minutes; a value of 0 disables the timer through
            // SetAutoSaveTimer.
            SetAutoSaveTimer(TimeSpan.FromMinutes(Settings.Default.AutoSaveDelay));
        }

        /// <summary>
        /// Set the auto save timer with the indicated interval.
        /// </summary>
        public void SetAutoSaveTimer(TimeSpan interval)
        {
            // A zero interval becomes -1 ms, the Threading.Timer value for an infinite wait, so
            // both the first call and the period are disabled instead of firing at once.
            if (interval.Equals(TimeSpan.Zero))
            {
                interval = TimeSpan.FromMilliseconds(-1);
            }
            // The timer is created once and then rescheduled; Change restarts the countdown, so
            // each reset pushes the next auto-save a full interval away.
            if (m_AutoSaveTimer != null)
            {
                m_AutoSaveTimer.Change(interval, interval);
            }
            else
            {
                // Due time and period are equal, so after each auto-save the next one follows
                // after the same interval unless a reset or a retry changes it.
                m_AutoSaveTimer = new System.Threading.Timer(_ =>
                {
                    AutoSaveAudioSystemStatus();
                }, null, interval, interval);
            }
        }

        /// <summary>Imports the <see cref="AudioSystemStatusEntity" /> graph from the specified file.</summary>
        public void ImportEntityListStatusTree(params string[] paths)
        {
            // The busy lambda's result is discarded; this method reports outcomes only through log
            // entries, status text and message boxes.
            DoSystemBusyOperation(false, () =>
            {
                // Exit if file format not supported
                if (!m_FileTypeManager.CanImport("Entity List"))
                    return false;

                // Ask user to select a file/s
                if (paths == null || paths.Length == 0)
                {
                    // The dialog allows several files, and every selected path is imported in
                    // turn.
                    var l_Result = m_ShowSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.OpenFiles) { Filter = m_FileTypeManager.GetDialogFilter("Entity List", FileDialogType.Open) });
                    if (l_Result.WasCanceled)
                        return false;
                    paths = l_Result.Paths.ToArray();
                }
                // Guards a dialog result with no paths as well as an empty explicit array.
                if (paths.Length <= 0)
                    return false;

                // Each file is handled on its own: a failure for one file shows its own error and
                // the loop continues with the next file.
                foreach (var path in paths)
                {
                    bool? success = false;
                    IEnumerable<AudioSystemStatusEntity> l_Preset = null;

                    try
                    {
                        m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.LoadingFileFormat, path);
                        success = m_FileTypeManager.TryImport("Entity List", path, out l_Preset);
                    }
                    catch (Exception e)
                    {
                        success = false;
                        m_LogService.Write(LogMessageType.Error, "Unexpected exception while importing entity preset file ({0}){1}",
                                                                 path, Environment.NewLine + e);
                    }
                    finally
                    {
                        if (success == true)
                        {
                            m_LogService.Write(LogMessageType.Information, "Successfully imported entity preset list file ({0})", path);

                            foreach (var pre in l_Preset)
                            {
                                // Workaround since for new default class type ID generator strategy the Guid recovered
                                // here is ignored and a new duplicate Guid could be generated
                                if (!pre.ModelId.Contains("Rack"))
                                    pre.Id = Guid.NewGuid().ToString();

                                try
                                {
                                    // Entities are added one at a time with UserImport; a false
                                    // result or an exception for one entity shows an error naming
                                    // the file and the loop continues with the rest, so a file can
                                    // end up partly imported.
                                    if (!AudioSystem.AddEntity(pre, StatusOperation.UserImport))
                                    {
                                        m_LogService.Write(LogMessageType.Information, "Unsuccessfully imported entity preset file ({0})", path);
                                        m_ShowStatusMessage(LogMessageType.Error, Helper.LocalizationSource, TextKeys.LoadFileFailedFormat, path);
                                        m_ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CannotImportFileFormat), path), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ImportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                                    }
                                    else
                                        m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.LoadedFileFormat, path);
                                }
                                catch (Exception e)
                                {
                                    // The stack trace gets a tab after every line break so it is
                                    // indented under the message in the log.
                                    m_LogService.Write(LogMessageType.Information, "Partially imported entity preset file ({0}) [exception: {1}]", path, e.Message + "\r\n\t" + e.StackTrace.Replace("\r\n", "\r\n\t"));
                                    m_ShowStatusMessage(LogMessageType.Error, Helper.LocalizationSource, TextKeys.LoadFileFailedFormat, path);
                                    m_ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CannotImportFileFormat), path), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ImportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                                }
                            }
                        }
                        else
                        {
                            // Reached when TryImport returned false or null or threw; it is logged
                            // at Information level while the status text and message box report
                            // the failure.
                            m_LogService.Write(LogMessageType.Information, "Unsuccessfully imported entity preset file ({0})", path);
                            m_ShowStatusMessage(LogMessageType.Error, Helper.LocalizationSource, TextKeys.LoadFileFailedFormat, path);
                            m_ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CannotImportFileFormat), path), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ImportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                        }
                    }
                }

                return true;
            });
        }

        /// <summary>Imports the <see cref="AudioSystemStatusEntity" /> graph from the specified file.</summary>
        public void ImportEntityStatusTree(IEntity target)
        {
            // A null path makes the import open a file dialog.
            ImportEntityStatusTree(null, target);
        }

        /// <summary>
        /// With setBusy false the reset runs without claiming the flag, which is the form that
        /// works from inside another busy operation, where a nested DoSystemBusyOperation would
        /// find the flag set and skip the reset.
        /// </summary>
        public void ResetEntityStatusTree(IEntity target, bool setBusy, bool skipMessages)
        {
            if (setBusy)
            {
                DoSystemBusyOperation(false, () => { return internalResetEntityStatusTree(target, skipMessages); });
            }
            else
            {
                internalResetEntityStatusTree(target, skipMessages);
            }
        }

        /// <summary>
        /// Resets an entity to its model's defaults by building a fresh entity of the same model
        /// and copying its status tree onto the target; it returns false only when the user
        /// declines.
        /// </summary>
        private bool internalResetEntityStatusTree(IEntity target, bool skipMessages)
        {
            // Ask user confirmation
            {
                // Starts as Yes so skipMessages proceeds without a prompt; otherwise the dialog
                // runs on the UI thread via Execute.OnUIThread and writes the answer back into
                // this local.
                var l_Result = MessageBoxResult.Yes;
                if (!skipMessages)
                {
                    Execute.OnUIThread(() => l_Result = m_ShowMessageBox(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ConfirmOverrideSettings), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.OverrideSettingsQuestion), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes));
                }

                if (l_Result != MessageBoxResult.Yes)
                    return false;
            }

            // The default entity is built from the target's model with a new Guid before anything
            // on the target is cleared; only its status tree is used.
            IEntity l_Entity = target.Model.CreateEntity(Guid.NewGuid());

            // Group members are emptied and the target is taken out of every group that lists it
            // before the defaults are applied.
            if (target is IGroup)
            {
                ((IGroup)target).Members.Clear();
            }
            if (target is IGroupable)    
            {
                removeAssignedGroups((IGroupable)target);              
            }
            if (target is IGroupableEntity)
            {
                removeAssignedGroups((IGroupableEntity)target);                
            }
            // Children are reset recursively with skipMessages true, so the user is asked once for
            // the whole tree and each child is reset before the container's own status is
            // replaced.
            if (target is IEntityContainer)
            {
                foreach (var entity in ((IEntityContainer)target).Entities)
                {
                    internalResetEntityStatusTree(entity, true);
                }
            }

            var l_Status = l_Entity.GetStatusTree(false, StatusOperation.UserImport);


            target.SetStatusTree(l_Status, false, true, StatusOperation.UserImport);

            return true;
        }

        /// <summary>
        /// Accepts null, so callers can pass target as IGroupableEntity directly; for a non-null
        /// entity each of its Groupables is removed from all of its groups.
        /// </summary>
        private static void removeAssignedGroups(IGroupableEntity target)
        {
            if (target == null) { return; }
            foreach (var item in target.Groupables) { removeAssignedGroups(item); }
        }
        private static void removeAssignedGroups(IGroupable target)
        {
            // Iterates over a ToArray copy of Groups, so changes to Groups during the loop do not
            // disturb the enumeration.
            foreach (var groupToRemove in target.Groups.ToArray())
            {
                // The group is found again by index and skipped when IndexOf gives -1, that is,
                // when it is no longer in Groups when its turn comes.
                int i = target.Groups.IndexOf(groupToRemove);
                if (i >= 0)
                {
                    target.Groups.ElementAt(i).Members.Remove(target);
                }
            }
        }

        /// <summary>Imports the <see cref="AudioSystemStatusEntity" /> graph from the specified file.</summary>
        public void ImportEntityStatusTree(string path, IEntity target)
        {
            DoSystemBusyOperation(false, () =>
            {
                // A container target uses the "Rack" format; anything else, a null target
                // included, uses the "Entity" format.
                string tag = target is IEntityContainer ? "Rack" : "Entity";

                // Exit if file format not supported
                if (!m_FileTypeManager.CanImport(tag))
                    return false;

                // Ask user to select a file
                if (string.IsNullOrEmpty(path))
                {
                    SelectedPathDialogResult l_Result = m_ShowSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.OpenFile) { Filter = m_FileTypeManager.GetDialogFilter(tag, FileDialogType.Open) });
                    if (l_Result.WasCanceled)
                        return false;
                    path = l_Result.Paths.First();
                }
                // A missing file returns false with no message, unlike a failed import.
                if (!File.Exists(path))
                    return false;

                bool? success = false;
                AudioSystemStatusEntity status = null;

                try
                {
                    m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.LoadingFileFormat, path);
                    success = m_FileTypeManager.TryImport(tag, path, out status);
                }
                catch (Exception e)
                {
                    success = false;
                    m_LogService.Write(LogMessageType.Error, "Unexpected exception while importing entity preset file ({0}){1}",
                                                             path, Environment.NewLine + e);
                }
                finally
                {
                    // Shared failure feedback for a failed import and for the three rejection
                    // points below.
                    Action action = () => {
                        m_ShowStatusMessage(LogMessageType.Error, Helper.LocalizationSource, TextKeys.LoadFileFailedFormat, path);
                        m_ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CannotImportFileFormat), path), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ImportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    };

                    if (success == true)
                    {
                        m_LogService.Write(LogMessageType.Information, "Successfully imported entity preset file ({0})", path);

                        // With a target the file overwrites that entity; without one the file
                        // becomes a new entity in the system.
                        if (target != null)
                        {
                            // Ask user confirmation
                            MessageBoxResult l_Confirm = m_ShowMessageBox(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ConfirmOverrideSettings), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.OverrideSettingsQuestion), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                            // Answering No ends quietly, with no message and no change.
                            if (l_Confirm == MessageBoxResult.Yes)
                            {
                                // IsValidTarget decides whether the imported status may be applied
                                // to this target; a rejection shows the import failure.
                                bool validTarget = target.IsValidTarget(status, false);

                                if (validTarget)
                                {
                                    // Workaround since for new default class type ID generator strategy the Guid recovered
                                    // here is ignored and a new duplicate Guid could be generated
                                    IEntity child = target.Model.CreateEntity(Guid.NewGuid());
                                    // The file's status is first applied to a throwaway entity of
                                    // the target's own model with a fresh Guid; only if that
                                    // succeeds is the child's regenerated status tree copied onto
                                    // the target.
                                    bool validSource = child.SetStatusTree(status, false, true, StatusOperation.UserImport);

                                    if (validSource)
                                    {
                                        var newStatusTree = child.GetStatusTree(false, StatusOperation.UserImport);
                                        // If the target implements the IGroupableEntity interface, remove all assigned groups
                                        removeAssignedGroups(target as IGroupableEntity);

                                        // Group assignments are removed only after both checks
                                        // passed, so a rejected file leaves them in place; if this
                                        // final SetStatusTree fails the failure message is shown.
                                        if (target.SetStatusTree(newStatusTree, false, true, StatusOperation.UserImport))
                                            m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.LoadedFileFormat, path);
                                        else
                                            action();
                                    }
                                    else
                                        action();
                                }
                                else
                                    action();
                            }
                        }
                        else
                        {
                            // A new entity gets a fresh Id before it is added, so repeated imports
                            // of the same file do not bring in the same Id twice.
                            status.Id = Guid.NewGuid().ToString();
                            AudioSystem.AddEntity(status, StatusOperation.UserImport);
                            m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.LoadedFileFormat, path);
                        }
                    }
                    else
                    {
                        m_LogService.Write(LogMessageType.Information, "Unsuccessfully imported entity preset file ({0})", path);
                        action();
                    }
                }

                return true;
            });
        }

        /// <summary>Exports the <see cref="AudioSystemStatusEntity" /> graph to the specified file.</summary>
        public void ExportEntityStatusTree(string path = null, params IEntity[] entities)
        {
            DoSystemBusyOperation(false, () =>
            {
                if (entities == null || entities.Length <= 0)
                    return false;

                // One container may be exported, and only on its own: [rack] gives "Rack",
                // [entity] gives "Entity", [entity, entity] gives "Entity List", and [rack,
                // entity] or [rack, rack] return false with no message.
                int l_NumOfRacks = entities.Count(e => e is IEntityContainer);
                bool l_OnlyOneEntity = entities.Length == 1;
                if (l_NumOfRacks > 1 || (l_NumOfRacks == 1 && !l_OnlyOneEntity))
                    return false;

                // Get a FileTypeManager tag
                var tag = l_OnlyOneEntity ? l_NumOfRacks == 1 ? "Rack" : "Entity" : "Entity List";
                if (!m_FileTypeManager.CanImport(tag))
                    return false;

                // Ask user to select a file
                if (string.IsNullOrEmpty(path))
                {
                    SelectedPathDialogResult l_Result = m_ShowSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.SaveFile) { Filter = m_FileTypeManager.GetDialogFilter(tag, FileDialogType.Save) });
                    if (l_Result.WasCanceled)
                        return false;

                    path = l_Result.Paths.First();
                }

                m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.SavingFileFormat, path);

                // Starts as null so that a list holding only null entities, which exports nothing,
                // still ends as a failure.
                bool? success = null;
                try
                {
                    m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.SavedFileFormat, path);
                    var l_StatusTreeList = new List<AudioSystemStatusEntity>();
                    // Null entries are skipped; one remaining tree goes to the single-object
                    // TryExport overload and two or more to the list overload, under the tag
                    // chosen above.
                    foreach (var entity in entities)
                    {
                        if (entity != null)
                            l_StatusTreeList.Add(entity.GetStatusTree(true, StatusOperation.UserImport));
                    }

                    // Save to file

                    if (l_StatusTreeList.Count > 0)
                        success = l_StatusTreeList.Count == 1 ? m_FileTypeManager.TryExport(tag, path, l_StatusTreeList.First()) : m_FileTypeManager.TryExport(tag, path, l_StatusTreeList as IEnumerable<AudioSystemStatusEntity>);
                }
                catch (Exception e)
                {
                    success = false;
                    m_LogService.Write(LogMessageType.Error, "Could not export entity preset file ({0}){1}", path, Environment.NewLine + e);
                }
                finally
                {
                    if (success == true)
                    {
                        m_LogService.Write(LogMessageType.Information, "Successfully exported entity preset file ({0})", path);
                        m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.SavedFileFormat, path);
                    }
                    else
                    {
                        m_LogService.Write(LogMessageType.Error, "Unsuccessfully exported entity preset file ({0})", path);
                        m_ShowStatusMessage(LogMessageType.Error, Helper.LocalizationSource, TextKeys.SaveFileFailedFormat, path);
                        m_ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CannotExportFileFormat), path), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ExportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    }
                }

                return true;
            });
        }

        /// <summary>Imports the <see cref="AudioSystemStatusEntity" /> graph from the specified file.</summary>
        public void ImportStatusTree(string tag, IComponentContainer target)
        {
            // A null path makes the import open a file dialog.
            ImportStatusTree(tag, null, target);
        }
        /// <summary>Imports the <see cref="AudioSystemStatusEntity" /> graph from the specified file.</summary>
        public void ImportStatusTree(string tag, string path, IComponentContainer target)
        {
            DoSystemBusyOperation(false, () =>
            {
                // Exit if file format not supported
                if (!m_FileTypeManager.CanImport(tag))
                    return false;

                if (target == null)
                    return false;

                // Ask user to select a file
                if (String.IsNullOrEmpty(path))
                {
                    // The tag's own filter comes first; a target supporting custom import adds its
                    // own, and ToSequenceString joins the entries with "|" while null entries
                    // become empty strings.
                    var filters = new List<String>()
                    {
                        m_FileTypeManager.GetDialogFilter(tag, FileDialogType.Open)
                    };

                    if (target is ISupportCustomImport)
                        filters.Add((target as ISupportCustomImport).CustomImportDialogFilter);

                    SelectedPathDialogResult l_Result = m_ShowSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.OpenFile) { Filter = filters.ToSequenceString("", "", "|", e => e ?? string.Empty) });
                    if (l_Result.WasCanceled)
                        return false;
                    path = l_Result.Paths.First();
                }
                if (!File.Exists(path))
                    return false;

                // Ask user confirmation
                if (m_ShowMessageBox(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ConfirmOverrideSettings), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.OverrideSettingsQuestion), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) != MessageBoxResult.Yes)
                    return false;

                bool? success = false;
                AudioSystemStatusEntity status = null;

                // Flags filled by the custom import: customSpeakerAlignment records that the
                // target imported the file itself, and customHybridFirMissingException that it
                // failed for the reason in errorMessage, which is shown instead of the generic
                // error.
                bool customHybridFirMissingException = false;
                bool customSpeakerAlignment = false;
                string errorMessage = null;
                try
                {
                    m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.LoadedFileFormat, path);

                    if (target is ISupportCustomImport)
                    {
                        // A target with custom import gets the first attempt. True means done and
                        // TryImport is skipped; false with the hybrid flag shows errorMessage and
                        // returns; false without it falls back to TryImport with the tag.
                        customSpeakerAlignment = (target as ISupportCustomImport).CustomImport(path, out customHybridFirMissingException, out errorMessage);
                        success = customSpeakerAlignment;
                        if (customSpeakerAlignment == false)
                            if (customHybridFirMissingException == true)
                            {
                                m_ShowMessageBox(errorMessage, LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ImportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                                // This return is inside the try, so the finally still runs with
                                // success false: it logs the failure and sets the status text, and
                                // the hybrid flag stops a second message box.
                                return false;
                            }
                    }
                    if (customSpeakerAlignment == false)
                        success = m_FileTypeManager.TryImport(tag, path, out status);
                }
                catch (Exception e)
                {
                    // An exception leaves success at its last value, which is false unless
                    // CustomImport or TryImport already returned true.
                    m_LogService.Write(LogMessageType.Error, "Could not import status file ({0}) [{1}]{2}", path, tag, Environment.NewLine + e);
                }
                finally
                {
                    if (success == true)
                    {
                        m_LogService.Write(LogMessageType.Information, "Successfully imported status file ({0}) [{1}]", path, tag);
                        try
                        {
                            // Tags starting with Channel, Output Equalizer, Input Equalizer or
                            // Speaker are applied with TemplateImport and all others with
                            // UserImport; ExportStatusTree uses the same prefix test.
                            bool isSourceFilter = tag.StartsWith("Channel")
                                               || tag.StartsWith("Output Equalizer")
                                               || tag.StartsWith("Input Equalizer")
                                               || tag.StartsWith("Speaker");
                            // Compatible when the custom import already handled the file, when the
                            // target is not an IEntity, or when the entity accepts the status
                            // through IsValidTarget.
                            bool onLoadedTargetIsCompatible = customSpeakerAlignment || !(target is IEntity) || ((IEntity)target).IsValidTarget(status, true);
                            // After a successful custom import SetStatusTree is skipped by
                            // short-circuit and only the loaded status is shown; otherwise the
                            // status is applied only to a compatible target, and a false result
                            // shows the import error.
                            if (customSpeakerAlignment || (onLoadedTargetIsCompatible && target.SetStatusTree(status, false, operation: isSourceFilter ? StatusOperation.TemplateImport : StatusOperation.UserImport)))

                                m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.LoadedFileFormat, path);
                            else
                                m_ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CannotImportFileFormat), path), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ImportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                        }
                        catch (HybridFirMissingException)
                        {
                            // A HybridFirMissingException thrown while applying the status gets
                            // its own message; it is listed before the general Exception handler
                            // because the more specific catch must come first.
                            m_LogService.Write(LogMessageType.Error, "Could not import status file ({0}) [{1}]: Hybrid fir not supported for the destination device", path, tag);
                            m_ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.HybridFIRMissing), path), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ImportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                            m_ShowStatusMessage(LogMessageType.Error, Helper.LocalizationSource, TextKeys.LoadFileFailedFormat, path);
                        }
                        catch (Exception e)
                        {
                            m_LogService.Write(LogMessageType.Information, "Error setting the status tree ({0}) [{1}] [exception: {2}]", path, tag, e.Message + "\r\n\t" + e.StackTrace.Replace("\r\n", "\r\n\t"));
                            m_ShowStatusMessage(LogMessageType.Error, Helper.LocalizationSource, TextKeys.LoadFileFailedFormat, path);
                            m_ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CannotImportFileFormat), path), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ImportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                        }
                    }
                    else
                    {
                        m_LogService.Write(LogMessageType.Information, "Unsuccessfully imported status file ({0}) [{1}]", path, tag);
                        m_ShowStatusMessage(LogMessageType.Error, Helper.LocalizationSource, TextKeys.LoadFileFailedFormat, path);
                        // When the custom import already showed its hybrid message, the generic
                        // box is left out so one failure shows one dialog.
                        if (!customHybridFirMissingException)
                            m_ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CannotImportFileFormat), path), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ImportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    }
                }

                return true;
            });
        }

        /// <summary>Exports the <see cref="AudioSystemStatusEntity" /> graph to the specified file.</summary>
        public void ExportStatusTree(string tag, IComponentContainer source)
        {
            // A null path makes the export open a save dialog.
            ExportStatusTree(tag, null, source);
        }

        /// <summary>Exports the <see cref="AudioSystemStatusEntity" /> graph to the specified file.</summary>
        public void ExportStatusTree(string tag, string path, IComponentContainer source)
        {
            DoSystemBusyOperation(false, () =>
            {
                // Exit if file format not supported
                if (!m_FileTypeManager.CanExport(tag))
                    return false;

                // Ask user to select a file
                if (string.IsNullOrEmpty(path))
                {
                    SelectedPathDialogResult l_Result = m_ShowSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.SaveFile) { Filter = m_FileTypeManager.GetDialogFilter(tag, FileDialogType.Save) });
                    if (l_Result.WasCanceled)
                        return false;

                    path = l_Result.Paths.First();
                }

                bool? success = false;
                try
                {
                    m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.SavedFileFormat, path);

					// Same prefix test as ImportStatusTree, choosing TemplateImport or UserImport
					// when reading the source's tree.
					bool isSourceFilter = tag.StartsWith("Channel") ||
										  tag.StartsWith("Output Equalizer") ||
										  tag.StartsWith("Input Equalizer") || 
										  tag.StartsWith("Speaker");

					var l_StatusTree = source.GetStatusTree(false, isSourceFilter ? StatusOperation.TemplateImport : StatusOperation.UserImport);
					// The exported tree takes its name from the source's ContainerName.
					l_StatusTree.Name = source.ContainerName;

                    // Save to file
                    success = m_FileTypeManager.TryExport(tag, path, l_StatusTree);
                }
                catch (Exception e)
                {
                    // The catch shows the failure status at once; the finally then shows it again
                    // together with the message box.
                    success = false;
                    m_ShowStatusMessage(LogMessageType.Error, Helper.LocalizationSource, TextKeys.SaveFileFailedFormat, path);
                    m_LogService.Write(LogMessageType.Error, "Could not export status file ({0}){1}", path, Environment.NewLine + e);
                }
                finally
                {
                    if (success == true)
                    {
                        m_LogService.Write(LogMessageType.Information, "Sucessfuly exported status file ({0})", path);
                        m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.SavedFileFormat, path);

                    }
                    else
                    {
                        m_LogService.Write(LogMessageType.Information, "Unsucessfuly exported status file ({0})", path);
                        m_ShowStatusMessage(LogMessageType.Error, Helper.LocalizationSource, TextKeys.SaveFileFailedFormat, path);
                        m_ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CannotExportFileFormat), path), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ExportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    }
                }

                return true;
            });
        }

        

        /// <summary>
        /// Public entry points to the private setters; the two id setters raise their change events
        /// only when the value differs.
        /// </summary>
        public void SetProjectId(Guid projectId) { ProjectId = projectId; }
        public void SetProjectVersionId(Guid versionId) { ProjectVersionId = versionId; }
        public void SetIsCloudProject(bool isCloudProject) { IsCloudProject = isCloudProject; }

        /// <summary>Forgets the open project's details and cloud ids.</summary>
        public void ClearInfo()
        {
            ProjectName = ProjectCompany = ProjectLocation = ProjectLatLon = ProjectNotes = null;
            ContactCompany = ContactEmail = ContactName = ContactPhone = null;
            // The chained assignment runs from the right: ProjectFolderId, then ProjectVersionId,
            // then ProjectId become Guid.Empty, so ProjectVersionIdChanged fires before
            // ProjectIdChanged when both change.
            ProjectId = ProjectVersionId = ProjectFolderId = Guid.Empty;
            IsCloudProject = false;
        }

        /// <summary>Prints the content of the current <see cref="AudioSystem" /> instance.</summary>
        public void Print()
        {
            // Prints the host's current AudioSystem through the injected print service.
            m_PrintService.Print(this.AudioSystem);
        }

        #endregion

        #region Methods

        /// <summary>Sets the value of the <see cref="AudioSystemManagementService.CurrentPath" /> property.</summary>
        /// <param name="value">The new value of the <see cref="AudioSystemManagementService.CurrentPath" /> property.</param>
        private void SetCurrentPath(string value)
        {
            // The old value is captured first so the event carries both paths; the event fires
            // even when the new path equals the old one.
            string oldPath = CurrentPath;
            CurrentPath = value;

            // Copying the delegate into a local makes the null check and the call use the same
            // instance, even if another thread unsubscribes in between.
            var handler = currentPathChanged;
            if (handler != null)
                handler(this, new ValueChangedEventArgs<string>(oldPath, value));
        }

        /// <summary>
        /// Timer callback, running on a thread-pool thread; every exception is caught inside so
        /// none escapes the callback.
        /// </summary>
        private void AutoSaveAudioSystemStatus()
        {
            try
            {
                // When the service is busy, when AutoSaveIsModified is false, or during an
                // automatic test run, the save is skipped and the timer moves to a 30-second
                // retry; the busy check is silent.
                if (CheckSystemIsBusy(true) || !IoC.Get<IModificationManager>().AutoSaveIsModified || IoC.Get<IShell>().IsAutoTestRunning)
                {
                    SetAutoSaveTimer(TimeSpan.FromSeconds(30));
                    return;
                }

                if (!Directory.Exists(AutoSavesDirectory))
                    Directory.CreateDirectory(AutoSavesDirectory);

                // With CurrentPath C:\shows\Hall.paw the name is AUTOSAVE_, the time-based name,
                // then _Hall.pawx; with no current path it ends in .pawx directly, so auto-saves
                // always take the SystemX branch.
                string autoSaveFile = "AUTOSAVE_" + DalroVio.IO.Path.GetTimeBasedFileName(DateTime.Now);
                if (!String.IsNullOrEmpty(CurrentPath))
                    autoSaveFile += "_" + System.IO.Path.GetFileNameWithoutExtension(CurrentPath) + ".pawx";
                else
                    autoSaveFile += ".pawx";

                // The private overload with suppressMessage true shows no box, leaves CurrentPath
                // alone, clears only the auto-save modified flag and restarts the timer at the
                // configured interval.
                SaveAudioSystemStatus(Path.Combine(AutoSavesDirectory, autoSaveFile), true);

                // Pruning runs only with a positive maximum, after every auto-save attempt, and
                // counts every .pawx file in the directory, not only those written here.
                if (Settings.Default.AutoSaveMaxFiles > 0)
                {
                    var l_FileInfos = DalroVio.IO.Directory.GetFileInfos(AutoSavesDirectory, "*.pawx", SearchOption.TopDirectoryOnly).AsList().ToSortedList(DalroVio.IO.Directory.FileCreationTimeComparer.Default, true);
                    // Number of files over the limit: 12 files with a maximum of 10 gives 2,
                    // deleting indices 0 and 1 of the list sorted by creation time; 8 files give
                    // -2 and nothing is deleted.
                    int deleteFrom = l_FileInfos.Count - Settings.Default.AutoSaveMaxFiles;

                    for (int i = 0; i < deleteFrom; i++)
                    {
                        if (!String.IsNullOrEmpty(l_FileInfos[i].FullName) && File.Exists(l_FileInfos[i].FullName))
                        {
                            try
                            {
                                File.Delete(l_FileInfos[i].FullName);
                            }
                            catch (Exception ex)
                            {
                                // A file that cannot be deleted is logged and the loop continues
                                // with the next one.
                                m_LogService.Write(LogMessageType.Error, "Could not remove oldest auto-save file ({0}){1}", l_FileInfos[i].FullName, Environment.NewLine + ex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure is only logged, so no exception leaves the timer callback.
                m_LogService.Write(LogMessageType.Error, "Could not perform auto-save{0}", Environment.NewLine + ex);
            }
        }

        /// <summary>
        /// Shared save path for the user save and the auto-save. suppressMessage selects auto-save
        /// behaviour: it passes the flag to the busy check, so no "busy" box appears, and on
        /// success it clears only the auto-save modified flag, with no error dialog shown. The
        /// return value is the busy-wrapper result. It is true only when the file was written,
        /// and false for a failed write and for the early exits, including a cancelled dialog.
        /// </summary>
        private bool SaveAudioSystemStatus(string path, bool suppressMessage, string sourcePath = null)
        {
            // The busy check uses suppressMessage, so an auto-save that finds the service busy
            // returns false silently, while a user save sees the busy box.
            return DoSystemBusyOperation(suppressMessage, () =>
                {
                // Exit if file format not supported

                if (!m_FileTypeManager.CanExport("System") || !m_FileTypeManager.CanExport("SystemX"))
                    return false;

                // Ask user to select a file
                if (string.IsNullOrEmpty(path))
                {
                    // The SystemX filter is listed before the System one in the save dialog.
                    string l_Filter = m_FileTypeManager.GetDialogFilter("SystemX", FileDialogType.Save);
                    l_Filter += "|" + m_FileTypeManager.GetDialogFilter("System", FileDialogType.Save);
                    var l_Result = m_ShowSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.SaveFile) { Filter = l_Filter });
                    if (l_Result.WasCanceled)
                        return false;

                    path = l_Result.Paths.First();
                }

                bool? success = false;
                try
                {
                    m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.SavingFileFormat, path);

                    if ((!String.IsNullOrEmpty(sourcePath) && File.Exists(sourcePath)))
                    {
                        try
                        {
                            File.Move(sourcePath, path);
                            success = true;
                        }
                        catch (Exception)
                        {
                            success = false;
                        }
                    }
                    else
                    {
                        // Ordinal, case-sensitive test: a path ending exactly in ".pawx" exports
                        // the live AudioSystem through "SystemX"; any other extension exports a
                        // UserExport status snapshot through "System".
                        success = Path.GetExtension(path) == ".pawx" ? m_FileTypeManager.TryExport("SystemX", path, AudioSystem) : m_FileTypeManager.TryExport("System", path, AudioSystem.GetStatus(StatusOperation.UserExport));

                    }
                    
                }
                catch (Exception e)
                {
                    success = false;
                    m_LogService.Write(LogMessageType.Error, "Could not save audio system file ({0}){1}", path, Environment.NewLine + e);
                }
                finally
                {
                        
                    if (success == true)
                    {
						// The timer restarts on success and on failure, so the next auto-save
						// comes a full interval after any save that reached the write.
						ResetAutoSaveTimer();
						if (!suppressMessage)
						{
							// Only a user save retargets CurrentPath and clears the main modified
							// flag; an auto-save clears just AutoSaveIsModified, so the system
							// still counts as unsaved for the user.
							SetCurrentPath(path);
							IoC.Get<IModificationManager>().SetIsModified(false); 
						}
						else
							IoC.Get<IModificationManager>().SetAutoSaveIsModified(false);
                        m_LogService.Write(LogMessageType.Information, "Successfully saved audio system file ({0})", path);
                        m_ShowStatusMessage(LogMessageType.Information, Helper.LocalizationSource, TextKeys.SavedFileFormat, path);
                    }
                    else
                    {
                        ResetAutoSaveTimer();
                        m_LogService.Write(LogMessageType.Information, "Unsuccessfully saved audio system file ({0})", path);
                        m_ShowStatusMessage(LogMessageType.Error, Helper.LocalizationSource, TextKeys.SaveFileFailedFormat, path);
                        if (!suppressMessage)
                        {
                            m_ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.CannotSaveFileFormat), path), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.SaveFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                        }
                    }
                }

                // Null and false both report failure to the busy wrapper and on to the caller.
                return success == true;
            });
        }

        /// <summary>
        /// Checks if system is busy in a busy operation return a boolean result and in case display to the user a message box
        /// </summary>
        /// <returns>true if busy or false in the other case</returns>
        public bool CheckSystemIsBusy(bool suppressMessages)
        {
            // Not busy returns false at once; busy returns true and, unless suppressed, first
            // shows a warning box.
            if (!m_systemIsBusy)
                return false;
            if (!suppressMessages)
                m_ShowMessageBox(LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.AudioCommonTextKeys.SystemBusyErrorMessage), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.SystemBusyErrorTitle), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);

            return true;
        }

        /// <summary>
        /// Set's the system busy status
        /// </summary>
        /// <param name="status">true to block all operations, false to unlock</param>
        private void setSystemBusyStatus(bool status)
        {
            m_systemIsBusy = status;
        }

        /// <summary>
        /// System busy operation wrapper, in order to protect a functionality from other functionalities in an UI environment, simple locking the im-portant functionality's interface will not be enough as the end user me-chanics are “responsive” even while the computing system is busy. This wrapper will
        /// 1) Check if another operation already running in the system, if it is return false
        /// 2) Check if the execution method has a return value, if yes return this value, inside the blocking operation, if no return an object filled with a true or false result
        /// 3) All values coming from the execution method are returned to upper layers
        /// 4) A given exception in the execution method will be bubbled up to upper layers, the operation will be interrupted, and the system released.
        /// </summary>
        /// <typeparam name="T">Typed result, usually bool, but for those functions who return a data source, instead we can in-clude the return value</typeparam>
        /// <param name="action">A anonymous method inline cast to the Func Object</param>
        /// <returns></returns>
        public T DoSystemBusyOperation<T>(bool suppressMessages, Func<T> action)
        {
            //Check for another operation
            if (CheckSystemIsBusy(suppressMessages)) return default(T);
            //Do action while blocking the system

            setSystemBusyStatus(true);
            // The flag is set just before the try, so the finally clears it whether the action
            // returns or throws; the catch only rethrows. A nested call from inside the action
            // finds the flag set and returns default(T), false for bool.
            try
            {
                return action();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                setSystemBusyStatus(false);
            }
        }

       

        /// <summary>
        /// Runs the action with the flag cleared so nested busy operations can run, then restores
        /// the previous value even on exception; inside a load the flag is true, becomes false for
        /// the save, the save's own wrapper sets and clears it, and the finally puts true back.
        /// </summary>
        public void DoIgnoreBusyOperation(Action action)
        {

            bool l_prevStatus = m_systemIsBusy;
            setSystemBusyStatus(false);
            try
            {
                action();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                setSystemBusyStatus(l_prevStatus);
            } 
        }

        #endregion

    }
}
