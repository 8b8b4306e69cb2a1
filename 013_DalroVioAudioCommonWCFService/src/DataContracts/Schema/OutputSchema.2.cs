using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	/// <summary>
	/// Id is the value that OutputInfo.OutputSchemaId refers to.
	/// </summary>
	[DataContract]
	public class OutputSchema
	{
		[DataMember]
		public string					Name						{ get; set; }


		[DataMember]
		public long						Id							{ get; set; }
	}
}
