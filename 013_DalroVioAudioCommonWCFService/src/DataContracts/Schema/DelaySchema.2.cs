using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	/// <summary>
	/// This class conveys information about the delay block. Delay is always expressed in seconds,
	/// so as to be as much platform independent as possible.
	/// Nevertheless, component suppliers are free to internally round the values to the steps they
	/// can support.
	/// </summary>
	[DataContract]
	public class DelaySchema
	{
		[DataMember]
		public double				MaxDelayInSeconds	{ get; set; }


		/// <summary>
		/// The unit rounds requested delays to this step, e.g. 0.0105 s with a 0.001 s step becomes
		/// 0.010 or 0.011 s.
		/// </summary>
		[DataMember]
		public double				SteppingInSeconds	{ get; set; }


		[DataMember]
		public BlockAvailability	BlockAvailable		{ get; set; }
	}
}
