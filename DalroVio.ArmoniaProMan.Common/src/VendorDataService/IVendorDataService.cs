namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    /// <summary>
    /// The vendor data service's contract as the client proxy calls it: each operation both as a call and as
    /// a Begin/End pair, with wrapped request and response messages.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", ConfigurationName = "VendorDataService.IVendorDataService")]
    public interface IVendorDataService
    {
        [System.ServiceModel.OperationContractAttribute(Action = "http://services.vendor-manager.example/WebVendorManager/VendorDataService/IVendorDataService/VerifyVendor", ReplyAction = "http://services.vendor-manager.example/WebVendorManager/VendorDataService/IVendorDataService/VerifyVendorResponse")]
        VerifyVendorResponse VerifyVendor(VerifyVendorRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://services.vendor-manager.example/WebVendorManager/VendorDataService/IVendorDataService/VerifyVendor", ReplyAction = "http://services.vendor-manager.example/WebVendorManager/VendorDataService/IVendorDataService/VerifyVendorResponse")]
        System.IAsyncResult BeginVerifyVendor(VerifyVendorRequest request, System.AsyncCallback callback, object asyncState);

        VerifyVendorResponse EndVerifyVendor(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://services.vendor-manager.example/WebVendorManager/VendorDataService/IVendorDataService/IsLicenceValid", ReplyAction = "http://services.vendor-manager.example/WebVendorManager/VendorDataService/IVendorDataService/IsLicenceValidResponse")]
        IsLicenceValidResponse IsLicenceValid(IsLicenceValidRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://services.vendor-manager.example/WebVendorManager/VendorDataService/IVendorDataService/IsLicenceValid", ReplyAction = "http://services.vendor-manager.example/WebVendorManager/VendorDataService/IVendorDataService/IsLicenceValidResponse")]
        System.IAsyncResult BeginIsLicenceValid(IsLicenceValidRequest request, System.AsyncCallback callback, object asyncState);

        IsLicenceValidResponse EndIsLicenceValid(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://services.vendor-manager.example/WebVendorManager/VendorDataService/IVendorDataService/IsUserAuthorizedToManageThisCustomDevice", ReplyAction = "http://services.vendor-manager.example/WebVendorManager/VendorDataService/IVendorDataService/IsUserAuthorizedToManageThisCustomDeviceResponse")]
        IsUserAuthorizedToManageThisCustomDeviceResponse IsUserAuthorizedToManageThisCustomDevice(IsUserAuthorizedToManageThisCustomDeviceRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://services.vendor-manager.example/WebVendorManager/VendorDataService/IVendorDataService/IsUserAuthorizedToManageThisCustomDevice", ReplyAction = "http://services.vendor-manager.example/WebVendorManager/VendorDataService/IVendorDataService/IsUserAuthorizedToManageThisCustomDeviceResponse")]
        System.IAsyncResult BeginIsUserAuthorizedToManageThisCustomDevice(IsUserAuthorizedToManageThisCustomDeviceRequest request, System.AsyncCallback callback, object asyncState);

        IsUserAuthorizedToManageThisCustomDeviceResponse EndIsUserAuthorizedToManageThisCustomDevice(System.IAsyncResult result);
    }
}
