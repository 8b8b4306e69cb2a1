/*
 * Defines the K10 variant, which passes "10" to the base model. It keeps its own static table of
 * state details covering maximum output voltage, maximum mains current, output voltage level, and
 * measured output current and voltage. TryExtractStateDetails checks this table first and falls
 * back to the base lookup only when the descriptor is absent.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Getters;
using DalroVio.Audio.Components.Captions;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Components;
using DalroVio.Audio.Models.Components.Captions;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Core;
using DalroVio.Entities.Core.Events.Components;
using DalroVio.Entities.Session.Local.Gateways.LocalGatewayCommands;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Globalization;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.KSeries
{
	using Entities = DalroVio.Entities;

	public class K10Model : BaseKModel
	{
		#region Fields

		/// <summary>
		/// Separate from the base class's private register of the same name; the static constructor
		/// fills it once.
		/// </summary>
		private static readonly Dictionary<Entities.Components.StateDescriptor, Entities.Components.IStateDetails>
			m_StateDetailsRegister;
		#endregion

		#region Constructors

		static K10Model()
		{
			m_StateDetailsRegister = new Dictionary<Entities.Components.StateDescriptor, IStateDetails>();
			// Dictionary.Add throws on a duplicate key, so each descriptor can be registered only
			// once here; the numeric arguments are passed to the details objects as given.
			m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 200, 40, 200, 1, 10, UnitMeasure.Volt));
			m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15, 32, 1, 5, UnitMeasure.Ampere));
			// Only this variant registers an output voltage level entry; K20Model has none.
			m_StateDetailsRegister.Add(OutputVoltageLevelStateDescriptor.Instance, new Audio.Components.Details.DiscreteStateDetails(OutputVoltageLevelStateDescriptor.Instance, 0, 0, 128));
			m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new Models.Components.Details.NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0, 0, 125, 0.84, UnitMeasure.Ampere));
			m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new Models.Components.Details.NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0, 0, 200, 1.02, UnitMeasure.Volt));
		}

		public K10Model() : base("10") { }

		#endregion

		#region BaseRemoteableEntityModel Members


		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			// The || stops at the first hit; on a miss, the base call overwrites the null that the
			// first lookup left in details.
			return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
		}

		#endregion
	}
}
