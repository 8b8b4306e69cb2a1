using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
	/// <summary>
	/// Base class, containing minimal information on a <see cref="OutputChannel"/>.
	/// </summary>
	[DataContract]
	public class OutputInfo
	{
		[DataMember]
		public	string				Label						{ get; set; }


		/// <summary>
		/// Refers to an OutputSchema Id of the same DSP.
		/// </summary>
		[DataMember]
		public	long				OutputSchemaId				{ get; set; }


		[DataMember]
		public	DeviceInfo			ConnectedTo					{ get; set; }
	}
}
