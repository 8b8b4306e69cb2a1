/*
 * Exposes CURRENT_PRESET, a static, writable int field set to 0xFF.
 */
namespace DalroVio.Audio.Windows.Presets
{
    public class Constants
    {
        public Constants()
        {
        }

        public static int CURRENT_PRESET = 0xFF;
    }
}
