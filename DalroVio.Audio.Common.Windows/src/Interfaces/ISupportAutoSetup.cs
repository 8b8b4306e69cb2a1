/*
 * Contract for devices that take part in auto setup. It combines the HPF, VPeak limiter,
 * sensitivity, gain and measured impedance providers with an editable mode, a remote flag saying
 * whether auto setup is available, and a call that starts it.
 */
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Windows.Interfaces
{
    public interface ISupportAutoSetup : IProvideHPF, IProvideVPeakLimiter, IProvideAutoSetupSensitivity, IProvideAutoSetupGain, IProvideMeasuredImpedance
    {
        IEditableComponent<AutoSetupMode> AutoSetupMode { get; }
        IRemoteComponent<bool> IsAutosetuppable { get; }

        void StartAutoSetup();
    }
}
