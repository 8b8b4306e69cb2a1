using DalroVio.Plugins;

namespace DalroVio.Network
{
	/// <summary>
	/// Plugin providing protocol extension.
	/// </summary>
	/// <seealso cref="DalroVio.Plugins.Plugin" />
	public abstract class ProtocolExtensionPlugin : Plugin
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProtocolExtensionPlugin" /> class.
		/// </summary>
		/// <param name="host">The host.</param>
		protected ProtocolExtensionPlugin(IPluginHost host) : base(host)
		{
		}
	}
}
