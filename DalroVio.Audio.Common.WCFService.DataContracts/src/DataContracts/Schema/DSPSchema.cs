using System.Runtime.Serialization;
using DalroVio.Audio.Common.WCFService.Common;
using DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	/// <summary>
	/// This provides complete description of functionalities supported by a DSP.
	/// Minimal inputs, minimal outputs, minum outputs per input, maximum outputs per input,
	/// Taplimit information, Gain limit etc...
	/// </summary>
	[DataContract]
	public class DSPSchema
	{
		/// <summary>
		/// Number of inputs the DSP supports Each input will support independent Channel,Fir,Iir, Gain etc..Blocks
		/// </summary>
		[DataMember]
		public InputSchema[] Inputs
		{
			get;
			set;
		}


		[DataMember]
		public OutputSchema[] Outputs
		{
			get;
			set;
		}


		[DataMember]
		public ChannelSchema InputChannels
		{
			// A single ChannelSchema, so every input channel shares one set of limits;
			// OutputChannels likewise covers every output.
			get;
			set;
		}


		[DataMember]
		public ChannelSchema OutputChannels
		{
			get;
			set;
		}


		[DataMember]
		public int MinOutputsPerInput
		{
			// Plain ints that are 0 when unset, so a received 0 may mean the server set nothing.
			get;
			set;
		}


		[DataMember]
		public int MaxOutputsPerInput
		{
			get;
			set;
		}


		[DataMember]
		public string Label
		{
			get;
			set;
		}


		[DataMember]
		public DSPTypeInfo DSPType
		{
			get;
			set;
		}
	}
}
