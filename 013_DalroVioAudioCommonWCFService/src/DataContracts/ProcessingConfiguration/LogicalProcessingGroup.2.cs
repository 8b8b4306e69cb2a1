using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
	/// <summary>
	/// Groups several DSPs under one label and id so they are configured together.
	/// </summary>
	[DataContract]
	public class LogicalProcessingGroup
	{
		#region Members

		[DataMember]
		public string Label { get; set; }


		[DataMember]
		public long UniqueId { get; set; }


		[DataMember]
		public DSP[] DSPs { get; set; }

		#endregion
	}
}
