using System.Net.NetworkInformation;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Components.Details
{
	/// <summary>
	/// Details of a MAC address state: any physical address is allowed, the given one by default.
	/// </summary>
	public class MACAddressStateDetails : StateDetails<PhysicalAddress>
	{
		public MACAddressStateDetails(StateDescriptor descriptor, PhysicalAddress defaultValue)
			: base(descriptor, defaultValue)
		{
		}
	}
}
