using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
	/// <summary>
	/// Enum values follow declaration order, with Other at 0, so new kinds go at the end to keep
	/// existing numbers.
	/// </summary>
	[DataContract]
	public enum DeviceType
	{
		[EnumMember]
		Other,

		[EnumMember]
		Speaker,

		[EnumMember]
		LineArray,

		[EnumMember]
		Cluster,

		[EnumMember]
		Cabinet,

		[EnumMember]
		Input,

		[EnumMember]
		Output,

		[EnumMember]
		DSP,

		[EnumMember]
		MixingConsole,

		[EnumMember]
		Computer,

		[EnumMember]
		AudioAmplifier
	}


	[DataContract]
	public class DeviceInfo
	{
		[DataMember]
		public	string				Label						{ get; set; }

		[DataMember]
		public	string				Description					{ get; set; }

		[DataMember]
		public	long				Id							{ get; set; }

		[DataMember]
		public	DeviceType			Type						{ get; set; }

		/// <summary>
		/// Devices nest through SubDevice, e.g. a cluster holding a cabinet, and null ends the
		/// chain.
		/// </summary>
		[DataMember]
		public	DeviceInfo			SubDevice					{ get; set; }
	}
}
