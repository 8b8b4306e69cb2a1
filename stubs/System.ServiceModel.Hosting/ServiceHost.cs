// Stand-in for System.ServiceModel.ServiceHost and the service-side description types Armonia.WCFService's WCFServicePlugin uses
// (server-side WCF, not served for .NET 10). A host: it records its endpoints and behaviours and follows
// Open/Close through its State, and serves no request (the service class's operations are called directly).
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace System.ServiceModel
{
    public class ServiceHost
    {
        private readonly List<ServiceEndpoint> m_Endpoints = new List<ServiceEndpoint>();

        public ServiceHost(object singletonInstance, params Uri[] baseAddresses)
        {
            SingletonInstance = singletonInstance ?? throw new ArgumentNullException(nameof(singletonInstance));
            BaseAddresses = baseAddresses;
            Description = new ServiceHostDescription();
            // As the real host, a new host holds a debug behaviour that callers look up and set.
            Description.Behaviors.Add(new ServiceDebugBehavior());
        }

        public object SingletonInstance { get; }

        public IReadOnlyList<Uri> BaseAddresses { get; }

        public ServiceHostDescription Description { get; }

        public IReadOnlyList<ServiceEndpoint> Endpoints => m_Endpoints;

        public CommunicationState State { get; private set; } = CommunicationState.Created;

        public ServiceEndpoint AddServiceEndpoint(string implementedContract, Binding binding, string address)
        {
            return addEndpoint(implementedContract, binding, address);
        }

        public ServiceEndpoint AddServiceEndpoint(Type implementedContract, Binding binding, string address)
        {
            return addEndpoint(implementedContract.FullName, binding, address);
        }

        private ServiceEndpoint addEndpoint(string contract, Binding binding, string address)
        {
            if (State != CommunicationState.Created)
                throw new InvalidOperationException("The host's description cannot change once it is opened.");
            var endpoint = new ServiceEndpoint(contract, binding, address);
            m_Endpoints.Add(endpoint);
            return endpoint;
        }

        public void Open()
        {
            if (State != CommunicationState.Created)
                throw new InvalidOperationException("The host can be opened once.");
            State = CommunicationState.Opened;
        }

        public void Close(TimeSpan timeout)
        {
            State = CommunicationState.Closed;
        }
    }
}
