using System;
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
        /// Set only by code or by configuration; a binding built in code with no value keeps
        /// TimeSpan.Zero, not the ten-minute default.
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
        public WSGapHttpBinding(string configName) : base(configName) { }
        public WSGapHttpBinding(SecurityMode securityMode, bool reliableSessionEnabled) : base(securityMode,reliableSessionEnabled) { }

        protected override SecurityBindingElement CreateMessageSecurity()
        {
            SecurityBindingElement bindingElement = base.CreateMessageSecurity();

            // No message security is in use (for example transport-only security), so there is no
            // skew to apply.
            if (bindingElement == null) { return null; }

            bindingElement.LocalClientSettings.MaxClockSkew = MaxClockSkew;
            bindingElement.LocalServiceSettings.MaxClockSkew = MaxClockSkew;

            // Only a symmetric element is accepted; other security element types are rejected here
            // instead of being left at their own skew.
            SymmetricSecurityBindingElement ssbe = bindingElement as SymmetricSecurityBindingElement;
            if (ssbe == null)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture,
                    "Invalid type for binding element. Expected type: {0}. Type passed in: {1}.",
                    typeof(SymmetricSecurityBindingElement).AssemblyQualifiedName,
                    bindingElement.GetType().AssemblyQualifiedName));
            }

            // The protection token is cast to secure-conversation parameters; the start-up
            // handshake runs under its own bootstrap element, which needs the same limit or that
            // handshake keeps its own skew setting.
            SecureConversationSecurityTokenParameters parameters = (SecureConversationSecurityTokenParameters)ssbe.ProtectionTokenParameters;
            SecurityBindingElement bootStrapSecurity = parameters.BootstrapSecurityBindingElement;
            bootStrapSecurity.LocalClientSettings.MaxClockSkew = MaxClockSkew;
            bootStrapSecurity.LocalServiceSettings.MaxClockSkew = MaxClockSkew;

            return bindingElement;
        }

    }
}
