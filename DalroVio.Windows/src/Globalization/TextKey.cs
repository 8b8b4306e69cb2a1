/*
 * Pairs a resource key with its LocalizationSource for LocalizationManager.GetResource; both are
 * set only by the constructor, and ToString returns the bare key.
 */
namespace DalroVio.Windows.Globalization
{
    public class TextKey
    {
        public TextKey(string key, LocalizationSource ls)
        {
            this.LocalizationSource = ls;
            this.Key = key;
        }

        public LocalizationSource LocalizationSource { get; private set; }
        public string Key { get; private set; }
        public override string ToString()
        {
            return this.Key;
        }
    }
}
