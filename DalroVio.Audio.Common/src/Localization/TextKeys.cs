/*
 * Provides one shared AudioCommonTextKeys object, created before TextKeys is first used.
 */
namespace DalroVio.Audio.Common.Localization
{
    public static class TextKeys
    {
        static TextKeys()
        {
            Instance = new AudioCommonTextKeys();
        }

        /// <summary>
        /// Set only by the static constructor.
        /// </summary>
        public static AudioCommonTextKeys Instance { get; private set; }
    }
}
