namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Represents the advanced status of a device channel.
	/// </summary>
	public class AdvancedChannelStatus : ChannelStatus
	{
		/// <summary>
		/// Gets a value indicating whether the clip limiter is active.
		/// </summary>
		public bool IsClipLimiterEnabled { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the gate is active.
		/// </summary>
		public bool IsGateEnabled { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the channel is in idle mode.
		/// </summary>
		public bool IsIdle { get; private set; }

		/// <summary>
		/// Gets a value indicating the measured load impedance of the channel.
		/// </summary>
		public double LoadImpedance { get; private set; }

		/// <summary>
		/// Gets a value indicating the measured input gain of the channel.
		/// </summary>
		public double InputGain { get; private set; }

		/// <summary>
		/// Gets a value indicating the maximum output voltage of the channel.
		/// </summary>
		public double MaximumOutputVoltage { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the channel is in alarm.
		/// </summary>
		public bool IsInAlarm { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the channel is in DSP alarm.
		/// </summary>
		public bool IsInAlarmDSP { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedChannelStatus"/> class.
		/// </summary>
		public AdvancedChannelStatus(
			double attenuation,
			bool muted,
			ProtectionType protection,
			bool signalPresent,
			bool clipLimiter,
			bool gate,
			bool idle,
			double impedance,
			double inputGain,
			double maxOutVoltage,
			bool isInAlarm,
			bool isInAlarmDSP)
			: base(attenuation, muted, protection, signalPresent)
		{
			// All values are stored exactly as passed in, with no range checks. Impedance, gain
			// and voltage are already in their final units.
			IsClipLimiterEnabled = clipLimiter;
			IsGateEnabled = gate;
			IsIdle = idle;
			LoadImpedance = impedance;
			InputGain = inputGain;
			MaximumOutputVoltage = maxOutVoltage;
			IsInAlarm = isInAlarm;
			IsInAlarmDSP = isInAlarmDSP;
		}
	}
}
