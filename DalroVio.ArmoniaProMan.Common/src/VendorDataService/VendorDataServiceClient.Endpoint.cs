using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using it.aldalia.Framework.Security.Client;

namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    /// <summary>
    /// Where the vendor data service is reached: the address comes from a setting (the environment
    /// variable ARMONIA_VENDOR_DATA_URL, else the local default), since .NET 10's WCF client reads no
    /// endpoint from the configuration file.
    /// </summary>
    public partial class VendorDataServiceClient
    {
        /// <summary>
        /// Name of the setting that holds the service's address
        /// </summary>
        public const string ADDRESS_SETTING = "ARMONIA_VENDOR_DATA_URL";

        /// <summary>
        /// Address the clients created from now on call
        /// </summary>
        public static string ServiceUrl { get; set; } =
            Environment.GetEnvironmentVariable(ADDRESS_SETTING) ?? "http://127.0.0.1:5181/WebVendorManager/VendorDataService.svc";

        /// <summary>
        /// SOAP 1.1 over HTTP; the user name and password travel as HTTP basic credentials.
        /// </summary>
        private static Binding DefaultBinding()
        {
            var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportCredentialOnly);
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
            return binding;
        }

        private static EndpointAddress DefaultAddress()
        {
            return new EndpointAddress(ServiceUrl);
        }

        private void ApplyCredentials()
        {
            ClientCredentialProviderFactory.Instance.ClientCredentialProvider.Apply(ClientCredentials);
        }
    }
}
