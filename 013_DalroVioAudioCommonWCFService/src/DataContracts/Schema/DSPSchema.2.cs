using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	[DataContract]
	public class DSPSchema
	{
		/// <summary>
		/// Ids listed here are the only valid values for InputInfo.InputSchemaId.
		/// </summary>
		[DataMember]
		public InputSchema[] Inputs { get; set; }


		[DataMember]
		public OutputSchema[] Outputs { get; set; }


		[DataMember]
		public ChannelSchema InputChannels { get; set; }


		[DataMember]
		public ChannelSchema OutputChannels { get; set; }
		
		
		/// <summary>
		/// Sets the lower and upper bound on how many OutputChannels one InputChannel may hold.
		/// </summary>
		[DataMember]
		public int MinOutputsPerInput { get; set; }
		

		[DataMember]
		public int MaxOutputsPerInput { get; set; }


		[DataMember]
		public string Label { get; set; }


		[DataMember]
		public DSPTypeInfo DSPType { get; set; }
	}
}
