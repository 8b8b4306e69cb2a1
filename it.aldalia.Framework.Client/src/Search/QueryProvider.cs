/*
 * A lazily created singleton that loads query descriptions through ConfigFileLoader, with the file
 * extension and prefix set before Load runs.
 */
using System.Windows.Forms;

using it.aldalia.Framework.Commons.Configuration;
using log4net;
using it.aldalia.Util.Xml;

namespace it.aldalia.Framework.Client.Search
{
    /// <summary>
    /// Description of QueryProvider.
    /// </summary>
    public class QueryProvider: ConfigFileLoader<QueryDescription>
    {
        private static QueryProvider _instance;
        private static object _instanceSync = new object();
        public static QueryProvider Instance
        {
            get 
            {
                // Construction, including Load, happens inside the lock, so only one instance is
                // built and the first caller waits for the load.
                lock (_instanceSync)
                {
                    if (_instance == null)
                    {
                        _instance = new QueryProvider();
                    }
                }
                return _instance; 
            }
        }

        protected QueryProvider()
        {
            // These must be set before Load so the loader looks for the right files.
            ConfigFileExtension = "gqd";
            ConfigFilePrefix = "queryconf";
            Load();
        }

        public static string ConfigFileName
        {
            get
            {
                return "queryconf.xml";
            }
        }

    }
}
