namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Represents the advanced status of device voltages.
	/// </summary>
	public class AdvancedVoltagesStatus : VoltagesStatus
	{
		/// <summary>
		/// Gets a value indicating the voltage of auxiliary 5V (for Hal).
		/// </summary>
		public double Auxiliary5Voltages { get; private set; }

		/// <summary>
		/// Gets a value indicating the input mains voltage.
		/// </summary>
		public double MainsVoltage { get; private set; }

		/// <summary>
		/// Gets a value indicating the input mains current.
		/// </summary>
		public double MainsCurrent { get; private set; }

		/// <summary>
		/// Gets a value indicating the external voltage, as read from HAL.
		/// </summary>
		public double ExternalVoltage { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the device is in a state where the Auxiliary voltages can be considered to be ok.
		/// </summary>
		public bool IsVAuxOk { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the device is in a state where the bus voltages can be considered to be ok.
		/// </summary>
		public bool IsIGBTOk { get; private set; }

		/// <summary>
		/// This flag reports the boost state in the same way that IsVAuxOk and IsIGBTOk report
		/// theirs.
		/// </summary>
		public bool IsBoostOk { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedVoltagesStatus"/> class.
		/// </summary>
		public AdvancedVoltagesStatus(
			double positiveAuxiliaryVoltage,
			double negativeAuxiliaryVoltage,
			double auxiliary5Voltages,
			double mainsVoltage,
			double mainsCurrent,
			double externalVoltage,
			double[] positiveBusVoltages,
			double[] negativeBusVoltages,
			bool clock,
			bool isVAuxOk,
			bool isIGBTOk,
			bool isBoostOk)
			: base(
						new[] { positiveAuxiliaryVoltage },
						new[] { negativeAuxiliaryVoltage },
						positiveBusVoltages,
						negativeBusVoltages,
						new[] { clock })
		{
			// The base class takes arrays, so the single auxiliary voltages and clock flag are
			// wrapped into one-element arrays. The bus voltage arrays are passed through
			// unchanged.
			Auxiliary5Voltages = auxiliary5Voltages;
			MainsVoltage = mainsVoltage;
			MainsCurrent = mainsCurrent;
			ExternalVoltage = externalVoltage;
			IsVAuxOk = isVAuxOk;
			IsIGBTOk = isIGBTOk;
			IsBoostOk = isBoostOk;
		}
	}
}
