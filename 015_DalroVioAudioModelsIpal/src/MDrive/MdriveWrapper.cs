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
	}
}
