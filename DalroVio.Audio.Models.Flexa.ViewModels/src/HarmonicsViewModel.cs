/*
 * Backs a view of a harmonics processing block: it exposes parts of the model, copies and pastes
 * the block's settings through the clipboard, and manages a folder of ".hrm" preset files.
 * RefreshPresetFolder rebuilds HarmPresetLibrary by importing every matching file through the file
 * type manager. The constructor, Delete and a successful SavePreset all call it, so the library is
 * reloaded from disk after each of these steps. SelectedValue holds the chosen library entry, and
 * UpdateForm pushes that entry's status tree into the model. The preset folder is created whenever
 * its path is requested.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Models.Flexa.Blocks.Harmonics;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.PromptBox;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Directory = System.IO.Directory;
using File = System.IO.File;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using Path = System.IO.Path;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class HarmonicsViewModel : GenericProcessingBlockViewModel<Harmonics>
    {
        #region Import tags

        /// <summary>
        /// Resolved from the IoC container when the view model is built, and used both to import
        /// presets in RefreshPresetFolder and to export them in SavePreset.
        /// </summary>
        private readonly IFileTypeManager m_fileTypeManager = IoC.Get<IFileTypeManager>();

        #endregion Import tags

        #region Properties

        #region Model direct exposure

        public EnableViewModel DryOutEnable => ViewModelManager.GetViewModel<EnableViewModel>(Model.DryOutEnable);

        public GainViewModel DryGain => ViewModelManager.GetViewModel<GainViewModel>(Model.DryGain);

        public SubHarmonicGenerator SubHarmonicGen => Model.SubHarmonicGen;

        #endregion Model direct exposure

        /// <summary>
        /// Subfolder of the common documents directory that holds the ".hrm" preset files.
        /// </summary>
        private const string HARMPRESETS_DIR = "HarmonicsPresets";
        /// <summary>
        /// Clipboard format name shared by CopySettings, PasteSettings and CanPaste, so only data
        /// stored under this name is pasted back.
        /// </summary>
        private const string FORMAT = "harmonicsSettings";

        private bool m_isRefreshing;
        private KeyValuePair<string, AudioSystemStatusEntity> m_selectedValue;

        public KeyValuePair<string, AudioSystemStatusEntity> SelectedValue
        {
            get => m_selectedValue;
            set
            {
                // KeyValuePair equality compares both key and value, so setting the same pair
                // again raises no change notification.
                if (Equals(m_selectedValue, value))
                {
                    return;
                }
                m_selectedValue = value;
                OnPropertyChanged(nameof(SelectedValue));
            }
        }

        /// <summary>
        /// Read from the clipboard each time, but only CopySettings raises its change notification,
        /// so bindings learn of clipboard changes made elsewhere only when they read it again.
        /// </summary>
        public bool CanPaste => Clipboard.ContainsData(FORMAT);

        public bool IsRefreshing
        {
            get => m_isRefreshing;
            private set
            {
                if (m_isRefreshing == value)
                {
                    return;
                }
                m_isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        #region Libraries

        /// <summary>
        /// Keys are preset file names without ".hrm", for example "Warm.hrm" becomes "Warm"; values
        /// are the status trees imported from those files.
        /// </summary>
        public ThreadSafeObservableDictionary<string, AudioSystemStatusEntity> HarmPresetLibrary { get; private set; }

        #endregion Libraries

        #endregion Properties

        public HarmonicsViewModel()
        {
            #region Libraries wrapping

            HarmPresetLibrary = new ThreadSafeObservableDictionary<string, AudioSystemStatusEntity>();

            #endregion Libraries wrapping

            // Filling the library here means the preset folder is created and scanned as soon as
            // the view model exists.
            RefreshPresetFolder();
        }

        private static string getHarmonicsPresetPath()
        {
            string path = Path.Combine(IoC.Get<IApplicationInfo>().CommonDocsDirectory, HARMPRESETS_DIR);
            // CreateDirectory does nothing when the folder already exists, so every caller
            // receives a path to an existing folder.
            Directory.CreateDirectory(path);
            return path;
        }

        public void CopySettings()
        {
            Dictionary<string, object> settings = Model.GenerateDictionary();
            Clipboard.SetData(FORMAT, settings);
            // Raised by hand because CanPaste is computed and cannot notify on its own.
            OnPropertyChanged(nameof(CanPaste));
        }

        public void OpenPresetFolder()
        {
            IoC.Get<IOpenFolderService>().OpenFolder(getHarmonicsPresetPath());
        }
        public void PasteSettings()
        {
            if (!Clipboard.ContainsData(FORMAT))
            {
                return;
            }
            // Data under the format that is not a string-to-object dictionary is ignored without a
            // message.
            if (Clipboard.GetData(FORMAT) is Dictionary<string, object> settings)
            {
                Model.ReadDictionary(settings);
            }
        }

        public void RefreshPresetFolder()
        {
            IsRefreshing = true;
            // The selection is cleared before the entries are removed, so it never names an entry
            // that is gone; UpdateForm does nothing until a new selection is made.
            SelectedValue = new KeyValuePair<string, AudioSystemStatusEntity>(null, null);

            HarmPresetLibrary.Clear();
            AudioSystemStatusEntity status;
            foreach (FileInfo fileInfo in new DirectoryInfo(getHarmonicsPresetPath()).GetFiles("*.hrm"))
            {
                #region Injected import - lock free

                m_fileTypeManager.TryImport("Harmonics", fileInfo.FullName, out status);

                #endregion Injected import - lock free

                HarmPresetLibrary.Add(Path.GetFileNameWithoutExtension(fileInfo.FullName), status);
            }

            IsRefreshing = false;
        }

        public void Delete()
        {
            // The confirmation dialog is shown only when a preset is selected; any answer other
            // than Yes stops the deletion.
            if (string.IsNullOrEmpty(SelectedValue.Key) ||
               IoC.Get<IWindowManagerEx>()
               .ShowMessageBox(null, LocalizationManager.GetResource<string>(TextKeysFlexa.TEXT_DeleteCurrentPresetMessage),
                               LocalizationManager.GetResource<string>(TextKeysFlexa.TEXT_Confirm),
                               MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.OK, (object)null) != MessageBoxResult.Yes)
            {
                return;
            }

            // Library keys carry no extension, so ".hrm" is added back here. For example, the key
            // "Warm" maps to "<CommonDocs>\HarmonicsPresets\Warm.hrm", and "Warm.v2" to "Warm.v2.hrm".
            string path = Path.Combine(getHarmonicsPresetPath(), SelectedValue.Key + ".hrm");
            // The library is refreshed only when a file was actually deleted.
            if (File.Exists(path))
            {
                File.Delete(path);
                RefreshPresetFolder();
            }
        }

        public void SavePreset()
        {
            string path = getHarmonicsPresetPath();
            // The prompt starts with the selected preset's name, and a name whose file already
            // exists returns Continue with a warning text instead of Ok.
            PromptBoxOptions options = new(false, InitialText: SelectedValue.Key, Validator: new PromptBoxValidator(
                async (string value) =>
                {
                    if (File.Exists(Path.Combine(path, $"{value}.hrm")))
                    {
                        return (PromptBoxValidation.Continue, TextKeysFlexa.TEXTWARNING_INSERTPRESETNAME.GetString());
                    }
                    return (PromptBoxValidation.Ok, null);
                }));

            string result = IoC.Get<IWindowManagerEx>().ShowPromptBox(TextKeysFlexa.TEXT_INSERTPRESETNAME.GetString(), null, options);
            // A cancelled prompt or a blank name saves nothing.
            if (string.IsNullOrWhiteSpace(result))
            {
                return;
            }
            path = Path.Combine(path, result + ".hrm");

            // Starts as false, and only an explicit true from the export counts as success; false
            // or null both lead to the error message.
            bool? res = false;
            try
            {
                // An existing file with the same name is deleted first, so saving under a name in
                // use replaces that preset.
                if (File.Exists(path))
                    File.Delete(path);
                var statTree = Model.GetStatusTree();

                #region Injected export - lock free

                res = m_fileTypeManager.TryExport("Harmonics", path, statTree);

                #endregion Injected export - lock free
            }
            catch (Exception)
            {
                // Any exception from the delete, the status tree or the export becomes a failure
                // and is reported in the finally block.
                res = false;
            }
            finally
            {

                // The finally block always reports the outcome, for thrown and returned failures
                // alike.
                if (res == true)
                {
                    LogManager.WriteInformation("Successfully exported status file ({0})", path);
                    IoC.Get<ShowMessageBox>()(
                    string.Format(LocalizationManager.GetResource<string>(TextKeysFlexa.SuccessfullySavedFile), result),
                    LocalizationManager.GetResource<string>(TextKeysFlexa.SuccessfullySaved),
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK);
                    RefreshPresetFolder();

                    // After the refresh, the new preset is selected again by name, so saving
                    // "Warm" leaves the "Warm" entry selected.
                    if (HarmPresetLibrary.ContainsKey(result))
                        SelectedValue = HarmPresetLibrary.First(x => x.Key == result);
                }
                else
                {
                    LogManager.WriteError("Unsuccessfully exported status file ({0})", path);
                    IoC.Get<ShowMessageBox>()(
                    string.Format(LocalizationManager.GetResource<string>(AudioCommonTextKeys.CannotExportFileFormat), path),
                    LocalizationManager.GetResource<string>(AudioCommonTextKeys.ExportFailedExclamation),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK);
                }
            }
        }

        public void UpdateForm()
        {
            // The model is changed only while the selection has a key that is still in the
            // library; after a refresh clears the selection, this method does nothing.
            if (SelectedValue.Key != null)
            {
                if (HarmPresetLibrary.ContainsKey(SelectedValue.Key))
                {
                    Model.SetStatusTree(HarmPresetLibrary[SelectedValue.Key]);
                }
            }
        }
    }
}
