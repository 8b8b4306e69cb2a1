using DalroVio.BaseImplementations;
using System.Net;

namespace DalroVio.Network
{
	/// <summary>
	/// Class define a local availables nic.
	/// </summary>
	public class NICDetails : PropertyChangedBase
	{
		#region Members

		/// <summary>
		/// The m ip available manager.
		/// </summary>
		private readonly IPAvailablesManager m_ipAvailableManager;

		/// <summary>
		/// The m description.
		/// </summary>
		private string m_description;

		/// <summary>
		/// The m is dante interface.
		/// </summary>
		private bool m_isDanteInterface;

		/// <summary>
		/// The m name.
		/// </summary>
		private string m_name;

		/// <summary>
		/// The m state.
		/// </summary>
		private NICState m_state;

		#endregion Members

		#region Properties

		/// <summary>
		/// Nic name
		/// </summary>
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				// Setting the same value raises no change notification, and this is true of every
				// setter in this class.
				if (m_name == value)
				{
					return;
				}

				m_name = value;

				OnPropertyChanged("Name");
			}
		}

		/// <summary>
		/// Nic description
		/// </summary>
		public string Description
		{
			get
			{
				return m_description;
			}
			set
			{
				if (m_description == value)
				{
					return;
				}

				m_description = value;

				OnPropertyChanged("Description");
			}
		}

		/// <summary>
		/// Nic id
		/// </summary>
		public string ID { get; }

		/// <summary>
		/// Nic address.
		/// </summary>
		public string Address { get; }

		/// <summary>
		/// Gets the subnetmask for IP AddressRange.
		/// </summary>
		public IPAddress NetMask { get; }

		/// <summary>
		/// Get/Set Nic state.
		/// </summary>
		public NICState Status
		{
			get
			{
				return m_state;
			}
			set
			{
				if (m_state == value)
				{
					return;
				}

				m_state = value;

				OnPropertyChanged("Status");
			}
		}

		/// <summary>
		/// Nic type.
		/// </summary>
		public NICType Type { get; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is dante interface.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is dante interface; otherwise, <c>false</c>.
		/// </value>
		public bool IsDanteInterface
		{
			get
			{
				return m_isDanteInterface;
			}
			set
			{
				// Only UDP interfaces can carry the Dante flag. On a serial entry the setter does
				// nothing.
				if (Type != NICType.UDP)
				{
					return;
				}

				if(m_isDanteInterface == value)
				{
					return;
				}


				m_isDanteInterface = value;

				OnPropertyChanged("IsDanteInterface");
			}
		}

		/// <summary>
		/// Gets the physical address.
		/// </summary>
		/// <value>
		/// The physical address.
		/// </value>
		public string PhysicalAddress { get; }


		#endregion Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="NICDetails" /> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="name">The name.</param>
		/// <param name="description">The description.</param>
		/// <param name="address">The address.</param>
		/// <param name="status">The status.</param>
		/// <param name="type">The type.</param>
		/// <param name="physicalAddress">The physical address.</param>
		/// <param name="netMask">The subnetmask for IP AddressRange.</param>
		public NICDetails(string id, string name, string description, string address, NICState status, NICType type, string physicalAddress, IPAddress netMask = null)
		{
			ID = id;
			m_name = name;
			m_description = description;
			Address = address;
			m_state = status;
			Type = type;
			PhysicalAddress = physicalAddress;
			NetMask = netMask;

			// The subnet helper is built only when there is a mask and a parsable address. Without
			// it, IsIPReachable always returns false.
			if (netMask != null && IPAddress.TryParse(address, out IPAddress parsedAddress))
			{
				// This can throw when the mask is not contiguous, and the exception escapes the
				// constructor.
				m_ipAvailableManager = new IPAvailablesManager(parsedAddress, netMask);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NICDetails"/> class. Created only with the address. Needed for network discovery.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="address">The address.</param>
		/// <param name="status">The status.</param>
		/// <param name="type">The type.</param>
		public NICDetails(string id, string address, NICState status, NICType type) : this(id, string.Empty, string.Empty, address, status, type, string.Empty, null)
		{
		}

		#endregion Constructors

		/// <summary>
		/// Determines whether [is ip reachable] [the specified ip].
		/// </summary>
		/// <param name="address">The ip.</param>
		/// <returns></returns>
		public bool IsIPReachable(IPAddress address)
		{
			// Serial entries and entries without a mask are never reachable.
			return m_ipAvailableManager != null && m_ipAvailableManager.IsIPReachable(address);
		}
	}
}
