/*
 * Wraps a DigitalSignalSource and mirrors its tapped device, tapped channel and remote tapping
 * state into its own properties. Each mirrored property raises PropertyChanged only when its value
 * actually changes. The constructor subscribes to change events on the source and on its
 * TappingStatus object, then pulls the current values once. DisposeManagedResources removes both
 * handlers. GetErrorStatus turns the mirrored state into a severity and an optional message, and
 * Patch forwards patching to the source.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Globalization;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Models;
using System.ComponentModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Wrappers
{
    public class DanteSourceWrapper : SourceWrapper
    {
        /// <summary>
        /// This hides the base Source with a typed view. The cast always succeeds because the only
        /// constructor accepts a DigitalSignalSource.
        /// </summary>
        public new DigitalSignalSource Source
        {
            get { return (DigitalSignalSource)base.Source; }
        }

        private string m_tappedChannel;
        /// <summary>
        /// Setting a value equal to the current one returns early, so listeners see no event for
        /// it.
        /// </summary>
        public string TappedChannel { get { return m_tappedChannel; } protected set { if (m_tappedChannel == value) return; m_tappedChannel = value; OnPropertyChanged(nameof(TappedChannel)); } }

        private string m_tappedDevice;
        public string TappedDevice { get { return m_tappedDevice; } protected set { if (m_tappedDevice == value) return; m_tappedDevice = value; OnPropertyChanged(nameof(TappedDevice)); } }

        private RxStatus m_tappingStatus;
        public RxStatus TappingStatus { get { return m_tappingStatus; } protected set { if (m_tappingStatus == value) return; m_tappingStatus = value; OnPropertyChanged(nameof(TappingStatus)); } }

        public DanteSourceWrapper(DigitalSignalSource source) : base(source)
        {
            // The handlers are attached before the first sync, so a change that arrives during
            // construction is still mirrored.
            source.PropertyChanged += source_PropertyChanged;
            source.TappingStatus.PropertyChanged += TappingStatus_PropertyChanged;

            // This initial pull fills the mirrored properties. Without it, they would stay default
            // until the source's first change event.
            UpdateTappedDevice();
            UpdateTappedChannel();
            UpdateTappingStatus();
        }

        /// <summary>
        /// Only the TappedChannel and TappedDevice names are acted on; changes to any other
        /// property of the source are ignored.
        /// </summary>
        void source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(DigitalSignalSource.TappedChannel):
                    UpdateTappedChannel();
                    break;

                case nameof(DigitalSignalSource.TappedDevice):
                    UpdateTappedDevice();
                    break;

                default:
                    break;
            }
        }

        void TappingStatus_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The name is compared against "RemoteState" through nameof. Other TappingStatus
            // property changes do not trigger an update.
            if (e.PropertyName == nameof(Source.TappingStatus.RemoteState))
                UpdateTappingStatus();
        }

        protected override void DisposeManagedResources()
        {
            // Both subscriptions made in the constructor are removed here, so the source's events
            // no longer reach this wrapper once it is disposed.
            Source.PropertyChanged -= source_PropertyChanged;
            Source.TappingStatus.PropertyChanged -= TappingStatus_PropertyChanged;

            base.DisposeManagedResources();
        }

        /// <summary>
        /// The three Update methods are virtual, so subclasses can change how each value is read.
        /// They are called from the constructor and from the change handlers.
        /// </summary>
        protected virtual void UpdateTappedChannel()
        {
            TappedChannel = Source.TappedChannel;
        }

        protected virtual void UpdateTappedDevice()
        {
            TappedDevice = Source.TappedDevice;
        }

        protected virtual void UpdateTappingStatus()
        {
            TappingStatus = Source.TappingStatus.RemoteState;
        }

        /// <summary>
        /// A severity of zero yields a null description. Otherwise the text is the tapped device
        /// name followed by the status description. For example, device "Amp1" gives "Amp1: " plus
        /// that text.
        /// </summary>
        public virtual StatusSeverity GetErrorStatus(out string description)
        {
            StatusSeverity ss = TappingStatus.GetStatusSeverity();
            description = ss == 0 ? null : $"{TappedDevice}: {TappingStatus.GetErrorDesctiption()}";
            return ss;
        }

        /// <summary>
        /// The call goes straight to the source's PatchDanteSync.
        /// </summary>
        public virtual void Patch(PatchingData patching)
        {
            Source.PatchDanteSync(patching);
        }
    }
}
