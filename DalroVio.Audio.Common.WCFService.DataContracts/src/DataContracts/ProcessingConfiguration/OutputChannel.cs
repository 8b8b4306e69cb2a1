/*
 * Data contract that pairs a channel with its output info, both serialized as members.
 */
using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
	[DataContract]
	public class OutputChannel
	{
		[DataMember]
		public	Channel				Channel						{ get; set; }


		[DataMember]
		public	OutputInfo			Info						{ get; set; }
	}
}
