/*
 * Backs the speaker-configuration tab: it moves active-speaker presets between the device model
 * and a preset library reached through IoC. Loading takes a library row's RoutingConfiguration,
 * fills it from the model's speaker presets, then merges it into TempConfiguration; success sets
 * CanApply. Saving builds an export configuration from Model, stamps each speaker preset, copies
 * the naming fields from TempConfiguration and adds it to the library, asking before an overwrite.
 * SelectedRow drives deleting, loading and the Load availability check. Access is recomputed
 * whenever a model is assigned.
 */
using System;
using System.Data;
using System.Linq;
using DalroVio.Audio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.RoutingLayout;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.ViewModels.Helpers;
using DalroVio.Audio.Models.Flexa.ViewModels.InternalRoutingModels;
using DalroVio.Audio.Windows.ViewModels;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.MVVM;
using DalroVio.Security;
using Caliburn.Micro;
using DalroVio.MVVM.Windows;
using Armonia.UI;
using DalroVio.Globalization;
using Screen = Caliburn.Micro.Screen;
using DalroVio.Entities;
using DalroVio.Interfaces;
using DalroVio.IO;
using IO = System.IO;
using System.Windows;
using DalroVio.Audio.Models.Flexa.Localization;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class InternalRoutingActiveSpeakerViewModel : BaseInternalRoutingViewModel<IProvideActiveSpeakerPresetLibrary>, IFlexaTabViewModel
    {
        /// <summary>
        /// Speaker tab tooltip info text.
        /// </summary>
        public string Description
        {
            get
            {
                // Looked up on every read, so the text follows the current localization.
                return LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerConfigurationTooltip);
            }
        }

        /// <inheritdoc />
        public bool IsInAlarm => false;

        /// <summary>
        /// Merging happens only when CanMerge agrees for Model, TempConfiguration and the incoming
        /// config; otherwise it returns false and TempConfiguration is left to MergeConfiguration's
        /// callers untouched by this method.
        /// </summary>
        protected bool LoadActiveSpeakerPreset(RoutingConfiguration config)
        {
            if(!SpeakersConfigurationHelper.CanMerge(Model, TempConfiguration, config))
            {
                // Do not merge.
                return false;
            }
            // Do the merge.
            return SpeakersConfigurationHelper.MergeConfiguration(TempConfiguration, Model, config);
        }

        /// <inheritdoc />
        protected override void OnModelAssigned()
        {
            // Access depends on Model, so it is recomputed only after the base has finished
            // assigning it.
            base.OnModelAssigned();
            UpdateUserCanAccess();
        }

        public void DeleteFromLibrary()
        {
            var row = SelectedRow;
            if(row == null)
            {
                return;
            }

            // The library identifies entries by this path column, used for both the removal check
            // and the removal.
            var path = row["Path"];
            var library = IoC.Get<IProvideActiveSpeakerPresetLibrary>();

            // Entries the library refuses to remove get a warning and no confirmation prompt.
            if(!library.CanRemoveStatus(path))
            {
                var showMessageBox = IoC.Get<ShowMessageBox>();
                string msg = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerDeletingDefaulSpeakertPreset);
                string title = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerDeletingDefaulSpeakertPresetTitle);
                showMessageBox.Invoke(msg, title, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.Yes);
                return;
            }

            var showConfirmBox = IoC.Get<ShowMessageBox>();
            string promptMsg = LocalizationManager.GetResource<string>(TextKeysFlexa.ActiveSpeakerPresetDeleteConfirm);
            string promptTitle = LocalizationManager.GetResource<string>(TextKeysFlexa.ActiveSpeakerPresetDeleteConfirmTitle);
            var result = showConfirmBox.Invoke(promptMsg, promptTitle, MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.Yes);

            // Either affirmative result counts, since the default result passed is Yes while the
            // buttons shown are OK and Cancel.
            if(result == MessageBoxResult.Yes || result == MessageBoxResult.OK)
            {
                library.RemoveStatus(path);
            }
        }

        public void UpdateUserCanAccess()
        {
            bool modelSupported = false;
            var flexa = Model;
            if(flexa != null)
            {
                // A null Model leaves modelSupported false, so the tab is inaccessible until a
                // model is assigned.
                modelSupported = flexa.Model is ICanHandleActiveSpeakersPresets && flexa.Model.ManufacturerId == "";
            }

            // Both conditions are required: a supported model and a passing AccessManager
            // permission check.
            UserCanAccess = modelSupported && AccessManager.Instance.Check("ARMONIA.DEVICES.XSERIES.WAYS.ROUTING", 1, "");
        }

        public bool LoadActiveSpeakerPreset(DataRowView row)
        {
            if(row == null)
            {
                return false;
            }

            // Runs before the data is read, so a row whose Data is not a RoutingConfiguration also
            // ends here with the invalid-manufacturer dialog.
            if(!ValidManufacturer(row))
            {
                ErrorMessageHelper.ShowInvalidManufacturerErrorDialog();
                return false;
            }
            if(!(row["Data"] is RoutingConfiguration rc))
            {
                return false;
            }
            // Speaker presets are read into the result of Clone rather than into the object held
            // by the row.
            var lastReadConfig = rc.Clone();

            SpeakersConfigurationHelper.ReadFromSpeakerPresets(lastReadConfig, Model);

            // When CanMerge refuses or the merge fails, UpdateCurrentConfiguration is called
            // before reporting false, and CanApply is not set.
            if(!LoadActiveSpeakerPreset(lastReadConfig))
            {
                UpdateCurrentConfiguration();
                return false;
            }

            CanApply = true;
            return true;
        }

        public void LoadSelectedActiveSpeakerPreset()
        {
            // A null selection makes this a no-op returning false.
            LoadActiveSpeakerPreset(SelectedRow);
        }

        public void SaveActiveSpeakerPreset(bool saveAsOfficial)
        {
            if(!CanSave)
            {
                return;
            }

            // A single speaker whose file names fail IsValidSpeakerFileNames stops the whole save,
            // with no message from this method.
            foreach(Speaker speaker in Model.Speakers)
            {
                if(IsValidSpeakerFileNames(speaker, true))
                {
                    continue;
                }
                return;
            }

            RoutingConfiguration conf = SpeakersConfigurationHelper.CloneForExport(SpeakersConfigurationHelper.GetRoutingConfiguration(Model, false, true, false, false));

            var appInfo = IoC.Get<IApplicationInfo>();
            string createdBy = $"{appInfo.CompanyName} {appInfo.Name}{appInfo.VersionSuffix} v.{appInfo.Version}";
            // Speakers without a preset are skipped; each remaining preset is stamped in place on
            // the exported configuration.
            foreach(var speakerPreset in conf.Speakers.Select(x => x.SpeakerPreset).Where(x => x != null))
            {
                // An existing PresetType is kept; only a missing one gets "-1".
                if(!speakerPreset.ContainsKey("PresetType"))
                {
                    speakerPreset.Add("PresetType", "-1");
                }
                speakerPreset["speaker.0.Manufacter"] = Model.Model.ManufacturerId;
                speakerPreset["CREATED_BY"] = createdBy;
                // Official type needs both the request and CanSaveOfficial; for example
                // saveAsOfficial true with CanSaveOfficial false leaves the type as it was or
                // "-1".
                if(saveAsOfficial && CanSaveOfficial)
                {
                    speakerPreset["PresetType"] = "1";
                }
            }
            // Name, application and revision must each pass IsValidFileName; the first that fails
            // ends the save silently.
            conf.PresetName = TempConfiguration.PresetName;
            if(!conf.PresetName.IsValidFileName())
            {
                return;
            }
            conf.Application = TempConfiguration.Application;
            if(!conf.Application.IsValidFileName())
            {
                return;
            }
            conf.Revision = TempConfiguration.Revision;
            if(!conf.Revision.IsValidFileName())
            {
                return;
            }
            conf.ApplicationNotes = TempConfiguration.ApplicationNotes;

            var library = IoC.Get<IProvideActiveSpeakerPresetLibrary>();
            // The first attempt does not overwrite; a false result with a valid savePath is
            // treated as an existing entry.
            bool success = library.AddStatus(conf, false, out string savePath);

            // An invalid savePath skips the overwrite prompt and falls through to the error
            // branch.
            if(!success && savePath.IsValidFilePath())
            {
                var response = IoC.Get<ShowMessageBox>();
                string title = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerPresetSaveOverwrite);
                string overwriteTitle = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Overwrite);
                var result = response.Invoke(title, overwriteTitle, MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.Yes);

                if(result == MessageBoxResult.Yes || result == MessageBoxResult.OK)
                {
                    // The retry passes true to overwrite and replaces both success and savePath
                    // with its own outcome.
                    success = library.AddStatus(conf, true, out savePath);
                }
                else
                {
                    //cancel
                    return;
                }
            }

            if(success)
            {
                var response = IoC.Get<ShowMessageBox>();
                string title = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerPresetSaveConfirm);
                string success_title = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Success);
                response.Invoke(title, success_title, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.Yes);
            }
            else
            {
                var response = IoC.Get<ShowMessageBox>();
                // The message distinguishes a save that failed with a valid path from one whose
                // path failed IsValidFilePath.
                string text = LocalizationManager.GetResource<string>(savePath.IsValidFilePath() ? TextKeysFlexa.SpeakerPresetSaveError : TextKeysFlexa.SpeakerPresetSaveErrorFilePathTooLong);
                string error_title = LocalizationManager.GetResource<string>(TextKeysFlexa.SpeakerPresetSaveErrorTitle);
                response.Invoke(text, error_title, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.Yes);
            }
        }

        /// <summary>
        /// Called when a speakers preset is loaded from the "Speaker Preset" library.
        /// </summary>
        /// <param name="row">Library's entry.</param>
        /// <param name="targetWay">Target way.</param>
        public override void SnapLoad(DataRowView row, InternalWayConfiguration targetWay)
        {
            // targetWay is ignored; the preset is loaded through the same path as
            // LoadSelectedActiveSpeakerPreset, and its result is discarded.
            LoadActiveSpeakerPreset(row);
        }

        /// <summary>
        /// Check whether the preset is valid, usually in terms of manufacturer.
        /// </summary>
        /// <param name="row">Library's entry.</param>
        /// <returns>
        /// True, if the preset is valid; otherwise false.
        /// </returns>
        public override bool ValidManufacturer(DataRowView row)
        {
            // Rows without a RoutingConfiguration in Data are never valid; otherwise the
            // configuration decides against the current model's ManufacturerId.
            if(!(row["Data"] is RoutingConfiguration rc))
            {
                return false;
            }
            return rc.IsValidForManufacturer(Model.Model.ManufacturerId);
        }

        protected override bool EvaluateCanLoad()
        {
            // SelectedRow is checked after the base so a null selection never reaches the indexer
            // below.
            if(!base.EvaluateCanLoad() || SelectedRow == null)
            {
                return false;
            }
            var rc = SelectedRow["Data"] as RoutingConfiguration;
            if(rc == null)
            {
                return false;
            }

            // Uses the same CanMerge test as LoadActiveSpeakerPreset, so Load is offered only for
            // rows the merge step would accept; unlike loading, it checks the row's configuration
            // as stored, before speaker presets are read into it.
            return SpeakersConfigurationHelper.CanMerge(Model, TempConfiguration, rc);
        }
    }
}
