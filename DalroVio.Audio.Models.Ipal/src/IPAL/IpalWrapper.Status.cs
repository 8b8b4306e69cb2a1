using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Ipal.IPAL.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using NumericalStateDetails = DalroVio.Audio.Components.Details.NumericalStateDetails;

namespace DalroVio.Audio.Models.Ipal.IPAL
{
    public partial class IpalWrapper
    {
        /// <summary>
        /// The unit's status values (read by the status poll), its spare-area settings (name of the
        /// current preset, the modified flag, the lock password, the DPC warnings switch) and the
        /// limiters' engaged flags. Each takes its limits from the model's state details and is added
        /// as a component of the block.
        /// </summary>
        private void initializeDeviceStatus()
        {
            IProvideStateDetails model = Model;

            Temperature = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ModuleTemperatureStateDescriptor.Instance), "Temperature");
            AddComponent(Temperature);
            TemperaturePercentage = new RemoteComponent<int>(this, new StateDetails<int>(0), "TemperaturePercentage");
            AddComponent(TemperaturePercentage);
            Protection = new RemoteComponent<ProtectionType>(this, model.GetStateDetails<EnumerableStateDetails<ProtectionType>>(ProtectionStateDescriptor.Instance), "Protection");
            AddComponent(Protection);
            MainsPresence = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(MainsPresenceStateDescriptor.Instance), "MainsPresence");
            AddComponent(MainsPresence);
            LastOnOff = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(LastOnOffStateDescriptor.Instance), "LastOnOff");
            AddComponent(LastOnOff);
            Ready = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(ReadyStateDescriptor.Instance), "Ready");
            AddComponent(Ready);
            OnOff = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(OnOffSoftwareStateDescriptor.Instance), "OnOff");
            AddComponent(OnOff);
            PowerSaving = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(PowerSavingStateDescriptor.Instance), "PowerSaving");
            AddComponent(PowerSaving);
            Idle = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(IdleStateDescriptor.Instance), "Idle");
            AddComponent(Idle);
            DPCConnected = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(DPCConnectedStateDescriptor.Instance), "DPCConnected");
            AddComponent(DPCConnected);
            Signal = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(SignalPresenceStateDescriptor.Instance), "Signal");
            AddComponent(Signal);
            ProtectionCount = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ProtectonCountStateDescriptor.Instance), "ProtectionCount");
            AddComponent(ProtectionCount);
            LoadImpedance = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(LoadImpedanceStateDescriptor.Instance), "LoadImpedance");
            AddComponent(LoadImpedance);
            MaxOutputVoltage = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(MaxOutputVoltageStateDescriptor.Instance), "MaxOutputVoltage");
            AddComponent(MaxOutputVoltage);

            ClipLimiterEnable = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(ClipLimiterEnableStateDescriptor.Instance), "ClipLimiterEnable");
            AddComponent(ClipLimiterEnable);
            PowerLimiterEnable = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(PowerLimiterEnableStateDescriptor.Instance), "PowerLimiterEnable");
            AddComponent(PowerLimiterEnable);
            CurrentClampEnable = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(CurrentClampEnableStateDescriptor.Instance), "CurrentClampEnable");
            AddComponent(CurrentClampEnable);
            CurrentLimiterEnable = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(CurrentLimiterEnableStateDescriptor.Instance), "CurrentLimiterEnable");
            AddComponent(CurrentLimiterEnable);
            ThermalLimiterEnable = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(ThermalLimiterEnableStateDescriptor.Instance), "ThermalLimiterEnable");
            AddComponent(ThermalLimiterEnable);
            ExcursionLimiterEnable = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(ExcursionLimiterEnableStateDescriptor.Instance), "ExcursionLimiterEnable");
            AddComponent(ExcursionLimiterEnable);
            VoltageRMSLimiterEnable = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(VoltageRMSLimiterEnableStateDescriptor.Instance), "VoltageRMSLimiterEnable");
            AddComponent(VoltageRMSLimiterEnable);

            ExternalGain = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ExternalGainStateDescriptor.Instance), "ExternalGain");
            AddComponent(ExternalGain);

            // The spare-area settings: the lock password and the DPC warnings switch are sent when
            // edited; the preset name and the modified flag are written by the entity itself.
            LockPassword = new StringComponent(this, GetStateDetails<string>(StateDetailsEnum.LockPassword), onLockPasswordUpdateRequired, IsNotInitializing, "LockPassword");
            AddComponent(LockPassword);
            CurrentPresetName = new RemoteComponent<string>(this, new StateDetails<string>(string.Empty), "CurrentPresetName");
            AddComponent(CurrentPresetName);
            CurrentPresetNumber = new RemoteComponent<int>(this, new StateDetails<int>(0), "CurrentPresetNumber");
            AddComponent(CurrentPresetNumber);
            PresetModified = new RemoteComponent<bool>(this, new BooleanStateDetails(false), "PresetModified");
            AddComponent(PresetModified);
            DisableDpcWarnings = new RemoteableComponent.WithCommand<bool>(this, new BooleanStateDetails(false), onDisableDpcWarningsRaised, IsNotInitializing, "DisableDpcWarnings");
            AddComponent(DisableDpcWarnings);
        }
    }
}
