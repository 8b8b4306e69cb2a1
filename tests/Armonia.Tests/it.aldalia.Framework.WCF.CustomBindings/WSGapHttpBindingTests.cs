using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security.Tokens;
using it.aldalia.Framework.WCF.CustomBindings;
using Xunit;

namespace Armonia.Tests.WcfCustomBindings
{
    public class WSGapHttpBindingTests
    {
        [Fact]
        public void ConfiguredClockSkewReachesMessageSecurityAndBootstrap()
        {
            var binding = new WSGapHttpBinding(SecurityMode.TransportWithMessageCredential);
            new WSGapHttpBindingElement("gap").ApplyConfiguration(binding);
            var skew = TimeSpan.FromMinutes(10);
            Assert.Equal(skew, binding.MaxClockSkew);

            var security = binding.CreateBindingElements().Find<SecurityBindingElement>();
            Assert.Equal(skew, security.LocalClientSettings.MaxClockSkew);
            var sc = security.EndpointSupportingTokenParameters.Endorsing.OfType<SecureConversationSecurityTokenParameters>().Single();
            Assert.Equal(skew, sc.BootstrapSecurityBindingElement.LocalClientSettings.MaxClockSkew);
        }

        [Fact]
        public void MessageSecurityWithoutSecureConversationIsRejected()
        {
            var binding = new WSGapHttpBinding(SecurityMode.TransportWithMessageCredential) { MaxClockSkew = TimeSpan.FromMinutes(1) };
            binding.Security.Message.EstablishSecurityContext = false;
            Assert.Throws<ArgumentException>(() => binding.CreateBindingElements());
            Assert.Null(new WSGapHttpBinding(SecurityMode.Transport).CreateBindingElements().Find<SecurityBindingElement>());
        }
    }
}
