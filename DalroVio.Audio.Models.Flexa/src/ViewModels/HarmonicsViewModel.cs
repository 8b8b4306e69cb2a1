/*
 * Backs the harmonics block editor. It exposes the block's dry path and generators, copies and
 * pastes its settings through the clipboard, and manages a folder of .hrm preset files. The preset
 * folder is read into HarmPresetLibrary, keyed by file name without extension. SelectedValue
 * points at one entry, and UpdateForm applies that entry's status tree to the model. SavePreset
 * and Delete change the folder and then call RefreshPresetFolder, which clears the selection and
 * rebuilds the library; only SavePreset sets a selection again afterwards. Every folder access
 * goes through getHarmonicsPresetPath, which creates the folder first.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Caliburn.Micro;
    using System.ComponentModel.Composition;
    using DalroVio.Audio.Models.Flexa.Blocks.Harmonics;
    using System.IO;
    using System.Windows;
    using DalroVio.Audio.Common.Windows.ViewModels;
    using DalroVio.Extensions;
    using DalroVio.MVVM;
    using System.Windows.Controls;
    using DalroVio.Audio.Models.Flexa.Localization;
    using DalroVio.Graphics.Controls;
    using DalroVio.Collections;
    using DalroVio.Collections.Threading;
    using DalroVio.Collections.LinqOverrides;
    using DalroVio.Diagnostics.Logging;
    using DalroVio.Globalization;
    using DalroVio.Audio.Windows;
    using DalroVio.IO;
    using DalroVio.Audio.Windows.Extensions;
    using DalroVio.Audio.Common.Localization;

    #region Harmonics ViewModel
    /// <summary>
    /// Harmonics ViewModel.
    /// </summary>
    public class HarmonicsViewModel : GenericProcessingBlockViewModel<Blocks.Harmonics.Harmonics>
    {
        #region Constants and Fields
        /// <summary>
        /// Subfolder of the host's common documents directory that holds the .hrm presets.
        /// </summary>
        private const string HARMPRESETS_DIR = "HarmonicsPresets";
        /// <summary>
        /// Custom clipboard format name. CopySettings writes under it, and CanPaste and
        /// PasteSettings look for data only under it.
        /// </summary>
        private const string FORMAT = "harmonicsSettings";
        /// <summary>
        /// Resolved once from the IoC container when the instance is created. Used both to import
        /// presets in RefreshPresetFolder and to export them in SavePreset.
        /// </summary>
        private readonly IFileTypeManager m_fileTypeManager = IoC.Get<IFileTypeManager>();
        private bool m_isRefreshing;
        /// <summary>
        /// The default value, with a null key, means no preset is selected. Delete, UpdateForm and
        /// the SavePreset prompt all read the key.
        /// </summary>
        private KeyValuePair<string, AudioSystemStatusEntity> m_selectedValue;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="HarmonicsViewModel"/> class.
        /// </summary>
        public HarmonicsViewModel()
        {
            // The library must exist before the refresh below, which clears and fills it.
            this.HarmPresetLibrary = new ThreadSafeObservableDictionary<string, AudioSystemStatusEntity>();
            // Loads the preset folder at once, so constructing this view model touches the file
            // system and creates the folder if it is missing.
            this.RefreshPresetFolder();
        }
        #endregion

        #region Public Properties
        
        /// <summary>
        /// Gets EnableViewModel DryOutEnable.
        /// </summary>
        public EnableViewModel DryOutEnable
        {
            get
            {
                // Looks up the view model registered for the model's dry-output switch on each
                // read rather than keeping a reference.
                return ViewModelManager.GetViewModel<EnableViewModel>(this.Model.DryOutEnable);
            }
        }
        
        /// <summary>
        /// Gets GainViewModel DryGain.
        /// </summary>
        public GainViewModel DryGain
        {
            get
            {
                return ViewModelManager.GetViewModel<GainViewModel>(this.Model.DryGain);
            }
        }

        /// <summary>
        /// Gets SubHarmonicGen.
        /// </summary>
        public SubHarmonicGenerator SubHarmonicGen
        {
            get
            {
                return this.Model.SubHarmonicGen;
            }
        }

        /// <summary>
        /// Gets HarmonicGen.
        /// </summary>
        public HarmonicGenerator HarmonicGen
        {
            get
            {
                return this.Model.HarmonicGen;
            }
        }

        /// <summary>
        /// Gets or sets the value of SelectedValue.
        /// </summary>
        public KeyValuePair<string, AudioSystemStatusEntity> SelectedValue
        {
            get
            {
                return this.m_selectedValue;
            }
            set
            {
                // KeyValuePair equality compares both key and value, so reselecting the same entry
                // raises no change notification.
                if (Equals(this.m_selectedValue, value))
                {
                    return;
                }

                this.m_selectedValue = value;
                this.OnPropertyChanged("SelectedValue");
            }
        }

        /// <summary>
        /// Gets a value indicating whether to paste.
        /// </summary>
        public bool CanPaste
        {
            get
            {
                // Queried on each read because the clipboard can change outside the application.
                // CopySettings raises the change notification after it writes.
                return Clipboard.ContainsData(FORMAT);
            }
        }

        /// <summary>
        /// Gets or sets the value of IsRefreshing.
        /// </summary>
        public bool IsRefreshing
        {
            get
            {
                return this.m_isRefreshing;
            }

            // Only RefreshPresetFolder sets this, to true for the length of the reload. The
            // notification fires only when the value actually changes.
            private set
            {
                if (this.m_isRefreshing == value)
                {
                    return;
                }

                this.m_isRefreshing = value;
                this.OnPropertyChanged("IsRefreshing");
            }
        }

        /// <summary>
        /// Gets HarmPresetLibrary.
        /// </summary>
        public ThreadSafeObservableDictionary<string, AudioSystemStatusEntity> HarmPresetLibrary
        {
            get; private set; 
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Gets the harmonics preset folder, creating it when missing.
        /// </summary>
        private static string getHarmonicsPresetPath()
        {
            var path = Path.Combine(IoC.Get<IHostApplication>().CommonDocsDirectory, HARMPRESETS_DIR);
            // CreateDirectory does nothing when the folder already exists, so callers can list,
            // open, save or delete without checking first.
            Directory.CreateDirectory(path);
            return path;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Copies the current settings to the clipboard.
        /// </summary>
        public void CopySettings()
        {
            var dictionary = this.Model.GenerateDictionary();
            // Stores the block's settings dictionary under the custom format. PasteSettings reads
            // it back as a Dictionary<string, object>.
            Clipboard.SetData(FORMAT, dictionary);
            // Tells bindings to read CanPaste again now that data is on the clipboard.
            this.OnPropertyChanged("CanPaste");
        }

        /// <summary>
        /// Opens the preset folder.
        /// </summary>
        public void OpenPresetFolder()
        {
            IoC.Get<IOpenFolderService>().OpenFolder(getHarmonicsPresetPath());
        }

        /// <summary>
        /// Pastes the settings.
        /// </summary>
        public void PasteSettings()
        {
            if (!Clipboard.ContainsData(FORMAT))
            {
                return;
            }

            // If data under the format is not a Dictionary<string, object>, the cast yields null
            // and nothing is applied.
            var dictionary = Clipboard.GetData(FORMAT) as Dictionary<string, object>;

            if (dictionary != null)
            {
                this.Model.ReadDictionary(dictionary);
            }
        }
                
        /// <summary>
        /// Refreshes the preset folder.
        /// </summary>
        public void RefreshPresetFolder()
        {
            this.IsRefreshing = true;
            // The selection is cleared first so it never points at an entry that the Clear below
            // removes.
            this.SelectedValue = new KeyValuePair<string, AudioSystemStatusEntity>();
            this.HarmPresetLibrary.Clear();

            var directoryInfo = new DirectoryInfo(getHarmonicsPresetPath());

            // Each .hrm file becomes one entry keyed by its name without extension; for example,
            // Live.hrm gets the key Live.
            foreach (var info in directoryInfo.GetFiles("*.hrm"))
            {
                // The out value is stored as the preset's status tree. The call's return value
                // plays no part in whether the entry is added.
                this.m_fileTypeManager.TryImport("Harmonics", info.FullName, null, out AudioSystemStatusEntity fileContent);

                this.HarmPresetLibrary.Add(Path.GetFileNameWithoutExtension(info.FullName), fileContent);
            }
            this.IsRefreshing = false;
        }

        /// <summary>
        /// Deletes current preset.
        /// </summary>
        public void Delete()
        {
            // Covers both an empty key and the default selection with a null key.
            if (string.IsNullOrEmpty(this.SelectedValue.Key))
            {
                return;
            }

            var result = IoC.Get<IWindowManagerEx>().ShowMessageBox(
                null,
                LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.TEXT_DeleteCurrentPresetMessage),
                LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.TEXT_Confirm),
                MessageBoxButton.YesNo,
                MessageBoxImage.Question);

            // Only Yes goes on to delete; any other answer cancels.
            if (result != MessageBoxResult.Yes)
            { 
                return;
            }

            var presetPath = Path.Combine(getHarmonicsPresetPath(), this.SelectedValue.Key + ".hrm");
            // The .hrm extension is appended to the whole key, so ChangeExtension leaves a name
            // like "a.b" as "a.b.hrm".
            presetPath = Path.ChangeExtension(presetPath, "hrm");
            // The refresh runs only after a file was actually removed.
            if (File.Exists(presetPath))
            {
                File.Delete(presetPath);
                this.RefreshPresetFolder();
            }
        }

        /// <summary>
        /// Saves the current preset.
        /// </summary>
        public void SavePreset()
        {            
            var dir = getHarmonicsPresetPath();
            // Asks for a preset name. The prompt is prefilled below with the selected preset's
            // key.
            var promptBox = IoC.Get<CreatePromptBox>()(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.TEXT_INSERTPRESETNAME),
                MessageBoxButton.OKCancel);
            promptBox.WarningMessage = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.TEXTWARNING_INSERTPRESETNAME);
            // Reports whether no .hrm file with the typed name exists yet in the preset folder.
            // The warning text set above goes with this check.
            promptBox.Validator = (value) => {
                return !File.Exists(Path.Combine(dir, value + ".hrm"));
            };
            promptBox.DefaultText = this.SelectedValue.Key;
            IoC.Get<IWindowManagerEx>().ShowPromptBox(promptBox);

            // An empty or whitespace-only result ends the save with no file written and no message
            // shown.
            if (string.IsNullOrWhiteSpace(promptBox.Result))
            {
                return;
            }

            // For a typed name Live, the target is the preset folder plus Live.hrm.
            var fileName = Path.Combine(dir, promptBox.Result + ".hrm");
            bool? result = false;
            try
            {
                // An existing file of the same name is removed first, so the export writes a fresh
                // file.
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                
                // TryExport writes the model's status tree built for the save-file operation.
                // UpdateForm applies the same kind of tree back.
                var status = this.Model.GetStatusTree(false, DalroVio.Entities.StatusOperation.SaveFile);
                result = this.m_fileTypeManager.TryExport("Harmonics", fileName, status);
            }
            catch (Exception)
            {
                // Any exception from the delete, the tree building or the export counts as a
                // failed save and is reported by the error branch below.
                result = false;
            }
            finally
            {
                // TryExport returns a nullable Boolean. Only an explicit true counts as success;
                // null or false shows the export-failed message.
                if (result.HasValue && result.Value)
                {
                    IoC.Get<ILogService>().Write(LogMessageType.Trace, "Successfully exported status file ({0})", fileName);
                    IoC.Get<ShowMessageBox>()(string.Format(
                        LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.SuccessfullySavedFile),
                            promptBox.Result),
                        LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.SuccessfullySaved),
                        MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);

                    // The refresh clears the selection, so the saved preset is looked up again and
                    // reselected when its key is present.
                    this.RefreshPresetFolder();

                    if (this.HarmPresetLibrary.ContainsKey(promptBox.Result))
                    {
                        this.SelectedValue = this.HarmPresetLibrary.First(x => x.Key == promptBox.Result);
                    }
                }
                else
                {
                    IoC.Get<ILogService>().Write(LogMessageType.Trace, "Unsuccessfully exported status file ({0})", fileName);
                    // The failure path reads its texts through TextKeys.Instance rather than
                    // Helper.LocalizationSource and names the full file path.
                    IoC.Get<ShowMessageBox>()(string.Format(LocalizationManager.GetResource<string>(TextKeys.Instance.CannotExportFileFormat),
                        fileName),
                        LocalizationManager.GetResource<string>(TextKeys.Instance.ExportFailedExclamation),
                        MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                }
            }
        }

        /// <summary>
        /// Updates the form.
        /// </summary>
        public void UpdateForm()
        {
            // The default selection left by a refresh has a null key, so nothing is applied.
            if (this.SelectedValue.Key == null)
            {
                return;
            }

            // Guards against a selected key that is no longer in the library.
            if (this.HarmPresetLibrary.ContainsKey(this.SelectedValue.Key))
            {
                this.Model.SetStatusTree(this.HarmPresetLibrary[this.SelectedValue.Key], false, DalroVio.Entities.StatusOperation.SaveFile);
            }
        }
        #endregion
    }
    #endregion
}
