/*
 * Lets the user choose the serial port the audio system communicates through, or turn serial
 * communication off. AvailablePorts keeps a localized off entry at index 0, followed by the port
 * names the operating system reports. Each activation refreshes that list and preselects the
 * host's stored default port if it is present. ApplyOption swaps the audio system's serial link
 * manager to match the selection and stores it as the default. A culture change re-localizes the
 * off entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using Armonia.Common.Localization;
using Armonia.Common.Services;
using Caliburn.Micro;
using DalroVio.Audio.Windows;
using DalroVio.MVVM;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Serial;

namespace Armonia.UI.ViewModels.Options
{
    public class SerialPortOptionItem : ValueOptionItem<string>, IActivate
    {
        #region Events

        public event EventHandler<ActivationEventArgs> Activated;

        #endregion

        #region Private fields

        /// <summary>
        /// Index 0 holds the off entry; ApplyOption and OnCultureChanged rely on that position to
        /// tell off apart from a real port.
        /// </summary>
        private readonly BindableCollection<string> m_AvailablePorts;
        private bool m_IsActive;

        #endregion

        #region Public properties

        public ReadOnlyCollection<string> AvailablePorts { get; private set; }
        public bool IsActive
        {
            get { return m_IsActive; }
            private set
            {
                if (m_IsActive != value)
                {
                    m_IsActive = value;
                    NotifyOfPropertyChange(() => IsActive);
                }
            }
        }

        #endregion

        #region Constructors and destructor

        public SerialPortOptionItem()
        {
            AvailablePorts = (m_AvailablePorts = new BindableCollection<string>()).AsReadOnly();
            ILocalizationService localizationService = IoC.Get<ILocalizationService>();
            m_AvailablePorts.Add(localizationService.GetResource<string>(TextKeys.Instance.SerialOff));
            Value = m_AvailablePorts.First();
        }
        #endregion

        #region IActivate implementation

        void IActivate.Activate()
        {
            // WasInitialized is false on the first activation and true afterwards, because
            // IsActive is set only after the event is raised.
            if (Activated != null)
                Activated(this, new ActivationEventArgs { WasInitialized = IsActive });

            IsActive = true;
            OnActivated();
        }

        #endregion

        #region Private methods

        private void OnActivated()
        {
            RefreshAvailablePorts();

            IHostApplication hostApp = IoC.Get<IHostApplication>();
            String defaultSerialPort = hostApp.DefaultSerialPort;
            // The stored default is selected only when that port is currently reported; otherwise
            // Value is left unchanged.
            if (m_AvailablePorts.Contains(defaultSerialPort))
                Value = defaultSerialPort;
        }

        #endregion

        #region Public methods

        public void RefreshAvailablePorts()
        {
            // With only the off entry present, port names are appended directly; otherwise the
            // list is rebuilt as the off entry plus a fresh scan, so repeated refreshes don't
            // duplicate ports. Example: [Off, COM1] refreshed while COM1 and COM3 exist becomes
            // [Off, COM1, COM3].
            if (m_AvailablePorts.Count > 1)
            {
                m_AvailablePorts.Clear();
                ILocalizationService localizationService = IoC.Get<ILocalizationService>();
                m_AvailablePorts.Add(localizationService.GetResource<string>(TextKeys.Instance.SerialOff));
            }
            m_AvailablePorts.AddRange(SerialPort.GetPortNames());
        }

        #endregion

        #region Overrides

        protected override void OnCultureChanged(CultureInfo oldValue, CultureInfo newValue)
        {
            base.OnCultureChanged(oldValue, newValue);

            // Update "off" item localization.
            bool wasOff = Value == m_AvailablePorts[0];
            ILocalizationService localizationService = IoC.Get<ILocalizationService>();
            m_AvailablePorts[0] = localizationService.GetResource<string>(TextKeys.Instance.SerialOff);

            RefreshAvailablePorts();
            if (wasOff)
                Value = m_AvailablePorts[0];
        }

        public override void ApplyOption()
        {
            base.ApplyOption();

            IAudioSystemManagementService audioService = IoC.Get<IAudioSystemManagementService>();
            UpdateSerialLinkManagerSettings(audioService.AudioSystem);
        }

        private void UpdateSerialLinkManagerSettings(AudioSystem system)
        {
            IHostApplication hostApp = IoC.Get<IHostApplication>();

            // Search for previous serial link manager
            SerialLinkManager serialPort = GetSerialLinkManager(system);

            // A missing link manager counts as an empty port name, so any non-empty selection
            // differs from it and is applied.
            String serialPortName = serialPort == null ? String.Empty : serialPort.SerialPortName;
            if (Value != null && !Value.Equals(serialPortName))
            {
                // Remove SerialLinkManager if previously attached.
                if (serialPort != null)
                    system.CommunicationManager.RemoveLinkManager(serialPort);

                // If a port is selected, create new instance and add it to the communication manager.
                if (Value != m_AvailablePorts[0] && system != null)
                {
                    serialPort = new SerialLinkManager(Value);
                    system.CommunicationManager.AddLinkManager(serialPort);
                }
                // Store the value as default serial port.
                hostApp.DefaultSerialPort = Value;
            }
        }

        private static SerialLinkManager GetSerialLinkManager(AudioSystem system)
        {
            // Takes the first link manager that is a SerialLinkManager, or null when there is none
            // or no audio system.
            return (system != null)
                ? system.CommunicationManager.LinkManagers.FirstOrDefault(pair => pair.Value is SerialLinkManager).Value as
                  SerialLinkManager
                : null;
        }

        #endregion
    }
}
