using System;
using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	/// <summary>
	/// Defines the processing features supported by single channel
	/// </summary>
	[DataContract]
	public class ChannelSchema
	{
		/// <summary>
		/// A list of ints which are supported Sample Rates for this DSP, units are in Hz
		/// </summary>
		[DataMember]
		public Int32[] SampleRates
		{
			// Rates are whole Hz as Int32, but Channel.SampleRateInHz is a double, so matching one
			// against this list needs a conversion, e.g. 48000.0 to 48000.
			get;
			set;
		}


		[DataMember]
		public GainSchema Gain
		{
			get;
			set;
		}


		[DataMember]
		public DelaySchema Delay
		{
			get;
			set;
		}


		[DataMember]
		public IIRCascadeSchema IIR
		{
			get;
			set;
		}


		[DataMember]
		public FIRSchema FIR
		{
			get;
			set;
		}


		[DataMember]
		public PolarityInverterSchema PolarityInverter
		{
			get;
			set;
		}
	}
}
