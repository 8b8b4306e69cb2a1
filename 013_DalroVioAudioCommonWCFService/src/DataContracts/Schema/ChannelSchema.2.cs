using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	/// <summary>
	/// Lists the capabilities shared by all input channels or all output channels of a DSP, with
	/// each block reporting its availability.
	/// </summary>
	[DataContract]
	public class ChannelSchema
	{
		[DataMember]
		public int[]					SampleRates				{ get; set; }


		[DataMember]
		public GainSchema				Gain					{ get; set; }


		[DataMember]
		public DelaySchema				Delay					{ get; set; }


		[DataMember]
		public IIRCascadeSchema			IIR						{ get; set; }


		[DataMember]
		public FIRSchema				FIR						{ get; set; }
		

		[DataMember]
		public PolarityInverterSchema	PolarityInverter		{ get; set; }
	}
}
