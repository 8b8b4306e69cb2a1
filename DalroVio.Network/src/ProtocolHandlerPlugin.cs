using DalroVio.Plugins;
using System.Collections.Generic;

namespace DalroVio.Network
{
	/// <summary>
	/// Plugin providing protocol handler.
	/// </summary>
	/// <seealso cref="DalroVio.Plugins.Plugin" />
	public abstract class ProtocolHandlerPlugin : Plugin
	{
		/// <summary>
		/// Gets the handler.
		/// </summary>
		/// <value>
		/// The handler.
		/// </value>
		public abstract IEnumerable<IProtocolHandler> Handlers { get; }

		/// <summary>
		/// Gets the host.
		/// </summary>
		/// <value>
		/// The host.
		/// </value>
		protected new IProtocolHandlerPluginHost Host
		{
			get
			{
				// The cast relies on the constructor, which only accepts an
				// IProtocolHandlerPluginHost.
				return (IProtocolHandlerPluginHost)base.Host;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProtocolHandlerPlugin" /> class.
		/// </summary>
		/// <param name="host">The host.</param>
		protected ProtocolHandlerPlugin(IProtocolHandlerPluginHost host) : base(host)
		{
		}

		/// <summary>
		/// Called when [activate].
		/// </summary>
		protected override void OnActivate()
		{
			// Handlers is read afresh on each activation and deactivation. It should return the
			// same instances both times, or Remove will miss handlers that were added.
			var handlers = Handlers;

			if (handlers != null)
			{
				foreach (var handler in handlers)
				{
					Host.ProtocolManager.Add(handler);
				}
			}

			base.OnActivate();
		}
		
		/// <summary>
		/// Called when [deactivate].
		/// </summary>
		protected override void OnDeactivate()
		{
			var handlers = Handlers;

			if (handlers != null)
			{
				foreach (var handler in handlers)
				{
					Host.ProtocolManager.Remove(handler);
				}
			}

			base.OnDeactivate();
		}
	}
}
