using System;

namespace it.aldalia.Util
{
    /// <summary>
    /// Where the running application is deployed. The data files (configuration, menus) are deployed
    /// beside the application, so the data directory is the application's base directory.
    /// </summary>
    public sealed class AppDeploymentInfo
    {
        private static readonly AppDeploymentInfo _instance = new AppDeploymentInfo();

        private AppDeploymentInfo()
        {
            DataDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        public static AppDeploymentInfo Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Directory of the application's data files.
        /// </summary>
        public string DataDirectory { get; private set; }
    }
}
