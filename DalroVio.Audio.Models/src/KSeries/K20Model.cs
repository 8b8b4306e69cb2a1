/*
 * Defines the K20 model with a 225 V ceiling for the maximum and measured output voltage, its own
 * voltage conversion factor and a factor of 1 for current, instead of the base's 200 V entries.
 * Entries missing from its register, such as the output voltage level and the equalizer delay,
 * come from BaseKModel.
 */
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// Marked serializable, unlike K10Model.
	/// </summary>
	[Serializable]
	public class K20Model : BaseKModel
	{
		#region Constructor

		static K20Model()
		{
			// This register is separate from the base register of the same name; a repeated
			// descriptor would make Dictionary.Add throw and fail the type's initialization.
			m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

			//
			// Create state details for amplifier component.
			//

			m_StateDetailsRegister.Add(Components.Descriptors.MaxOutputVoltageStateDescriptor.Instance, new NumericalChangeableStateDetails(Components.Descriptors.MaxOutputVoltageStateDescriptor.Instance, 225.0, 40.0, 225.0, 1.0, 10.0, UnitMeasure.Volt));
			m_StateDetailsRegister.Add(Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, 32.0, 15.0, 32.0, 1.0, 5.0, UnitMeasure.Ampere));
			m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.OutputVoltageStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(Audio.Models.Components.Descriptors.OutputVoltageStateDescriptor.Instance, 0.0, 0.0, 225.0, 1.0666666666666667, UnitMeasure.Volt));
			m_StateDetailsRegister.Add(Audio.Models.Components.Descriptors.OutputCurrentStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(Audio.Models.Components.Descriptors.OutputCurrentStateDescriptor.Instance, 0.0, 0.0, 125 , 1, UnitMeasure.Ampere));
		}

		/// <summary>
		/// With this suffix, Name becomes "K20".
		/// </summary>
		public K20Model() : base("20") { }
		#endregion Constructor

		#region Overrides
		#region IProvideStateDetails

		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			// Entries here shadow the base ones for the same descriptors; the base is consulted
			// only on a miss.
			return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
		}
		#endregion IProvideStateDetails
		#endregion Overrides
		#region Fields

		/// <summary>
		/// Static private dictionary containing state details of the model objects.
		/// </summary>
		private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
	
		#endregion Fields
	}
}
