using System.Configuration;
using Armonia.Tests.ProManCommon;
using DalroVio.ArmoniaProMan.Common.Licence;
using DalroVio.ArmoniaProMan.Common.VendorDataService;
using it.aldalia.Framework.Client.Configuration;
using it.aldalia.Framework.Client.Layers.ServiceProxy;
using Xunit;

namespace Armonia.Tests.ProManager
{
    // The licence manager takes its vendor data service client from the service client cache that
    // the program's configuration file names (ServiceClientCacheProvider reads it from the running program's
    // own file; the test host has none, so the test opens the program's file, deployed beside it). A new vendor
    // asked of that client is refused by the licence service's stand-in.
    [Collection("Caliburn IoC")]
    public class ProManagerConfigurationTests : IDisposable
    {
        readonly RefusingVendorService m_service;
        readonly string m_oldUrl = VendorDataServiceClient.ServiceUrl;
        static readonly System.Reflection.FieldInfo s_cache = typeof(ServiceClientCacheProvider).GetField("_serviceClientCache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!;
        readonly bool m_setCache;

        public ProManagerConfigurationTests()
        {
            var service = m_service = RefusingVendorService.Shared;
            lock (m_service.Calls) m_service.Calls.Clear();
            VendorDataServiceClient.ServiceUrl = service.Url;
            // The licence manager, a process-wide singleton, takes the provider's cache when it is first made
            // (the test host has no configuration file): the cache the program's file names is put in place.
            if (s_cache.GetValue(null) == null)
            {
                s_cache.SetValue(null, new StandaloneServiceClientCache());
                m_setCache = true;
            }
        }

        public void Dispose()
        {
            VendorDataServiceClient.ServiceUrl = m_oldUrl;
            if (m_setCache)
                s_cache.SetValue(null, null);
        }

        [Fact]
        public void ProgramConfiguration_NamesTheClientCache_WhoseVendorClientIsRefused()
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppContext.BaseDirectory, "ArmoniaProManager.dll.config") };
            var section = (ServiceProviderConfigSection)ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("serviceProviderConfigSection");

            // The licence manager puts the credentials its service clients present in place
            _ = ProManLicenceManager.Instance;
            // As ServiceClientCacheProvider makes the cache from the class name
            var cacheType = Type.GetType(section.ServiceClientCacheClassName, throwOnError: true);
            var cache = Assert.IsAssignableFrom<IServiceClientCache>(cacheType.Assembly.CreateInstance(cacheType.FullName));
            var client = cache.GetServiceClient<VendorDataServiceClient>();
            Assert.Same(client, cache.GetServiceClient<VendorDataServiceClient>());

            var result = client.VerifyVendor(new VerifyVendorRequest { vendorCode = "00000A1F", vendorUserId = "vendor", vendorPassword = "secret" }).VerifyVendorResult;

            Assert.Null(result);
            var call = Assert.Single(m_service.Calls);
            Assert.Equal(("VerifyVendor", "00000A1F"), (call.Operation, call.Body["vendorCode"]));
        }
    }
}
