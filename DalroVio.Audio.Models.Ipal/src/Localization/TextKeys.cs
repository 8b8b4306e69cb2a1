/*
 * Supplies fixed string keys for texts such as alert titles, labels, tooltips and speaker
 * parameter names, exposed as static read-only properties that each return one string literal. The
 * class holds no state, so any property can be read at any time and in any order.
 */
namespace DalroVio.Audio.Models.Ipal.Localization
{
    /// <summary>
    /// Each key starts with a category prefix in capitals and an underscore, such as COMMON_,
    /// TITLE_, LABEL_, TOOLTIP_, SPEAKER_, DESCRIPTION_ or MSG_. In most keys the prefix is
    /// followed by the property name. Changing a literal changes the key that every caller
    /// receives, while renaming a property leaves the key unchanged.
    /// </summary>
    public static class TextKeys
    {
        /// <summary>
        /// These are expression-bodied properties rather than const fields. They therefore cannot
        /// be used where C# demands a compile-time constant, such as attribute arguments or switch
        /// case labels.
        /// </summary>
        public static string FwUpdateAlertTitle => "COMMON_FwUpdateAlertTitle";
        public static string FwUpdateAlertMessage => "COMMON_FwUpdateAlertMessage";
        public static string AttackTime => "COMMON_AttackTime";
        public static string AttackReleaseTime => "COMMON_AttackReleaseTime";
        public static string ReleaseTime => "COMMON_ReleaseTime";
        public static string HoldTime => "COMMON_HoldTime";
        public static string Attenuation => "COMMON_Attenuation";
        public static string ImpedanceControl => "COMMON_ImpedanceControl";
        public static string ActiveRe => "COMMON_ActiveRe";
        public static string FirstOrderHighPass => "COMMON_FirstOrderHighPass";
        public static string ProportialGain => "COMMON_ProportialGain";
        public static string IntegralGain => "COMMON_IntegralGain";
        public static string DerivativeGain => "COMMON_DerivativeGain";
        public static string FirstOrderLowPass => "COMMON_FirstOrderLowPass";
        public static string InductanceControl => "COMMON_InductanceControl";
        public static string ActiveInductance => "COMMON_ActiveInductance";
        /// <summary>
        /// Here the property name and the key differ: the property ends in Title, while the key
        /// carries TITLE_ as its prefix. The key therefore cannot be built by copying the property
        /// name after a prefix.
        /// </summary>
        public static string InsterPwdTitle => "TITLE_InsterPwd";
        public static string ChangePwdTitle => "TITLE_ChangePwd";
        public static string DPC => "COMMON_DPC";
        public static string DisableDpcWarnings => "LABEL_DisableDpcWarnings";
        /// <summary>
        /// Tooltip likewise moves from the end of the property name to the key's TOOLTIP_ prefix.
        /// </summary>
        public static string DisableDpcWarningsTooltip => "TOOLTIP_DisableDpcWarnings";
        public static string Advanced => "COMMON_Advanced";
        public static string PhysicalSpeaker => "COMMON_PhysicalSpeaker";
        public static string ActivationTime => "COMMON_ActivationTime";
        public static string Rp => "COMMON_Rp";
        public static string ExternalKnobAtten => "COMMON_ExternalKnobAtten";
        public static string DisableExternalKnob => "COMMON_DisableExternalKnob";
        public static string SafeModePowerLimiter => "COMMON_SafeModePowerLimiter";
        public static string OverCurrentProtectionThreshold => "COMMON_OverCurrentProtectionThreshold";
        public static string ThieleSmaalParams => "SPEAKER_ThieleSmaalParams";
        public static string ElettroMechanicalParams => "SPEAKER_ElettroMechanicalParams";
        public static string ElectricalModel => "SPEAKER_ElectricalModel";
        public static string LoudspeakerEff => "SPEAKER_LoudspeakerEff";
        public static string Pressure20db => "COMMON_Pressure20db";
        public static string Inductance => "COMMON_Inductance";
        public static string SafetyAtt => "COMMON_SafetyAtt";
        public static string EffProtection => "COMMON_EffProtection";
        public static string Overcurrent => "COMMON_Overcurrent";
        public static string DPCState => "COMMON_DPCState";
        public static string DPCStateDisconnectError => "COMMON_DPCStateDisconnectError";
        public static string Disabled => "COMMON_Disabled";
        public static string Undo => "COMMON_Undo";
        public static string AdvancedView => "COMMON_AdvancedView";
        public static string MonitorView => "COMMON_MonitorView";
        public static string ChangeLockPwd => "COMMON_ChangeLockPwd";
        public static string LockDevice => "COMMON_LockDevice";
        public static string ExternalGain => "COMMON_ExternalGain";
        public static string Information => "COMMON_Information";

        /// <summary>
        /// The keys below this point mostly use prefixes other than COMMON_.
        /// </summary>
        public static string SafeToolTip => "DESCRIPTION_SafeToolTip";
        public static string AveragePower => "LABEL_AveragePower";
        public static string Pressure => "LABEL_Pressure";
        public static string Excursion => "LABEL_Excursion";
        public static string AcouEfficiency => "LABEL_AcouEfficiency";
        public static string NominalImpedance => "LABEL_NominalImpedance";
        public static string Knee => "LABEL_Knee";
        /// <summary>
        /// The title key and the message key for the same prompt share the suffix
        /// AskForDisableSafeMode and differ only by their TITLE_ and MSG_ prefixes.
        /// </summary>
        public static string AskForDisableSafeModeTitle => "TITLE_AskForDisableSafeMode";
        public static string AskForDisableSafeModeMessage => "MSG_AskForDisableSafeMode";
    }
}
