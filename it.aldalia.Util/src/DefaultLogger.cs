using System;
using System.Reflection;

using log4net;
using log4net.Config;

namespace it.aldalia.Util {
    public class DefaultLogger {
        /// <summary>
        /// The logger is assigned before configuration is attempted, so Logger is non-null even
        /// when XmlConfigurator.Configure throws. That failure is only written to the console, and
        /// the logger then runs with log4net's unconfigured defaults.
        /// </summary>
        static DefaultLogger() {
            //log manager
            logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            try {
                //configurando dinamicamente
                XmlConfigurator.Configure();
            }
            catch (Exception e) {
                //more likely the configuration is missing ...
                Console.WriteLine("DefaultLogger's configuration missing: "+e.Message);
            }
        }

		public static ILog Logger {
            get {
                return logger;
            }
        }

        private static readonly ILog logger;
    }
}
