using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Serial;
using DalroVio.Network.EventArguments;
using DalroVio.Network.Extensions;
using DalroVio.Utilities;
using System;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using PHelpers = DalroVio.Network.Helpers;

namespace DalroVio.Network
{
	/// <summary>
	/// Class pointing to all available nic and caching nic details.
	/// </summary>
	public static class NetworkInterfaceManager
	{
		#region Members

		/// <summary>
		/// The communication manager
		/// </summary>
		private static readonly CommunicationManager m_communicationManager;

		/// <summary>
		/// my context key
		/// </summary>
		private static readonly object m_myContextKey = new object();

		/// <summary>
		/// My available nics.
		/// </summary>
		private static readonly ThreadSafeObservableCollection<NICDetails> m_nicDetails;

		#endregion Members

		#region Initialize

		/// <summary>
		/// Performs initialization operations for this type.
		/// </summary>
		static NetworkInterfaceManager()
		{
			// The static constructor runs on first use of this type and needs CommunicationManager
			// to be registered already.
			m_communicationManager = PIoC.Get<CommunicationManager>();

			m_nicDetails = new ThreadSafeObservableCollection<NICDetails>();
			NicDetails = m_nicDetails.AsReadOnly();

			// The first scan is started before the event handlers are attached; every later change
			// is picked up through those handlers.
			RefreshAvailablePorts();

			m_communicationManager.SerialPortsHandler.SerialPortAdded += serialPortsHandler_SerialPortAdded;
			m_communicationManager.SerialPortsHandler.SerialPortRemoved += serialPortsHandler_SerialPortRemoved;
			m_communicationManager.LinkManagerAdded += CommunicationManager_LinkManagerAdded;
			m_communicationManager.LinkManagerRemoved += CommunicationManager_LinkManagerRemoved;
			NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;
		}

		#endregion Initialize

		#region Handler

		/// <summary>
		/// Occurs when [available ports refreshed].
		/// </summary>
		public static event EventHandler AvailablePortsRefreshed;

		/// <summary>
		/// Gets all nic details.
		/// </summary>
		public static IThreadSafeReadOnlyObservableList<NICDetails> NicDetails { get; }

		/// <summary>
		/// Communication manager_ link manager added.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="LinkManagerAddedEventArgs"/> instance containing the event data.</param>
		private static void CommunicationManager_LinkManagerAdded(object sender, LinkManagerAddedEventArgs e)
		{
			RefreshAvailablePorts();
		}

		/// <summary>
		/// Communication manager_ link manager removed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="LinkManagerRemovedEventArgs"/> instance containing the event data.</param>
		private static void CommunicationManager_LinkManagerRemoved(object sender, LinkManagerRemovedEventArgs e)
		{
			RefreshAvailablePorts();
		}

		/// <summary>
		/// Networks the change_ network address changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private static void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
		{
			// The cached macOS interface names are cleared first, so the refresh below reads names
			// that match the new addresses.
			if (OperatingSystem.IsMacOS())
			{
				PHelpers.MacOSNetworkInterfaceNameResolver.Invalidate();
			}

			RefreshAvailablePorts();
		}

		/// <summary>
		/// serialPortsHandler_ serial port added.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private static void serialPortsHandler_SerialPortAdded(object sender, string e)
		{
			RefreshAvailablePorts();
		}

		/// <summary>
		/// serialPortsHandler_ serial port removed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private static void serialPortsHandler_SerialPortRemoved(object sender, string e)
		{
			RefreshAvailablePorts();
		}

