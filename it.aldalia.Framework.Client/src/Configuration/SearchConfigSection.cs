/*
 * A configuration section naming the classes used for searching: an optional search proxy class
 * name and a required data finder search class name. The shared instance is obtained through
 * ConfigurationSingleton.
 */
using System.Configuration;
using it.aldalia.Util.Config;

namespace it.aldalia.Framework.Client.Configuration
{
    public class SearchConfigSection : ConfigurationSection
    {
        public static SearchConfigSection Instance
        {
            get
            {
                return ConfigurationSingleton<SearchConfigSection>.Instance;
            }
        }
        [ConfigurationProperty("searchProxyClassName", IsRequired = false)]
        public string SearchProxyClassName
        {
            get
            {
                return (string)base["searchProxyClassName"];
            }
            set
            {
                base["searchProxyClassName"] = value;
            }
        }

        /// <summary>
        /// Marked required, so reading the section raises a configuration error when the attribute
        /// is absent.
        /// </summary>
        [ConfigurationProperty("dataFinderSearchClassName", IsRequired = true)]
        public string DataFinderSearchClassName
        {
            get
            {
                return (string)base["dataFinderSearchClassName"];
            }
            set
            {
                base["dataFinderSearchClassName"] = value;
            }
        }
    }
}
