namespace DalroVio.Audio.Protocols.DSP4.Messages
{
	/// <summary>
	/// Send priorities a request can take beside the 3 (writes) and 6 (reads) BaseOutgoingMessage
	/// gives it. Level 0 is served first; the connection's queue clamps a larger value to its last
	/// level, so LOWEST is served after everything else.
	/// </summary>
	public static class MessagePriority
	{
		public const int LOWEST = int.MaxValue;
	}
}
