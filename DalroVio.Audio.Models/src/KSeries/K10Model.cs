/*
 * Defines the K10 model by passing "10" to the base constructor and supplying its own static
 * register of amplifier state details. Lookups check this register first and fall back to the
 * BaseKModel register, so the output equalizer delay, which is registered only in the base, still
 * resolves.
 */
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System.Collections.Generic;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.KSeries
{
	public class K10Model : BaseKModel
	{
		#region Constructor

		static K10Model()
		{
			// This private static field hides the base class's field of the same name, so the base
			// register is left untouched and both exist side by side.
			m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

			//
			// Create state details for amplifier component.
			//

			m_StateDetailsRegister.Add(Components.Descriptors.MaxOutputVoltageStateDescriptor.Instance, new NumericalChangeableStateDetails(Components.Descriptors.MaxOutputVoltageStateDescriptor.Instance, 200.0, 40.0, 200.0, 1.0, 10.0, UnitMeasure.Volt));
			m_StateDetailsRegister.Add(Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, 32.0, 15.0, 32.0, 1.0, 5.0, UnitMeasure.Ampere));
			m_StateDetailsRegister.Add(Components.Descriptors.OutputVoltageLevelStateDescriptor.Instance, new DiscreteStateDetails(Components.Descriptors.OutputVoltageLevelStateDescriptor.Instance, 0, 0, 128 ));
			m_StateDetailsRegister.Add(Components.Descriptors.OutputCurrentStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(Components.Descriptors.OutputCurrentStateDescriptor.Instance, 0.0, 0.0, 125 , 0.84, UnitMeasure.Ampere));
			m_StateDetailsRegister.Add(Components.Descriptors.OutputVoltageStateDescriptor.Instance, new NumericalStateDetailsWithConversionFactor(Components.Descriptors.OutputVoltageStateDescriptor.Instance, 0.0, 0.0, 200.0, 1.02, UnitMeasure.Volt));
		}

		/// <summary>
		/// With this suffix, Name becomes "K10".
		/// </summary>
		public K10Model() : base("10") { }

		#endregion Constructor

		#region Overrides
		#region IProvideStateDetails
		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			// The order of the short-circuit matters: a hit here returns without consulting the
			// base, so these entries shadow the base ones for the same descriptors, while a miss
			// retries the base, which then writes the details.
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
