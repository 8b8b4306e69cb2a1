#region Using Directives

using DalroVio.Audio.Common.KDSP;

#endregion Using Directives

namespace DalroVio.Audio.Common.Commands.InputEqualizer
{
	/// <summary>
	/// Reads the layer and mode entry of one input equalizer filter.
	/// </summary>
	public class GetLayersMode : BaseInputEqualizerCommand
	{
		private readonly uint m_FilterId;

        public uint FilterId { get { return m_FilterId; } }

        public override string CommandId { get { return base.CommandId + m_FilterId.ToString(); } }

		public GetLayersMode(DSPChannelIdentifier channel, uint filterId) : base(channel)
		{
			m_FilterId = filterId;
		}
	}
}
