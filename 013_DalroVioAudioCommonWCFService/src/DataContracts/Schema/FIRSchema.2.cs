using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	[DataContract]
	public class FIRSchema
	{
		/// <summary>
		/// Holds one entry per supported sample rate, and a channel's rate selects the entry that
		/// bounds its tap count.
		/// </summary>
		[DataMember]
		public FIRLimits[]	Limits			{ get; set; }


		[DataMember]
		public double		MaxTapValue		{ get; set; }


		[DataMember]
		public BlockAvailability BlockAvailable { get; set; }
	}
}
