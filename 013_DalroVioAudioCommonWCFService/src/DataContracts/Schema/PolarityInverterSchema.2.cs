using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	/// <summary>
	/// Only reports whether polarity inversion can be used; there are no further limits.
	/// </summary>
	[DataContract]
	public class PolarityInverterSchema
	{
		[DataMember]
		public BlockAvailability		BlockAvailable	{ get; set; }
	}
}
