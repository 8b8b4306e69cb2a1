/*
 * Defines the K20 variant, which passes "20" to the base model. It registers four state details in
 * its own static table: limits for maximum output voltage and mains current, and conversion
 * factors for measured output voltage and current. Compared with K10Model, the voltage figures use
 * 225 where K10Model uses 200, and there is no output voltage level entry. Lookups check this
 * table before the base model's.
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
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.KSeries 
{
	using Entities = DalroVio.Entities;

	/// <summary>
	/// Static fields are not part of serialized instance data, so the register is rebuilt by the
	/// static constructor rather than carried with an instance.
	/// </summary>
	[Serializable]
	public class K20Model : BaseKModel
	{
		#region Fields

		private static readonly Dictionary<Entities.Components.StateDescriptor, Entities.Components.IStateDetails>
			m_StateDetailsRegister;
		#endregion

		#region Constructors

		static K20Model()
		{
			m_StateDetailsRegister = new Dictionary<Entities.Components.StateDescriptor, IStateDetails>();
			m_StateDetailsRegister.Add(MaxOutputVoltageStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxOutputVoltageStateDescriptor.Instance, 225, 40, 225, 1, 10, UnitMeasure.Volt));
			m_StateDetailsRegister.Add(MaxMainsCurrentStateDescriptor.Instance, new Audio.Components.Details.NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 32, 15, 32, 1, 5, UnitMeasure.Ampere));
			m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new Models.Components.Details.NumericalStateDetailsWithConversionFactor(OutputVoltageStateDescriptor.Instance, 0, 0, 225, 1.0666666666666667, UnitMeasure.Volt));
			// The current conversion factor here is 1, where K10Model uses 0.84.
			m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new Models.Components.Details.NumericalStateDetailsWithConversionFactor(OutputCurrentStateDescriptor.Instance, 0, 0, 125, 1, UnitMeasure.Ampere));
		}

		public K20Model() : base("20"){}

		#endregion

		#region BaseRemoteableEntityModel Members

		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			// Same order as K10Model: this table first, then the base lookup on a miss, which
			// overwrites details.
			return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
		}

		#endregion
	}
}
