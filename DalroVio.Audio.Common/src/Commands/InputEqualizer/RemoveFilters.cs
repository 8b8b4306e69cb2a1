#region Using Directives

using System.Collections.Generic;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Extensions;

#endregion Using Directives

namespace DalroVio.Audio.Common.Commands.InputEqualizer
{
	/// <summary>
	/// Removes several input equalizer filters of one channel, in the order given.
	/// </summary>
	public class RemoveFilters : BaseInputEqualizerCommand
	{
		private readonly uint[] m_FilterIdentifiers;

        public IEnumerable<uint> FilterIdentifiers { get { return m_FilterIdentifiers.AsReadOnly(); } }

		public RemoveFilters(DSPChannelIdentifier channel, params uint[] filterIdentifiers) : base(channel)
		{
			m_FilterIdentifiers = filterIdentifiers;
		}
	}
}
