using System.Collections.ObjectModel;
using System.Net;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Extensions;
using System.Collections.Generic;

namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Represents the status of a KAESOP device.
	/// </summary>
	public class KAESOPStatus
	{
		private readonly AES3StreamStatus[] m_AES3Statuses;
		private readonly IPAddress m_Gateway;
		private readonly IPAddress m_IPAddress;
		private readonly PhysicalAddress m_MacAddress;
		private readonly RJ45Status[] m_PortsStatus;
		private readonly int m_State;
		private readonly IPAddress m_SubnetMask;

		/// <summary>
		/// Gets the type of AES3 decoder 1.
		/// </summary>
		public AES3DecoderType AES3Decoder1 => (AES3DecoderType)(m_State & 3);

		/// <summary>
		/// Gets the type of AES3 decoder 2.
		/// </summary>
		public AES3DecoderType AES3Decoder2 => (AES3DecoderType)((m_State >> 2) & 3);

		/// <summary>
		/// Gets the type of DAC.
		/// </summary>
		public DACType DAC => (DACType)((m_State >> 4) & 1);

		/// <summary>
		/// Gets the IP address.
		/// </summary>
		public IPAddress IPAddress => m_IPAddress;

		/// <summary>
		/// Gets the subnet mask.
		/// </summary>
		public IPAddress SubnetMask => m_SubnetMask;

		/// <summary>
		/// Gets the gateway IP address.
		/// </summary>
		public IPAddress Gateway => m_Gateway;

		/// <summary>
		/// Gets the MAC address.
		/// </summary>
		public PhysicalAddress MacAddress => m_MacAddress;

		/// <summary>
		/// Gets a collection of AES3 stream statuses.
		/// </summary>
		public ReadOnlyCollection<AES3StreamStatus> AES3StreamStatuses => m_AES3Statuses.AsReadOnly();

		/// <summary>
		/// Gets a collection of port statuses.
		/// </summary>
		public ReadOnlyCollection<RJ45Status> PortStatuses => m_PortsStatus.AsReadOnly();

		/// <summary>
		/// Initializes a new instance of the <see cref="KAESOPStatus"/> class
		/// </summary>
		public KAESOPStatus(int hardwareState, IPAddress address, IPAddress subnetMask, IPAddress gateway, PhysicalAddress macAddress, RJ45LinkState[] linkStates, AES3StreamStatus[] statusesAES3)
		{
			m_State = hardwareState;

			m_IPAddress = address;
			m_SubnetMask = subnetMask;
			m_Gateway = gateway;
			m_MacAddress = macAddress;

			m_PortsStatus = new RJ45Status[linkStates.Length];
			// The port flags start at bit 5, with 2 bits per port: presence first, then AES3
			// support. Port 0 uses bits 5–6 and port 1 uses bits 7–8.
			int bitOffset = 5;
			int state;
			for (int i = 0; i < m_PortsStatus.Length; i++)
			{
				state = (m_State >> bitOffset) & 3;
				m_PortsStatus[i] = new RJ45Status(
					(state & 1).ToBoolean(),
					(state & 2).ToBoolean(),
					linkStates[i]);
				bitOffset += 2;
			}

			// this is done since we're forcing AES3IN1 and AES3IN2 to correspond to RJ45LinkA/B, instead of C/D, while the KAESOP
			// hardware actually lets you plug A -> C (or A -> D). this issue came up on KFR 2.13 when constantly checking for A/B/C/D status in
			// KAESOP - they would be backwards

			// this is probably an issue with how the KAESOP C/D input routing is set - it doesn't let us NOT choose to decode from a specific link.
			if (m_PortsStatus[0].SupportsAES3)
			{
				RJ45LinkState linkC = m_PortsStatus[2].LinkState;
				m_PortsStatus[2] = new RJ45Status(m_PortsStatus[2].IsPresent, m_PortsStatus[2].SupportsAES3, m_PortsStatus[0].LinkState);
				m_PortsStatus[0] = new RJ45Status(m_PortsStatus[0].IsPresent, m_PortsStatus[0].SupportsAES3, linkC);
			}

			if (m_PortsStatus[1].SupportsAES3)
			{
				RJ45LinkState linkD = m_PortsStatus[3].LinkState;
				m_PortsStatus[3] = new RJ45Status(m_PortsStatus[3].IsPresent, m_PortsStatus[3].SupportsAES3, m_PortsStatus[1].LinkState);
				m_PortsStatus[1] = new RJ45Status(m_PortsStatus[1].IsPresent, m_PortsStatus[1].SupportsAES3, linkD);
			}

			// The AES3 stream array is stored without copying.
			m_AES3Statuses = statusesAES3;
		}
	}
}
