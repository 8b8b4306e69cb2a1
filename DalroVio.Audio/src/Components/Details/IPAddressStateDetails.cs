using System.Net;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Components.Details
{
	/// <summary>
	/// Details of an IP address state (an address, a subnet mask or a gateway): any address is
	/// allowed, the given one by default.
	/// </summary>
	public class IPAddressStateDetails : StateDetails<IPAddress>
	{
		public IPAddressStateDetails(StateDescriptor descriptor, IPAddress defaultValue)
			: base(descriptor, defaultValue)
		{
		}
	}
}
