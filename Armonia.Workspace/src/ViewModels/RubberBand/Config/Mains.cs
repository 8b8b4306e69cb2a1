using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Armonia.Workspace.Localization;
using Armonia.Workspace.States.Config;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using Caliburn.Micro;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Globalization.Extensions;
using DalroVio.Images;
using DalroVio.MVVM.CardedMessageBox;
using DalroVio.MVVM.Windows.CardedMessageBox;
using DalroVio.MVVM.Windows.Interfaces;

namespace Armonia.Workspace.ViewModels.RubberBand.Config
{
    public class Mains : BaseRubberBandWithRelative
    {
        #region Private fields

        private bool m_ecoMode;
        private List<Enable> m_ecoModes;
        private List<RelativeDoubleComponentWrapper> m_entities;
        private bool m_isEcoModeEnabled;
        private bool m_isEcoModeMismatch;
        private bool m_isEnabled;
        private bool m_isMainModeEnabled;
        private bool m_isMismatch;
        private bool m_isPopupSupported;
        private bool m_isSelectionUpdating;
        private bool m_isSilentModeEnabled;
        private bool m_isSilentModeMismatch;
        private bool m_isStandbyModeEnabled;
        private bool m_isStandbyModeSupported;
        private int m_mainsLimit;
        private double m_max;
        private double m_min;
        private bool m_silentMode;
        private List<Enable> m_silentModes;
        private List<DalroVio.Entities.ISupportStandby> m_standbyModes;
        private int m_totalSelectedItems;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the eco mode is enabled.
        /// </summary>
        [InClipboard]
        public bool EcoMode
        {
            get { return m_ecoMode; }
            set
            {
                // Reassigning the same value raises no notification and does not resend it to the
                // devices.
                if (value == m_ecoMode)
                    return;

                m_ecoMode = value;
                NotifyOfPropertyChange(nameof(EcoMode));

                onEcoModeChanged();
            }
        }

