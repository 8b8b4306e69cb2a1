using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    /// <summary>
    /// The Dante module of a Flexa amplifier as the Dante info replies report it: name, latency,
    /// sample rate, AES67 and transmit state, PTP settings, the channel configuration and the
    /// network ports of the module. The values change on the device through NetworkApplyHelper,
    /// which compares them with these remote states; they are read-only here.
    /// </summary>
    public class DanteConfiguration : BlockBase
    {
        public const string PTP_SLAVE_ONLY_RESTRICT_ID = "dante_ptpslaveonly";
        public const string DISABLE_TX_RESTRICT_ID = "dante_disabletx";
        public const string FIRMWARE_ACTION_RESTRICT_ID = "dante_firmwareaction";

        public DanteNetworkConfiguration NetworkConfiguration { get; }

        public RemoteComponent<string> Name { get; }
        public RemoteComponent<int> Latency { get; }
        public RemoteComponent<int> CurrentSampleRate { get; }
        public RemoteComponent<List<int>> AvailableSampleRates { get; }
        public RemoteComponent<bool> CurrentAes67Status { get; }
        public RemoteComponent<DanteConfig> Configuration { get; }
        public RemoteComponent<int> PtpDomain { get; }
        public RemoteComponent<int> PtpPriority1 { get; }
        public RemoteComponent<int> PtpPriority2 { get; }
        public RestrictedRemoteComponent<bool> PtpSlaveOnly { get; }
        public RestrictedRemoteComponent<bool> CurrentDisableTx { get; }

        /// <summary>
        /// Restricted on devices whose Dante firmware cannot be switched to another channel
        /// configuration.
        /// </summary>
        public RestrictedRemoteComponent<bool> GetAvailableFirmwareAction { get; }

        /// <summary>
        /// The PTP domain can change only on a module that reported one.
        /// </summary>
        public bool CanChangePtpDomain { get; private set; }

        public DanteConfiguration(string blockId, IComponentContainer parent) : base(blockId, parent)
        {
            NetworkConfiguration = new DanteNetworkConfiguration("NetworkConfiguration", this);
            AddBlock(NetworkConfiguration);

            Name = Add(new RemoteComponent<string>(this, new StateDetails<string>(string.Empty), "Name"));
            Latency = Add(new RemoteComponent<int>(this, new StateDetails<int>(0), "Latency"));
            CurrentSampleRate = Add(new RemoteComponent<int>(this, new StateDetails<int>(0), "SampleRate"));
            AvailableSampleRates = Add(new RemoteComponent<List<int>>(this, new StateDetails<List<int>>(new List<int>()), "AvailableSampleRates"));
            CurrentAes67Status = Add(new RemoteComponent<bool>(this, new StateDetails<bool>(false), "Aes67"));
            Configuration = Add(new RemoteComponent<DanteConfig>(this, new StateDetails<DanteConfig>(DanteConfig.Disabled), "Configuration"));
            PtpDomain = Add(new RemoteComponent<int>(this, new StateDetails<int>(0), "PtpDomain"));
            PtpPriority1 = Add(new RemoteComponent<int>(this, new StateDetails<int>(0), "PtpPriority1"));
            PtpPriority2 = Add(new RemoteComponent<int>(this, new StateDetails<int>(0), "PtpPriority2"));
            PtpSlaveOnly = Add(new RestrictedRemoteComponent<bool>(this, PTP_SLAVE_ONLY_RESTRICT_ID, new StateDetails<bool>(false), "PtpSlaveOnly"));
            CurrentDisableTx = Add(new RestrictedRemoteComponent<bool>(this, DISABLE_TX_RESTRICT_ID, new StateDetails<bool>(false), "DisableTx"));
            GetAvailableFirmwareAction = Add(new RestrictedRemoteComponent<bool>(this, FIRMWARE_ACTION_RESTRICT_ID, new StateDetails<bool>(false), "AvailableFirmwareAction"));
        }

        private T Add<T>(T component) where T : DalroVio.Entities.Components.IComponent
        {
            AddComponent(component);
            return component;
        }

        /// <summary>
        /// Asks the device which Dante firmwares it can load (the reply is handled as the device's
        /// other replies are).
        /// </summary>
        public void RefreshDanteAvailableFirmwares()
        {
            InvokeCommandSynchronous(new DalroVio.Audio.Common.Flexa.Commands.GetAvailableDanteFirmwareCommand(), out _);
        }

        /// <summary>
        /// Copies the values a Dante info reply carries; a value the reply leaves out (null, or an
        /// empty name or list) keeps its last state. It always returns true.
        /// </summary>
        public bool GetDanteInfoOperationHandler(GetDanteInfoOperation operation, DanteParams askedFor)
        {
            if (!string.IsNullOrEmpty(operation.Name))
                Name.UpdateRemoteState(operation.Name);
            if (operation.Latency.HasValue)
                Latency.UpdateRemoteState(operation.Latency.Value);
            if (operation.CurrentSampleRate.HasValue)
                CurrentSampleRate.UpdateRemoteState(operation.CurrentSampleRate.Value);
            if (operation.AvailableSampleRates != null && operation.AvailableSampleRates.Count > 0)
                AvailableSampleRates.UpdateRemoteState(new List<int>(operation.AvailableSampleRates));
            if (operation.Aes67Status.HasValue)
                CurrentAes67Status.UpdateRemoteState(operation.Aes67Status.Value);
            if (operation.DisableTxStatus.HasValue)
                CurrentDisableTx.UpdateRemoteState(operation.DisableTxStatus.Value);
            if (operation.PtpDomain.HasValue)
            {
                PtpDomain.UpdateRemoteState(operation.PtpDomain.Value);
                CanChangePtpDomain = true;
            }
            if (operation.PtpPriority1.HasValue)
                PtpPriority1.UpdateRemoteState(operation.PtpPriority1.Value);
            if (operation.PtpPriority2.HasValue)
                PtpPriority2.UpdateRemoteState(operation.PtpPriority2.Value);
            if (operation.PtpSlaveOnly.HasValue)
                PtpSlaveOnly.UpdateRemoteState(operation.PtpSlaveOnly.Value);

            return NetworkConfiguration.GetDanteInfoOperationHandler(operation, askedFor);
        }
    }
}
