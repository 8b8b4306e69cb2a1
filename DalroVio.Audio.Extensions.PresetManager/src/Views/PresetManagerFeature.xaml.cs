/*
 * Code-behind for a window that keeps a per-family list of audio presets and runs play, pause,
 * stop and retry on featureable targets through its view model. Routed command handlers pair a
 * CanExecute check with an Executed call into private helpers, which read the view model from
 * DataContext, the selected device family from tabControl1 and the selected rows from two named
 * SfDataGrid controls. File work goes through FileTypeManager.Default under the type keys "Preset
 * list" and "Entity". A successful list import or export stores its path in ListLastImportSource,
 * which the Reload command reads back. Each import and export helper shows a wait cursor, logs
 * exceptions and reports failure in a warning message box instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DalroVio.IO;
using Armonia.Common.Localization;
using static Armonia.Common.UICommands;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Extensions.PresetManager.Localization;
using DalroVio.Audio.Extensions.PresetManager.ViewModels;
using DalroVio.Audio.Common.Localization;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Entities;
using DalroVio.Windows;
using Syncfusion.UI.Xaml.Grid;
using System.Reflection;
using DalroVio.Utilities;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using System.ComponentModel;
using System.Globalization;
using DalroVio.Audio.Models.Adau.DCell;
using DalroVio.Collections.ObjectModel;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Audio.Windows;
using Helper = Armonia.Common.Localization.Helper;
using System.Collections;
using DalroVio.Audio.Models.Adau;
using DalroVio.Audio.Models.Adau.MSeries;
using SelectPathDialogOptions = DalroVio.MVVM.SelectPathDialog.SelectPathDialogOptions;
using SelectPathDialogMode = DalroVio.MVVM.SelectPathDialog.SelectPathDialogMode;
using SelectedPathDialogResult = DalroVio.MVVM.SelectPathDialog.SelectedPathDialogResult;

namespace DalroVio.Audio.Extensions.PresetManager.Views
{
    /// <summary>
    /// Interaction logic for PresetManagerFeature.xaml
    /// </summary>
    public partial class PresetManagerFeature : Window
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Hooks DataContextChanged so that every view model assigned later, including the first
        /// one, gets the event handlers and an initial speaker library refresh.
        /// </summary>
        public PresetManagerFeature()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Moves the two view model event subscriptions from the old view model to the new one. The
        /// handlers are static, so removing them before adding keeps a view model that is assigned
        /// again from delivering each notification twice.
        /// </summary>
        private static void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ViewModels.PresetManagerFeature oldViewModel = e.OldValue as ViewModels.PresetManagerFeature;
            ViewModels.PresetManagerFeature newViewModel = e.NewValue as ViewModels.PresetManagerFeature;

            //Unsubscribe from event
            if (oldViewModel != null)
            {
                oldViewModel.OnWrongUnlockingPasswordEvent -= OnWrongUnlockingPassword;
                oldViewModel.OnErrorOccurredEvent -= OnErrorOccurred;
            }

            if (newViewModel == null)
            {
                return;
            }
            // A full refresh runs for every new view model; tab switches later call the same
            // method with false.
            newViewModel.RefreshSpeakerLibrary(true);

            //Subscribe to event
            newViewModel.OnWrongUnlockingPasswordEvent -= OnWrongUnlockingPassword;
            newViewModel.OnWrongUnlockingPasswordEvent += OnWrongUnlockingPassword;
            newViewModel.OnErrorOccurredEvent -= OnErrorOccurred;
            newViewModel.OnErrorOccurredEvent += OnErrorOccurred;
        }

        /// <summary>
        /// Shows an error reported by the view model in a warning box whose title is the localized
        /// error format filled in with the device.
        /// </summary>
        private static void OnErrorOccurred(string message, IFeatureable device)
        {
            MessageBox.Show(message, string.Format(LocalizationManager.GetResource<string>(TextKeysPresetManger.ErrorOccurred),device),
                MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Helper.GetMessageBoxOptions());
        }

        /// <summary>
        /// Reports a rejected unlock password for a device: the localized text takes the device as
        /// its format argument and the id goes to the injected ShowMessageBox delegate as its
        /// second argument.
        /// </summary>
        private static void OnWrongUnlockingPassword(IFeatureable device, string id)
        {
            IoC.Get<ShowMessageBox>().Invoke(string.Format(LocalizationManager.GetResource<string>(TextKeysPresetManger.WrongUnlockPassword), device),
                id, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
        }

        #endregion

        #region Private 

        /// <summary>
        /// Replaces the whole preset list with one read from a user-chosen file. It returns
        /// silently when preset lists cannot be imported, and passes reset true with the selected
        /// tab's family id, so the selected tab item must be a DeviceFamily.
        /// </summary>
        private void ImportList()
        {
            if (!DalroVio.IO.FileTypeManager.Default.CanImport("Preset list"))
            {
                return;
            }

            SelectedPathDialogResult result = IoC.Get<ShowSelectPathDialog>().Invoke(new SelectPathDialogOptions(SelectPathDialogMode.Open) { Filter = DalroVio.IO.FileTypeManager.Default.GetDialogFilter("Preset list", FileDialogType.Import) });

            if (!result.WasCanceled)
            {
                // A cancelled dialog leaves the current list untouched.
                this.LoadList(result.SelectedPath, true, ((DeviceFamily)tabControl1.SelectedItem).ID);
            }
        }
        /// <summary>
        /// Writes the current preset list to a user-chosen file; returns silently when preset list
        /// export is unavailable.
        /// </summary>
        private void ExportList()
        {
            if (!DalroVio.IO.FileTypeManager.Default.CanExport("Preset list"))
            {
                return;
            }
            
            var result = IoC.Get<ShowSelectPathDialog>().Invoke(new SelectPathDialogOptions(SelectPathDialogMode.Save) { Filter = FileTypeManager.Default.GetDialogFilter("Preset list", FileDialogType.Export) });

            if (!result.WasCanceled)
            {
                this.SaveList(result.SelectedPath);
            }
        }
        /// <summary>
        /// Loads a single preset file into the given entry, validated against the selected tab's
        /// family and, as fallbacks, the families that this family lists as supported.
        /// </summary>
        private void Import(PresetEntry entry)
        {
            SelectedPathDialogResult result = IoC.Get<ShowSelectPathDialog>().Invoke(new SelectPathDialogOptions(SelectPathDialogMode.Open)
            {
                Filter = FileTypeManager.Default.GetDialogFilter("Entity", FileDialogType.Import)
            });

            if (!result.WasCanceled)
            {
                DeviceFamily selectedFamily = (DeviceFamily) tabControl1.SelectedItem;
                // The supported family ids are copied into an array because Load takes them as a
                // params list of fallbacks.
                this.Load(result.SelectedPath, entry, selectedFamily.ID, selectedFamily.SupportedFamiliesIds.ToArray());
            }
        }

        /// <summary>
        /// Saves one entry to a user-chosen file, proposing the entry's name as the file name.
        /// </summary>
        private void Export(PresetEntry entry)
        {
            var result = IoC.Get<ShowSelectPathDialog>().Invoke(new SelectPathDialogOptions(SelectPathDialogMode.Save)
            {
                Filter = FileTypeManager.Default.GetDialogFilter("Entity", FileDialogType.Export),
                FileName = entry.Name
            });

            if (!result.WasCanceled)
            {
                this.Save(result.SelectedPath, entry);
            }
        }

        /// <summary>
        /// Opens a file or folder path with the link helper; an empty path does nothing, and any
        /// exception is logged and reported in a warning box rather than propagated.
        /// </summary>
        private void Open(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return;
            }

            try
            {
                LinkOpener.TryOpenPath(path);
            }
            catch (Exception ex)
            {
                ex.LogAsError("Could not open " + path);

                MessageBox.Show(string.Format(LocalizationManager.GetResource<string>(TextKeysPresetManger.CouldNotOpenPathFormat), path), LocalizationManager.GetResource<string>(TextKeysPresetManger.CouldNotOpenPathExclamation),
                    MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Helper.GetMessageBoxOptions());
            }
        }

        
        /// <summary>
        /// Reads a preset list file into the view model's PresetsList. With reset true the list is
        /// cleared first; with reset false, as Reload uses it, entries that are empty in the file
        /// clear the matching existing slots one by one. Every imported entry is stamped with
        /// validFamily, or 0 when it is null. On success the path is stored in
        /// ListLastImportSource; on any failure a warning box reports either a family mismatch or a
        /// generic import error.
        /// </summary>
        private void LoadList(string path, bool reset, int? validFamily)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;
            string wrongFamilyMessage = String.Empty;
            // The current cursor is kept so the finally block can put it back after the wait
            // cursor.
            Cursor prevCursor = Cursor;
            bool? result = false;
            List<PresetEntry> entries = null;
            try
            {
                Cursor = Cursors.Wait;

                // Returning here still runs the finally block; with result still false it shows
                // the import failed box.
                if (viewModel == null)
                {
                    return;
                }

                if (reset)
                {
                    viewModel.ResetList();
                }

                // TryImport gives a nullable bool; only true counts as success in the finally
                // block.
                result = FileTypeManager.Default.TryImport("Preset list", path,
                    out IEnumerable<PresetEntry> raw);
                entries = new List<PresetEntry>();
                foreach (var presetEntry in raw)
                {
                    // Each entry takes the family id of the tab it was imported into and its
                    // status is checked against that family; an exception from the check ends the
                    // import and is handled by the catch blocks below.
                    presetEntry.DeviceFamilyId = validFamily ?? 0;
                    presetEntry.Status?.ValidateWithFamily(validFamily);
                    entries.Add(presetEntry);
                }
            }
            catch (InvalidFileFormatException invalidFileFormatException)
            {
                result = false;
                // Both families are named through GetDeviceFamilyDescription, so an id the model
                // manager does not know appears as a plain number.
                wrongFamilyMessage = String.Format(LocalizationManager.GetResource<string>(TextKeysPresetManger.InvalidFileDeviceFamily, CultureInfo.CurrentUICulture), GetDeviceFamilyDescription(invalidFileFormatException.FileFamilyId), GetDeviceFamilyDescription(invalidFileFormatException.ValidFamilyId));
            }
            catch (Exception ex)
            {
                result = false;
                ex.LogAsError("Exception raised while importing presets list file");
            }
            finally
            {
                // The cursor is restored before any message box is shown.
                Cursor = prevCursor;

                // After the right file has been loaded I want to replicate the corresponding preset inside every Module inside the same element
                if (result == true && entries != null)
                {
                    // When the file holds more entries than the selected family can store, the
                    // entries are folded into merged slots by position modulo four, each slot
                    // carrying the raw data of every module under its own registry key.
                    if (entries.Count > viewModel.SelectedFamily.GetMaxNumberOfPresets())
                    {
                        var proportion = entries.Count / viewModel.SelectedFamily.GetMaxNumberOfPresets();

                        // Four slots are always created here, whatever the family maximum, so
                        // after folding the list holds exactly four entries.
                        List<PresetEntry> appoggioList = new List<PresetEntry>{
                            new PresetEntry(), new PresetEntry(),   
                            new PresetEntry(), new PresetEntry()    
                        };
                        // Example with eight entries: i = 0 and i = 4 both go to slot 0, as
                        // Module_0 and Module_1; i = 5 goes to slot 1 as Module_1, because the
                        // slot is i % 4 and the module number is i / 4 rounded down.
                        for (int i = 0; i < entries.Count; i++)
                        {
                            int index = i % 4;
                            int numberModule = (int)Math.Truncate(i / 4d);
                            PresetEntry mergedEntry = appoggioList[index];
                            PresetEntry current = entries[i];

                            // The first entry with a status gives the slot its base status; any
                            // leading blank in the name is removed by the Trim below.
                            if (mergedEntry.Status == null && current.Status != null)
                            {
                                mergedEntry.Load(" ", current.Status);
                            }
                            
                            // Each entry adds at most seven characters of its name plus a slash:
                            // entries named Concert and Speech01 in one slot give
                            // Concert/Speech0/. Trim removes only surrounding whitespace, so the
                            // last slash stays.
                            mergedEntry.Name = mergedEntry.Name + (current.Name.Substring(0, Math.Min(7, current.Name.Length))) + "/" ;
                            mergedEntry.Name = mergedEntry.Name.Trim();

                            if (mergedEntry.Status != null && current.Status != null)
                            {
                                // The entry's rawData registry value is stored in the slot's
                                // status under Module_ followed by the module number, and only
                                // when both the slot and the entry have a status.
                                mergedEntry.Status.Status.Registry.Add("Module_" + numberModule, current.Status.Status.Registry["rawData"]);
                            }
                        }

                        entries = appoggioList;
                    }

                    // Copies entries into PresetsList by position, growing the list when the file
                    // has more entries than it; an entry appended this way is then loaded from its
                    // own name and status.
                    for (int i = 0; i < entries.Count; i++)
                    {
                        if (viewModel.PresetsList.Count <= i)
                        {
                            viewModel.PresetsList.Add(entries[i]);
                        }
                        // Empty entries never overwrite a slot. After a reset the slot is already
                        // clear, so only a reload without reset has to clear it explicitly.
                        if (!entries[i].IsEmpty)
                        {
                            viewModel.PresetsList[i].Load(entries[i].Name, entries[i].Status);
                        }
                        else if (!reset)
                        {
                            viewModel.PresetsList[i].Reset();
                        }

                        // Editability and activity are copied for every position, empty or not,
                        // and editability is then recomputed from the entry's family.
                        viewModel.PresetsList[i].SetIsEditable(entries[i].IsEditable);
                        viewModel.PresetsList[i].IsActive = entries[i].IsActive;

                        SetIsEditableFlagOnEntry(viewModel.PresetsList[i]);
                    }

                    // the new preset has been loaded successfully,
                    // so update the source path
                    viewModel.ListLastImportSource = path;
                }
                else
                {
                    // A family mismatch message set in the catch takes priority; otherwise the
                    // generic message names the path.
                    if (wrongFamilyMessage == String.Empty)
                    {
                        wrongFamilyMessage = String.Format(LocalizationManager.GetResource<string>(TextKeysPresetManger.ImportFailedFormat, CultureInfo.CurrentUICulture), path);
                    }
                    MessageBox.Show(wrongFamilyMessage, LocalizationManager.GetResource<string>(AudioCommonTextKeys.ImportFailedExclamation, CultureInfo.CurrentUICulture),
                        MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Helper.GetMessageBoxOptions());
                }
            }
        }

        /// <summary>
        /// Returns the family's description, or the id as text when the model manager does not know
        /// it, so an unknown 17 becomes "17".
        /// </summary>
        protected string GetDeviceFamilyDescription(int id)
        {
            if (!TryGetDeviceFamily(id, out var family, out var isValid))
            {
                return id.ToString();
            }

            return family.Description;
        }

        /// <summary>
        /// Looks the id up in the audio system's model manager. The out flag is true only when the
        /// family is known and the current view model's DeviceFamilies dictionary also holds the
        /// id; when the lookup fails, family is null and the method returns false.
        /// </summary>
        protected bool TryGetDeviceFamily(int id, out IDeviceFamily family, out bool supportsPresetManager)
        {
            if (IoC.Get<IAudioPluginHost>().AudioSystem.ModelManager.TryGetFamily(id, out family))
            {
                if (this.DataContext is ViewModels.PresetManagerFeature viewModel)
                {
                    supportsPresetManager = viewModel.DeviceFamilies.ContainsKey(id);
                }
                else
                {
                    supportsPresetManager = false;
                }
                return true;
            }

            family = null;
            supportsPresetManager = false;
            return false;
        }

        /// <summary>
        /// Exports the whole PresetsList. A successful export also becomes the Reload source, so
        /// Reload then reads back the file just written; a false, null or thrown result shows the
        /// export failed box.
        /// </summary>
        private void SaveList(string path)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            if (string.IsNullOrEmpty(path) || viewModel == null)
            {
                return;
            }

            bool? result = false;
            try
            {
                result = FileTypeManager.Default.TryExport<IEnumerable<PresetEntry>>("Preset list", path, viewModel.PresetsList);
            }
            catch (Exception ex)
            {
                result = false;
                ex.LogAsError("Exception raised while exporting presets list file.");
            }
            finally
            {
                if (result == true)
                {
                    viewModel.ListLastImportSource = path;
                }
                else
                {
                    MessageBox.Show(String.Format(LocalizationManager.GetResource<string>(TextKeysPresetManger.ExportFailedFormat, CultureInfo.CurrentUICulture), path), LocalizationManager.GetResource<string>(AudioCommonTextKeys.ExportFailedExclamation, CultureInfo.CurrentUICulture),
                        MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Helper.GetMessageBoxOptions());
                }
            }
        }

        /// <summary>
        /// Loads one preset file into entry. The status is imported, validated against validFamily
        /// and, except for .pam2 files, upgraded through EntityStatusUpgradeHelper. If
        /// InvalidFileFormatException is thrown after the status was read, each family in
        /// additionalValidFamilies is tried in order and the first that validates without throwing
        /// accepts the file; such a status is used without the upgrade step. The entry is loaded
        /// only on success; otherwise a warning box appears.
        /// </summary>
        private void Load(string path, PresetEntry entry, int? validFamily, params int[] additionalValidFamilies)
        {
            if (string.IsNullOrEmpty(path) || entry == null)
            {
                return;
            }

            Cursor prevCursor = Cursor;
            string wrongFamilyMessage = String.Empty;
            bool result = false;

            AudioSystemStatusEntity status = null;
            try
            {
                Cursor = Cursors.Wait;

                // A false or null import result returns early; result is still false, so the
                // finally block shows the generic import failed box.
                if (!FileTypeManager.Default.TryImport<AudioSystemStatusEntity>("Entity", path, out status).GetValueOrDefault())
                {
                    return;
                }

                // Validation runs before the upgrade, so a family mismatch is caught on the status
                // exactly as stored in the file.
                status.ValidateWithFamily(validFamily);

                // .pam2 files are used as imported; any other extension must pass the upgrade, and
                // a failed upgrade returns with the import failed box.
                if (!path.EndsWith(".pam2", StringComparison.OrdinalIgnoreCase))
                {
                    if (!EntityStatusUpgradeHelper.TryUpgrade(IoC.Get<IAudioPluginHost>().AudioSystem, status, out var upgradedEntity))
                    {
                        return;
                    }

                    status = upgradedEntity;
                }

                result = true;
            }
            catch (InvalidFileFormatException invalidFileFormatException)
            {
                result = false;
                // status is non-null only when the file was read before the exception, so fallback
                // families are tried just in that case.
                if (status != null)
                {
                    var valid = false;

                    foreach (var additionalValidFamily in additionalValidFamilies)
                    {
                        // Any exception from ValidateWithFamily counts as a rejection of that
                        // family and moves on to the next one.
                        try
                        {
                            status.ValidateWithFamily(additionalValidFamily);
                            valid = true;
                            break;
                        }
                        catch
                        {
                            
                        }
                    }
                    
                    if (!valid)
                    {
                        // The mismatch message is built only when both the file's family and the
                        // expected family are in the view model's DeviceFamilies; otherwise the
                        // generic message is used.
                        ViewModels.PresetManagerFeature viewModel = (ViewModels.PresetManagerFeature)(this.DataContext);

                        if (viewModel != null && viewModel.DeviceFamilies.TryGetValue(invalidFileFormatException.FileFamilyId, out var fileDeviceFamily) && viewModel.DeviceFamilies.TryGetValue(invalidFileFormatException.ValidFamilyId, out var validDeviceFamily))
                        {
                            wrongFamilyMessage = String.Format(LocalizationManager.GetResource<string>(TextKeysPresetManger.InvalidFileDeviceFamily, CultureInfo.CurrentUICulture), fileDeviceFamily.Description, validDeviceFamily.Description);
                        }
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                ex.LogAsError("Exception raised while importing preset file");
            }
            finally
            {
                if (result)
                {
                    // The entry is named after the file without folder or extension, so Stage.pam2
                    // gives Stage, and its editability is then recomputed.
                    entry.Load(System.IO.Path.GetFileNameWithoutExtension(path), status);
                    SetIsEditableFlagOnEntry(entry);
                }
                else
                {
                    // An empty message means no family mismatch was described, so the generic one
                    // with the path is used.
                    if (wrongFamilyMessage == String.Empty)
                    {
                        wrongFamilyMessage = String.Format(LocalizationManager.GetResource<string>(TextKeysPresetManger.ImportFailedFormat, CultureInfo.CurrentUICulture), path);
                    }
                    MessageBox.Show(wrongFamilyMessage, LocalizationManager.GetResource<string>(AudioCommonTextKeys.ImportFailedExclamation, CultureInfo.CurrentUICulture),
                        MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Helper.GetMessageBoxOptions());
                }

                // Here the cursor is restored after any message box, whereas LoadList restores it
                // first.
                Cursor = prevCursor;
            }
        }

        /// <summary>
        /// Recomputes IsEditable from the entry's family. Families that DeviceFamilyHelper reports
        /// as DSP4-based keep their current flag; for any other family the entry is editable only
        /// when it is not empty and its family is none of the family types listed below.
        /// </summary>
        private void SetIsEditableFlagOnEntry(PresetEntry p)
        {
            if (!(DataContext is ViewModels.PresetManagerFeature viewModel))
            {
                return;
            }

            viewModel.AudioSystem.ModelManager.TryGetFamily(p.DeviceFamilyId, out var family);
            if (!DeviceFamilyHelper.IsDsp4BasedDeviceFamily(family))
            {
                p.IsEditable = family is not MModelFamily && family is not DalroVio.Audio.Models.Adau.MSeries.BaseMDModel.MDModelFamily && family is not DalroVio.Audio.Models.Adau.MSeries.BaseMQModel.MQModelFamily
                               && family is not DalroVio.Audio.Models.Adau.MSeries.BaseMDHModel.MDHModelFamily && family is not DalroVio.Audio.Models.Adau.MSeries.BaseMQHModel.MQHModelFamily && family is not DalroVio.Audio.Models.Adau.DigiMod.DigimodModelFamily &&
                               family is not DalroVio.Audio.Models.Adau.OttoCanali.OttocanaliModelFamily && family is not DCellModelFamily && !p.IsEmpty;
            }
        }

        /// <summary>
        /// Exports one entry's status. Before exporting, the entry's DeviceFamilyId is written into
        /// the status registry when no DeviceFamilyId key is there yet, so the file carries the
        /// family; an existing key is left unchanged. Any exception, including one from a missing
        /// status, ends in the export failed box.
        /// </summary>
        private void Save(string path, PresetEntry entry)
        {
            if (string.IsNullOrEmpty(path) || entry == null)
            {
                return;
            }

            Cursor prevCursor = Cursor;
            bool? result = false;
            try
            {
                Cursor = Cursors.Wait;
                if (!entry.Status.Status.Registry.ContainsKey("DeviceFamilyId"))
                {
                    entry.Status.Status.Registry.Add("DeviceFamilyId", entry.DeviceFamilyId);
                }
                result = FileTypeManager.Default.TryExport<AudioSystemStatusEntity>("Entity", path, entry.Status);
                
            }
            catch (Exception ex)
            {
                result = false;
                ex.LogAsError("Exception raised while exporting preset file");
            }
            finally
            {
                if (result != true)
                {
                    MessageBox.Show(String.Format(LocalizationManager.GetResource<string>(TextKeysPresetManger.ExportFailedFormat, CultureInfo.CurrentUICulture), path), LocalizationManager.GetResource<string>(AudioCommonTextKeys.ExportFailedExclamation, CultureInfo.CurrentUICulture),
                        MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, Helper.GetMessageBoxOptions());
                }
                
                Cursor = prevCursor;
            }
        }

        /// <summary>
        /// Sets the view model's download folder. A non-empty path is used directly; an empty or
        /// null one opens a folder picker, and cancelling it leaves DownloadPath unchanged.
        /// </summary>
        private void SetDownloadFolder(string path)
        {
            if (!(DataContext is ViewModels.PresetManagerFeature viewModel))
            {
                return;
            }

            if (string.IsNullOrEmpty(path))
            {
                var result = IoC.Get<IWindowManagerEx>().ShowSelectPathDialog(null, new SelectPathDialogOptions(SelectPathDialogMode.OpenFolder), null);

                if (!result.WasCanceled)
                {
                    viewModel.DownloadPath = result.SelectedPath;
                }
            }
            else
            {
                viewModel.DownloadPath = path;
            }
        }

        /// <summary>
        /// Plays every item bound to the featureables grid, passing its ItemsSource rather than a
        /// view model collection, together with the slot lock states.
        /// </summary>
        private void PlayAll()
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            SfDataGrid control = this.getControl("listViewFeatureables");
            viewModel?.Play(GetAdauSlotsLockingState(), control.ItemsSource.ToArray<IFeatureable>());
        }

        /// <summary>
        /// Plays only the rows selected in the featureables grid; nothing happens without both a
        /// view model and the grid.
        /// </summary>
        private void PlaySelected()
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            SfDataGrid control = this.getControl("listViewFeatureables"); 

            
            if (viewModel != null && control != null)
            {
                viewModel.Play(GetAdauSlotsLockingState(), control.SelectedItems.ToArray<IFeatureable>());
            }
        }

        /// <summary>
        /// Plays a single proxy feature by sending its Target rather than the proxy itself.
        /// </summary>
        private void Play(PresetManagerProxyFeature feature)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            if (viewModel != null && feature != null)
            {
                viewModel.Play(GetAdauSlotsLockingState(), feature.Target);
            }
        }

        /// <summary>
        /// Collects the IsChecked state of every ToggleButton named chkLocked below this window, in
        /// the order the visual tree search returns them. The array is as long as the number of
        /// buttons found, zero when there are none.
        /// </summary>
        private bool[] GetAdauSlotsLockingState()
        {
            var checkBoxes = DalroVio.Windows.VisualTreeHelper.FindChildren<ToggleButton>(this, c => c.Name == "chkLocked").ToArray();
            bool[] lockingState = new bool[checkBoxes.Count()];

            for (int i = 0; i < checkBoxes.Count(); i++)
            {
                // Each button must be two-state, since casting a null IsChecked to bool throws.
                lockingState[i] = (bool)checkBoxes[i].IsChecked;
            }

            return lockingState;
        }
        /// <summary>
        /// Retry, pause and stop mirror play in three forms: the parameterless view model call, the
        /// grid selection, or one proxy feature's Target.
        /// </summary>
        private void RetryAll()
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            viewModel?.Retry();
        }

        /// <summary>
        /// Retries only the selected grid rows; requires both a view model and the grid.
        /// </summary>
        private void RetrySelected()
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            SfDataGrid control = this.getControl("listViewFeatureables");

            if (viewModel != null && control != null)
            {
                viewModel.Retry(control.SelectedItems.ToArray<IFeatureable>());
            }
        }

        private void Retry(PresetManagerProxyFeature feature)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            if (viewModel != null && feature != null)
            {
                viewModel.Retry(feature.Target);
            }
        }
        /// <summary>
        /// Calls the view model's Pause with no targets; the selection and single variants below
        /// pass explicit targets.
        /// </summary>
        private void PauseAll()
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            viewModel?.Pause();
        }

        private void PauseSelected()
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            SfDataGrid control = this.getControl("listViewFeatureables");

            if (viewModel != null && control != null)
            {
                viewModel.Pause(control.SelectedItems.ToArray<IFeatureable>());
            }
        }

        private void Pause(PresetManagerProxyFeature feature)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            if (viewModel != null && feature != null)
            {
                viewModel.Pause(feature.Target);
            }
        }

        /// <summary>
        /// Calls the view model's Stop with no targets, in the same way as PauseAll.
        /// </summary>
        private void StopAll()
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            viewModel?.Stop();
        }

        private void StopSelected()
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            SfDataGrid control = this.getControl("listViewFeatureables");

            if (viewModel != null && control != null)
            {
                viewModel.Stop(control.SelectedItems.ToArray<IFeatureable>());
            }
        }

        private void Stop(PresetManagerProxyFeature feature)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            if (viewModel != null && feature != null)
            {
                viewModel.Stop(feature.Target);
            }
        }

        /// <summary>
        /// Opens the details view for the featureable under a double click. It walks up from the
        /// clicked element to the nearest row control, or ListViewItem when the found control is
        /// not exactly an SfDataGrid, whose DataContext is an IFeatureable, and shows that object's
        /// details with the main window as owner; clicks outside such a row do nothing.
        /// </summary>
        private void listViewFeatureables_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            UIElement uiElement = e.OriginalSource as UIElement;

            if (uiElement == null)
            {
                return;
            }

            object entityToShowDetailsFor = null;

            if (getControl("listViewFeatureables").GetType() == typeof(SfDataGrid))
            {

                VirtualizingCellsControl clickedCell = uiElement.FindUp<VirtualizingCellsControl>(item => item.DataContext is IFeatureable).FirstOrDefault();

                if (clickedCell != null)
                {
                    entityToShowDetailsFor = clickedCell.DataContext;
                }
            }
            else
            {
                System.Windows.Controls.ListViewItem clickedItem = uiElement.FindUp<System.Windows.Controls.ListViewItem>(item => item.DataContext is IFeatureable).FirstOrDefault();
                if (clickedItem != null)
                {
                    entityToShowDetailsFor = clickedItem.DataContext;
                }
            }

            // Details are shown only when a WPF Application exists, since its main window is the
            // owner.
            if (entityToShowDetailsFor != null && Application.Current != null)
            {
                ShowEntityDetails.Execute(entityToShowDetailsFor, Application.Current.MainWindow);
            }
        }

        /// <summary>
        /// Clears the whole list through the view model.
        /// </summary>
        private void ResetList()
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            viewModel?.ResetList();
        }

        /// <summary>
        /// Resets one entry; a null parameter is ignored.
        /// </summary>
        private static void ResetList(PresetEntry entry)
        {
            if (entry != null)
            {
                entry.Reset();
            }
        }

        /// <summary>
        /// Marks every entry in PresetsList active; needs a view model but no selection.
        /// </summary>
        private void ActivateAll()
        {
            if (!(DataContext is ViewModels.PresetManagerFeature viewModel))
            {
                return;
            }

            foreach (PresetEntry item in viewModel.PresetsList)
            {
                item.IsActive = true;
            }
        }

        /// <summary>
        /// Acts on rows selected in the presets grid, a different grid from the featureables one
        /// used by play, pause, stop and retry.
        /// </summary>
        private void ActivateSelected()
        {
            SfDataGrid control = this.getControl("listViewPresets");

            foreach (PresetEntry item in control.SelectedItems.ToArray<PresetEntry>())
            {
                item.IsActive = true;
            }
        }

        /// <summary>
        /// Marks every entry in PresetsList inactive; needs a view model but no selection.
        /// </summary>
        private void DeactivateAll()
        {
            if (!(DataContext is ViewModels.PresetManagerFeature viewModel))
            {
                return;
            }

            foreach (PresetEntry item in viewModel.PresetsList)
            {
                item.IsActive = false;
            }
        }

        private void DeactivateSelected()
        {
            SfDataGrid control = this.getControl("listViewPresets");

            foreach (PresetEntry item in control.SelectedItems.ToArray<PresetEntry>())
            {
                item.IsActive = false;
            }
        }

        /// <summary>
        /// Selector.SelectionChanged bubbles, so marking it handled keeps it from reaching ancestor
        /// handlers such as tabControl1_SelectionChanged when this combo box sits inside the tab
        /// control.
        /// </summary>
        private void comboBoxSources_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            e.Handled = true;
        }

        private void comboBoxDestinations_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            e.Handled = true;
        }

        #region Command Binding

        /// <summary>
        /// Importing a list is always enabled; ImportList itself checks whether the file type
        /// supports import.
        /// </summary>
        private void commandBindingImportList_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandBindingImportList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ImportList();
            e.Handled = true;
        }

        /// <summary>
        /// Importing or exporting a single preset and exporting the list all need a source and a
        /// destination in the view model.
        /// </summary>
        private void commandBindingImportPreset_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SourceAndDestinationSelected();
            e.Handled = true;
        }

        private void commandBindingImportPreset_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A parameter that is not a PresetEntry becomes null; the file dialog still opens, but
            // Load then returns without changes.
            Import(e.Parameter as PresetEntry);
            e.Handled = true;
        }

        private void commandBindingExportList_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SourceAndDestinationSelected();
            e.Handled = true;
        }

        private void commandBindingExportList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ExportList();
        }

        /// <summary>
        /// True only when a view model exists and both its Source and Destination are set.
        /// </summary>
        private bool SourceAndDestinationSelected()
        {
            var result = false;

            var viewModel = DataContext as ViewModels.PresetManagerFeature;
            if (viewModel != null)
            {
                result = viewModel.Source != null && viewModel.Destination != null;
            }

            return result;
        }

        private void commandBindingExportPreset_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SourceAndDestinationSelected();
            e.Handled = true;
        }

        private void commandBindingExportPreset_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Export(e.Parameter as PresetEntry);
            e.Handled = true;
        }
        /// <summary>
        /// Open is enabled only when the parameter is a non-empty string path.
        /// </summary>
        private void commandBindingOpen_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;
            e.CanExecute = viewModel != null && !String.IsNullOrEmpty(e.Parameter as string);
            e.Handled = true;
        }

        private void commandBindingOpen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Open(e.Parameter as string);
        }

        /// <summary>
        /// Reload is enabled once a list has been imported or exported successfully, since both
        /// record ListLastImportSource.
        /// </summary>
        private void commandBindingReload_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;
            e.CanExecute = viewModel != null && !String.IsNullOrEmpty(viewModel.ListLastImportSource);
            e.Handled = true;
        }

        /// <summary>
        /// Reloads the last list without reset, so the list is not cleared first and slots that are
        /// empty in the file are cleared one by one.
        /// </summary>
        private void commandBindingReload_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;
            if (viewModel != null)
            {
                this.LoadList(viewModel.ListLastImportSource, false, ((DeviceFamily)tabControl1.SelectedItem).ID);
            }
        }

        private void commandBindingPlay_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SourceAndDestinationSelected();
            e.Handled = true;
        }

        private void commandBindingPlay_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Play(e.Parameter as PresetManagerProxyFeature);
            e.Handled = true;
        }

        /// <summary>
        /// Play all needs at least one featureable plus a source and destination; play selected
        /// checks only the selection.
        /// </summary>
        private void commandBindingPlayAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;
            e.CanExecute = viewModel != null && viewModel.Featureables.Count > 0 && this.SourceAndDestinationSelected();
            e.Handled = true;
        }

        private void commandBindingPlayAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.PlayAll();
            e.Handled = true;
        }

        /// <summary>
        /// Selection-based commands are enabled when the featureables grid is found and has at
        /// least one selected row.
        /// </summary>
        private void commandBindingPlaySelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SfDataGrid control = this.getControl("listViewFeatureables");
            e.CanExecute = (control != null) && (control.SelectedItems != null) && (control.SelectedItems.Count > 0);
            e.Handled = true;
        }

        private void commandBindingPlaySelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.PlaySelected();
            e.Handled = true;
        }
        /// <summary>
        /// Single-item pause is always enabled; Pause ignores a parameter that is not a proxy
        /// feature.
        /// </summary>
        private void commandBindingPause_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandBindingPause_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Pause(e.Parameter as PresetManagerProxyFeature);
            e.Handled = true;
        }

        private void commandBindingPauseAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;
            e.CanExecute = viewModel != null && viewModel.Featureables.Count > 0;
            e.Handled = true;
        }

        private void commandBindingPauseAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PauseAll();
            e.Handled = true;
        }

        private void commandBindingPauseSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SfDataGrid control = this.getControl("listViewFeatureables");
            e.CanExecute = (control != null) && (control.SelectedItems != null) && (control.SelectedItems.Count > 0);
            e.Handled = true;
        }

        private void commandBindingPauseSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PauseSelected();
            e.Handled = true;
        }

        private void commandBindingStop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandBindingStop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Stop(e.Parameter as PresetManagerProxyFeature);
            e.Handled = true;
        }

        private void commandBindingStopAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;
            e.CanExecute = viewModel != null && viewModel.Featureables.Count > 0;
            e.Handled = true;
        }

        private void commandBindingStopAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            StopAll();
            e.Handled = true;
        }

        private void commandBindingStopSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SfDataGrid control = this.getControl("listViewFeatureables");
            e.CanExecute = (control != null) && (control.SelectedItems != null) && (control.SelectedItems.Count > 0);
            e.Handled = true;
        }

        private void commandBindingStopSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            StopSelected();
            e.Handled = true;
        }
        /// <summary>
        /// Activate and deactivate all need only a view model.
        /// </summary>
        private void commandBindingActivateAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DataContext is ViewModels.PresetManagerFeature;
            e.Handled = true;
        }

        private void commandBindingActivateAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.ActivateAll();
            e.Handled = true;
        }

        /// <summary>
        /// Activation by selection looks at the presets grid instead of the featureables grid.
        /// </summary>
        private void commandBindingActivateSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SfDataGrid control = this.getControl("listViewPresets");
            e.CanExecute = (control != null) && (control.SelectedItems != null) && (control.SelectedItems.Count > 0);
            e.Handled = true;
        }

        private void commandBindingActivateSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.ActivateSelected();
            e.Handled = true;
        }

        private void commandBindingDeactivateAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DataContext is ViewModels.PresetManagerFeature;
            e.Handled = true;
        }

        private void commandBindingDeactivateAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.DeactivateAll();
            e.Handled = true;
        }

        private void commandBindingDeactivateSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SfDataGrid control = this.getControl("listViewPresets");
            e.CanExecute = (control != null) && (control.SelectedItems != null) && (control.SelectedItems.Count > 0);
            e.Handled = true;
        }

        private void commandBindingDeactivateSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.DeactivateSelected();
            e.Handled = true;
        }

        private void commandBindingResetList_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DataContext is ViewModels.PresetManagerFeature;
            e.Handled = true;
        }

        private void commandBindingResetList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.ResetList();
            e.Handled = true;
        }

        /// <summary>
        /// Always enabled; a parameter that is not a PresetEntry becomes null and is ignored.
        /// </summary>
        private void commandBindingResetPresetEntry_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandBindingResetPresetEntry_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ResetList(e.Parameter as PresetEntry);
        }

        /// <summary>
        /// Always enabled; a string parameter is used as the folder, anything else opens the folder
        /// picker.
        /// </summary>
        private void commandBindingSetDownloadFolder_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandBindingSetDownloadFolder_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SetDownloadFolder(e.Parameter as string);
            e.Handled = true;
        }

        private void commandBindingRetry_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandBindingRetry_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Retry(e.Parameter as PresetManagerProxyFeature);
            e.Handled = true;
        }

        private void commandBindingRetryAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;
            e.CanExecute = viewModel != null && viewModel.Featureables.Count > 0;
            e.Handled = true;
        }

        private void commandBindingRetryAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.RetryAll();
            e.Handled = true;
        }

        /// <summary>
        /// Also enabled without any selection when the parameter is a proxy feature.
        /// </summary>
        private void commandBindingRetrySelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SfDataGrid control = this.getControl("listViewFeatureables");
            e.CanExecute = (control != null && control.SelectedItems != null && control.SelectedItems.Count > 0) || e.Parameter is PresetManagerProxyFeature;
            e.Handled = true;
        }

        private void commandBindingRetrySelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A proxy feature parameter takes priority over the grid selection.
            PresetManagerProxyFeature presetManagerProxyFeature = e.Parameter as PresetManagerProxyFeature;

            if (presetManagerProxyFeature != null)
            {
                this.Retry(presetManagerProxyFeature);
            }
            else
            {
                this.RetrySelected();
            }
            e.Handled = true;
        }
        #endregion
        /// <summary>
        /// Finds a named SfDataGrid among the descendants of tabControl1; the CanExecute handlers
        /// check for a null result.
        /// </summary>
        private SfDataGrid getControl(string controlName)
        {
            return this.tabControl1.FindChild<SfDataGrid>(dgc => dgc.Name.Equals(controlName));
        }

        /// <summary>
        /// Refreshes the speaker library with false when the user switches tabs. Events with no
        /// removed items, such as the first selection, are skipped, since OnDataContextChanged
        /// already runs a full refresh.
        /// </summary>
        private void tabControl1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ViewModels.PresetManagerFeature viewModel = DataContext as ViewModels.PresetManagerFeature;

            if (viewModel != null && e.RemovedItems.Count > 0)
            {
                viewModel.RefreshSpeakerLibrary(false);
            }

            e.Handled = true;
        }
        #endregion

        /// <summary>
        /// Like the source and destination handlers, marking the event handled keeps it from
        /// bubbling further.
        /// </summary>
        private void comboBoxPresetsActions_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            e.Handled = true;
        }

        private void comboBoxLockingMode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            e.Handled = true;
        }

    }
}
