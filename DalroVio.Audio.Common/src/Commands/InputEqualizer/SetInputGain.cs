#region Using Directives

using DalroVio.Audio.Common.KDSP;

#endregion Using Directives

namespace DalroVio.Audio.Common.Commands.InputEqualizer
{
	/// <summary>
	/// Sets the gain of one input equalizer filter, in dB.
	/// </summary>
	public class SetInputGain : BaseInputEqualizerCommand
	{
		private readonly uint m_FilterId;

        public uint FilterId { get { return m_FilterId; } }

        public double Gain { get; private set; }

        public override string CommandId { get { return base.CommandId + m_FilterId.ToString(); } }

		public SetInputGain(DSPChannelIdentifier channel, uint filterId, double gain) : base(channel)
		{
			m_FilterId = filterId;
			Gain = gain;
		}
	}
}
