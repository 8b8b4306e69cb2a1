/*
 * Hosts one service object over WCF while the plugin is active. Activation links the service's
 * request events to audio system handlers and the audio system's entity events back to the
 * service. It then opens a host with HTTP, metadata and named-pipe endpoints. Deactivation closes
 * the host and removes the same links.
 */
using System;
using DalroVio.Audio.Windows;
using DalroVio.Plugins;
using Armonia.Common;
using System.ServiceModel;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using DalroVio.Entities;
using System.ServiceModel.Description;
using DalroVio.Audio.Common.WCFService;

namespace Armonia.WCFService
{
    /// <summary>
    /// Marks the class as a plugin deriving from the audio suite base type, keyed by the GUID
    /// string.
    /// </summary>
    [PluginInformation("6E314F0A-F850-4CA7-B2C1-6BC97B522732", "Armonia WCFService",
        typeof(AudioSuitePlugin),
        Author = "Jordan Blake", Version = "1.0.0.0",
        Signature = "E2DBABF567CF61D0F54CB69C54C259C01E7DE39A7EF5E5BF8BFA51C1799DDC374E2700D2431F2FE3F9D00BCC9DBD621514FB531B319DFEF04A78595C7674FDE435374BED7CD0AB5D61C816A740BCCC2AD5C7A5C9A1F57D69A7408690413EB1F38605B39947252A8F58BF6B25D158785A70AF6BF908774857CC6779417C96CF54")]
    public class WCFServicePlugin : AudioSuitePlugin
    {
        /// <summary>
        /// Created anew on each activation, so it is null until the first OnActivate.
        /// </summary>
        private ServiceHost m_WCFServiceHost;
        private readonly Uri m_Uri;
        private readonly string m_NetUri;
        /// <summary>
        /// Passing this instance to the host makes every client call, over either binding, reach
        /// this one object, which is why its events are wired only once per activation.
        /// </summary>
        private readonly ArmoniaWCFService m_ArmoniaWCFServiceSingleton = new ArmoniaWCFService();

