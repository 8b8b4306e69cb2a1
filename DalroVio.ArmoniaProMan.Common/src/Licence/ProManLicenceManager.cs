/*
 * Lazily created singleton that calls a vendor data web service to verify vendor codes, report
 * whether a licence is active and decide whether a vendor may manage a device. The constructor
 * registers IsActive as LicenceManager's activation check, initialises user name and password
 * credentials and fetches a cached service client. Failures during that setup are swallowed and
 * Client stays unset; later calls through it then fail inside their own catch blocks.
 * VerifyCodeWithServer normalises the hex code, asks the service and saves the returned vendor
 * through LicenceManager, and CheckVendorCode only delegates to it.
 */
using System;
using DalroVio.PrivateSecurity.OemLicense;
using DalroVio.Entities;
using System.ServiceModel;
using DalroVio.PrivateSecurity.OemLicense.Exceptions;

using DalroVio.ArmoniaProMan.Common.VendorDataService;
using it.aldalia.Framework.Client.Layers.ServiceProxy;
using it.aldalia.Framework.Security.Client.ClientCredentialProviders;
using it.aldalia.Framework.Security.Client;
using System.Runtime.CompilerServices;

namespace DalroVio.ArmoniaProMan.Common.Licence
{
    public class ProManLicenceManager
    {
        #region Fields
        /// <summary>
        /// The single instance, created on first read of Instance under m_instanceSync.
        /// </summary>
        static ProManLicenceManager m_instance = null;
        #endregion

        #region Private property
        /// <summary>
        /// Set only by the constructor; if setup threw, it is never assigned.
        /// </summary>
        private VendorDataServiceClient Client { get; set; }
        #endregion

        #region Public methods


        /// <summary>
        /// check vendorCode via DataService
        /// </summary>
        /// <param name="vendorCode"></param>
        /// <returns></returns>
        public OemLicense CheckVendorCode(string vendorCode, string vendorUserId, string vendorPassword) 
        {
            try
            {
                // Exceptions pass through unchanged, so callers see InvalidVendorCodeException,
                // NotVerifiedVendorException or NoNetworkConnectionException.
                return VerifyCodeWithServer(vendorCode, vendorUserId, vendorPassword);

            }
            catch 
            {
                throw;
            }
        }

        #region private methods

        private static readonly object m_instanceSync = new object();
        
     


        /// <summary>
        /// verify the licence by vendorCode with the webservice
        /// </summary>
        /// <param name="vendorCode"></param>
        /// <param name="vendorUserId"></param>
        /// <param name="vendorPassword"></param>
        /// <returns></returns>
        public OemLicense VerifyCodeWithServer(string vendorCode, string vendorUserId, string vendorPassword)
        {
            long test = 0;
            try
            {
                // Fails on non-hex characters or values beyond 64 bits; the input is never sent to
                // the service in this case.
                test = Convert.ToInt64(vendorCode, 16);
            }
            catch {
                throw new InvalidVendorCodeException();
            }

            try
            {
                VerifyVendorRequest request = new VerifyVendorRequest();
                // Sends the code as uppercase hex padded to at least eight digits, e.g. "1a2b"
                // parses to 6699 and is sent as "00001A2B".
                request.vendorCode = string.Format("{0:X8}", test);
                request.vendorPassword = vendorPassword;
                request.vendorUserId = vendorUserId;

                // A null result means the service rejected the code or credentials.
                VendorDataDTO vendor = Client.VerifyVendor(request).VerifyVendorResult;

                if (vendor == null) {
                    throw new NotVerifiedVendorException();
                }


                OemLicense oem = new OemLicense
                    {
                        VendorCode = Convert.ToInt64(vendorCode, 16),
                        VendorName = vendor.VendorName,
                        ActivationCode = vendor.ActivationCode,
                        UserOptions = vendor.UserOptions,
                        UserType = vendor.UserType
                    };

                // A failure while saving is also caught by the general handler below and reported
                // as NoNetworkConnectionException.
                LicenceManager.SaveVendor(oem, DalroVio.PrivateSecurity.OemLicense.LicenceManager.Instance.LicenceDirectory);
        
                
                return oem;

        }
            catch (NotVerifiedVendorException)
            {
                // This handler must stay before the general one, which would otherwise report a
                // rejected vendor as a network failure.
                throw;
            }
            catch (Exception)
            {
                // coundn't connect to the webservice
                throw new NoNetworkConnectionException();
            }

        }
        /// <summary>
        /// Invoked by LicenceManager as its activation check; it returns the service's answer, and
        /// any failure raises NoNetworkConnectionException instead of returning false.
        /// </summary>
        private bool IsActive(OemLicense vendor)
            {
            try
            {
                IsLicenceValidRequest request = new IsLicenceValidRequest();

                request.vendorCode = vendor.VendorCodeHex;

                IsLicenceValidResponse response = Client.IsLicenceValid(request);

                return response.IsLicenceValidResult;
              

            }
            catch
            {
                throw new NoNetworkConnectionException();
            }
        }


