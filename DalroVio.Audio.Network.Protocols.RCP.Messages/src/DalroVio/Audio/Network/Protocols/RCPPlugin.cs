/*
 * Exposes two remote control protocol handlers to the plugin host. Both handlers are created once
 * in a static array, so every instance of the plugin shares the same handler objects. The Handlers
 * property yields them in array order, and the constructor only passes the host to the base class.
 */
using DalroVio;
using DalroVio.Plugins;
using DalroVio.Network;
using DalroVio.Audio.Network.Protocols.RCP;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Network.Protocols
{
	[PluginInformation("BAD847C7-3120-46b4-ADA9-B1DD63709ACD", "Garsalin Remote Control Protocols", typeof(ProtocolHandlerPlugin), Author = "Alex Sample", Description = "Protocol handlers for Garsalin remote control protocol", LoadPriority = 130, Signature = "3948A62C0F2AB8568A251B8F592031298C26EE5C94C0E5CB6D3AABAE9BB724B9FB4D393BFB0F60136728E0C94FBCC0A468ABE031CE789BBC3879A94FAAA5D3AD0135233B2CE4B667ED446A4AD9A3551A87B6CE41D708BF8F16F9A0CFC6344787FD8160AA4354F8ADDFF3B1401334EE73FD651FF7C62A815A2D50A5B3B390ECA5", Version = "2.2.4.1")]
	public class RCPPlugin : ProtocolHandlerPlugin
    {
		static readonly IProtocolHandler[] m_Handlers = new IProtocolHandler[] {
			new KSeriesProtocolHandler(),
			new QDSeriesProtocolHandler()
		};

		#region Properties
		public override IEnumerable<IProtocolHandler> Handlers
		{
			get
			{
				// Yielding each element, rather than returning the array itself, means callers
				// cannot cast the result back to an array and replace the shared entries.
				foreach (IProtocolHandler handler in m_Handlers)
					yield return handler;
			}
		}

		#endregion //Properties

		#region Constructors

		protected RCPPlugin(IProtocolHandlerPluginHost host)
			: base(host)
		{
		}

		#endregion //Constructors
	}
}
