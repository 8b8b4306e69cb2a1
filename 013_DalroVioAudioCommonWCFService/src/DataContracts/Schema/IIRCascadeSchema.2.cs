using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	/// <summary>
	/// Only reports whether the IIR cascade can be used.
	/// </summary>
	[DataContract]
	public class IIRCascadeSchema
	{
		[DataMember]
		public BlockAvailability	BlockAvailable		{ get; set; }
	}
}
