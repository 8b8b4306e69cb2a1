// Stand-in for the service-side description types of System.ServiceModel.Description that Armonia.WCFService's WCFServicePlugin
// sets up before opening its host (server-side WCF, not served for .NET 10): plain holders of what is set.
using System.Collections.Generic;
using System.ServiceModel.Channels;

namespace System.ServiceModel.Description
{
    public interface IServiceHostBehavior
    {
    }

    public class ServiceHostDescription
    {
        public KeyedByTypeCollection<IServiceHostBehavior> Behaviors { get; } = new KeyedByTypeCollection<IServiceHostBehavior>();
    }

    public class ServiceEndpoint
    {
        public ServiceEndpoint(string contract, Binding binding, string address)
        {
            Contract = contract;
            Binding = binding;
            Address = address;
        }

        public string Contract { get; }

        public Binding Binding { get; }

        public string Address { get; }
    }

    public class ServiceDebugBehavior : IServiceHostBehavior
    {
        public bool IncludeExceptionDetailInFaults { get; set; }
    }

    public sealed class PolicyVersion
    {
        private PolicyVersion(string ns)
        {
            Namespace = ns;
        }

        public string Namespace { get; }

        public static PolicyVersion Policy12 { get; } = new PolicyVersion("http://schemas.xmlsoap.org/ws/2004/09/policy");

        public static PolicyVersion Policy15 { get; } = new PolicyVersion("http://www.w3.org/ns/ws-policy");

        public static PolicyVersion Default => Policy12;
    }

    public class MetadataExporter
    {
        public PolicyVersion PolicyVersion { get; set; } = PolicyVersion.Default;
    }

    public class ServiceMetadataBehavior : IServiceHostBehavior
    {
        public bool HttpGetEnabled { get; set; }

        public MetadataExporter MetadataExporter { get; } = new MetadataExporter();
    }

    public static class MetadataExchangeBindings
    {
        public static Binding CreateMexHttpBinding()
        {
            return new WSHttpBinding(SecurityMode.None);
        }
    }
}
