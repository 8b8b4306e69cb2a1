/*
 * Edits a priority-source GPI: its source format, its zone and GPI patching, and its source
 * channel patching. When the user picks a new format, the code checks whether any channel is
 * patched under the current format. It then asks for confirmation, clears that patching on OK and
 * writes the new format to the entity. On Cancel it restores the old value. Selecting another
 * entity loads that entity's format without prompting, because m_updatingSelection suppresses the
 * check. Three source-patching popups follow this view model's activation, and one of them is
 * chosen by format each time the source dropdown opens.
 */
using Armonia.Workspace.Localization;
using Armonia.Workspace.States;
using Armonia.Workspace.ViewModels.RubberBand.Design.SourceSettingsPatchingPopups;
using Caliburn.Micro;
using DalroVio.Audio.Controls.ViewModels;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Entities.Enums;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls
{
    public class PrioritySourceGpi : BaseGpiRubberBand<IPrioritySourceGpiEntity>
    {
        /// <summary>
        /// Both fields are Dante popups; the constructor passes true for this one and false for the
        /// other.
        /// </summary>
        private readonly SourceSettingsPatchingPopupDante m_patchingPopupAES67;
        private readonly SourceSettingsPatchingPopupDante m_patchingPopupDante;
        private readonly SourceSettingsPatchingPopupNotDante m_patchingPopupNotDante;
        /// <summary>
        /// Holds whichever of the three popups matches the format when the source dropdown last
        /// opened.
        /// </summary>
        private SourceSettingsPatchingPopupBase m_currentSourcePatchingPopup;
        private SourceFormat? m_selectedSourceFormat;
        /// <summary>
        /// Set only while OnSelectedEntityChanged copies the entity's format, so that copy is not
        /// treated as a user edit.
        /// </summary>
        private bool m_updatingSelection;

        public SourceSettingsPatchingPopupBase CurrentSourcePatchingPopup
        {
            get
            {
                return m_currentSourcePatchingPopup;
            }
            private set
            {
                if (ReferenceEquals(m_currentSourcePatchingPopup, value))
                {
                    return;
                }

                m_currentSourcePatchingPopup = value;
                NotifyOfPropertyChange("CurrentSourcePatchingPopup");
            }
        }

        public SourceFormat? SelectedSourceFormat
        {
            get
            {
                return m_selectedSourceFormat;
            }
            set
            {
                if (m_selectedSourceFormat == value)
                {
                    return;
                }

                // The previous value is kept so a cancelled change can be restored.
                var oldValue = m_selectedSourceFormat;
                m_selectedSourceFormat = value;

                var selectedEntity = SelectedEntity;
                // The prompt and write-back are skipped for a null format, when no entity is
                // selected, or during selection sync.
                if (!m_updatingSelection && value != null && selectedEntity != null)
                {
                    if (sourceFormatStopChanging(m_selectedSourceFormat))
                    {
                        // The field has already been assigned, so the revert runs as a separate
                        // task. It restores oldValue and notifies, so bindings show the old format
                        // again after this setter returns.
                        Task.Factory.StartNew(() =>
                        {
                            m_selectedSourceFormat = oldValue;
                            NotifyOfPropertyChange("SelectedSourceFormat");
                        });

                        return;
                    }

                    // Make sure the sharing setting for PCM, on the priority source, is always false.
                    if (value == SourceFormat.PCM || value == SourceFormat.AES67PCM)
                    {
                        selectedEntity.Sharing = false;
                    }

                    // The entity gets the new format only after the user confirms, or when nothing
                    // was patched.
                    selectedEntity.SourceFormat.EditableState = value;
                }

                NotifyOfPropertyChange("SelectedSourceFormat");
            }
        }

        public List<SourceFormat> SourceFormats { get; }

        public ControlZonesAndSubZonesPatchingViewModel ZoneGpiPatchingPopup { get; } = new ControlZonesAndSubZonesPatchingViewModel(ZnSzPatchingSelectionMode.ZonesAndGpi);

        public PrioritySourceGpi(BaseWorkspaceState parent)
            : base(parent)
        {
            // Every SourceFormat value is listed, sorted by its name string rather than its
            // numeric value.
            SourceFormats = new List<SourceFormat>(Enum.GetValues(typeof(SourceFormat))
                .Cast<SourceFormat>()
                .OrderBy(x => x.ToString()));

            m_patchingPopupDante = new SourceSettingsPatchingPopupDante(parent.CurrentWorkspace, false) { HideSourceChannelsIfMono = true };
            m_patchingPopupAES67 = new SourceSettingsPatchingPopupDante(parent.CurrentWorkspace, true) { HideSourceChannelsIfMono = true };
            m_patchingPopupNotDante = new SourceSettingsPatchingPopupNotDante(parent.CurrentWorkspace) { HideSourceChannelsIfMono = true };
        }

        /// <summary>
        /// Check if the newly chosen SourceFormat would imply the unpatching of some
        /// patching info associated to the source being modified
        /// ( in case this is the source of a source selector type of Gpi). </summary>
        /// <param name="newSourceFormat"></param>
        /// <returns>true if any option should be presented to the user in order to modify 
        /// the Source patching, false if no patching settings will be changed</returns>
        private bool anyOldFormatSourcePatched(SourceFormat? newSourceFormat)
        {
            var selectedEntity = SelectedEntity;
            if (selectedEntity == null)
            {
                return false;
            }

            // The setter assigns its field before this runs, but the entity still holds the old
            // format, so this compares old with new. The same format means no patching is lost.
            if (selectedEntity.SourceFormat.EditableState == newSourceFormat)
            {
                return false;
            }

            bool retVal = false;

            foreach (var channel in selectedEntity.Channels)
            {
                // For PCM or AES67PCM, a channel counts as patched only when both Dante names are
                // non-empty. This branch always continues or breaks, so the check below only
                // applies to other formats.
                if (selectedEntity.SourceFormat.EditableState == SourceFormat.PCM ||
                    selectedEntity.SourceFormat.EditableState == SourceFormat.AES67PCM)
                {
                    if (string.IsNullOrEmpty(channel.DanteChannelName) ||
                        string.IsNullOrEmpty(channel.DanteTransmitterName))
                    {
                        continue;
                    }
                    retVal = true;
                    break;
                }
                
                // Not PCM: the channel counts as patched if it has amplifiers and a signal source
                if (channel.AssociatedAmplifiersId.Count > 0 && channel.AssociatedSignalSourceIndex > -1)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Show a pop up dialog (in case of old Format Sources Patching) to let the user
        /// choose what to do in this case :<br/>  - Confirm: by modifying the sourceFormat the old format sources will be 
        /// unpatched </br> - Cancel: the modification will not take place </br>
        /// </summary>
        /// <param name="newSourceFormat"></param>
        /// <returns>true if "source format change" should stop because the user has not accepted </returns>
        private bool sourceFormatStopChanging(SourceFormat? newSourceFormat)
        {
            // With nothing patched under the old format, the change goes ahead without a dialog.
            if (!anyOldFormatSourcePatched(newSourceFormat))
            {
                return false;
            }

            var windowsManager = IoC.Get<IWindowManagerEx>();
            // Cancel is the default button, and choosing it stops the change.
            if (windowsManager.ShowMessageBox(null,
                                              LocalizationManager.GetResource<string>(TextKeysWorkspace.LosePatchingWarningMessage),
                                              LocalizationManager.GetResource<string>(TextKeysWorkspace.Warning),
                                              MessageBoxButton.OKCancel,
                                              MessageBoxImage.Warning,
                                              MessageBoxResult.Cancel,
                                              (object)null) == MessageBoxResult.Cancel)
            {
                return true;
            }

            // After OK, the patching is cleared before the setter writes the new format.
            unpatchAllOldFormatSources(newSourceFormat);

            return false;
        }


        private void unpatchAllOldFormatSources(SourceFormat? newSourceFormat)
        {
            var selectedEntity = SelectedEntity;
            if (selectedEntity == null)
            {
                return;
            }

            if (selectedEntity.SourceFormat.EditableState == newSourceFormat)
            {
                return;
            }

            // Every kind of patching is cleared on every channel, whichever format was in use.
            // This resets both the Dante names and the amplifier and signal-source links.
            foreach (var channel in selectedEntity.Channels)
            {
                channel.DanteChannelName = string.Empty;
                channel.DanteTransmitterName = string.Empty;
                channel.AssociatedAmplifiersId.Clear();
                // -1 is the same "no signal source" value that anyOldFormatSourcePatched checks
                // against.
                channel.AssociatedSignalSourceIndex = -1;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // All three popups are activated together, whichever one is current, so switching
            // formats needs no separate activation.
            m_patchingPopupDante.Activate();
            m_patchingPopupAES67.Activate();
            m_patchingPopupNotDante.Activate();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            m_patchingPopupDante.Deactivate(close);
            m_patchingPopupAES67.Deactivate(close);
            m_patchingPopupNotDante.Deactivate(close);
        }

        protected override void OnSelectedEntityChanged()
        {
            base.OnSelectedEntityChanged();
            m_updatingSelection = true;
            // A null entity sets the format to null, which the setter accepts without touching any
            // entity.
            SelectedSourceFormat = SelectedEntity?.SourceFormat.EditableState;
            m_updatingSelection = false;
        }

        public void FloatingGPIPatchingDropDownOpened()
        {
            // The as cast gives null if the entity does not implement ICanControlZones.
            ZoneGpiPatchingPopup.UpdateControllers(SelectedEntity as DalroVio.Audio.Common.Windows.PhysicalEntities.ICanControlZones, null);
        }

        public void FloatingSourcePatchingDropDownOpened(object sender)
        {
            // Needs a selected entity, because SelectedEntity is used without a null check.
            var selectChannels = SelectedEntity.Channels.ToList();

            // Update CurrentSourcePatchingPopup
            switch (SelectedEntity.SourceFormat.EditableState)
            {
                // PCM uses the Dante popup, AES67PCM uses the AES67 popup, and every other format
                // uses the non-Dante popup.
                case SourceFormat.PCM:
                    CurrentSourcePatchingPopup = m_patchingPopupDante;
                    break;
                case SourceFormat.AES67PCM:
                    CurrentSourcePatchingPopup = m_patchingPopupAES67;
                    break;
                default:
                    CurrentSourcePatchingPopup = m_patchingPopupNotDante;
                    break;
            }

            // The previous selection is cleared before the new source is set, so nothing from an
            // earlier entity carries over.
            CurrentSourcePatchingPopup.ClearSelection();
            CurrentSourcePatchingPopup.SelectedSource = SelectedEntity;
            // Preselects the first channel, or null when the entity has none.
            CurrentSourcePatchingPopup.SelectedSourceChannel = selectChannels.Count > 0 ? selectChannels[0] : null;
        }
    }
}
