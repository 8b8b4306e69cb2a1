using System;
using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	/// <summary>
	/// Fixed sample rate and excepected taps can be communicated back and forth
	/// either for differnt sample rates at input or different sample rates at outputs
	/// MinTaps, MaxTaps will be same in most cases. This can change in future
	/// if there are sample rate vs number of segments restriction
	/// </summary>
	[DataContract]
	public class FIRLimits
	{
		/// <summary>
		/// Each entry pairs one rate with a tap range; e.g. SampleRate 48000, MinTaps 1024 and
		/// MaxTaps 1024 allow exactly 1024 taps.
		/// </summary>
		[DataMember]
		public Int32 SampleRate
		{
			get;
			set;
		}


		[DataMember]
		public Int32 MinTaps
		{
			get;
			set;
		}


		[DataMember]
		public Int32 MaxTaps
		{
			get;
			set;
		}
	}

	[DataContract]
	public class FIRSchema
	{
		/// <summary>
		/// Limits for different sample rates
		/// </summary>
		[DataMember]
		public FIRLimits[] Limits
		{
			// A rate missing from Limits has no range to check against.
			get;
			set;
		}


		[DataMember]
		public double MaxTapValue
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
