using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	[DataContract]
	public class DelaySchema
	{
		[DataMember]
		public double MaxDelayInSeconds
		{
			// Seconds, not samples; e.g. 0.01 s at 48000 Hz is 480 samples.
			get;
			set;
		}

		/// <summary>
		/// stepping size, separate fine, coarse steppings not supported
		/// </summary>
		[DataMember]
		public double SteppingInSeconds
		{
			get;
			set;
		}


		[DataMember]
		public BlockAvailability BlockAvailable
		{
			get;
			set;
		}
	}
}
