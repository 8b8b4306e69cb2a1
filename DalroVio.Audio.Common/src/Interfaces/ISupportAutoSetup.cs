using DalroVio.Audio.Common.Enums;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// ISupportAutoSetup
    /// </summary>
    public interface ISupportAutoSetup : IProvideHPF, IProvideVPeakLimiter, IProvideAutoSetupSensitivity, IProvideMeasuredImpedance, IProvideAutoSetupGain
    {
        /// <summary>
        /// Gets or sets the AutoSetupMode
        /// </summary>
        IEditableComponent<AutoSetupMode> AutoSetupMode { get; }

        /// <summary>
        /// Gets the boolean indicating whether the Speaker support the AutoSetup mechanism
        /// </summary>
        IRemoteComponent<bool> IsAutosetuppable { get; }

        /// <summary>
        /// Starts the AutoSetup process
        /// </summary>
        void StartAutoSetup();
    }
}
