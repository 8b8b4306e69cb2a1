/*
 * Shared constants: a 200 by 20 base size and the preset file extension.
 */
namespace DalroVio.Audio.Windows
{
	public class Constants
	{
		public const double NO_MODEL_BASE_WIDTH = 200;
		public const double NO_MODEL_BASE_HEIGHT = 20;

		public const string PRESET_EXTENSION = ".preset";
	}
}
