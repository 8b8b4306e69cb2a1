using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
	/// <summary>
	/// Channel with optional blocks. If a block is <see langword="null"/>, the relative behavior is NOT to be changed.
	/// </summary>
	[DataContract]
	public class Channel
	{
		/// <summary>
		/// Null leaves polarity as it is, while true or false sets it.
		/// </summary>
		[DataMember]
		public bool? PolarityInverter { get; set; }


		/// <summary>
		/// Null leaves gain unchanged.
		/// </summary>
		[DataMember]
		public double? Gain { get; set; }

		
		[DataMember]
		public double? Delay { get; set; } // In seconds. Processing unit do the rounding, according to actual capabilities.


		[DataMember]
		public FIR FIR { get; set; }


		/// <summary>
		/// Not nullable, so it is always sent and reads 0 when never set.
		/// </summary>
		[DataMember]
		public double SampleRateInHz { get; set; }
	}
}
