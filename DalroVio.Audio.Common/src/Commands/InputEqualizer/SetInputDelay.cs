#region Using Directives

using DalroVio.Audio.Common.KDSP;

#endregion Using Directives

namespace DalroVio.Audio.Common.Commands.InputEqualizer
{
	/// <summary>
	/// Sets the delay of one input equalizer filter, in seconds; the advanced flag selects the
	/// advanced delay mode.
	/// </summary>
	public class SetInputDelay : BaseInputEqualizerCommand
	{
		private readonly uint m_FilterId;

        public uint FilterId { get { return m_FilterId; } }

        public double InputDelay { get; private set; }

        public bool Advanced { get; private set; }

        public override string CommandId { get { return base.CommandId + m_FilterId.ToString(); } }

		public SetInputDelay(DSPChannelIdentifier channel, uint filterId, double inputDelay, bool advanced) : base(channel)
		{
			m_FilterId = filterId;
			InputDelay = inputDelay;
			Advanced = advanced;
		}
	}
}
