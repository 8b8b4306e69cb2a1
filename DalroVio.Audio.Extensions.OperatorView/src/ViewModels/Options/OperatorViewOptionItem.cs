/*
 * Option entry that loads and stores two flags in the plugin configuration's Fields: the web
 * server switch and the startup-status lock. It starts or stops the web worker to match.
 * ReadOption fills the properties from the configuration. ApplyOption writes them back and then
 * acts on the web server. Each Activate raises Activated, marks the item active and rebuilds the
 * list of links that reach the web worker.
 */
using System.Linq;
using System.Net.NetworkInformation;
using Armonia.UI.ViewModels.Options;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.BaseImplementations;
using Caliburn.Micro;
using DalroVio.Plugins;
using DalroVio.Utilities;
using DalroVio.Windows;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.Options
{
    public class OperatorViewOptionItem : ValueOptionItem<bool>, IActivate
    {
        private readonly PluginConfiguration m_configuration;
        private bool m_IsActive;

        public bool IsActive
        {
            get { return m_IsActive; }
            private set
            {
                if (m_IsActive == value) return;
                m_IsActive = value;
                NotifyOfPropertyChange(() => IsActive);
            }
        }

        public bool LockStartupStatus { get; set; }

        public bool IsWebServerEnabled { get; set; }
        public OvWebWorker WebWorker { get; private set; }
        public BindableCollection<WebLink> WebWorkerUrls { get; set; }

        public OperatorViewOptionItem(PluginConfiguration config, OvWebWorker webWorker)
        {
            m_configuration = config;
            WebWorkerUrls = new BindableCollection<WebLink>();
            WebWorker = webWorker;
        }

        /// <summary>
        /// WasInitialized carries the state from before this call: false on the first activation
        /// and true on later ones, since the shown code only ever sets IsActive to true.
        /// </summary>
        public void Activate()
        {
            if (Activated != null)
                Activated(this, new ActivationEventArgs
                {
                    WasInitialized = IsActive
                }
                );

            IsActive = true;
            // Rebuilt on every activation, so interfaces or addresses that changed since the last
            // one are shown.
            ReloadNetworks();
        }

        private void ReloadNetworks()
        {
            // The collection has a public setter and can be replaced with null; then nothing is
            // rebuilt and no notification is raised.
            if (WebWorkerUrls == null)
                return;
            WebWorkerUrls.Clear();
            // When the base address uses the + host, one link is listed for each qualifying local
            // IPv4 address instead of the base address.
            if (WebWorker.BaseAddress == "http://+")
            {
                // Keeps interfaces that are up, are Ethernet or Wi-Fi, and whose names, in any
                // letter case, do not contain virtual or vmware.
                var validInterface = NetworkInterfaceHelper.GetAllNetworkInterfaces()
                    .Where(current => !current.Name.ToLower().Contains("virtualbox") && !current.Name.ToLower().Contains("vmware") &&
                            !current.Name.ToLower().Contains("virtual") 
                            && current.OperationalStatus == OperationalStatus.Up
                            && (current.NetworkInterfaceType == NetworkInterfaceType.Ethernet || current.NetworkInterfaceType == NetworkInterfaceType.Wireless80211));

                foreach (var networkInterface in validInterface)
                {
                    // Only IPv4 addresses are used, so an interface with one IPv4 and two IPv6
                    // addresses adds a single link.
                    var validAddress = networkInterface.GetIPProperties().UnicastAddresses.Where(
                        a => a != null && a.Address != null && a.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                    foreach (var a in validAddress)
                    {
                        var ipAddress = a.Address.ToString();
                        WebWorkerUrls.Add(new WebLink("http://" + ipAddress + ":" + WebWorker.Port));
                    }
                }
            }
            else
            {
                // The base address is used as it is, with a colon and the port appended.
                WebWorkerUrls.Add(new WebLink(WebWorker.BaseAddress + ":" + WebWorker.Port));
            }
            NotifyOfPropertyChange("WebWorkerUrls");
        }

        public override void ApplyOption()
        {
            base.ApplyOption();

            // Each key is updated or added, so the configuration holds both flags after an apply.
            if (m_configuration.Fields.ContainsKey("IsWebServerEnabled"))
                m_configuration.Fields["IsWebServerEnabled"] = IsWebServerEnabled;
            else
                m_configuration.Fields.Add("IsWebServerEnabled", IsWebServerEnabled);
            if (m_configuration.Fields.ContainsKey("LockStartupStatus"))
                m_configuration.Fields["LockStartupStatus"] = LockStartupStatus;
            else
                m_configuration.Fields.Add("LockStartupStatus", LockStartupStatus);
            // Start and stop are requested only when the running state differs from the setting,
            // so applying an unchanged setting leaves the server as it is.
            if (IsWebServerEnabled && !WebWorker.Running)
                WebWorker.StartWebServer();
            else if (!IsWebServerEnabled && WebWorker.Running)
                WebWorker.StopWebServer(10000);
        }

        public override void ReadOption()
        {
            // A missing or null entry is read as false and that false is written back, so after
            // ReadOption both keys hold a value.
            if (m_configuration.Fields.ContainsKey("IsWebServerEnabled") && m_configuration.Fields["IsWebServerEnabled"] != null)
                IsWebServerEnabled = (bool)m_configuration.Fields["IsWebServerEnabled"];
            else
            {
                if (m_configuration.Fields.ContainsKey("IsWebServerEnabled"))
                    m_configuration.Fields["IsWebServerEnabled"] = false;
                else
                    m_configuration.Fields.Add("IsWebServerEnabled", false);
                IsWebServerEnabled = false;
            }

            if (m_configuration.Fields.ContainsKey("LockStartupStatus") && m_configuration.Fields["LockStartupStatus"] != null)
                LockStartupStatus = (bool)m_configuration.Fields["LockStartupStatus"];
            else
            {
                if (m_configuration.Fields.ContainsKey("LockStartupStatus"))
                    m_configuration.Fields["LockStartupStatus"] = false;
                else
                    m_configuration.Fields.Add("LockStartupStatus", false);
                LockStartupStatus = false;
            }
        }

        public event System.EventHandler<ActivationEventArgs> Activated;
    }

}
