/*
 * A WSHttpBinding variant whose message security allows a configurable clock skew between client
 * and service. When WCF builds the message-security element, CreateMessageSecurity takes the base
 * element and sets the client-side maximum skew on it. It then finds the secure-conversation
 * endorsing token and sets the same skew on that token's bootstrap element. MaxClockSkew is read
 * only at that moment, so it must be set before the binding builds its channels.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Channels;
using System.ServiceModel.Security.Tokens;
using System.ServiceModel.Description;
using System.Transactions;
using System.ServiceModel.Security;
using System.Globalization;

namespace it.aldalia.Framework.WCF.CustomBindings
{
    public class WSGapHttpBinding : WSHttpBinding
    {
        /// <summary>
        /// Left unset in code, this stays TimeSpan.Zero, and zero is what gets applied as the skew
        /// tolerance.
        /// </summary>
        TimeSpan _maxClockSkew;
        public TimeSpan MaxClockSkew
        {
            get { return _maxClockSkew; }
            set { _maxClockSkew = value; }
        }

        public WSGapHttpBinding()
            : base()
        {
        }

        public WSGapHttpBinding(SecurityMode securityMode) : base(securityMode) { }
        public WSGapHttpBinding(SecurityMode securityMode, bool reliableSessionEnabled) : base(securityMode,reliableSessionEnabled) { }

        protected override SecurityBindingElement CreateMessageSecurity()
        {
            SecurityBindingElement bindingElement = base.CreateMessageSecurity();

            // Without a message-level security element there is nothing to adjust, so null is
            // passed on unchanged.
            if (bindingElement == null) { return null; }

            bindingElement.LocalClientSettings.MaxClockSkew = MaxClockSkew;

            // .NET's WCF client builds message credentials over transport only (no symmetric
            // element, no service-side settings): a secure-conversation token is required, and the
            // start-up handshake runs under its own bootstrap element, which needs the same limit.
            SecureConversationSecurityTokenParameters parameters = bindingElement.EndpointSupportingTokenParameters.Endorsing.OfType<SecureConversationSecurityTokenParameters>().FirstOrDefault();
            // The bootstrap step needs this token, so any other shape of security element is
            // rejected.
            if (parameters == null)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture,
                    "Invalid binding element: expected a {0} endorsing token. Type passed in: {1}.",
                    typeof(SecureConversationSecurityTokenParameters).AssemblyQualifiedName,
                    bindingElement.GetType().AssemblyQualifiedName));
            }

            SecurityBindingElement bootStrapSecurity = parameters.BootstrapSecurityBindingElement;
            bootStrapSecurity.LocalClientSettings.MaxClockSkew = MaxClockSkew;

            return bindingElement;
        }

    }
}
