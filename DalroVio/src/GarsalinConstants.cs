/*
 * Holds two shared string values for use elsewhere in the program.
 */
namespace DalroVio
{
	public static class GarsalinConstants
	{
		public const string GARSALIN_MANUFACTURER_ID = "";

		public static readonly string SpeakerPresetDefaultApplication = "nd";
	}
}
