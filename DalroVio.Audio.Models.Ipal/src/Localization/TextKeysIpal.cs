/*
 * Maps the labels, titles, tooltips and messages used for IPAL devices to TextKey values by string
 * key name. Every property is expression-bodied, so each read calls getKey afresh. getKey hands
 * the name and the shared source from Helper to the inherited GetKey, so all keys declared here
 * resolve against this assembly's localization source. Key names carry a prefix such as COMMON_,
 * TITLE_, LABEL_, TOOLTIP_, DESCRIPTION_, MSG_ or SPEAKER_, and the whole string must match the
 * table entry. Property names need not equal the key text.
 */
using DalroVio.Audio.Models.Localization;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Ipal.Localization
{
	/// <summary>
	/// Abstract with only static members, so keys are read through the type name. Because it
	/// inherits TextKeysAudioModels, that class's static keys can also be reached through this
	/// type.
	/// </summary>
	public abstract class TextKeysIpal : TextKeysAudioModels
	{
		public static TextKey FwUpdateAlertMessage => getKey("COMMON_FwUpdateAlertMessage");
		public static TextKey AttackTime => getKey("COMMON_AttackTime");
		public static TextKey AttackReleaseTime => getKey("COMMON_AttackReleaseTime");
		public static TextKey ReleaseTime => getKey("COMMON_ReleaseTime");
		public static TextKey HoldTime => getKey("COMMON_HoldTime");
		public static TextKey Attenuation => getKey("COMMON_Attenuation");
		public static TextKey ImpedanceControl => getKey("COMMON_ImpedanceControl");
		public static TextKey ActiveRe => getKey("COMMON_ActiveRe");
		public static TextKey FirstOrderHighPass => getKey("COMMON_FirstOrderHighPass");
		public static TextKey ProportialGain => getKey("COMMON_ProportialGain");
		public static TextKey IntegralGain => getKey("COMMON_IntegralGain");
		public static TextKey DerivativeGain => getKey("COMMON_DerivativeGain");
		public static TextKey FirstOrderLowPass => getKey("COMMON_FirstOrderLowPass");
		public static TextKey InductanceControl => getKey("COMMON_InductanceControl");
		public static TextKey ActiveInductance => getKey("COMMON_ActiveInductance");

		/// <summary>
		/// Both title keys use the TITLE_ prefix, while the property names put Title at the end
		/// instead.
		/// </summary>
		public static TextKey InsterPwdTitle => getKey("TITLE_InsterPwd");
		public static TextKey ChangePwdTitle => getKey("TITLE_ChangePwd");

		public static TextKey DPC => getKey("COMMON_DPC");
		/// <summary>
		/// The label and its tooltip share the DisableDpcWarnings stem and differ only by prefix,
		/// so renaming one means renaming both.
		/// </summary>
		public static TextKey DisableDpcWarnings => getKey("LABEL_DisableDpcWarnings");
		public static TextKey DisableDpcWarningsTooltip => getKey("TOOLTIP_DisableDpcWarnings");

		public static TextKey Advanced => getKey("COMMON_Advanced");
		public static TextKey PhysicalSpeaker => getKey("COMMON_PhysicalSpeaker");
		public static TextKey ActivationTime => getKey("COMMON_ActivationTime");
		public static TextKey Rp => getKey("COMMON_Rp");
		public static TextKey ExternalKnobAtten => getKey("COMMON_ExternalKnobAtten");
		public static TextKey DisableExternalKnob => getKey("COMMON_DisableExternalKnob");
		public static TextKey SafeModePowerLimiter => getKey("COMMON_SafeModePowerLimiter");
		public static TextKey OverCurrentProtectionThreshold => getKey("COMMON_OverCurrentProtectionThreshold");
		/// <summary>
		/// Speaker parameter group headings here use the SPEAKER_ prefix rather than COMMON_.
		/// </summary>
		public static TextKey ThieleSmaalParams => getKey("SPEAKER_ThieleSmaalParams");
		public static TextKey ElettroMechanicalParams => getKey("SPEAKER_ElettroMechanicalParams");
		public static TextKey ElectricalModel => getKey("SPEAKER_ElectricalModel");
		public static TextKey LoudspeakerEff => getKey("SPEAKER_LoudspeakerEff");
		public static TextKey Pressure20db => getKey("COMMON_Pressure20db");
		public static TextKey Inductance => getKey("COMMON_Inductance");
		public static TextKey SafetyAtt => getKey("COMMON_SafetyAtt");
		public static TextKey EffProtection => getKey("COMMON_EffProtection");
		public static TextKey Overcurrent => getKey("COMMON_Overcurrent");
		public static TextKey DPCState => getKey("COMMON_DPCState");
		public static TextKey DPCStateDisconnectError => getKey("COMMON_DPCStateDisconnectError");

		public static TextKey Undo => getKey("COMMON_Undo");
		public static TextKey AdvancedView => getKey("COMMON_AdvancedView");
		public static TextKey MonitorView => getKey("COMMON_MonitorView");
		public static TextKey ChangeLockPwd => getKey("COMMON_ChangeLockPwd");
		public static TextKey LockDevice => getKey("COMMON_LockDevice");
		public static TextKey ExternalGain => getKey("COMMON_ExternalGain");
		public static TextKey Information => getKey("COMMON_Information");
		public static TextKey SafeToolTip => getKey("DESCRIPTION_SafeToolTip");
		public static TextKey AveragePower => getKey("LABEL_AveragePower");
		public static TextKey Pressure => getKey("LABEL_Pressure");
		public static TextKey Excursion => getKey("LABEL_Excursion");
		public static TextKey NominalImpedance => getKey("LABEL_NominalImpedance");
		public static TextKey Knee => getKey("LABEL_Knee");

		/// <summary>
		/// The title and message for the same prompt share one stem under the TITLE_ and MSG_
		/// prefixes.
		/// </summary>
		public static TextKey AskForDisableSafeModeTitle => getKey("TITLE_AskForDisableSafeMode");
		public static TextKey AskForDisableSafeModeMessage => getKey("MSG_AskForDisableSafeMode");

		/// <summary>
		/// Routes every key in this class through Helper.LocalizationSource, which is what binds
		/// them to this assembly's table.
		/// </summary>
		private static TextKey getKey(string keyName) => GetKey(keyName, Helper.LocalizationSource);
	}
}
