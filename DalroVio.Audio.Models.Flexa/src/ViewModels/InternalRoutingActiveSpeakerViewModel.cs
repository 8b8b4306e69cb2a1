/*
 * Backs the speaker configuration tab, where routing presets are loaded from a library, saved to
 * it and deleted from it. Loading takes the selected row's RoutingConfiguration, fills a clone
 * from the model's speaker presets and merges it into TempConfiguration only if CanMerge allows
 * it. Saving builds an export clone of the model's routing and stamps each speaker preset with
 * type, manufacturer and creator text. It then adds the clone to the library and asks before
 * overwriting. The library and message box are fetched from IoC at each use, and UserCanAccess is
 * recomputed whenever a model is assigned.
 */
using System.Data;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Common.Windows.Resources;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Models.Flexa.ViewModels.InternalRoutingModels;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Globalization;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.Security;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class InternalRoutingActiveSpeakerViewModel : BaseInternalRoutingViewModel<IProvideActiveSpeakerPresetLibrary>,
        IFlexaTabViewModel
    {
        #region "CONSTS"

        protected override string ManufacturerIdTableKey
        {
            get { return "ManufacturerId"; }
        }

        #endregion

        #region IFlexaTabViewModel Members

        public object DisplayImage
        {
            get { return Images.SpkConfig; }
        }

        public string Description
        {
            get { return LocalizationManager.GetResource<string>(TextKeys.Instance.SpeakerConfigurationTooltip); }
        }

        /// <summary>
        /// Fixed at false, so this tab never reports an alarm.
        /// </summary>
        public bool IsInAlarm
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// The &amp;&amp; short-circuit means MergeConfiguration runs only after CanMerge passes.
        /// The cast assumes TempConfiguration holds a RoutingConfiguration.
        /// </summary>
        protected bool LoadActiveSpeakerPreset(RoutingConfiguration config)
        {
            return SpeakersConfigurationHelper.CanMerge(Model, TempConfiguration, config) &&
                   SpeakersConfigurationHelper.MergeConfiguration((RoutingConfiguration)TempConfiguration, Model, config);
        }

        /// <summary>
        /// Access depends on the model, so it is re-evaluated after the base has handled the new
        /// model.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            UpdateUserCanAccess();
        }

        /// <summary>
        /// Takes the file to remove from the selected row's "Path" column. Nothing is removed
        /// without a selection or a confirmation.
        /// </summary>
        public void DeleteFromLibrary()
        {
            var view = this.SelectedRow;
            if (view == null)
            {
                return;
            }

            var path = view["Path"];

            var showMessage = IoC.Get<ShowMessageBox>();
            var msg = LocalizationManager.GetResource<string>(TextKeys.Instance.ActiveSpeakerPresetDeleteConfirm);
            var title = LocalizationManager.GetResource<string>(TextKeys.Instance.ActiveSpeakerPresetDeleteConfirmTitle);

            var result = showMessage(msg, title, MessageBoxButton.OKCancel, MessageBoxImage.Information,
                MessageBoxResult.Yes);

            // Both Yes and OK count as confirmation, because the dialog shows OK/Cancel but passes
            // Yes as its default result.
            if (result == MessageBoxResult.Yes
                || result == MessageBoxResult.OK)
            {
                IoC.Get<IProvideActiveSpeakerPresetLibrary>().RemoveStatus(path);
            }
        }

        /// <summary>
        /// Access needs a model whose inner model implements ICanHandleActiveSpeakersPresets and
        /// whose ManufacturerId equals string.Empty. Only then is AccessManager checked, and any
        /// failed step leaves UserCanAccess false.
        /// </summary>
        public void UpdateUserCanAccess()
        {
            var value = false;

            var item = Model;
            if (item != null)
            {
                value = item.Model is ICanHandleActiveSpeakersPresets
                        && item.Model.ManufacturerId == string.Empty;
            }

            UserCanAccess = value && AccessManager.Instance.Check("ARMONIA.DEVICES.XSERIES.WAYS.ROUTING", 1, "");
        }

        /// <summary>
        /// Each check fails with false and only the manufacturer check shows a dialog. Rows whose
        /// "Data" is not a RoutingConfiguration are rejected silently.
        /// </summary>
        public bool LoadActiveSpeakerPreset(DataRowView row)
        {
            if (row == null)
            {
                return false;
            }
            if (!ValidManufacturer(row))
            {
                ErrorMessageHelper.ShowInvalidManufacturerErrorDialog();
                return false;
            }
            if (!(row["Data"] is RoutingConfiguration config))
            {
                return false;
            }

            // The steps below act on the clone, not on the object stored in the row.
            var config2 = config.Clone();
            SpeakersConfigurationHelper.ReadFromSpeakerPresets(config2, Model);

            // A rejected merge calls UpdateCurrentConfiguration and leaves CanApply as it was.
            if (!LoadActiveSpeakerPreset(config2))
            {
                UpdateCurrentConfiguration();
                return false;
            }

            CanApply = true;
            return true;
        }

        /// <summary>
        /// The success flag is discarded.
        /// </summary>
        public void LoadSelectedActiveSpeakerPreset()
        {
            this.LoadActiveSpeakerPreset(this.SelectedRow);
        }

        public void SaveActiveSpeakerPreset(bool saveAsOfficial)
        {
            if (!CanSave)
            {
                return;
            }

            // One speaker with invalid file names stops the whole save without further messages
            // from this method.
            foreach (var spk in Model.Speakers)
            {
                if (!SpeakerPresetHelper.IsValidSpeakerFileNames(spk, true))
                {
                    return;
                }
            }

            var clone = SpeakersConfigurationHelper.CloneForExport(SpeakersConfigurationHelper.GetRoutingConfiguration(this.Model, false, true, false, false));

            var host = IoC.Get<IHostApplication>();
            // For example, CompanyName "C", Name "N", VersionSuffix "X" and Version "2.1" give "C
            // NX v.2.1".
            var createdBy = $@"{host.CompanyName} {host.Name}{host.VersionSuffix} v.{host.Version}";

            // Speakers without a preset are skipped. PresetType gets "-1" only when missing and
            // becomes "1" only when saving as official is both requested and allowed.
            foreach (var item in clone.Speakers.Select(x => x.SpeakerPreset).Where(x => x != null))
            {
                if (!item.ContainsKey("PresetType"))
                {
                    item.Add("PresetType", "-1");
                }
                item["speaker.0.Manufacter"] = Model.Model.ManufacturerId;
                item["CREATED_BY"] = $@"{createdBy}";

                if (saveAsOfficial && CanSaveOfficial)
                {
                    item["PresetType"] = "1";
                }
            }

            // Name, application and revision each come from TempConfiguration and must pass
            // IsValidFileName, or the save ends silently. Notes are copied without a check.
            clone.PresetName = TempConfiguration.PresetName;
            if (!DalroVio.IO.Path.IsValidFileName(clone.PresetName))
            {
                return;
            }

            clone.Application = TempConfiguration.Application;
            if (!DalroVio.IO.Path.IsValidFileName(clone.Application))
            {
                return;
            }

            clone.Revision = TempConfiguration.Revision;
            if (!DalroVio.IO.Path.IsValidFileName(clone.Revision))
            {
                return;
            }

            clone.ApplicationNotes = TempConfiguration.ApplicationNotes;

            // The first attempt does not overwrite. A failure with a valid path leads to the
            // overwrite prompt and a second call with overwrite set, while Cancel ends the save
            // with no message.
            var status = IoC.Get<IProvideActiveSpeakerPresetLibrary>().AddStatus(clone, false, out var path);

            if (!status && DalroVio.IO.Path.IsValidFilePath(path))
            {
                var showMessage = IoC.Get<ShowMessageBox>();
                var msg = LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.Instance.SpeakerPresetSaveOverwrite.Key);
                var title = LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource,
                    TextKeys.Instance.SpeakerPresetSaveOverwriteTitle.Key);
                var result = showMessage(msg, title, MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.Yes);

                if (result == MessageBoxResult.Yes
                    || result == MessageBoxResult.OK)
                {
                    status = IoC.Get<IProvideActiveSpeakerPresetLibrary>().AddStatus(clone, true, out path);
                }
                else
                {
                    return;
                }
            }

            // With status false, the error text depends on the path: a valid path gives the
            // general save error and an invalid one gives the path-too-long message.
            if (status)
            {
                var showMessage = IoC.Get<ShowMessageBox>();
                var msg =
                    LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource,
                        TextKeys.Instance.SpeakerPresetSaveConfirm.Key);
                var title = LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource,
                    TextKeys.Instance.SpeakerPresetSaveConfirmTitle.Key);
                var result = showMessage(msg, title, MessageBoxButton.OK,
                    MessageBoxImage.Information, MessageBoxResult.Yes);
            }
            else
            {
                var showMessage = IoC.Get<ShowMessageBox>();
                var msg =
                    LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource,
                         DalroVio.IO.Path.IsValidFilePath(path)
                             ? TextKeys.Instance.SpeakerPresetSaveError.Key
                             : TextKeys.Instance.SpeakerPresetSaveErrorFilePathTooLong.Key);
                var title = LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource,
                    TextKeys.Instance.SpeakerPresetSaveErrorTitle.Key);
                var result = showMessage(msg, title, MessageBoxButton.OK,
                    MessageBoxImage.Error, MessageBoxResult.Yes);
            }
        }

        /// <summary>
        /// targetWay is ignored, and the whole preset is loaded as with a normal load.
        /// </summary>
        public override void SnapLoad(DataRowView row, InternalWayConfiguration targetWay)
        {
            LoadActiveSpeakerPreset(row);
        }

        /// <summary>
        /// Mirrors the checks LoadActiveSpeakerPreset makes before merging. Loading needs base
        /// permission, a selected row, a RoutingConfiguration in its "Data" column and CanMerge
        /// against TempConfiguration.
        /// </summary>
        protected override bool EvaluateCanLoad()
        {
            if (!base.EvaluateCanLoad() || this.SelectedRow == null)
            {
                return false;
            }

            var view = this.SelectedRow;
            if (!(view["Data"] is RoutingConfiguration config))
            {
                return false;
            }

            return SpeakersConfigurationHelper.CanMerge(Model, TempConfiguration, config);
        }
    }
}