        protected WCFServicePlugin(IAudioPluginHost host) : base(host) 
        {
            m_Uri = new Uri("http://localhost:8732/Armonia/WCFService/ArmoniaWCFService/");
            m_NetUri = "net.pipe://localhost/Armonia/WCFService/ArmoniaWCFService";
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Client requests raise these events and the audio system's handlers do the work; they
            // are wired before Open so they are in place before any call can arrive.
            m_ArmoniaWCFServiceSingleton.SetProcessingConfigurationInvoked += new EventHandler<Common.SystemSettingsEventArgs>(Host.AudioSystem.WCFSetSystemArchitecture);
            m_ArmoniaWCFServiceSingleton.UpdateProcessingConfigurationInvoked += new EventHandler<Common.SystemSettingsEventArgs>(Host.AudioSystem.WCFUpdateSystemArchitecture);
            m_ArmoniaWCFServiceSingleton.GetSupportedDeviceTypesInvoked += new EventHandler<Common.GetSupportedDeviceTypesEventArgs>(Host.AudioSystem.WCFGetSupportedModel);
            m_ArmoniaWCFServiceSingleton.GetDeviceTypeSchemaInvoked += new EventHandler<Common.GetDeviceTypeSchemaEventArgs>(Host.AudioSystem.WCFGetModelFeatures);
            m_ArmoniaWCFServiceSingleton.GetProcessingConfigurationInvoked += new EventHandler<Common.GetProcessingConfigurationEventArgs>(Host.AudioSystem.WCFGetSystemArchitecture);

            // Reverse direction: entity changes in the audio system are pushed into the service.
            Host.AudioSystem.EntityAdded += new EventHandler<EntityAddedEventArgs>(m_ArmoniaWCFServiceSingleton.OnAudioSystemEntityAdded);
            Host.AudioSystem.EntityRemoved += new EventHandler<EntityRemovedEventArgs>(m_ArmoniaWCFServiceSingleton.OnAudioSystemEntityRemoved);


            // Metadata support on HTTP
            m_WCFServiceHost = new ServiceHost(m_ArmoniaWCFServiceSingleton, m_Uri);
            // Reuses any existing metadata behavior, since the behavior collection rejects a
            // second item of the same type.
            ServiceMetadataBehavior metadataBehavior = m_WCFServiceHost.Description.Behaviors.Find<ServiceMetadataBehavior>();
            if (metadataBehavior == null)
                metadataBehavior = new ServiceMetadataBehavior();
            metadataBehavior.HttpGetEnabled = true;

            // Make sure policies are not output as external resources
            metadataBehavior.MetadataExporter.PolicyVersion = PolicyVersion.Policy15;
            if (!m_WCFServiceHost.Description.Behaviors.Contains(metadataBehavior))
                m_WCFServiceHost.Description.Behaviors.Add(metadataBehavior);
            // A relative address, so the metadata endpoint sits at "mex" under the HTTP base
            // address.
            m_WCFServiceHost.AddServiceEndpoint("IMetadataExchange", MetadataExchangeBindings.CreateMexHttpBinding(), "mex");


            // Default max received message size is 65536 bytes. This is not enough, so we need to increase it.
            var netPipeBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
            // 10485760 is 10 × 1024 × 1024 bytes.
            netPipeBinding.MaxReceivedMessageSize = 10485760; //10 MB
            // Zero turns off buffer pooling, so buffers are allocated per message.
            netPipeBinding.MaxBufferPoolSize = 0;

            var wsBinding = new WSHttpBinding();
            wsBinding.MaxReceivedMessageSize = 10485760; //10 MB
            wsBinding.MaxBufferPoolSize = 0;

            // An empty address places this endpoint at the HTTP base address itself.
            m_WCFServiceHost.AddServiceEndpoint(typeof(IArmoniaWCFService), wsBinding, "");
            // An absolute named-pipe address, so no pipe base address is needed on the host.
            m_WCFServiceHost.AddServiceEndpoint(typeof(IArmoniaWCFService), netPipeBinding, m_NetUri);


            // Keep exception details out of faults returned to clients
            ServiceDebugBehavior debugBehavior = m_WCFServiceHost.Description.Behaviors.Find<ServiceDebugBehavior>();
            debugBehavior.IncludeExceptionDetailInFaults = false;

            // Opening after all endpoints and behaviors are set matters, because the description
            // cannot change once the host is open.
            m_WCFServiceHost.Open();
        }

        protected override void OnDeactivate()
        {
            // Skips closing when the host is not open, since closing a faulted host throws.
            if (m_WCFServiceHost.State == CommunicationState.Opened)
            {
                // A zero timeout gives in-flight calls no time to finish before the host shuts
                // down.
                m_WCFServiceHost.Close(TimeSpan.Zero);
            }

            // Removing a new delegate works because delegates compare equal by target and method,
            // so these undo the subscriptions made in OnActivate.
            m_ArmoniaWCFServiceSingleton.SetProcessingConfigurationInvoked -= new EventHandler<Common.SystemSettingsEventArgs>(Host.AudioSystem.WCFSetSystemArchitecture);
            m_ArmoniaWCFServiceSingleton.UpdateProcessingConfigurationInvoked -= new EventHandler<Common.SystemSettingsEventArgs>(Host.AudioSystem.WCFUpdateSystemArchitecture);
            m_ArmoniaWCFServiceSingleton.GetSupportedDeviceTypesInvoked -= new EventHandler<Common.GetSupportedDeviceTypesEventArgs>(Host.AudioSystem.WCFGetSupportedModel);
            m_ArmoniaWCFServiceSingleton.GetDeviceTypeSchemaInvoked -= new EventHandler<Common.GetDeviceTypeSchemaEventArgs>(Host.AudioSystem.WCFGetModelFeatures);
            m_ArmoniaWCFServiceSingleton.GetProcessingConfigurationInvoked -= new EventHandler<Common.GetProcessingConfigurationEventArgs>(Host.AudioSystem.WCFGetSystemArchitecture);

            Host.AudioSystem.EntityAdded -= new EventHandler<EntityAddedEventArgs>(m_ArmoniaWCFServiceSingleton.OnAudioSystemEntityAdded);
            Host.AudioSystem.EntityRemoved -= new EventHandler<EntityRemovedEventArgs>(m_ArmoniaWCFServiceSingleton.OnAudioSystemEntityRemoved);
        }

    }
}
