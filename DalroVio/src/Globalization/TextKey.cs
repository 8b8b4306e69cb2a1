using DalroVio.Utilities;

namespace DalroVio.Globalization
{
    // As an assembly can provide multiple translation tables and therefore translation keys (or it may even need to already upon specification)
    // we encapsulate the key in a class that's extremely lightweight and stores its localization source as well.
    public class TextKey
    {
        /// <summary>
        /// Neither key nor source is checked here; a null source fails only when a resource is
        /// looked up.
        /// </summary>
        public LocalizationSource LocalizationSource { get; }
        public string Key { get; }

        public TextKey(string key, LocalizationSource ls)
        {
            this.LocalizationSource = ls;
            this.Key = key;
        }

        public override string ToString()
        {
            // Returns only the key, not the source, so two keys from different tables can print
            // the same.
            return Key;
        }
    }
}
