using DalroVio.Audio.Models.Ipal.IPAL;

namespace DalroVio.Audio.Models.Ipal.MDrive
{
	public class MdriveWrapper : IpalWrapper
	{
		/// <summary>
		/// Passes the fixed name "MDRIVE" to the shared wrapper together with the owning device.
		/// </summary>
		public MdriveWrapper(IPAL.IPAL parent):base(parent,"MDRIVE")
		{
		}

		/// <summary>
		/// An M-Drive unit's channel carries the M-Drive limiters, speaker, pressure control and gate.
		/// </summary>
		protected override IPALChannel getChannel()
		{
			return new MDRIVEChannel(this, 0);
		}
	}
}