        #endregion

        #region public methods

        /// <summary>
        /// Verifica se questo codice vendor può gestire tutti i dispositivi di questo tipo oppure no
        /// </summary>
        /// <returns></returns>
        public bool CanIManageSomeoneElseDsp(string vendorCode, DspType dspType, string discoveryString)
        {
            try
            {
                IsUserAuthorizedToManageThisCustomDeviceRequest request;
                IsUserAuthorizedToManageThisCustomDeviceResponse response;

                // No_Dsp is answered without contacting the service.
                if (dspType == DspType.No_Dsp)
                    return false;


                request = new IsUserAuthorizedToManageThisCustomDeviceRequest();
                // Zero-padding matches the eight-digit width used by VerifyCodeWithServer, e.g.
                // "1A2B" becomes "00001A2B"; longer codes and letter case are left as given.
                request.vendorCode = vendorCode.PadLeft(8, '0');
                request.discoveryString = discoveryString;

                // Controller24 maps to Ipal, Mdrive to Mdrive, and every other type to Dsp4Adau.
                switch (dspType)
                {
                    case DspType.Controller24:
                        request.device = Device.Ipal;
                        break;
                
                    case DspType.Mdrive:
                        request.device = Device.Mdrive;
                        break;
                    default:
                        request.device = Device.Dsp4Adau;
                        break;

                }
                

                response = Client.IsUserAuthorizedToManageThisCustomDevice(request);

                return response.IsUserAuthorizedToManageThisCustomDeviceResult;

            }
            catch
            {
                // Unlike IsActive, any failure here, including a null vendorCode or an unreachable
                // service, yields false.
                return false; 
            }

        }

        #endregion

        #endregion


        #region Instance

        public static ProManLicenceManager Instance
        {
            get
            {
                // Locking keeps concurrent first reads from creating two instances.
                lock (m_instanceSync)
                {
                    if (m_instance == null)
                    {
                        m_instance = new ProManLicenceManager();
                    }
                }
                return m_instance;


            }
        }

        private ProManLicenceManager() 
        {
            // An imported licence file is accepted only once the service confirms that it is active.
            LicenceManager.Instance.ActivationCheck = IsActive;

            try
            {
                // If the factory's provider is another type, the cast gives null and Init throws,
                // which the catch below absorbs before Client is assigned.
                UserNamePasswordClientCredentialProvider credientialAccessCode = ClientCredentialProviderFactory.Instance.ClientCredentialProvider as UserNamePasswordClientCredentialProvider;
                
                credientialAccessCode.Init("OEMConfigurator", "{ACCESS-CODE-PLACEHOLDER}");

                Client = ServiceClientCacheProvider.ServiceClientCache.GetServiceClient<VendorDataServiceClient>();

            }
            catch (Exception)
            {
                //catch here Exceptions thrown by WCF

            }
        }
        #endregion

    }
}
