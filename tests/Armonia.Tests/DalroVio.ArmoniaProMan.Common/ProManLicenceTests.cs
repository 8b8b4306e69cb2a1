using DalroVio.ArmoniaProMan.Common.Licence;
using DalroVio.ArmoniaProMan.Common.VendorDataService;
using DalroVio.Entities;
using DalroVio.PrivateSecurity.OemLicense;
using DalroVio.PrivateSecurity.OemLicense.Exceptions;
using System.Reflection;
using it.aldalia.Framework.Client.Layers.ServiceProxy;
using Xunit;

namespace Armonia.Tests.ProManCommon
{
    // The licence manager is a process-wide singleton whose service client is made once, at the address of
    // the setting: all its tests share one refusing service and run in the global-state collection.
    [Collection("Caliburn IoC")]
    public class ProManLicenceTests : IDisposable
    {
        readonly RefusingVendorService m_service;
        readonly string m_licences = Directory.CreateTempSubdirectory("licences").FullName;
        readonly string m_oldUrl = VendorDataServiceClient.ServiceUrl;
        readonly string m_oldDirectory = LicenceManager.Instance.LicenceDirectory;
        static readonly FieldInfo s_cache = typeof(ServiceClientCacheProvider).GetField("_serviceClientCache", BindingFlags.NonPublic | BindingFlags.Static)!;
        readonly bool m_setCache;

        public ProManLicenceTests()
        {
            var service = m_service = RefusingVendorService.Shared;
            lock (m_service.Calls) m_service.Calls.Clear();
            VendorDataServiceClient.ServiceUrl = service.Url;
            LicenceManager.Instance.LicenceDirectory = m_licences;
            // The program's configuration file names the service client cache; the test host has none, so
            // the client-side cache that configuration falls back to is put in place (read only once).
            if (s_cache.GetValue(null) == null)
            {
                s_cache.SetValue(null, new StandaloneServiceClientCache());
                m_setCache = true;
            }
        }

        public void Dispose()
        {
            VendorDataServiceClient.ServiceUrl = m_oldUrl;
            LicenceManager.Instance.LicenceDirectory = m_oldDirectory;
            if (m_setCache)
                s_cache.SetValue(null, null);
            Directory.Delete(m_licences, true);
        }

        // A new vendor from code, user and password goes to the vendor data service, which
        // refuses it: no licence is made or saved.
        [Fact]
        public void NewVendor_FromCodeAndCredentials_IsRefusedByTheService()
        {
            Assert.Throws<NotVerifiedVendorException>(() => ProManLicenceManager.Instance.CheckVendorCode("a1f", "vendor", "secret"));

            var call = Assert.Single(m_service.Calls);
            Assert.Equal("VerifyVendor", call.Operation);
            Assert.Equal(("00000A1F", "vendor", "secret"), (call.Body["vendorCode"], call.Body["vendorUserId"], call.Body["vendorPassword"]));
            Assert.Empty(Directory.GetFiles(m_licences));
        }

        // A licence file is imported only when the service confirms it is active; the
        // refusing service keeps it out, and a damaged file is refused before any call.
        [Fact]
        public void NewVendor_FromImportedLicenceFile_IsRefusedByTheService()
        {
            _ = ProManLicenceManager.Instance;
            var elsewhere = Directory.CreateTempSubdirectory("import").FullName;
            LicenceManager.SaveVendor(new OemLicense { VendorCode = 0xA1F, VendorName = "Vendor", ActivationCode = "X" }, elsewhere);
            var damaged = Path.Combine(elsewhere, "damaged.lic");
            File.WriteAllText(damaged, "<OemLicense><VendorCode>12");

            Assert.False(LicenceManager.Instance.TryImportLicenseFile(damaged, out var none));
            Assert.Null(none);
            Assert.Empty(m_service.Calls);

            Assert.False(LicenceManager.Instance.TryImportLicenseFile(Path.Combine(elsewhere, "00000A1F.lic"), out var licence));
            Assert.Null(licence);
            var call = Assert.Single(m_service.Calls);
            Assert.Equal(("IsLicenceValid", "00000A1F"), (call.Operation, call.Body["vendorCode"]));
            Assert.Empty(Directory.GetFiles(m_licences));
            Directory.Delete(elsewhere, true);
        }

        // A code that is not hexadecimal never reaches the service; a vendor's device rights are asked
        // for the device family of its DSP type (none for No_Dsp) and refused.
        [Fact]
        public void CodeAndDeviceRules_BeforeAndAfterTheService()
        {
            Assert.Throws<InvalidVendorCodeException>(() => ProManLicenceManager.Instance.CheckVendorCode("12zz", "vendor", "secret"));
            Assert.False(ProManLicenceManager.Instance.CanIManageSomeoneElseDsp("a1f", DspType.No_Dsp, "disc"));
            Assert.Empty(m_service.Calls);

            Assert.False(ProManLicenceManager.Instance.CanIManageSomeoneElseDsp("a1f", DspType.Controller24, "disc"));
            Assert.False(ProManLicenceManager.Instance.CanIManageSomeoneElseDsp("a1f", DspType.Loto, "disc"));
            Assert.Equal(new[] { ("Ipal", "00000a1f"), ("Dsp4Adau", "00000a1f") },
                m_service.Calls.Select(c => (c.Body["device"], c.Body["vendorCode"])));
            Assert.All(m_service.Calls, c => Assert.Equal("IsUserAuthorizedToManageThisCustomDevice", c.Operation));
        }
    }
}
