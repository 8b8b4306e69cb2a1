/*
 * Exposes the AoIP patching state of a `DanteSourceWrapper`: the current patching taken from
 * `Source.Tapping.EditableState`, the root entity's name, the wrapper's error status, and whether
 * raw AES67 patching over Dante is allowed. The constructor subscribes to the root entity, its
 * name and AES67-enable components, and the tapping component; each handler recomputes one derived
 * property. `DisposeComponents` removes the same subscriptions. `Patch` forwards to the model.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization.Extensions;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Models;
using System.ComponentModel;

namespace DalroVio.Audio.Common.Windows.ViewModels.Sources
{
    public class AoipPatchableViewModel : BaseViewModel<DanteSourceWrapper>, IAoipPatchable, INotifyPropertyChanged, IProvidePtpDomainProvider
    {
        #region Properties

        public string Aes67RawPatchOnDanteWarningMessage { get => m_aes67RawPatchOnDanteWarningMessage; private set { if (m_aes67RawPatchOnDanteWarningMessage == value) return; m_aes67RawPatchOnDanteWarningMessage = value; OnPropertyChanged(nameof(Aes67RawPatchOnDanteWarningMessage)); } }
        public bool AllowAes67RawPatchOnDante { get => m_allowAes67RawPatchOnDante; private set { if (m_allowAes67RawPatchOnDante == value) return; m_allowAes67RawPatchOnDante = value; OnPropertyChanged(nameof(AllowAes67RawPatchOnDante)); } }

        /// <summary>
        /// Null when the root entity does not provide naming info. `Name_PropertyChanged` raises
        /// the change for this property when the remote name changes.
        /// </summary>
        public string AoipName => Model.Source.RootEntity is IProvideDanteInfo provide ? provide.DanteName.RemoteState : null;
        public AoipType AoipType { get; private set; }

        public PatchingData CurrentPatchingData { get => m_currentPatchingData; set { if (m_currentPatchingData == value) return; m_currentPatchingData = value; OnPropertyChanged(nameof(CurrentPatchingData)); } }
        public string ErrorDescription { get => m_errorDescription; private set { if (m_errorDescription == value) return; m_errorDescription = value; OnPropertyChanged(nameof(ErrorDescription)); } }
        public StatusSeverity ErrorStatus { get => m_errorStatus; private set { if (m_errorStatus == value) return; m_errorStatus = value; OnPropertyChanged(nameof(ErrorStatus)); } }

        public DalroVio.Entities.Interfaces.IProvidePtpDomain PtpDomainProvider => (Model as IProvidePtpDomainProvider)?.PtpDomainProvider // Falls back on source model if this model has no PtpDomain (example: DanteSourceWrapper)
                                                                                         ?? Model?.Source.RootEntity as DalroVio.Entities.Interfaces.IProvidePtpDomain;

        #endregion

        #region Fields

        private string m_aes67RawPatchOnDanteWarningMessage;
        private bool m_allowAes67RawPatchOnDante;
        private PatchingData m_currentPatchingData;
        private string m_errorDescription;
        private StatusSeverity m_errorStatus;

        #endregion

        #region Constructors

        public AoipPatchableViewModel(DanteSourceWrapper wrapper)
        {
            // `Model` is assigned first because the updates at the end of the constructor read
            // `Model.Source`.
            Model = wrapper;

            if (wrapper.Source.RootEntity is IProvideDanteInfo danteProvide)
            {
                if (danteProvide.DanteName is INotifyPropertyChanged danteName)
                    danteName.PropertyChanged += Name_PropertyChanged;
                if (danteProvide.DanteAes67Enable is INotifyPropertyChanged aes67Enable)
                    aes67Enable.PropertyChanged += aes67Enable_PropertyChanged;
                ((INotifyPropertyChanged)danteProvide).PropertyChanged += root_PropertyChanged;
            }

            wrapper.Source.Tapping.PropertyChanged += tapping_PropertyChanged;

            // Initial values are computed once here; afterwards only the event handlers refresh
            // them.
            updateCurrentPatchingData();
            updateAllowRawPatching();
        }

        #endregion

        #region Handling methods

        private void aes67Enable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IRemoteComponent<bool>.RemoteState))
                updateAllowRawPatching();
        }
        private void Name_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IRemoteComponent<string>.RemoteState))
                OnPropertyChanged(nameof(AoipName));
        }

        
        /// <summary>
        /// Only changes to `TappingStatus` or `TappedDevice` refresh the error status; every change
        /// still reaches the base handler.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DanteSourceWrapper.TappingStatus) || e.PropertyName == nameof(DanteSourceWrapper.TappedDevice))
                UpdateErrorStatus();

            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// A firmware change can move the entity across the minimum version needed for raw
        /// patching.
        /// </summary>
        private void root_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IFirmwareVersionsAwareComponentContainer.FirmwareVersion))
                updateAllowRawPatching();
        }

        private void tapping_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DalroVio.Entities.Components.Base.RemoteableComponent<PatchingData>.EditableState))
                updateCurrentPatchingData();
        }

        #endregion

        /// <summary>
        /// Raw patching is allowed only when the remote AES67-enable state is true and the entity's
        /// model supports raw patching over Dante. If that model's minimum version is
        /// `FirmwareVersion.Empty`, there is no version check. Otherwise the current firmware must
        /// be strictly greater than the minimum; a non-firmware-aware root also fails. Only a
        /// failed version check produces a warning.
        /// </summary>
        private void updateAllowRawPatching()
        {
            bool allow;
            string warning;

            if (Model.Source.RootEntity is IProvideDanteInfo danteProvide && danteProvide.DanteAes67Enable?.RemoteState == true
                && Model.Source.RootEntity.Model is ISupportAes67RawPatchingOverDante raw)
            {
                if (raw.MinFwVersionForAes67RawPatchingOverDante != FirmwareVersion.Empty)
                {
                    // Strictly greater: for example, with a minimum of 2.0, firmware 2.0 is
                    // refused and gets the formatted warning, while 2.1 is allowed.
                    if (Model.Source.RootEntity is IFirmwareVersionsAwareComponentContainer firmwareProvide && firmwareProvide.FirmwareVersion > raw.MinFwVersionForAes67RawPatchingOverDante)
                    {
                        allow = true;
                        warning = null;
                    }
                    else
                    {
                        allow = false;
                        warning = string.Format(AudioCommonTextKeys.RawPatchOverDanteRequireFwFormat.GetString(), raw.MinFwVersionForAes67RawPatchingOverDante);
                    }
                }
                else
                {
                    allow = true;
                    warning = null;
                }
            }
            else
            {
                allow = false;
                warning = null;
            }

            // Both results are computed before either is assigned, so the permission and the
            // warning are always set as a matching pair.
            AllowAes67RawPatchOnDante = allow;
            Aes67RawPatchOnDanteWarningMessage = warning;
        }

        private void updateCurrentPatchingData()
        {
            CurrentPatchingData = Model.Source.Tapping.EditableState;
        }

        /// <summary>
        /// Mirrors the constructor's subscriptions, looking the same objects up again through
        /// `Model.Source`.
        /// </summary>
        protected override void DisposeComponents()
        {
            if (Model.Source.RootEntity is IProvideDanteInfo danteProvide)
            {
                if (danteProvide.DanteName is INotifyPropertyChanged danteName)
                    danteName.PropertyChanged -= Name_PropertyChanged;
                if (danteProvide.DanteAes67Enable is INotifyPropertyChanged aes67Enable)
                    aes67Enable.PropertyChanged -= aes67Enable_PropertyChanged;
                ((INotifyPropertyChanged)danteProvide).PropertyChanged -= root_PropertyChanged;
            }

            Model.Source.Tapping.PropertyChanged -= tapping_PropertyChanged;
            base.DisposeComponents();
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            // The type comes from the source's `IsAes67Source` flag.
            AoipType = Model.Source.IsAes67Source ? AoipType.Aes67 : AoipType.Dante;
            UpdateErrorStatus();
        }

        /// <summary>
        /// Takes both the severity and its description from `GetErrorStatus`. It is virtual so
        /// derived classes can change how the status is computed.
        /// </summary>
        protected virtual void UpdateErrorStatus()
        {
            ErrorStatus = Model.GetErrorStatus(out var errorDescription);
            ErrorDescription = errorDescription;
        }

        public void Patch(PatchingData patching) => Model.Patch(patching);
    }
}
