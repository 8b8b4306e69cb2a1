/*
 * A concrete M-Drive model that passes the string "1.0" to its base.
 */
namespace DalroVio.Audio.Models.Ipal.MDrive
{
	public class MDriveModel : BaseMDriveModel
	{
		public MDriveModel():base("1.0")
		{
		}
	}
}
