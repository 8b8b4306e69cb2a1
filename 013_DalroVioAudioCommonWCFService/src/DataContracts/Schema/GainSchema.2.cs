using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	[DataContract]
	public class GainSchema
	{
		/// <summary>
		/// Upper bound for the gain factor a channel may request.
		/// </summary>
		[DataMember]
		public double					MaxFactor			{ get; set; }


		[DataMember]
		public BlockAvailability		BlockAvailable		{ get; set; }
	}
}
