#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Network;

#endregion

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// The part of the K amplifier that its other file leaves out: the constructor that takes the
	/// modules (which sets the read-only fields and the amplifier temperature, followed from the
	/// hottest module), and the network-configuration members of <see cref="Common.Interfaces.IProvideNetworkConfig"/>,
	/// served by the KAESOP board.
	/// </summary>
	public partial class KAmplifier
	{
		#region Constructors
		protected KAmplifier(BaseKModel model, Guid? id, params KModule[] modules)
			: base(model, id, modules)
		{
			m_ModificationsSyncRoot = new Object();
			m_testSysMutes = new List<MuteComponentWrapper>();

			// The amplifier temperature starts from the module temperature's details and follows
			// the hottest module (ModuleTemperature_PropertyChanged).
			Temperature = new RemoteComponent<Double>(this, Modules[0].Temperature.StateDetails, "Temperature");
			TemperaturePercentage = new RemoteComponent<Int32>(this, new RangedStateDetails<Int32>(-1, -1, 1000), "TemperaturePercentage");
			foreach (Module module in Modules)
			{
				module.Temperature.PropertyChanged += ModuleTemperature_PropertyChanged;
			}
			Touched.PropertyChanged += Touched_PropertyChanged;

			initializeComponentsWrappers();
		}
		#endregion

		public RemoteComponent<Int32> TemperaturePercentage
		{
			get;
			private set;
		}

		#region IProvideNetworkConfig Members

		private IPAddress m_hypotheticalIP;
		public IPAddress HypotheticalIP
		{
			get { return m_hypotheticalIP; }
			set
			{
				if (Equals(m_hypotheticalIP, value)) return;

				m_hypotheticalIP = value;
				OnPropertyChanged("HypotheticalIP");
			}
		}

		private Boolean m_isApplyingNetwork;
		public Boolean IsApplyingNetwork
		{
			get { return m_isApplyingNetwork; }
			set
			{
				if (m_isApplyingNetwork == value) return;

				m_isApplyingNetwork = value;
				OnPropertyChanged("IsApplyingNetwork");
			}
		}

		/// <summary>
		/// The AES3 port of the KAESOP board, with its current addressing, while the unit is
		/// reached over Ethernet and has the board (the same condition as <see cref="NetworkConfig"/>);
		/// else none.
		/// </summary>
		public IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> AvailablePortProtocols
		{
			get
			{
				var config = NetworkConfig;
				if (config == null)
				{
					return new Dictionary<PortProtocol, PortProtocolFeatures>();
				}
				return new Dictionary<PortProtocol, PortProtocolFeatures>
				{
					{
						PortProtocol.AES3,
						new PortProtocolFeatures(new NetInterfaceSettings(config.NetworkMode, config.IP, config.Subnet, config.Gateway, null), false, true)
					}
				};
			}
		}

		public Boolean UsesPortsInsteadOfProtocols { get { return false; } }

		/// <summary>
		/// Reads the KAESOP status again, which carries the board's addressing.
		/// </summary>
		public void RefreshNetworkingInfos()
		{
			Operation op;
			InvokeCommandSynchronous(new Common.Commands.KAESOP.GetStatus(), out op, 5000);
		}

		public Boolean SetIPConfiguration(PortProtocol protocol, NetInterfaceSettings netInterfaceSettings)
		{
			if (protocol != PortProtocol.AES3)
				return false;
			KAESOP.SetIPConfiguration(netInterfaceSettings.AddressingConfiguration, netInterfaceSettings.Ip, netInterfaceSettings.SubnetMask, netInterfaceSettings.Gateway);
			return true;
		}

		#endregion
	}
}
