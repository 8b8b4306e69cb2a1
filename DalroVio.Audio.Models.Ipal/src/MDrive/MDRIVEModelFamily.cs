/*
 * A device family with a fixed GUID string and the description MDRIVE.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Ipal.MDrive
{
	public class MDRIVEModelFamily : DeviceFamily
	{
		public MDRIVEModelFamily() : base("{1BEA4035-DE59-4129-B3D9-387E29957FBD}", null)
		{
			Description = "MDRIVE";
		}
	}
}
