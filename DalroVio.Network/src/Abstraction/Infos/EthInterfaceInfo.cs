using System.Net.NetworkInformation;

namespace DalroVio.Network.Abstraction.Infos
{
	/// <summary>
	///     Class that represent the ethernet communication interface listing information.
	/// </summary>
	public class EthInterfaceInfo : InterfaceInfo
	{
		/// <summary>
		///     Constructor of the class.
		/// </summary>
		/// <param name="interface">Network interface.</param>
		/// <param name="address">Unicast address of the interface.</param>
		public EthInterfaceInfo(NetworkInterface @interface, UnicastIPAddressInformation address)
		{
			// The address is stored apart from the interface, so one interface with several
			// unicast addresses can give several entries.
			Interface = @interface;
			Address = address;
		}

		/// <summary>
		///     Network interface.
		/// </summary>
		public NetworkInterface Interface { get; }

		/// <summary>
		///     Unicast address of the interface.
		/// </summary>
		public UnicastIPAddressInformation Address { get; }
	}
}