		/// <summary>
		/// Refresh available ports synchronously.
		/// </summary>
		private static void refreshAvailablePortsSync()
		{
			using (var lt = m_nicDetails.Lock.CreateUpgradeableReadToken())
			{
				// An upgradeable read lock lets the rebuild read the list and then add to it or
				// remove from it without another writer getting in between.
				lt.Acquire();

				// This starts as a copy of every known entry. Each entry that is found again is
				// taken out, so whatever is left at the end has disappeared.
				var removedList = m_nicDetails.ToList();

				foreach (NetworkInterface networkInterface in CommunicationManager.GetAvailableNetworkInterfaces()) // enumero le nic disponibili
				{
					foreach (UnicastIPAddressInformation address in CommunicationManager.GetAddressInformations(networkInterface))
					{
						NetworkInterface currentInterface = networkInterface;
						UnicastIPAddressInformation currentAddress = address;

						// A network entry is identified by the pair of adapter id and address. An
						// adapter with several addresses gives one entry per address.
						NICDetails nicDetail = removedList.FirstOrDefault(nic => nic.ID == currentInterface.Id && nic.Address == currentAddress.Address.ToString());

						// We translate the BSD interface name
						// (en6, bridge100, ppp3, …) into the Network Preferences service name
						// (Dante Primary, vBridge100, VPN (IPSec), …) before storing it. On other
						// platforms this is a straight pass-through of the raw CLR values.
						string resolvedName = currentInterface.Name;
						string resolvedDescription = currentInterface.Description;
						if (OperatingSystem.IsMacOS())
						{
							(string n, string d) = PHelpers.MacOSNetworkInterfaceNameResolver.Resolve(currentInterface.Name);
							resolvedName = n;
							resolvedDescription = d;
						}

						// The interface is marked Used when a link manager's key is this address
						// with port 8001.
						NICState state = m_communicationManager.LinkManagers.Any(l => l.Key == currentAddress.Address?.ToString() + ":" + 8001) ? NICState.Used : NICState.Free;

						if (nicDetail != null)
						{
							removedList.Remove(nicDetail);

							nicDetail.Name = resolvedName;
							nicDetail.Description = resolvedDescription;
							nicDetail.Status = state;
						}
						else
						{
							var newNic = new NICDetails(currentInterface.Id,
								resolvedName,
								resolvedDescription,
								address.Address.ToString(),
								state,
								NICType.UDP,
								currentInterface.GetPhysicalAddress().ToString(":"),
								currentAddress.IPv4Mask);

							m_nicDetails.Add(newNic);
						}
					}
				}

				foreach (var port in SerialPort.GetPortNames())
				{
					if (OperatingSystem.IsMacOS() && !PHelpers.MacOSSerialPortFilter.IsUserVisible(port))
						continue;

					/* Check if the port is already present or need to be added / updated*/
					NICDetails nicSerialDetail = removedList.FirstOrDefault(nic => nic.ID == port && nic.Address == port);
					// A serial port is Used only when a serial link manager is keyed by that port
					// name.
					NICState state = m_communicationManager.LinkManagers.Any(l => l.Value is SerialLinkManager && l.Key == port) ? NICState.Used : NICState.Free;

					if (nicSerialDetail != null)
					{
						removedList.Remove(nicSerialDetail);
						nicSerialDetail.Status = state;
					}
					else
					{
						var newNic = new NICDetails(port, port, state, NICType.Serial);
						m_nicDetails.Add(newNic);
					}
				}

				foreach (NICDetails nic in removedList)
				{
					// The Dante flag is cleared on vanished entries before they are removed, so
					// anyone listening gets the change.
					nic.IsDanteInterface = false;
				}

				m_nicDetails.RemoveRange(removedList);
			}

			// The event is raised after the lock is released, so handlers can read NicDetails
			// without deadlocking.
			AvailablePortsRefreshed?.Invoke(null, EventArgs.Empty);
		}

		/// <summary>
		/// Refreshes available networks ports.
		/// </summary>
		public static void RefreshAvailablePorts()
		{
			// Refreshes run on a worker thread. The shared context key stops refreshes from
			// running at the same time, since this is called from many event sources.
			Task.Factory.StartNewRecursive(refreshAvailablePortsSync, m_myContextKey);
		}

		#endregion Handler
	}
}
