/*
 * A configuration section for service clients. It holds a required cache class name, an optional
 * server address and a certificate name that defaults to "localhost". The shared instance comes
 * from ConfigurationSingleton.
 */
using System.Configuration;
using it.aldalia.Util.Config;

namespace it.aldalia.Framework.Client.Configuration
{
    public class ServiceProviderConfigSection : ConfigurationSection
    {
        public static ServiceProviderConfigSection Instance
        {
            get
            {
                return ConfigurationSingleton<ServiceProviderConfigSection>.Instance;
            }
        }

        /// <summary>
        /// Required: the section fails to load if this attribute is missing.
        /// </summary>
        [ConfigurationProperty("serviceClientCacheClassName", IsRequired = true)]
        public string ServiceClientCacheClassName
        {
            get
            {
                return (string)base["serviceClientCacheClassName"];
            }
            set
            {
                base["serviceClientCacheClassName"] = value;
            }
        }

        [ConfigurationProperty("serverAddress", IsRequired = false)]
        public string ServerAddress
        {
            get
            {
                return (string)base["serverAddress"];
            }
            set
            {
                base["serverAddress"] = value;
            }
        }

        /// <summary>
        /// When the attribute is absent, reads return "localhost" instead of null.
        /// </summary>
        [ConfigurationProperty("serverCertificateName", IsRequired = false, DefaultValue = "localhost")]
        public string ServerCertificateName
        {
            get
            {
                return (string)base["serverCertificateName"];
            }
            set
            {
                base["serverCertificateName"] = value;
            }
        }
    }
}
