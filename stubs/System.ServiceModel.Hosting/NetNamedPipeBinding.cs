// Stand-in for System.ServiceModel.NetNamedPipeBinding (no registry serves the named-pipe transport for .NET 10):
// the settings Armonia.WCFService's WCFServicePlugin gives its pipe endpoint.
using System.ServiceModel.Channels;

namespace System.ServiceModel
{
    public enum NetNamedPipeSecurityMode
    {
        None,
        Transport
    }

    public class NetNamedPipeBinding : Binding
    {
        public NetNamedPipeBinding(NetNamedPipeSecurityMode securityMode)
        {
            SecurityMode = securityMode;
        }

        public NetNamedPipeSecurityMode SecurityMode { get; }

        public long MaxReceivedMessageSize { get; set; } = 65536;

        public long MaxBufferPoolSize { get; set; } = 524288;

        public override string Scheme => "net.pipe";

        public override BindingElementCollection CreateBindingElements()
        {
            return new BindingElementCollection();
        }
    }
}
