using IPALCommon.ProtocolData;

namespace IPALProtocol
{
    /// <summary>
    /// The parameter code a DSP get/set reply names, by which the operations map picks its operation: the
    /// IPALParameters codes of each block. CHANNEL_OUTPUT_GAIN has no code in the sources: it takes the next free
    /// value after the last one.
    /// </summary>
    enum ControllableParameterType : byte
    {
        CHANNEL_PHASE_REVERSED = IPALParameters.Channel.PhaseReversed,
        CHANNEL_DELAY = IPALParameters.Channel.Delay,
        CHANNEL_ENERGY_SAVE_THRESHOLD = IPALParameters.Channel.EnergySaveThreshold,
        CHANNEL_ENERGY_SAVE_ACTIVATION_TIME = IPALParameters.Channel.EnergySaveActivationTime,
        CHANNEL_OVER_CURRENT_PROTECTION_THRESHOLD = IPALParameters.Channel.OverCurrentProtectionThreshold,
        CHANNEL_INTERNAL_GAIN = IPALParameters.Channel.InternalGain,
        CHANNEL_MODE = IPALParameters.Channel.Mode,
        CHANNEL_SAFE_MODE = IPALParameters.Channel.SafeMode,
        CHANNEL_SAFE_MODE_POWER_LIMITER_SET = IPALParameters.Channel.SafeModePowerLimiterSet,
        CHANNEL_RP = IPALParameters.Channel.Rp,
        CHANNEL_GATE_HOLD_TIME = IPALParameters.Channel.GateHoldTime,
        CHANNEL_GATE_THRESHOLD = IPALParameters.Channel.GateThreshold,
        CHANNEL_GATE_ATTENUATION = IPALParameters.Channel.GateAttenuation,

        CROSSOVER_ENABLED = IPALParameters.CrossOverFilter.Enabled,
        CROSSOVER_ALIGN = IPALParameters.CrossOverFilter.Align,
        CROSSOVER_SLOPE = IPALParameters.CrossOverFilter.Slope,
        CROSSOVER_FREQUENCY = IPALParameters.CrossOverFilter.Frequency,

        LIMITER_ENABLED = IPALParameters.Limiter.Enabled,
        LIMITER_THRESHOLD = IPALParameters.Limiter.Threshold,
        LIMITER_GAIN = IPALParameters.Limiter.Gain,
        LIMITER_ATTACK_TIME = IPALParameters.Limiter.AttackTime,
        LIMITER_DECAY_TIME = IPALParameters.Limiter.DecayTime,

        PARAMETRIC_FILTER_ENABLED = IPALParameters.ParametricFilter.Enabled,
        PARAMETRIC_FILTER_TYPE = IPALParameters.ParametricFilter.Type,
        PARAMETRIC_FILTER_FREQUENCY = IPALParameters.ParametricFilter.Frequency,
        PARAMETRIC_FILTER_Q = IPALParameters.ParametricFilter.Q,
        PARAMETRIC_FILTER_GAIN = IPALParameters.ParametricFilter.Gain,
        PARAMETRIC_FILTER_SLOPE = IPALParameters.ParametricFilter.Slope,

        PRESSURE_IMPEDANCE_CTRL_BANDWIDTH = IPALParameters.Pressure.ImpedanceCtrlBandwidth,
        PRESSURE_IMPEDANCE_CTRL_ADDED_RE = IPALParameters.Pressure.ImpedanceCtrlAddedRe,
        PRESSURE_CTRL_BANDWIDTH = IPALParameters.Pressure.PressureCtrlBandwidth,
        PRESSURE_CTRL_SLOPE = IPALParameters.Pressure.PressureCtrlSlope,
        PRESSURE_CTRL_GAIN = IPALParameters.Pressure.PressureCtrlGain,

        VIRTUAL_SPEAKER_SOUND_SPEED = IPALParameters.VirtualSpeaker.SoundSpeed,
        VIRTUAL_SPEAKER_RO_MEDIUM = IPALParameters.VirtualSpeaker.RoMedium,
        VIRTUAL_SPEAKER_SPL = IPALParameters.VirtualSpeaker.SPL,
        VIRTUAL_SPEAKER_RE = IPALParameters.VirtualSpeaker.Re,
        VIRTUAL_SPEAKER_SD = IPALParameters.VirtualSpeaker.Sd,
        VIRTUAL_SPEAKER_REF_EFF = IPALParameters.VirtualSpeaker.RefEff,
        VIRTUAL_SPEAKER_EM_CMS = IPALParameters.VirtualSpeaker.EmCMS,
        VIRTUAL_SPEAKER_EM_MMS = IPALParameters.VirtualSpeaker.EmMMS,
        VIRTUAL_SPEAKER_EM_RMS = IPALParameters.VirtualSpeaker.EmRMS,
        VIRTUAL_SPEAKER_EM_BL = IPALParameters.VirtualSpeaker.EmBL,
        VIRTUAL_SPEAKER_EL_CMES = IPALParameters.VirtualSpeaker.ElCMES,
        VIRTUAL_SPEAKER_EL_LCES = IPALParameters.VirtualSpeaker.ElLCES,
        VIRTUAL_SPEAKER_EL_RE = IPALParameters.VirtualSpeaker.ElRe,

        PHYSICAL_SPEAKER_SOUND_SPEED = IPALParameters.PhysicalSpeaker.SoundSpeed,
        PHYSICAL_SPEAKER_RO_MEDIUM = IPALParameters.PhysicalSpeaker.RoMedium,
        PHYSICAL_SPEAKER_SPL = IPALParameters.PhysicalSpeaker.SPL,
        PHYSICAL_SPEAKER_RE = IPALParameters.PhysicalSpeaker.Re,
        PHYSICAL_SPEAKER_SD = IPALParameters.PhysicalSpeaker.Sd,
        PHYSICAL_SPEAKER_REF_EFF = IPALParameters.PhysicalSpeaker.RefEff,
        PHYSICAL_SPEAKER_EM_CMS = IPALParameters.PhysicalSpeaker.EmCMS,
        PHYSICAL_SPEAKER_EM_MMS = IPALParameters.PhysicalSpeaker.EmMMS,
        PHYSICAL_SPEAKER_EM_RMS = IPALParameters.PhysicalSpeaker.EmRMS,
        PHYSICAL_SPEAKER_EM_BL = IPALParameters.PhysicalSpeaker.EmBL,
        PHYSICAL_SPEAKER_EL_CMES = IPALParameters.PhysicalSpeaker.ElCMES,
        PHYSICAL_SPEAKER_EL_LCES = IPALParameters.PhysicalSpeaker.ElLCES,
        PHYSICAL_SPEAKER_EL_RE = IPALParameters.PhysicalSpeaker.ElRe,

        CHANNEL_OUTPUT_GAIN
    }
}
