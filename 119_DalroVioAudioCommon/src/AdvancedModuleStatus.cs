using System.Collections.ObjectModel;
using System.Linq;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Represents the advanced status of a module.
	/// </summary>
	public class AdvancedModuleStatus : ModuleStatus
	{
		/// <summary>
		/// This is the raw 16-bit idle time, with no unit conversion applied.
		/// </summary>
		private readonly ushort m_IdleTime;

		/// <summary>
		/// Gets the idle time of the module.
		/// </summary>
		public ushort IdleTime => m_IdleTime;

		/// <summary>
		/// Gets a collection of advanced channel statuses.
		/// </summary>
		public new ReadOnlyCollection<AdvancedChannelStatus> Channels => base.Channels.OfType<AdvancedChannelStatus>().AsList().AsReadOnly();
	}
}
