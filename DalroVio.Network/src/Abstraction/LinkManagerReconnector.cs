using DalroVio.Network.Abstraction.Infos;
using System.Diagnostics;

namespace DalroVio.Network.Abstraction
{
	/// <summary>
	/// Defines a mechanism that allows to reconnect to communication interfaces
	/// </summary>
	[DebuggerDisplay("UniqueId = {UniqueId}")]
	public abstract class LinkManagerReconnector
	{
		public string UniqueId { get; }
		protected LinkManagerReconnector(string uniqueId)
		{
			UniqueId = uniqueId;
		}
		/// <summary>
		/// Returns true when this reconnector is the one able to reconnect the given interface, so
		/// Reconnect is called only for it.
		/// </summary>
		public abstract bool IsMyCommunicationInterface(InterfaceInfo interfaceInfo);

		public abstract LinkManager Reconnect(InterfaceInfo interfaceInfo);
	}
}
