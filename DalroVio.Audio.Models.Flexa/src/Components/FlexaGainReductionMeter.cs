/*
 * A gain-reduction meter: both constructors set DecodeValue and EncodeValue to ConversionHelper's
 * attenuation-dB and linear-gain conversions, then call UpdateRemoteState with the state's default
 * once both conversions are assigned.
 */
using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Models.Flexa.Components
{
	public class FlexaGainReductionMeter : Meter
	{
		public FlexaGainReductionMeter(IComponentContainer container, IStateDetails<double> stateDetails)
			: this(container, stateDetails, "Meter")
		{
		}

		public FlexaGainReductionMeter(IComponentContainer container, IStateDetails<double> stateDetails, string name)
			: base(container, stateDetails, name)
		{
			DecodeValue = ConversionHelper.AttenuationDbToLinearGain;
			EncodeValue = ConversionHelper.LinearGainToAttenuationDb;
			UpdateRemoteState(stateDetails.Default);
		}
	}
}
