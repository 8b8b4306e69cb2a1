using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
	/// <summary>
	/// Tells whether a block is fixed in the chain, can be turned on or off, or is absent on this
	/// DSP.
	/// </summary>
	[DataContract]
	public enum BlockAvailability
	{
		[EnumMember]
		AlwaysOn,

		[EnumMember]
		Switchabel,

		[EnumMember]
		NotAvailable
	}
}