        /// <summary>
        /// Gets or sets whether the eco mode is enabled.
        /// </summary>
        public bool IsEcoModeEnabled
        {
            get { return m_isEcoModeEnabled; }
            set
            {
                if (value == m_isEcoModeEnabled)
                    return;

                m_isEcoModeEnabled = value;
                NotifyOfPropertyChange(nameof(IsEcoModeEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether the eco mode has a mismatch within the selection
        /// </summary>
        public bool IsEcoModeMismatch
        {
            get { return m_isEcoModeMismatch; }
            set
            {
                if (value == m_isEcoModeMismatch)
                    return;

                m_isEcoModeMismatch = value;
                NotifyOfPropertyChange(nameof(IsEcoModeMismatch));
                UpdateOverallMismatch();
            }
        }

        /// <summary>
        /// Gets or sets whether the section is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_isEnabled; }
            set
            {
                if (value == m_isEnabled)
                    return;

                m_isEnabled = value;
                NotifyOfPropertyChange(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether the main mode is enabled.
        /// </summary>
        public bool IsMainModeEnabled
        {
            get { return m_isMainModeEnabled; }
            set
            {
                if (value == m_isMainModeEnabled)
                    return;

                m_isMainModeEnabled = value;
                NotifyOfPropertyChange(nameof(IsMainModeEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether the mains limits have a mismatch within the selection
        /// </summary>
        public bool IsMismatch
        {
            get { return m_isMismatch; }
            set
            {
                if (value == m_isMismatch)
                    return;

                m_isMismatch = value;
                NotifyOfPropertyChange(nameof(IsMismatch));
                UpdateOverallMismatch();
            }
        }

        /// <summary>
        /// Gets or sets whether the popup mode icon is visible and clickable.
        /// </summary>
        public bool IsPopupSupported
        {
            get { return m_isPopupSupported; }
            set
            {
                if (value == m_isPopupSupported)
                    return;

                m_isPopupSupported = value;
                NotifyOfPropertyChange(nameof(IsPopupSupported));
            }
        }

        /// <summary>
        /// Gets or sets whether the silent mode is enabled.
        /// </summary>
        public bool IsSilentModeEnabled
        {
            get { return m_isSilentModeEnabled; }
            set
            {
                if (value == m_isSilentModeEnabled)
                    return;

                m_isSilentModeEnabled = value;
                NotifyOfPropertyChange(nameof(IsSilentModeEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether the silent mode has a mismatch within the selection
        /// </summary>
        public bool IsSilentModeMismatch
        {
            get { return m_isSilentModeMismatch; }
            set
            {
                if (value == m_isSilentModeMismatch)
                    return;

                m_isSilentModeMismatch = value;
                NotifyOfPropertyChange(nameof(IsSilentModeMismatch));
                UpdateOverallMismatch();
            }
        }

        /// <summary>
        /// Gets or sets whether the standby section is enabled.
        /// </summary>
        public bool IsStandbyModeEnabled
        {
            get { return m_isStandbyModeEnabled; }
            set
            {
                if (value == m_isStandbyModeEnabled)
                    return;

                m_isStandbyModeEnabled = value;
                NotifyOfPropertyChange(nameof(IsStandbyModeEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether the standby section is supported.
        /// </summary>
        public bool IsStandbyModeSupported
        {
            get { return m_isStandbyModeSupported; }
            set
            {
                if (value == m_isStandbyModeSupported)
                    return;

                m_isStandbyModeSupported = value;
                NotifyOfPropertyChange(nameof(IsStandbyModeSupported));
            }
        }

        /// <summary>
        /// Gets or sets the devices mains limit.
        /// </summary>
        [InClipboard]
        public int MainsLimit
        {
            get { return m_mainsLimit; }
            set
            {
                // Equal values return early, so writing the current limit again sends nothing to
                // the devices.
                if (value == m_mainsLimit)
                    return;

                m_mainsLimit = value;
                NotifyOfPropertyChange(nameof(MainsLimit));
                onMainsLimitChanged();
            }
        }

        /// <summary>
        /// Gets or sets the maximum possible value decided by the selection.
        /// </summary>
        public double Max
        {
            get { return m_max; }
            set
            {
                if (value == m_max)
                    return;

                m_max = value;
                NotifyOfPropertyChange(nameof(Max));
            }
        }

        /// <summary>
        /// Gets or sets the minimum possible value decided by the selection.
        /// </summary>
        public double Min
        {
            get { return m_min; }
            set
            {
                if (value == m_min)
                    return;

                m_min = value;
                NotifyOfPropertyChange(nameof(Min));
            }
        }

        /// <summary>
        /// Gets or sets whether the silent mode is enabled.
        /// </summary>
        [InClipboard]
        public bool SilentMode
        {
            get { return m_silentMode; }
            set
            {
                if (value == m_silentMode)
                    return;

                m_silentMode = value;
                NotifyOfPropertyChange(nameof(SilentMode));

                onSilentModeChanged();
            }
        }

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Initializes a new instance of the Mains class.
        /// </summary>
        /// <param name="parent">Our parent state.</param>
        public Mains(States.BaseWorkspaceState parent)
            : base(parent)
        {
            // Absolute defaults until a selection supplies real limits.
            m_min = 10.0;
            m_max = 30.0;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Callback called when a property changes for supportStandby entity.
        /// </summary>
        /// <param name="sender">Object raising the event.</param>
        /// <param name="e">Event parameters.</param>
        private void supportStandby_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DalroVio.Entities.ISupportStandby.CanStandby))
                Task.Factory.StartNewRecursive(updateIsStandbyModeEnabled);
        }

        /// <summary>
        /// Callback called when the workspace selection changes.
        /// </summary>
        /// <param name="sender">Object raising the event.</param>
        /// <param name="e">Event parameters.</param>
        protected override void WorkspaceState_SelectedItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.WorkspaceState_SelectedItemsChanged(sender, e);

            var entities = Parent.SelectedItems.OfType<IProvideMainsLimit>().ToList();

            // Counts every device that provides a mains limit, including ones whose
            // MainsCurrentLimit is null and is filtered out below.
            m_totalSelectedItems = entities.Count;

            m_entities = entities.Where(x => x.MainsCurrentLimit != null).Select(x => new RelativeDoubleComponentWrapper(x.MainsCurrentLimit)).ToList();

            // Detach handlers from the previous selection before replacing the list. Otherwise
            // deselected devices would keep triggering updates, and reselected ones would get a
            // second handler.
            if (m_standbyModes != null)
            {
                foreach (var supportStandby in m_standbyModes)
                    supportStandby.PropertyChanged -= supportStandby_PropertyChanged;
            }

            m_standbyModes = entities.OfType<DalroVio.Entities.ISupportStandby>().ToList();

            foreach (var supportStandby in m_standbyModes)
                supportStandby.PropertyChanged += supportStandby_PropertyChanged;

            // Restricted components are excluded, so a device with restricted access counts as
            // lacking the feature.
            m_silentModes = entities.OfType<IProvideSilentModeEnable>().Select(x => x.SilentMode).Where(x => x != null && (x is not DalroVio.Entities.Components.IRestrictedComponent supportLimitedAccessComponent || !supportLimitedAccessComponent.Restricted)).ToList();
            m_ecoModes = entities.OfType<IProvideEcoMode>().Where(x => x.CanChangeEcoMode).Select(x => x.EcoMode).Where(x => x != null && (x is not DalroVio.Entities.Components.IRestrictedComponent supportLimitedAccessComponent || !supportLimitedAccessComponent.Restricted)).ToList();

            // The popup decision below reads IsSilentModeEnabled and IsEcoModeEnabled, so it must
            // follow updateState.
            updateState();

            if (!IsSilentModeEnabled && !IsEcoModeEnabled)
                IsPopupSupported = false;
            else
                IsPopupSupported = true;

            UpdateCanCopy();
            UpdateCanPaste();
        }

        /// <summary>
        /// Callback called when eco mode value changes.
        /// </summary>
        private void onEcoModeChanged()
        {
            if (m_isSelectionUpdating || m_ecoModes == null)
                return;

            // One value is written to every device, which makes the selection uniform, so the
            // mismatch is cleared afterwards.
            foreach (var item in m_ecoModes)
                item.EditableState = EcoMode;

            IsEcoModeMismatch = false;
        }

        /// <summary>
        /// Callback that gets called when the property for the MainsLimit gets changed.
        /// </summary>
        private void onMainsLimitChanged()
        {
            if (m_isSelectionUpdating || m_entities == null)
                return;

            var mismatch = false;

            foreach (var item in m_entities)
            {
                // The mismatch test runs after SetValue, against the value the wrapper then
                // reports. If a device keeps a different value, for example because its own range
                // clamps it, the selection stays flagged as mixed.
                item.SetValue(MainsLimit, IsRelativeMode);

                if (MainsLimit != item.Value)
                    mismatch = true;
            }

            // In relative mode devices are expected to differ, so the mismatch flag is left alone
            // here. updateState has already cleared it for that mode.
            if (!IsRelativeMode)
                IsMismatch = mismatch;
        }

        /// <summary>
        /// Callback called when silent mode value changes.
        /// </summary>
        private void onSilentModeChanged()
        {
            if (m_isSelectionUpdating || m_silentModes == null)
                return;

            foreach (var item in m_silentModes)
                item.EditableState = SilentMode;

            IsSilentModeMismatch = false;
        }

        /// <summary>
        /// Updates the <see cref="IsStandbyModeEnabled"/> property.
        /// </summary>
        private void updateIsStandbyModeEnabled()
        {
            // Standby is enabled only when every selected mains device supports standby and at
            // least one of them can currently enter it. The count is compared with
            // m_totalSelectedItems, which includes devices without a mains component.
            IsStandbyModeEnabled = m_standbyModes != null && m_totalSelectedItems == m_standbyModes.Count && m_standbyModes.Any(supportStandbyEntity => supportStandbyEntity.CanStandby);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Updates all properties of the section.
        /// </summary>
        private void updateState()
        {
            if (m_entities == null || m_entities.Count < 1)
            {
                IsEnabled = false;
                IsStandbyModeEnabled = false;
                IsMainModeEnabled = false;
                IsStandbyModeSupported = false;
                IsSilentModeEnabled = false;
                IsEcoModeEnabled = false;
                IsMismatch = false;
                IsSilentModeMismatch = false;
                IsEcoModeMismatch = false;
                updateIsStandbyModeEnabled();
                return;
            }

            // Raise the guard before assigning MainsLimit and EcoMode from the selection. Without
            // it their setters would run onMainsLimitChanged and onEcoModeChanged and write the
            // values just read back to every device. The empty-selection branch above assigns
            // neither, so it returns without the guard.
            m_isSelectionUpdating = true;

            IsEnabled = true;
            updateIsStandbyModeEnabled();

            if (IsRelativeMode)
            {
                IsMismatch = false;

                Min = -10.0;
                Max = 10.0;

                // In relative mode the field holds an offset, not a current. Zero means no change
                // yet, and the range becomes -10 to 10. Each wrapper captures its starting value
                // so that later SetValue calls apply the offset to that captured value.
                MainsLimit = 0;

                foreach (var item in m_entities)
                    item.CaptureStartingValue();
            }
            else
            {
                // The slider range spans the widest limits among devices that report a valid
                // range. Devices without one are still included in the value and mismatch checks
                // below.
                var validEntities = m_entities.Where(x => x.HasValidMaxMin).ToList();

                if (validEntities.Count > 0)
                {
                    Max = validEntities.Max(x => x.Maximum);
                    Min = validEntities.Min(x => x.Minimum);
                }

                var sampleValue = m_entities.First().Value;

                IsMismatch = m_entities.Any(x => x.Value != sampleValue);
                // A mixed selection shows the truncated average. For example, 16 and 20 show 18,
                // and 15 and 16 show 15 (15.5 truncated), with IsMismatch set.
                MainsLimit = (int)m_entities.Average(x => x.Value);
            }

            //Main mode was not supported, it needs to be configured in case we have at least one valid SupportMainsLimitEntity.
            if (Parent.SelectedItems.OfType<DalroVio.Audio.Common.Interfaces.IProvideMainsLimit>().ToList().Count != m_entities.Count)
                IsMainModeEnabled = false;
            else
                IsMainModeEnabled = true;

            // Silent mode is always disabled in this update, so the popup icon below depends only
            // on eco mode.
            IsSilentModeEnabled = false;
            IsSilentModeMismatch = false;

            // Eco mode is offered only when every device with a mains limit exposes a changeable,
            // unrestricted eco component. A count below m_entities.Count means at least one device
            // cannot take the setting.
            var ecoModeExists = m_ecoModes.Count > 0 && m_ecoModes.Count == m_entities.Count;

            if (!ecoModeExists)
            {
                IsEcoModeEnabled = false;
                IsEcoModeMismatch = false;
            }
            else
            {
                IsEcoModeEnabled = true;

                var sampleValue = m_ecoModes[0].EditableState;

                IsEcoModeMismatch = m_ecoModes.Any(x => x.EditableState != sampleValue);
                // The toggle shows on only when all devices are on. A mixed selection shows off
                // with IsEcoModeMismatch raised.
                EcoMode = m_ecoModes.All(x => x.EditableState);
            }

            m_isSelectionUpdating = false;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Evaluates if the section can be copied.
        /// </summary>
        /// <returns>True if the section can be copied, false otherwise.</returns>
        protected override bool EvaluateCanCopy()
        {
            // Copying requires at least one selected item in addition to the base rules.
            return base.EvaluateCanCopy() && Parent.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Evaluates if the section can be pasted.
        /// </summary>
        /// <returns>True if the section can be pasted, false otherwise.</returns>
        protected override bool EvaluateCanPaste()
        {
            return base.EvaluateCanPaste() && Parent.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Evaluates if the section has a mismatch.
        /// </summary>
        /// <returns>True if the section has a mismatch, false otherwise.</returns>
        protected override bool EvaluateOverallMismatch()
        {
            // The section shows a mismatch when any one of its three settings differs across the
            // selection.
            return IsMismatch || IsSilentModeMismatch || IsEcoModeMismatch;
        }

        /// <summary>
        /// Determines if the current <see cref="States.BaseWorkspaceState"/> is supported by this view model.
        /// </summary>
        /// <param name="state"><see cref="States.BaseWorkspaceState"/> to evaluate.</param>
        /// <returns>True is supported, false otherwise.</returns>
        protected override bool IsWorkspaceStateSupported(States.BaseWorkspaceState state)
        {
            return state is ConfigMains;
        }

        /// <summary>
        /// Raises events and performs actions related to the <see cref="IsRelativeMode"/> property change
        /// </summary>
        protected override void OnIsRelativeModeChanged()
        {
            base.OnIsRelativeModeChanged();
            // Switching between absolute and relative rebuilds the range and the value, and
            // recaptures starting values for relative edits.
            updateState();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Executes the command to change the Power On/Off state of the current device
        /// </summary>
        public void PowerOnOff()
        {
            if (m_standbyModes == null)
                return;

            int entitiesOff = 0;
            int entitiesOn = 0;
            bool cantStandby = false;

            foreach (var selectedEntity in m_standbyModes)
            {
                if (!selectedEntity.CanStandby)
                {
                    cantStandby = true;
                    continue;
                }

                // A device whose status is unknown is counted like one that cannot standby. It
                // only adds the warning text and is counted in neither total.
                bool? value = selectedEntity.StandbyStatus?.RemoteState;

                if (value != null)
                {
                    if (!(bool)value)
                        entitiesOff++;
                    else
                        entitiesOn++;
                }
                else
                    cantStandby = true;
            }

            string title = TextKeysWorkspace.PowerOnOff.GetString();
            string content = string.Empty;

            List<CardedMessageBoxCard> cards = new();

            // A card is added for each state present in the selection. When both states are
            // present the combined message replaces the single-state text.
            if (entitiesOn > 0)
            {
                content = TextKeysWorkspace.MessagePowerOnModal.GetString();

                cards.Add(new CardedMessageBoxCard(TextKeysWorkspace.PowerOn.GetString(), ImagesLibrary.PowerOnOffGreen, null, "ON", ImagesLibrary.DeployReceiveSize));
            }
            if (entitiesOff > 0)
            {
                content = TextKeysWorkspace.MessagePowerOffModal.GetString();

                cards.Add(new CardedMessageBoxCard(TextKeysWorkspace.PowerOff.GetString(), ImagesLibrary.PowerOnOffRed, null, "OFF", ImagesLibrary.DeploySendSize));
            }

            if (entitiesOff > 0 && entitiesOn > 0)
                content = TextKeysWorkspace.MessagePowerOnOffModal.GetString();

            string contentWarning = cantStandby ? TextKeysWorkspace.MessageSomeDevicesCantStandbyWarning.GetString() : null;

            CardedMessageBoxResult result = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(title, content, contentWarning, cards,
                AudioCommonTextKeys.Confirm.GetString(), null, null);

            if (result.Canceled)
                return;

            bool sendPowerOn;

            // The value written is the standby flag, so the "ON" card writes false (leave standby)
            // and "OFF" writes true.
            switch (result.Result)
            {
                case "ON": sendPowerOn = false; break;
                case "OFF": sendPowerOn = true; break;
                default: throw new ArgumentNullException("Standby result is null");
            }

            foreach (var selectedEntity in m_standbyModes)
            {
                // Devices that cannot standby are skipped, including those that changed state
                // while the dialog was open.
                if (selectedEntity.CanStandby)
                    selectedEntity.DesiredStandby.EditableState = sendPowerOn;
            }
        }

        #endregion
    }
}
