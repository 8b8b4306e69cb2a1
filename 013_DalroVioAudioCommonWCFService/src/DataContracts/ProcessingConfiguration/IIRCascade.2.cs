using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
	/// <summary>
	/// Holds only an on or off switch for the IIR cascade.
	/// </summary>
	[DataContract]
	public class IIRCascade
	{
		public bool Enabled { get; set; }
	}
}
