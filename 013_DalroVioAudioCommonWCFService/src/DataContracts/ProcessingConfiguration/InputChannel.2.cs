using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
	/// <summary>
	/// Holds one DSP input, with its own channel settings and the outputs it is routed to.
	/// </summary>
	[DataContract]
	public class InputChannel
	{
		/// <summary>
		/// Keep track of main characteristics (state of the blocks, sampling rate) for this input.
		/// </summary>
		[DataMember]
		public	Channel				InputCh						{ get; set; }


		/// <summary>
		/// Each output defined in the OutputSchema has one of these.
		/// Some DSP implementations might not allow all inputs to be connected to all the outputs,
		/// some might even requires or forbid some routing.
		/// </summary>
		[DataMember]
		public	OutputChannel[]		OutputChannels				{ get; set; }


		/// <summary>
		/// Info about this input.
		/// </summary>
		[DataMember]
		public	InputInfo			Info						{ get; set; }
	}
}
