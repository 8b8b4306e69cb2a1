/*
 * Combines the HPF, VPeakLimiter, auto-setup sensitivity and gain, and measured impedance
 * providers with an editable AutoSetupMode, a remote IsAutosetuppable flag and StartAutoSetup,
 * which returns nothing, so it reports no result directly.
 */
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Entities.Interfaces
{
  public interface ISupportAutoSetup : IProvideHPF, IProvideVPeakLimiter, IProvideAutoSetupSensitivity, IProvideAutoSetupGain, IProvideMeasuredImpedance
  {
    IEditableComponent<AutoSetupMode> AutoSetupMode { get; }
    IRemoteComponent<bool> IsAutosetuppable { get; }
    void StartAutoSetup();
  }
}
