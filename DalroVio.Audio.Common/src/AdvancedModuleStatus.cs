using System.Collections.Generic;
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

		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedModuleStatus"/> class.
		/// </summary>
		public AdvancedModuleStatus(bool ready, byte temperature, ushort idleTime, params AdvancedChannelStatus[] channels)
			: base(ready, temperature, channels)
		{
			m_IdleTime = idleTime;
		}
	}
}
