/*
 * Defines a model on the Duecanali base with fixed voltage limits of 138 at 8 ohms, and 100 or 140
 * at 4 ohms. It adds its own numeric details for the output-current meter descriptor, which take
 * precedence over what the base supplies.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Descriptors;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Models.Duecanali
{
	public class DuecanaliNoDsp4804 : DuecanaliNoDspBasedModel
	{
		/// <summary>
		/// A static table shared by every instance, holding numeric details in amperes for the
		/// output-current meter.
		/// </summary>
		private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetails = new Dictionary<StateDescriptor, IStateDetails>()
		{
			{
				ChannelMeterIOutStateDescriptor.Instance, new NumericalStateDetails(ChannelMeterIOutStateDescriptor.Instance, 0.0, 0.0, 100.0, 2, UnitMeasure.Ampere)
			},
		};

		public DuecanaliNoDsp4804() : base("1204-D4804", "4804") { }

		public override double GetMaxOutputVoltage(ImpedanceLevel impedanceLevel, VoltageClipLevel voltageClipLevel, bool modeTwoOhmEnableStatus)
		{
			switch (impedanceLevel)
			{
				case ImpedanceLevel.Level8Ohm:
					return 138;

				case ImpedanceLevel.Level4Ohm:
					switch (voltageClipLevel)
					{
						case VoltageClipLevel.GlueMode:
							return 100;

						case VoltageClipLevel.PlusMode:
							return 140;
					};
					break;
			};

			return default;
		}

		protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		{
			// The local table is checked first, so its entry wins for that descriptor; any other
			// descriptor is passed on, and the base sets details.
			return m_stateDetails.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
		}
	}
}
